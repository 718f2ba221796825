/*
 * Each frame turns to face directly away from the main camera.
 */
using UnityEngine;

public class lookAtMainCam : MonoBehaviour {

	void Update () {
		transform.LookAt(2*transform.position-Camera.main.transform.position);
	}
}
