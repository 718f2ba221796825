using UnityEngine;

/// <summary>
/// The ship's anchor, at the planet centre: turning it carries the ship about the planet.
/// </summary>
public class spaceShip : MonoBehaviour {

	public static bool warp = false;

	public float hoverHeight = 2f;

	/// <summary>
	/// Puts the ship on the surface of the current planet, or hoverHeight above it while the
	/// engines are on.
	/// </summary>
	public void replace () {
		float height = 0.5f * planetGen.sizePlanet;
		if(shipMovement.hovering){
			height += hoverHeight;
		}
		transform.Find("ship").localPosition = new Vector3(0, height, 0);
	}
}
