using UnityEngine;

/// <summary>
/// Aboard on a planet with the prompt put away: "e" switches the engines off (the ship sets down)
/// and on again (it rises); while hovering, the arrows, wasd or zqsd turn the anchor about the
/// planet centre, carrying the ship over the surface.
/// </summary>
public class shipMovement : MonoBehaviour {

	public static bool hovering = true;

	public float rotationSpeed = 90f;

	void Update () {
		if(!typing.typeMode && !typing.warpCoord && planetGen.isPlanet && !warpFov.disembarked){

			if(Input.GetKeyDown("e")){
				hovering = !hovering;
				transform.parent.GetComponent<spaceShip>().replace();
			}

			if(hovering){
				float angle = rotationSpeed * Time.deltaTime;
				if(Input.GetKey(KeyCode.LeftArrow) || Input.GetKey("a") || Input.GetKey("q")){
					transform.parent.Rotate(Vector3.forward, angle, Space.Self);
				}
				if(Input.GetKey(KeyCode.RightArrow) || Input.GetKey("d")){
					transform.parent.Rotate(Vector3.forward, -angle, Space.Self);
				}
				if(Input.GetKey(KeyCode.UpArrow) || Input.GetKey("w") || Input.GetKey("z")){
					transform.parent.Rotate(Vector3.right, angle, Space.Self);
				}
				if(Input.GetKey(KeyCode.DownArrow) || Input.GetKey("s")){
					transform.parent.Rotate(Vector3.right, -angle, Space.Self);
				}
			}
		}
	}
}
