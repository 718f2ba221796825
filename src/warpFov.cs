/*
 * Drives the camera on this object. While not disembarked, it keeps lookAt on at the original
 * local position. A warp requested through the static fovBoost narrows the field of view to
 * minFov, fires the closing and warp animator triggers once, then widens it to maxFov and clears
 * the flag. When disembarked, the camera instead snaps each physics step to the cameraPoint under
 * currentScenery or, if none is set, under the spaceship.
 */
using UnityEngine;

public class warpFov : MonoBehaviour {
    public static bool disembarked = false;
    float regFov;
    public static bool fovBoost = false;
    public float maxFov = 160;
    public float minFov = 52;
    public float vitesseBoost = 10;
    public float vitesseZoom = 0.5f;
    public Transform spaceShip;
    public Transform blackStuff;
    public Transform warpCoordIndic;
    public Transform commandsIndic;
    public Transform fuelIndic;

    public static GameObject currentScenery = null;

    Vector3 iniPos;

    bool zoomin = true;
	// Use this for initialization
	void Start () {
        regFov = this.camera.fieldOfView;
        iniPos = transform.localPosition;
	}
	
	void FixedUpdate () {

        // Returning aboard re-enables lookAt and puts the camera back at the local position
        // recorded in Start.
        if (!disembarked && !GetComponent<lookAt>().enabled)
        {
            GetComponent<lookAt>().enabled = true;
            transform.localPosition = iniPos;
        }

        if (fovBoost)
        {
            warpCoordIndic.GetComponent<MeshRenderer>().enabled = false;
            commandsIndic.GetComponent<MeshRenderer>().enabled = false;
            fuelIndic.GetComponent<MeshRenderer>().enabled = false;
            typing.hideAllTexts = true;

            // Example starting from 60 with vitesseZoom 0.5: the zoom-in takes 16 steps to reach
            // minFov 52. The widening then adds vitesseBoost each step, going from 52 to 162 in 11
            // steps and overshooting maxFov 160 before fovBoost is cleared.
            if (this.camera.fieldOfView > minFov && zoomin == true)
            {
                this.camera.fieldOfView -= vitesseZoom;
            }
            else
            {
                // zoomin stays false after this, so a later boost without resetFov skips the
                // zoom-in and the triggers, and with the view already at maxFov it ends on the
                // next step.
                if (zoomin) {
                    zoomin = false;
                    blackStuff.GetComponent<Animator>().SetTrigger("closeToReopen");
                    spaceShip.GetComponent<Animator>().SetTrigger("goWarp");
                }
                if (this.camera.fieldOfView < maxFov)
                {
                    this.camera.fieldOfView += vitesseBoost;
                }
                else
                {
                    fovBoost = false;
                    
                }
            }
        }
        else
        {

            if (disembarked)
            {
                GetComponent<lookAt>().enabled = false;
                if (currentScenery != null)
                {
                    transform.position = currentScenery.GetComponentInChildren<cameraPoint>().transform.position;

                    transform.rotation = currentScenery.GetComponentInChildren<cameraPoint>().transform.rotation;

                }
                else
                {
                    transform.position = spaceShip.GetComponentInChildren<cameraPoint>().transform.position;

                    transform.rotation = spaceShip.GetComponentInChildren<cameraPoint>().transform.rotation;
                }
            }
        }

	}

    /// <summary>
    /// Undoes the warp's effects on the view: restores the starting field of view from Start,
    /// rearms the zoom-in, stops the boost and shows the indicators and texts again.
    /// </summary>
    public void resetFov()
    {
        typing.hideAllTexts = false;
        this.camera.fieldOfView = regFov;
        zoomin = true;
        fovBoost = false;
        warpCoordIndic.GetComponent<MeshRenderer>().enabled = true;
        commandsIndic.GetComponent<MeshRenderer>().enabled = true;
        fuelIndic.GetComponent<MeshRenderer>().enabled = true;
    }
}
