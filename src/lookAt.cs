/*
 * Each fixed step faces target with up pointing away from centerPlanet; 'scenery'-tagged objects
 * find both by name.
 */
using UnityEngine;

public class lookAt : MonoBehaviour {
	
	public Transform target;
	public Transform centerPlanet;

	void Start(){
		if(tag=="scenery"){
			target=GameObject.Find("planet").transform;
			centerPlanet=GameObject.Find("spaceShipAnchor").transform;
		}
	}
	
	void FixedUpdate(){
		transform.LookAt(target.position, transform.position-centerPlanet.position);
	}
	
}
