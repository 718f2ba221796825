/*
 * Loads the scene named level when loadLvl is invoked by name.
 */
using UnityEngine;

public class menuAnimEvent : MonoBehaviour {

	private void loadLvl(){
		Application.LoadLevel("level");
	}
}
