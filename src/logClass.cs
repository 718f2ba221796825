using UnityEngine;

/// <summary>
/// One entry of the journey per place visited: its coordinates, the text written there, and what
/// the place is ("empty", "asteroids" or "planet").
/// </summary>
public class logClass {

	public Vector3 coordinates;
	public string log;
	public string astre;

	public logClass(Vector3 coordinates, string log, string astre){
		this.coordinates = coordinates;
		this.log = log;
		this.astre = astre;
	}
}
