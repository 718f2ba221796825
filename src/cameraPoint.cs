using UnityEngine;

/// <summary>
/// Marks a viewpoint: warpFov puts the camera at the cameraPoint of the scenery, or of the ship,
/// while on foot.
/// </summary>
public class cameraPoint : MonoBehaviour {
}
