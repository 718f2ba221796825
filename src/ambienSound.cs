using UnityEngine;

/// <summary>
/// The ambience of the place, on the camera's AudioSource. pitch and volume are set by the other
/// scripts and applied each frame.
/// </summary>
public class ambienSound : MonoBehaviour {

	public static float pitch = 1;
	public static float volume = 1;

	/// <summary>
	/// 0 to 5 for the planets, 6 for empty space and asteroid fields.
	/// </summary>
	public AudioClip[] sequences;
	public AudioClip radio;

	void Update () {
		audio.pitch = pitch;
		audio.volume = volume;
	}

	public void reGenSequence (int sequence, Vector3 coordinates, Vector3 iniCoord) {
		audio.clip = sequences[sequence];
		audio.loop = true;
		audio.Play();
	}

	public void playRadio () {
		audio.PlayOneShot(radio);
	}
}
