using UnityEngine;

/// <summary>
/// The events of blackStuff's shutter animations, called by name when each animation closes or
/// opens.
/// </summary>
public class animEvents : MonoBehaviour {

	public static string sceneryText;

	// After "stay": the age text, then the log question.
	void close () {
		Camera.main.GetComponentInChildren<typing>().displayText();
		Camera.main.GetComponentInChildren<typeLog>().wannaWrite.renderer.enabled = true;
	}

	// The log prompt is done.
	void open () {
		typing.entryLog = false;
	}

	// On foot after "disembark", back aboard after "leave".
	void closeToScenery () {
		warpFov.disembarked = !warpFov.disembarked;
		typing.hideAllTexts = false;
	}

	void closeToSceneryInteraction () {
		sceneryText = warpFov.currentScenery.transform.parent.GetComponent<scenery>().interactionText;
		typing prompt = Camera.main.GetComponentInChildren<typing>();
		prompt.tempText = sceneryText;
		prompt.displayText();
	}

	// The new place is built behind the closed shutter.
	void closeToReopen () {
		planetGen.initiateRegen = true;
		Camera.main.GetComponent<warpFov>().resetFov();
	}
}
