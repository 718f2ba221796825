/*
 * Runs a six-character warp-coordinate prompt on a TextMesh. While its own renderer is visible,
 * Update collects one key per frame through getKeyIndex, shows the entry in dot-separated pairs,
 * and stops taking input at six characters. A wholly numeric entry is split into three two-digit
 * values for X, Y and Z and published through the static nextCoord. Pressing Enter hands those
 * values to planetGen.coordinates and starts the warp through warpFov.fovBoost, an animator
 * trigger and a fuel deduction. Any other key cancels, and a non-numeric entry shows an error
 * label for a set time before the prompt hides itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class warpCoordPrompt : MonoBehaviour
{
    /// <summary>
    /// Seconds the invalid-entry label stays up before the prompt closes, measured against
    /// Time.deltaTime accumulated in timerCantType.
    /// </summary>
    public float timerCantTypeAfterMistake = 1.4f;

    /// <summary>
    /// True while characters are being collected. It turns false once six are entered, which
    /// switches Update to the validate-or-confirm branch, and each exit from that branch sets it
    /// back to true.
    /// </summary>
    public bool prompting = true;
    private TextMesh textmesh = null;
    private MeshRenderer thisrenderer;
    /// <summary>
    /// Raw entry without separators, at most six characters because input stops at that length; the
    /// displayed text is rebuilt from it.
    /// </summary>
    private string currentText = string.Empty;
    /// <summary>
    /// Set when a key goes down and consumed on the following frame, so each keystroke reaches
    /// currentText one frame after it is pressed.
    /// </summary>
    private bool isPressed = false;
    /// <summary>
    /// Pending key as a one-character string, or the marker "backspace"; reset to null once a
    /// character is added or removed.
    /// </summary>
    private string currentLetter = null;
    public Transform warpTextHelp;
    public Transform warpTextValidation;
    public Transform warpTextInvalid;
    public Transform warpTextAsk;
    public Transform textFuel;
    public Transform typingText;

    /// <summary>
    /// Receives the whole six-character entry parsed as one int; within this class only whether
    /// that parse succeeds is used.
    /// </summary>
    public int coordout;
    /// <summary>
    /// Static and so shared across classes; rewritten every frame while a valid code awaits
    /// confirmation.
    /// </summary>
    public static Vector3 nextCoord = Vector3.zero;
    /// <summary>
    /// Two-digit parts of the entry: characters 0–1, 2–3 and 4–5, each from 0 to 99.
    /// </summary>
    private int coordX;
    private int coordY;
    private int coordZ;

    bool isAlphaNum = false;
    bool isValid = false;

    /// <summary>
    /// Time spent so far showing the invalid label; reset to zero when it reaches the limit.
    /// </summary>
    private float timerCantType = 0f;

    public Transform spaceShipAnim;

    // Use this for initialization
    void Start()
    {
        // Update treats this renderer's enabled state as the prompt being open, and this class
        // only ever disables it.
        textmesh = GetComponent<TextMesh>();
        thisrenderer = GetComponent<MeshRenderer>();
        textmesh.text = string.Empty;
        warpTextHelp.GetComponent<MeshRenderer>().enabled = false;
        warpTextValidation.GetComponent<MeshRenderer>().enabled = false;
        warpTextInvalid.GetComponent<MeshRenderer>().enabled = false;
        warpTextAsk.GetComponent<MeshRenderer>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The prompt is active only while this object's own renderer is visible; otherwise the
        // final else branch clears leftover text.
        if (thisrenderer.enabled)
        {
            warpTextAsk.GetComponent<MeshRenderer>().enabled = true;
            if (prompting)
            {
                warpTextHelp.GetComponent<MeshRenderer>().enabled = true;
                warpTextValidation.GetComponent<MeshRenderer>().enabled = false;
                // Applies the key recorded on an earlier frame before the anyKeyDown check below
                // records a new one, which gives the one-frame delay.
                if (isPressed)
                {

                    // Backspace with nothing typed falls through both branches and leaves
                    // currentLetter holding the marker.
                    if (currentLetter == "backspace" && currentText.Length > 0)
                    {
                        currentText = currentText.Remove(currentText.Length - 1);
                        currentLetter = null;

                        textmesh.text = string.Empty;
                        // Rebuilds the display from scratch, putting a dot before the characters
                        // at index 2 and 4; "123456" shows as "12·34·56" and "1234" as "12·34".
                        for (int i = 0; i < currentText.Length; i++)
                        {
                            if (i == 2 || i == 4)
                            {
                                textmesh.text += "·" + currentText[i];
                            }
                            else
                            {
                                textmesh.text += currentText[i];
                            }
                        }


                    }
                    else if (currentLetter != null && currentLetter != "backspace")
                    {
                        currentText += currentLetter;
                        currentLetter = null;

                        textmesh.text = string.Empty;
                        // Same dot formatting as after a backspace.
                        for (int i = 0; i < currentText.Length; i++)
                        {
                            if (i == 2 || i == 4)
                            {
                                textmesh.text += "·" + currentText[i];
                            }
                            else
                            {
                                textmesh.text += currentText[i];
                            }
                        }
                    }

                    isPressed = false;

                    // At six characters input stops, and the whole entry must parse as an int to
                    // be valid, so any letter makes it invalid: "12a456" fails while "050607"
                    // succeeds.
                    if (currentText.Length >= 6)
            {
                prompting = false;
                if (Int32.TryParse(currentText, out coordout))
                {
                    isValid = true;
                    }
                else
                {
                    isValid = false;
                }
            }
            }
            // getKeyIndex stores at most one mapped key per frame, in its own check order.
            if (Input.anyKeyDown)
            {
                isPressed = true;
                getKeyIndex();
            }


            }
            else {
                // Clears the flag that a key pressed on the frame the sixth character was applied
                // would have set, so it is not applied as input.
                if (isPressed)
                {
                    isPressed = false;
                }

                if (isValid)
                {

                    warpTextHelp.GetComponent<MeshRenderer>().enabled = false;
                    warpTextValidation.GetComponent<MeshRenderer>().enabled = true;

                    // The entry is exactly six digits here, so all three two-character slices
                    // exist; "050607" gives X=5, Y=6, Z=7.
                    Int32.TryParse(currentText.Substring(0, 2), out coordX);
                    Int32.TryParse(currentText.Substring(2, 2), out coordY);
                    Int32.TryParse(currentText.Substring(4, 2), out coordZ);
                    nextCoord = new Vector3(coordX, coordY, coordZ);

                    // Enter on the main keyboard or the keypad confirms; any other key cancels in
                    // the branch below.
                    if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
                    {

                        // Hands the coordinates over, hides every prompt label and this text,
                        // mutes ambienSound and sets warpFov.fovBoost, which warpFov.FixedUpdate
                        // uses to run the camera zoom and the warp animator triggers.
                        planetGen.coordinates = new Vector3(coordX, coordY, coordZ);
                        textmesh.text = string.Empty;
                        this.currentText = string.Empty;
                        warpTextHelp.GetComponent<MeshRenderer>().enabled = false;
                        warpTextValidation.GetComponent<MeshRenderer>().enabled = false;
                        warpTextInvalid.GetComponent<MeshRenderer>().enabled = false;
                        warpTextAsk.GetComponent<MeshRenderer>().enabled = false;
                        this.GetComponent<MeshRenderer>().enabled = false;
                        ambienSound.volume = 0f;
                        warpFov.fovBoost = true;
                        typing.warpCoord = false;
                        prompting = true;

                        spaceShipAnim.GetComponent<Animator>().SetTrigger("prepaWarp");

                        // Takes one unit of fuel from the typing component on the sibling named
                        // typingText, then redraws the gauge from the component referenced by the
                        // typingText field.
                        transform.parent.FindChild("typingText").GetComponent<typing>().fuel -= 1f;
                        textFuel.GetComponent<TextMesh>().text = string.Empty;
                        // Ten-slot gauge: n = ceil(fuel / maxFuel × 10) bars drawn as "I",
                        // preceded by 10 − n dots. With fuel 4.5 of 10, n = 5 and the text becomes
                        // ".....IIIII  fuel".
                        for (int i = Mathf.CeilToInt((typingText.GetComponent<typing>().fuel / typingText.GetComponent<typing>().maxFuel) * 10); i < 10; i++)
                        {
                            textFuel.GetComponent<TextMesh>().text += ".";
                        }

                        for (int i = Mathf.CeilToInt((typingText.GetComponent<typing>().fuel / typingText.GetComponent<typing>().maxFuel) * 10); i > 0; i--)
                        {
                            textFuel.GetComponent<TextMesh>().text += "I";
                        }
                        textFuel.GetComponent<TextMesh>().text += "  fuel";
                    }
                    else if (Input.anyKeyDown)
                    {

                        // Cancel path: the same cleanup as confirming, but with no warp and no
                        // fuel cost, and typing.typeMode is turned back on.
                        textmesh.text = string.Empty;
                        this.currentText = string.Empty;
                        warpTextHelp.GetComponent<MeshRenderer>().enabled = false;
                        warpTextValidation.GetComponent<MeshRenderer>().enabled = false;
                        warpTextInvalid.GetComponent<MeshRenderer>().enabled = false;
                        warpTextAsk.GetComponent<MeshRenderer>().enabled = false;
                        this.GetComponent<MeshRenderer>().enabled = false;
                        typing.warpCoord = false;
                        typing.typeMode = true;
                        prompting = true;


                    }
                }
                else
                {
                    warpTextHelp.GetComponent<MeshRenderer>().enabled = false;

                    warpTextInvalid.GetComponent<MeshRenderer>().enabled = true;

                    // An invalid entry keeps the error label up and ignores keys until the
                    // accumulated time reaches timerCantTypeAfterMistake (1.4 s by default), then
                    // hides the prompt and returns to typing mode.
                    timerCantType += Time.deltaTime;

                    if (timerCantType >= timerCantTypeAfterMistake)
                    {
                        timerCantType = 0f;
                        textmesh.text = string.Empty;
                        this.currentText = string.Empty;
                        warpTextHelp.GetComponent<MeshRenderer>().enabled = false;
                        warpTextValidation.GetComponent<MeshRenderer>().enabled = false;
                        warpTextInvalid.GetComponent<MeshRenderer>().enabled = false;
                        warpTextAsk.GetComponent<MeshRenderer>().enabled = false;
                        this.GetComponent<MeshRenderer>().enabled = false;
                        typing.warpCoord = false;
                        typing.typeMode = true;
                        prompting = true;
                    }
                }
            }

        }
        else
        {

            // While the prompt is hidden, clears any leftover entry so the next opening starts
            // empty.
            if (textmesh.text != string.Empty)
            {
                textmesh.text = string.Empty;
                this.currentText = string.Empty;
            }
        }
    }
    /// <summary>
    /// Translates this frame's key-down into currentLetter through an else-if chain, so only the
    /// first match counts: letters a–z first, then digits with the keypad checked before the top
    /// row, then Backspace. If nothing matches, currentLetter is left as it was.
    /// </summary>
    void getKeyIndex()
    {
        if (Input.GetKeyDown("a")) {
            currentLetter = "a";
        }
        else if (Input.GetKeyDown("b"))
        {
            currentLetter = "b";
        }
        else if (Input.GetKeyDown("c"))
        {
            currentLetter = "c";
        }
        else if (Input.GetKeyDown("d"))
        {
            currentLetter = "d";
        }
        else if (Input.GetKeyDown("e"))
        {
            currentLetter = "e";
        }
        else if (Input.GetKeyDown("f"))
        {
            currentLetter = "f";
        }
        else if (Input.GetKeyDown("g"))
        {
            currentLetter = "g";
        }
        else if (Input.GetKeyDown("h"))
        {
            currentLetter = "h";
        }
        else if (Input.GetKeyDown("i"))
        {
            currentLetter = "i";
        }
        else if (Input.GetKeyDown("j"))
        {
            currentLetter = "j";
        }
        else if (Input.GetKeyDown("k"))
        {
            currentLetter = "k";
        }
        else if (Input.GetKeyDown("l"))
        {
            currentLetter = "l";
        }
        else if (Input.GetKeyDown("m"))
        {
            currentLetter = "m";
        }
        else if (Input.GetKeyDown("n"))
        {
            currentLetter = "n";
        }
        else if (Input.GetKeyDown("o"))
        {
            currentLetter = "o";
        }
        else if (Input.GetKeyDown("p"))
        {
            currentLetter = "p";
        }
        else if (Input.GetKeyDown("q"))
        {
            currentLetter = "q";
        }
        else if (Input.GetKeyDown("r"))
        {
            currentLetter = "r";
        }
        else if (Input.GetKeyDown("s"))
        {
            currentLetter = "s";
        }
        else if (Input.GetKeyDown("t"))
        {
            currentLetter = "t";
        }
        else if (Input.GetKeyDown("u"))
        {
            currentLetter = "u";
        }
        else if (Input.GetKeyDown("v"))
        {
            currentLetter = "v";
        }
        else if (Input.GetKeyDown("w"))
        {
            currentLetter = "w";
        }
        else if (Input.GetKeyDown("x"))
        {
            currentLetter = "x";
        }
        else if (Input.GetKeyDown("y"))
        {
            currentLetter = "y";
        }
        else if (Input.GetKeyDown("z"))
        {
            currentLetter = "z";
        }
        else if (Input.GetKeyDown(KeyCode.Keypad0))
        {
            currentLetter = "0";
        }
        else if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            currentLetter = "0";
        }
        else if (Input.GetKeyDown(KeyCode.Keypad1))
        {
            currentLetter = "1";
        }
        else if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            currentLetter = "1";
        }
        else if (Input.GetKeyDown(KeyCode.Keypad2))
        {
            currentLetter = "2";
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            currentLetter = "2";
        }
        else if (Input.GetKeyDown(KeyCode.Keypad3))
        {
            currentLetter = "3";
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            currentLetter = "3";
        }
        else if (Input.GetKeyDown(KeyCode.Keypad4))
        {
            currentLetter = "4";
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            currentLetter = "4";
        }
        else if (Input.GetKeyDown(KeyCode.Keypad5))
        {
            currentLetter = "5";
        }
        else if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            currentLetter = "5";
        }
        else if (Input.GetKeyDown(KeyCode.Keypad6))
        {
            currentLetter = "6";
        }
        else if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            currentLetter = "6";
        }
        else if (Input.GetKeyDown(KeyCode.Keypad7))
        {
            currentLetter = "7";
        }
        else if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            currentLetter = "7";
        }
        else if (Input.GetKeyDown(KeyCode.Keypad8))
        {
            currentLetter = "8";
        }
        else if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            currentLetter = "8";
        }
        else if (Input.GetKeyDown(KeyCode.Keypad9))
        {
            currentLetter = "9";
        }
        else if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            currentLetter = "9";
        }
        else if (Input.GetKeyDown(KeyCode.Backspace))
        {
            currentLetter = "backspace";
        }
    }
}
