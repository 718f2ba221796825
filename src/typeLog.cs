/*
 * Shows the log-entry prompt while typing.entryLog is set, collects typed keys into a buffer, and
 * draws it word-wrapped to a rendered width with a blinking cursor. Each key is read by
 * getKeyIndex into currentLetter and applied on the next Update, where formatText also counts
 * lines so typing stops at the line cap. currentState moves from "askYesNo" to "writeLog": "yes"
 * reloads an earlier log for planetGen.coordinates from the static logEntries list, and confirming
 * a log stores it in the last entry. Both "no" and a saved log clear this prompt and the typing
 * console, then either load the "end" scene or play the "open" animation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class typeLog : MonoBehaviour
{
	/// <summary>
	/// Cached in Start; Update shows it only while typing.entryLog is true and hides it otherwise.
	/// </summary>
	MeshRenderer thisrenderer;

	public Transform blackStuff;
	public Transform wannaWrite;

	bool isPressed = false;

	TextMesh textmesh;

	/// <summary>
	/// Raw typed text with no line breaks; formatText adds breaks only for display and saving.
	/// </summary>
	string currentText = string.Empty;

	public float timeBlink = 0.5f;
	/// <summary>
	/// Pending character from getKeyIndex, or "backspace"; Update applies it and then resets it to
	/// null.
	/// </summary>
	public string currentLetter;
	public bool canType = true;
	/// <summary>
	/// Seconds spent in the error lockout, compared against timerCantTypeAfterMistake (1 s by
	/// default).
	/// </summary>
	public float timerCantType = 0f;
	public float timerCantTypeAfterMistake = 1f;

	/// <summary>
	/// Prompt stage: "askYesNo" waits for yes or no, and "writeLog" takes the log text.
	/// </summary>
	public string currentState = "askYesNo";

	/// <summary>
	/// Static, so entries outlive this component and are shared; reads search it newest first, and
	/// writes always target the last element.
	/// </summary>
	public static List<logClass> logEntries = new List<logClass> ();

	public int lineLength = 20;
	public int totalLength = 160;

	public float lineWidth = 0.7f;
	/// <summary>
	/// Maximum line count; once formatText has counted this many overflows, Update accepts no more
	/// letters.
	/// </summary>
	public float nbOfLines = 5;
	/// <summary>
	/// Line-break count from the latest formatText call, which Update reads to cap input.
	/// </summary>
	float nbLines;

	/// <summary>
	/// Greedy word wrap by measured width: each word is added to the current line, the TextMesh is
	/// filled with that line to measure it, and an overflowing word starts a new line. textObj.text
	/// is left holding the last measured line, so callers assign the result afterwards. Every word
	/// is followed by a space.
	/// </summary>
	string formatText (string textToFormat, TextMesh textObj, float desiredWidthOfMesh) {
		
		string [] s = textToFormat.Split (" "[0]);

		string textToReturn = string.Empty;
		string temp = string.Empty;

		nbLines = 0;
		for (int i = 0 ; i < s.Length ; i++) {

			temp += s [i]+" ";
			textObj.text = temp;

			// Bounds are axis-aligned in world space, so the rotation is reset to identity to
			// measure the unrotated width and then restored.
			Quaternion tempQuat = textObj.transform.rotation;
			textObj.transform.rotation = Quaternion.identity;
			float box = textObj.renderer.bounds.size.x;
			textObj.transform.rotation = tempQuat;

			if(box > desiredWidthOfMesh) {
				nbLines++;
				// With nbOfLines 5, each of the first four overflows inserts a break. From the
				// fifth on, the word is appended without a break, and temp keeps growing, so every
				// later word also counts as an overflow.
				if(nbLines < nbOfLines) {
					temp = s [i]+" ";
					textToReturn = textToReturn +"\n"+s[i]+" ";
				}
				else {
					textToReturn = textToReturn + s [i] + " ";
				}
			}
			else {
				textToReturn = textToReturn + s [i] + " ";
			}
		}

		return textToReturn;

	}

	/// <summary>
	/// Wraps by character count rather than rendered width. Example with lineLength 5 and "ab cd
	/// ef": line becomes " ab"; " ab cd" is 6 long, so " ab\n" goes to result and line becomes
	/// "cd"; then "cd ef" fits. The result " ab\ncd ef" loses its first char to give "ab\ncd ef".
	/// </summary>
	string ResolveTextSize (string input, int lineLength)
	{
	
		// Split our string into words
			string[] words = input.Split ( " "[0] );
	
		// Prepare result
			string result = string.Empty;

	
		// Temp line string
			string line = string.Empty;
		
		
		// for each all words
			foreach ( string s in words )
		{
			// Append current word into line
			string temp = line + " " + s;
			
			// If line length is bigger than lineLength
			if ( temp.Length > lineLength )
			{
				
				// Append current line into result
				result += line + "\n";
				
				// Remain word append into new line
				line = s;
			}
			
			// Append current word into current line
			else {
				line = temp;
			}
		}
		
		// Append last line into result
		result += line;
		
		// Remove first " " char
		return result.Substring ( 1, result.Length-1 );
	}

	/// <summary>
	/// Starts hidden with empty text; Update shows the renderer once typing.entryLog becomes true.
	/// </summary>
	void Start () {
		thisrenderer = GetComponent<MeshRenderer>();
		thisrenderer.enabled = false;

		textmesh = GetComponent<TextMesh> ();
		textmesh.text = string.Empty;

		transform.GetComponent<MeshRenderer> ().enabled = false;
	}

	void Awake () {
	}

	void Update () {

		if (typing.entryLog) {

			if(thisrenderer.enabled == false) {
				thisrenderer.enabled = true;
			}

			if (canType) {

				// The letter captured on the previous frame is applied before new keys are read,
				// so each key appears one frame after it is pressed.
				if (isPressed) {

					// Backspace on an empty buffer does nothing, and currentLetter stays
					// "backspace" until a mapped key replaces it.
					if(currentLetter == "backspace" && currentText.Length > 0) {
						currentText = currentText.Remove(currentText.Length-1);
						currentLetter = null;
					}
					else if(currentLetter != null && currentLetter != "backspace") {
						// Letters are dropped once the line cap is reached, but backspace still
						// works, so the text can shrink below the cap again.
						if(nbLines < nbOfLines) {
							currentText += currentLetter;
						}
						currentLetter = null;
					}
					isPressed = false;
				}

				if (Input.anyKeyDown) {
					isPressed = true;
					getKeyIndex ();
				}


				// With timeBlink 0.5, the cursor shows while time modulo 0.5 lies between 0.25 and
				// 0.5. The other half draws a fully transparent underscore, so the text does not
				// shift.
				if (Time.timeSinceLevelLoad % timeBlink > timeBlink * 0.5f) {
					textmesh.text = formatText(currentText, textmesh, lineWidth) + "_";
				} else if (Time.timeSinceLevelLoad % timeBlink < timeBlink * 0.5f) {
					textmesh.text = formatText(currentText, textmesh, lineWidth) + "<color=#ffffff00>_</color>";
				}

				if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) {
						// Clears the flag set by this frame's key press, so nothing is applied on
						// the next frame.
						isPressed = false;
					if(currentState == "askYesNo") {
						if(currentText == "yes") {
							currentState = "writeLog";
							wannaWrite.renderer.enabled = false;
							textmesh.text = string.Empty;
							currentText = string.Empty;
							
							// Searches newest first for an entry whose coordinates equal
							// planetGen.coordinates. The newest entry counts only if its log is
							// non-empty; older matches count even when empty. Setting i to -1
							// stops the loop at the first hit.
							for (int i = logEntries.Count-1; i >= 0; i--) {
								if(logEntries[i].coordinates == planetGen.coordinates) {
									if((i == logEntries.Count-1) && logEntries[i].log != string.Empty || (i < logEntries.Count-1)) {
										// Stored logs carry formatText's line breaks; removing
										// them leaves a flat buffer that formatText can wrap
										// again.
										currentText = logEntries[i].log.Replace("\n", string.Empty);
										i = -1;
									}
								}
							}
						}
						else if(currentText == "no") {
							// Both the prompt and the console text are cleared, and currentState
							// ends back at "askYesNo" before the scene continues.
							currentState = "nope";
							textmesh.text = string.Empty;
							currentText = string.Empty;
							wannaWrite.renderer.enabled = false;
							thisrenderer.enabled = false;
							Camera.main.GetComponentInChildren<typing>().currentText = string.Empty;
							Camera.main.GetComponentInChildren<typing>().currentLetter = string.Empty;
							currentState = "askYesNo";
							// At an age equal to or above ageDeath, the "end" scene is loaded
							// instead of playing "open".
							if(Camera.main.GetComponentInChildren<typing>().age >= Camera.main.GetComponentInChildren<typing>().ageDeath) {
								Application.LoadLevel("end");
							}
							else {
								blackStuff.GetComponent<Animator>().SetTrigger("open");
							}
						}

						else if(currentText != string.Empty) {
							// Any other non-empty answer shows an error and starts the lockout; an
							// empty answer is ignored.
							textmesh.text = "*_command_unknown";
							canType = false;
							timerCantType = 0.0f;
						}
					}
					else if(currentState == "writeLog") {


						// Requires logEntries to hold at least one entry; the wrapped text, breaks
						// included, overwrites the last entry's log.
						logEntries[logEntries.Count-1].log = formatText(currentText, textmesh, lineWidth);

						for (int i = 0; i < logEntries.Count; i++) {
							Debug.Log (i+" "+logEntries[i].coordinates+" - "+logEntries[i].log);
						}


						textmesh.text = string.Empty;
						currentText = string.Empty;
						wannaWrite.renderer.enabled = false;
						thisrenderer.enabled = false;
						Camera.main.GetComponentInChildren<typing>().currentText = string.Empty;
						Camera.main.GetComponentInChildren<typing>().currentLetter = string.Empty;
						currentState = "askYesNo";
								
						if(Camera.main.GetComponentInChildren<typing>().age >= Camera.main.GetComponentInChildren<typing>().ageDeath) {
							Application.LoadLevel("end");
						}
						else {
							blackStuff.GetComponent<Animator>().SetTrigger("open");
						}


						
					}

				}
			}
			
			else {
				// During the lockout, any key clears the error and is captured as the first letter
				// of new input, applied on the next frame.
				if (Input.anyKeyDown) {
					currentText = string.Empty;
					textmesh.text = string.Empty;
					getKeyIndex ();
					isPressed = true;
					canType = true;
				}
				else{
					// Otherwise the error stays until timerCantType reaches
					// timerCantTypeAfterMistake (for example 1 s) and then clears.
					timerCantType += Time.deltaTime;
					if(timerCantType >= timerCantTypeAfterMistake) {
						canType = true;
						textmesh.text = string.Empty;
						currentText = string.Empty;
					}
				}
			}
		} else {
			if(thisrenderer.enabled == true) {
				thisrenderer.enabled = false;
			}
		}
	}

	/// <summary>
	/// Maps the first pressed key in this order to a character: a–z, top-row or keypad digits,
	/// space, and "?" for the Question, Comma or Slash keys. Backspace yields "backspace", and
	/// unmapped keys leave currentLetter unchanged.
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
		else if(Input.GetKeyDown(KeyCode.Space)){
			currentLetter = " ";
		}

		
		else if(Input.GetKeyDown(KeyCode.Question) || Input.GetKeyDown(KeyCode.Comma) || Input.GetKeyDown(KeyCode.Slash)){
			currentLetter = "?";
		}
		else if(Input.GetKeyDown(KeyCode.Backspace)){
			currentLetter = "backspace";
		}

	}
}
