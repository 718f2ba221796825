/*
 * Outside web players, Escape shows this object's camera as a quit prompt; a second Escape quits,
 * and any other key hides it.
 */
using UnityEngine;

public class wannaquit : MonoBehaviour {
	void Start () {
		camera.enabled = false;
	}
	
	void Update () {

		if(Application.platform != RuntimePlatform.OSXWebPlayer && Application.platform != RuntimePlatform.WindowsWebPlayer){
			if(Input.GetKeyDown(KeyCode.Escape)){

				if(camera.enabled == true){
					Application.Quit();
					Debug.Log("quit");
				}
				else{
					camera.enabled = true;
				}
			}
			else if(Input.anyKeyDown) {
				if(camera.enabled) camera.enabled = false;
			}
		}
	}
}
