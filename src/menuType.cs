/*
 * Runs a typed text menu on this object's TextMesh, and does nothing until the main camera's
 * menuCam reports hasFinishedWritingText. A key press is read by getKeyIndex into currentLetter,
 * and the next frame's Update appends it to tempText (or deletes a character) and redraws it with
 * a trailing "_". Enter compares tempText against the main-menu commands, or against the credits
 * commands when creditsView is set. "play" fires the camera animator's "close" trigger and then
 * fades the camera's music. An unknown command shows an error message for
 * timerCantTypeAfterMistake seconds before the typed text is redrawn.
 */
using UnityEngine;
using System;

public class menuType : MonoBehaviour {

	/// <summary>
	/// Command typed so far, without the "_" cursor shown after it on screen.
	/// </summary>
	private bool isAlphaNum;
	private string tempText = string.Empty;
	/// <summary>
	/// Set on the frame a key goes down and consumed on the following frame, so each key is applied
	/// one frame after it is pressed.
	/// </summary>
	private bool isPressed;

	private TextMesh textmesh;

	public bool canType = true;
	public string currentLetter;

	public float timerCantType;
	/// <summary>
	/// Seconds the unknown-command message stays before the typed text is redrawn.
	/// </summary>
	public float timerCantTypeAfterMistake = 1;

	public bool creditsView;

	/// <summary>
	/// Once set by "play", the music volume falls by Time.deltaTime each frame, so a volume of 1
	/// reaches 0 in about one second.
	/// </summary>
	private bool initiatePlay;

	// Use this for initialization
	void Start () {
		textmesh = GetComponent<TextMesh>();
		textmesh.text = "_";

	
	}
	
	// Update is called once per frame
	void Update () {
		if(Camera.main.GetComponent<menuCam>().hasFinishedWritingText){

		if(initiatePlay && Camera.main.audio.volume > 0){
			Camera.main.audio.volume -= Time.deltaTime;
		}

		//BACKSPACE + WRITE
		if(isPressed){
			// An empty tempText leaves currentLetter untouched on backspace.
			if(currentLetter == "backspace"){
				if(tempText.Length > 0){
					tempText = tempText.Remove(tempText.Length-1);
					currentLetter = null;
					textmesh.text = tempText + "_";
				}
			}else if(currentLetter != null && currentLetter != "backspace"){
				tempText = tempText + currentLetter;
				currentLetter = null;
				textmesh.text = tempText + "_";
			}
			isPressed = false;
		}
		
		// This check runs after the write block, so the letter read here is only written on the
		// next frame.
		if(Input.anyKeyDown){
			isPressed = true;
			getKeyIndex();
		}

		// ENTER
		if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)){
			// Enter also counts as anyKeyDown, so isPressed is cleared here to stop the next frame
			// from treating Enter as a letter.
			isPressed = false;
			// Main-menu commands apply only while not in credits and before play has begun; in
			// every other case the credits command list below is used.
			if(!creditsView && !initiatePlay){
				if(tempText == "play"){
					tempText = String.Empty;
					textmesh.text = "_";

					Camera.main.GetComponentInChildren<Animator>().SetTrigger("close");
					initiatePlay = true;

				}else if(tempText == "credits"){
					tempText = String.Empty;
					textmesh.text = "_";
					creditsView = true;
				}else{
					tempText = String.Empty;
					// The typed text is already cleared, so when the lockout ends the display
					// returns to a bare "_".
					textmesh.text = "*_unknown_command_";
					timerCantType = 0;
					canType = false;
				}


			}
			else {
				// Each credits command clears the input and opens a web page; several names share
				// one page.
				if(tempText == "samdurand"){
					tempText = String.Empty;
					textmesh.text = "_";
					Application.OpenURL("http://samdurand.example");
				}
				else if(tempText == "spacecowboy") {
					tempText = String.Empty;
					textmesh.text = "_";
					Application.OpenURL("http://itch.io/jam/space-cowboy-jam");
				}
				else if(tempText == "jordanlee") {
					tempText = String.Empty;
					textmesh.text = "_";
					Application.OpenURL("http://jordanlee.example/");
				}
				else if(tempText == "camillemoreau") {
					tempText = String.Empty;
					textmesh.text = "_";
					Application.OpenURL("http://camillemoreau.example/");
				}
				else if(tempText == "remi") {
					tempText = String.Empty;
					textmesh.text = "_";
					Application.OpenURL("http://remi.example/");
				}
				else if(tempText == "max") {
					tempText = String.Empty;
					textmesh.text = "_";
					Application.OpenURL("http://max.example/");
				}
				else if(tempText == "nina") {
					tempText = String.Empty;
					textmesh.text = "_";
					Application.OpenURL("http://nina.example/");
				}
				else if(tempText == "leo") {
					tempText = String.Empty;
					textmesh.text = "_";
					Application.OpenURL("http://leo.example/");
				}
				else if(tempText == "paulb") {
					tempText = String.Empty;
					textmesh.text = "_";
					Application.OpenURL("http://paulb.example/");
				}
				else if(tempText == "welvabex" || tempText == "lansarix" || tempText == "klondksyst" || tempText == "teldelio") {
					tempText = String.Empty;
					textmesh.text = "_";
					Application.OpenURL("http://teldelio.example/");
				}
				else if(tempText == "return" || tempText == "back"){
					tempText = String.Empty;
					textmesh.text = "_";
					creditsView = false;
				}
				else{
					tempText = String.Empty;
					textmesh.text = "*_unknown_command_";
					timerCantType = 0;
					canType = false;
				}
			
			}

		}

		// CANT TYPE
		if(!canType){
			// Example: with the default limit of 1, about one second of frame time passes before
			// canType is restored.
			timerCantType += Time.deltaTime;
			if(timerCantType >= timerCantTypeAfterMistake){
				canType = true;
				textmesh.text = tempText + "_";
			}
		}
		}
	}

	/// <summary>
	/// Maps the key pressed this frame to one lowercase character or "backspace". The first
	/// matching key in the chain wins. For each digit the keypad key is tested before the top-row
	/// key, and both give the same character.
	/// </summary>
	private void getKeyIndex(){

		if(Input.GetKeyDown("a")){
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
		else if(Input.GetKeyDown(KeyCode.Keypad0)){ 
			currentLetter = "0";
		}
		else if(Input.GetKeyDown(KeyCode.Alpha0)){ 
			currentLetter = "0";
		}
		else if(Input.GetKeyDown(KeyCode.Keypad1)){ 
			currentLetter = "1";
		}
		else if(Input.GetKeyDown(KeyCode.Alpha1)){ 
			currentLetter = "1";
		}
		else if(Input.GetKeyDown(KeyCode.Keypad2)){ 
			currentLetter = "2";
		}
		else if(Input.GetKeyDown(KeyCode.Alpha2)){ 
			currentLetter = "2";
		}
		else if(Input.GetKeyDown(KeyCode.Keypad3)){ 
			currentLetter = "3";
		}
		else if(Input.GetKeyDown(KeyCode.Alpha3)){ 
			currentLetter = "3";
		}
		else if(Input.GetKeyDown(KeyCode.Keypad4)){ 
			currentLetter = "4";
		}
		else if(Input.GetKeyDown(KeyCode.Alpha4)){ 
			currentLetter = "4";
		}
		else if(Input.GetKeyDown(KeyCode.Keypad5)){ 
			currentLetter = "5";
		}
		else if(Input.GetKeyDown(KeyCode.Alpha5)){ 
			currentLetter = "5";
		}
		else if(Input.GetKeyDown(KeyCode.Keypad6)){ 
			currentLetter = "6";
		}
		else if(Input.GetKeyDown(KeyCode.Alpha6)){ 
			currentLetter = "6";
		}
		else if(Input.GetKeyDown(KeyCode.Keypad7)){ 
			currentLetter = "7";
		}
		else if(Input.GetKeyDown(KeyCode.Alpha7)){ 
			currentLetter = "7";
		}
		else if(Input.GetKeyDown(KeyCode.Keypad8)){ 
			currentLetter = "8";
		}
		else if(Input.GetKeyDown(KeyCode.Alpha8)){ 
			currentLetter = "8";
		}
		else if(Input.GetKeyDown(KeyCode.Keypad9)){ 
			currentLetter = "9";
		}
		else if(Input.GetKeyDown(KeyCode.Alpha9)){ 
			currentLetter = "9";
		}
		else if(Input.GetKeyDown(KeyCode.Backspace)){ 
			currentLetter = "backspace";
		}
	}


}
