/*
 * Runs the ship's command console: typed keys build currentText, Enter dispatches a command, and
 * errors lock input briefly. Static flags coordinate with other scripts: typeMode toggles the
 * console, warpCoord marks a warp in progress, entryLog opens the log prompt, and hideAllTexts is
 * raised on leaving. Before disembarking it accepts "warp", "disembark" and "radio"; after
 * warpFov.disembarked it accepts "stay", "leave" and the current scenery's interaction word.
 * "stay" ages the player and picks a status line into tempText, which displayText later shows;
 * once age passes ageDeath, the "death" animation is triggered every frame.
 */
using UnityEngine;
using System.Collections;

public class typing : MonoBehaviour {

	/// <summary>
	/// Age limit: "stay" compares age against thirds and a tenth of it, and exceeding it triggers
	/// the death animation.
	/// </summary>
	public float ageDeath = 50f;
	public float age = 0f;

	public float maxFuel = 50f;
	/// <summary>
	/// Set to maxFuel in Start; warping while on a planet needs it above zero.
	/// </summary>
	public float fuel;

	public Transform shipMove;
	public Transform shipVisu;

	public Transform blackStuff;

	public float timeBlink = 0.5f;

	bool isPressed = false;

	TextMesh textmesh;

	/// <summary>
	/// Public so that the log prompt can clear it when it closes.
	/// </summary>
	public string currentText = string.Empty;
	public string currentLetter;
	public bool canType = true;
	public float timerCantType = 0f;
	public float timerCantTypeAfterMistake = 1f;

	/// <summary>
	/// Set to true here only by "leave" and reset by displayText.
	/// </summary>
	public static bool hideAllTexts = false;

	/// <summary>
	/// True while a warp is in progress. It blocks closing or reopening the console and freezes the
	/// lockout timer.
	/// </summary>
	public static bool warpCoord = false;

	public Transform warpText1;


	bool isAlphaNum = false;
	/// <summary>
	/// Status message chosen by "stay", kept until displayText shows it and clears it.
	/// </summary>
	public string tempText;

	public static bool typeMode = false;
	/// <summary>
	/// Set by "stay"; while true, the disembarked commands and this console's lockout are paused.
	/// </summary>
	public static bool entryLog = false;

	void Start () {
		fuel = maxFuel;
		textmesh = GetComponent<TextMesh> ();
		textmesh.text = string.Empty;

		warpText1.GetComponent<MeshRenderer>().enabled = false;

		// The console starts open.
		typeMode = true;
	}

	int indexScreens;

	/// <summary>
	/// Waits for the end of the frame so the capture includes the finished render. Files are
	/// numbered screen0.png, screen1.png and so on, at twice the screen resolution.
	/// </summary>
	IEnumerator screenshot () {
		yield return new WaitForEndOfFrame();
			Application.CaptureScreenshot ("screen"+indexScreens+".png", 2);
		indexScreens++;
	}
	
	void Update () {

		if (typeMode) {

			if (canType) {

				// The previous frame's key is applied before this frame's key is read, so each
				// letter shows up one frame late.
				if (isPressed) {

					if(currentLetter == "backspace" && currentText.Length > 0) {
						currentText = currentText.Remove(currentText.Length-1);
						currentLetter = null;
					}
					else if(currentLetter != null && currentLetter != "backspace") {
						currentText += currentLetter;
						currentLetter = null;
					}
					isPressed = false;
				}

				if (Input.anyKeyDown) {
					isPressed = true;
					getKeyIndex ();
				}


				// The cursor is visible in the second half of each timeBlink period and
				// transparent in the first.
				if (Time.timeSinceLevelLoad % timeBlink > timeBlink * 0.5f) {
					textmesh.text = currentText + "_";
				} else if (Time.timeSinceLevelLoad % timeBlink < timeBlink * 0.5f) {
					textmesh.text = currentText + "<color=#ffffff00>_</color>";
				}
	

				// Space or Escape closes the console only on a planet, when not warping and not
				// disembarked. Space keeps the typed text and Escape discards it; Space adds no
				// letter because getKeyIndex has no mapping for it.
				if (Input.GetKeyDown (KeyCode.Space) && !warpCoord && planetGen.isPlanet && !warpFov.disembarked) {
					typeMode = false;

					isPressed = false;
				}
				else if (Input.GetKeyDown (KeyCode.Escape) && !warpCoord && planetGen.isPlanet && !warpFov.disembarked) {
					typeMode = false;
					currentText = string.Empty;
					textmesh.text = string.Empty;
					isPressed = false;
				}
				if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) {
					isPressed = false;
					// Enter with an empty buffer closes the console under the same conditions;
					// otherwise the text is taken as a command.
					if(!warpCoord && planetGen.isPlanet && !warpFov.disembarked && currentText == string.Empty) {
						typeMode = false;
					}
					else if(!warpFov.disembarked) {
						if(currentText == "warp") {
							// Off a planet, the warp goes ahead even with no fuel. If the ship is
							// not hovering, an empty tank reports out of fuel; otherwise the
							// engines-off error shows.
							if (shipMovement.hovering == true && (fuel > 0 || !planetGen.isPlanet)) {
								textmesh.text = string.Empty;
								currentText = string.Empty;
								// Closes the console, raises warpCoord and shows the warp text.
								// canType stays false, and the lockout timer does not run while
								// warpCoord is set.
								typeMode = false;
								typing.warpCoord = true;
								warpText1.GetComponent<MeshRenderer>().enabled = true;
								this.canType = false;
							}
							else if (fuel <= 0) {
								textmesh.text = "*_out_of_fuel";
								canType = false;
								timerCantType = 0.0f;
							}
							else {
								textmesh.text = "*_error:_engines_off";
								canType = false;
								timerCantType = 0.0f;
							}
						}
						else if(currentText == "disembark" && planetGen.isPlanet) {
							// Disembarking needs the ship not to be hovering; the "closeToScenery"
							// animation then takes over.
							if (shipMovement.hovering == true) {
								textmesh.text = "*_error:_engines_on";
								canType = false;
								timerCantType = 0.0f;
							}
							else {

								// Uses the collider's unscaled radius. If several scenery
								// colliders overlap, the last one found wins. If none is found,
								// currentScenery stays null and the ship's viewpoint is used.
								warpFov.currentScenery = null;
								Collider[] hitColliders = Physics.OverlapSphere(shipVisu.position, shipVisu.GetComponent<SphereCollider>().radius);
								int i = 0;
								while (i < hitColliders.Length) {
									if(hitColliders[i].tag == "scenery") {
										warpFov.currentScenery = hitColliders[i].gameObject;
									}
									i++;
								}
								blackStuff.GetComponent<Animator>().SetTrigger("closeToScenery");
								textmesh.text = string.Empty;
								currentText = string.Empty;

							}
						}
						else if(currentText == "radio") {
							Camera.main.GetComponent<ambienSound>().playRadio();

							textmesh.text = string.Empty;
							currentText = string.Empty;
						}
						else {
							textmesh.text = "*_command_unknown";
							canType = false;
							timerCantType = 0.0f;
						}
					}
					else if(!entryLog) {
						if(currentText == "stay") {
							// With ageDeath 50, the thresholds are 16.67, 33.33 and 45: ages 1–16
							// are young, 17–33 prime, 34–44 old and 45–49 dying. At 50 or more,
							// only the animation fires and tempText is not set.
							age+=1f;
							if(age < ageDeath/3f) {
								tempText = "You are young.";
								blackStuff.GetComponent<Animator>().SetTrigger("close");
							}
							else if (age < (ageDeath/3f)*2f) {
								tempText = "You are in your prime.";
								blackStuff.GetComponent<Animator>().SetTrigger("close");
							}
							else if (age < ageDeath-(ageDeath/10f)) {
								tempText = "You are getting old.";
								blackStuff.GetComponent<Animator>().SetTrigger("close");
							}
							else if (age < ageDeath ) {
								tempText = "You are dying.";
								blackStuff.GetComponent<Animator>().SetTrigger("close");
							}
							else {
								blackStuff.GetComponent<Animator>().SetTrigger("close");
							}

							// Opens the log prompt and locks this console; the lockout timer does
							// not run until entryLog is cleared.
							entryLog = true;

							canType = false;
							textmesh.text = string.Empty;
							currentText = string.Empty;
							timerCantType = 0.0f;
						}
						else if(currentText == "leave") {
							// Raises hideAllTexts and closes the console while the
							// "closeToScenery" animation plays.
							typing.hideAllTexts = true;
							blackStuff.GetComponent<Animator>().SetTrigger("closeToScenery");
							textmesh.text = string.Empty;
							currentText = string.Empty;
							typeMode = false;
						}
						else if(warpFov.currentScenery != null && warpFov.currentScenery.transform.parent.GetComponent<scenery>().interaction != null && currentText == warpFov.currentScenery.transform.parent.GetComponent<scenery>().interaction) {
							textmesh.text = string.Empty;
							currentText = string.Empty;
							blackStuff.GetComponent<Animator>().SetTrigger("closeToSceneryInteraction");
						}
						
						else {
							textmesh.text = "*_command_unknown";
							canType = false;
							timerCantType = 0.0f;
						}
					}
				}
			}
			
			else {
				// The lockout neither counts down nor accepts keys while warping or while the log
				// prompt is open.
				if (!warpCoord && !entryLog) {
					// A key press ends the lockout at once and becomes the first letter of new
					// input.
					if (Input.anyKeyDown) {
						currentText = string.Empty;
						textmesh.text = string.Empty;
						getKeyIndex ();
						isPressed = true;
						canType = true;
					} else {
					timerCantType += Time.deltaTime;
					if (timerCantType >= timerCantTypeAfterMistake) {
						canType = true;
						textmesh.text = string.Empty;
						currentText = string.Empty;
						}
					}
				}
			}
		} else {
			// While closed, Space or Enter reopens the console unless warping. Each Update takes
			// only one branch, so the key that closed the console cannot reopen it in the same
			// frame.
			if (Input.GetKeyDown (KeyCode.Space) || Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.KeypadEnter)) {
				if(!warpCoord) {
					typeMode = true;
					canType = true;
				}
			}
			// Keeps the console text hidden while it is closed.
			if(textmesh.text != string.Empty) {
				textmesh.text = string.Empty;

			}
		}

		// Checked every frame, whether the console is open or closed. With age above ageDeath, the
		// death trigger is set again each frame and the ambient volume is held at 0.
		if (age > ageDeath) {
			blackStuff.GetComponent<Animator>().SetTrigger("death");
			ambienSound.volume = 0;
		}

	}

	/// <summary>
	/// Shows tempText, clears hideAllTexts and starts a lockout from -3 s. With the 1 s default,
	/// the message stays about 4 s, unless a key ends it sooner while neither warpCoord nor
	/// entryLog is set.
	/// </summary>
	public void displayText () {
		hideAllTexts = false;
		textmesh.text = tempText;
		canType = false;
		timerCantType = -3f;
		tempText = string.Empty;
		Debug.Log ("displayText");
	}

	/// <summary>
	/// Same key mapping as the log prompt's, but without space or "?", so those keys add nothing.
	/// </summary>
	void getKeyIndex () {
		if(Input.GetKeyDown("a")) {
			currentLetter = "a";
		}
		else if(Input.GetKeyDown("b")){
			currentLetter = "b";
		}
		else if(Input.GetKeyDown("c")){
			currentLetter = "c";
		}
		else if(Input.GetKeyDown("d")){
			currentLetter = "d";
		}
		else if(Input.GetKeyDown("e")){
			currentLetter = "e";
		}
		else if(Input.GetKeyDown("f")){
			currentLetter = "f";
		}
		else if(Input.GetKeyDown("g")){
			currentLetter = "g";
		}
		else if(Input.GetKeyDown("h")){
			currentLetter = "h";
		}
		else if(Input.GetKeyDown("i")){
			currentLetter = "i";
		}
		else if(Input.GetKeyDown("j")){
			currentLetter = "j";
		}
		else if(Input.GetKeyDown("k")){
			currentLetter = "k";
		}
		else if(Input.GetKeyDown("l")){
			currentLetter = "l";
		}
		else if(Input.GetKeyDown("m")){
			currentLetter = "m";
		}
		else if(Input.GetKeyDown("n")){
			currentLetter = "n";
		}
		else if(Input.GetKeyDown("o")){
			currentLetter = "o";
		}
		else if(Input.GetKeyDown("p")){
			currentLetter = "p";
		}
		else if(Input.GetKeyDown("q")){
			currentLetter = "q";
		}
		else if(Input.GetKeyDown("r")){
			currentLetter = "r";
		}
		else if(Input.GetKeyDown("s")){
			currentLetter = "s";
		}
		else if(Input.GetKeyDown("t")){
			currentLetter = "t";
		}
		else if(Input.GetKeyDown("u")){
			currentLetter = "u";
		}
		else if(Input.GetKeyDown("v")){
			currentLetter = "v";
		}
		else if(Input.GetKeyDown("w")){
			currentLetter = "w";
		}
		else if(Input.GetKeyDown("x")){
			currentLetter = "x";
		}
		else if(Input.GetKeyDown("y")){
			currentLetter = "y";
		}
		else if(Input.GetKeyDown("z")){
			currentLetter = "z";
		}
		else if(Input.GetKeyDown(KeyCode.Alpha0)){
			currentLetter = "0";
		}
		else if(Input.GetKeyDown(KeyCode.Keypad0)){
			currentLetter = "0";
		}
		else if(Input.GetKeyDown(KeyCode.Alpha1)){
			currentLetter = "1";
		}
		else if(Input.GetKeyDown(KeyCode.Keypad1)){
			currentLetter = "1";
		}
		else if(Input.GetKeyDown(KeyCode.Alpha2)){
			currentLetter = "2";
		}
		else if(Input.GetKeyDown(KeyCode.Keypad2)){
			currentLetter = "2";
		}
		else if(Input.GetKeyDown(KeyCode.Alpha3)){
			currentLetter = "3";
		}
		else if(Input.GetKeyDown(KeyCode.Keypad3)){
			currentLetter = "3";
		}
		else if(Input.GetKeyDown(KeyCode.Alpha4)){
			currentLetter = "4";
		}
		else if(Input.GetKeyDown(KeyCode.Keypad4)){
			currentLetter = "4";
		}
		else if(Input.GetKeyDown(KeyCode.Alpha5)){
			currentLetter = "5";
		}
		else if(Input.GetKeyDown(KeyCode.Keypad5)){
			currentLetter = "5";
		}
		else if(Input.GetKeyDown(KeyCode.Alpha6)){
			currentLetter = "6";
		}
		else if(Input.GetKeyDown(KeyCode.Keypad6)){
			currentLetter = "6";
		}
		else if(Input.GetKeyDown(KeyCode.Alpha7)){
			currentLetter = "7";
		}
		else if(Input.GetKeyDown(KeyCode.Keypad7)){
			currentLetter = "7";
		}
		else if(Input.GetKeyDown(KeyCode.Alpha8)){
			currentLetter = "8";
		}
		else if(Input.GetKeyDown(KeyCode.Keypad8)){
			currentLetter = "8";
		}
		else if(Input.GetKeyDown(KeyCode.Alpha9)){
			currentLetter = "9";
		}
		else if(Input.GetKeyDown(KeyCode.Keypad9)){
			currentLetter = "9";
		}
		else if(Input.GetKeyDown(KeyCode.Backspace)){
			currentLetter = "backspace";
		}
	}
}
