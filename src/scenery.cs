using UnityEngine;

/// <summary>
/// A place to visit on foot. planetGen sets worldSpacePos and nbInstance and lifts the child to the
/// planet's radius; interaction is the word typed on foot that shows interactionText.
/// </summary>
public class scenery : MonoBehaviour {

	public Vector3 worldSpacePos;
	public int nbInstance;

	public string interaction;
	public string interactionText;

	void Start () {
		Transform child = transform.GetChild(0);

		// The root stands at the planet centre, so turning it carries the child over the surface
		// point, at the same radius.
		transform.rotation = Quaternion.FromToRotation(child.position - transform.position, worldSpacePos - transform.position) * transform.rotation;

		// The same planet, seed and instance always give the same picture.
		int i = ((int)(planetGen.seed + planetGen.coordinates.x + planetGen.coordinates.y + planetGen.coordinates.z) + nbInstance) % planetGen.sceneryTextures.Count;
		child.renderer.material.mainTexture = planetGen.sceneryTextures[i];
		if(planetGen.sceneryLights[i] != null){
			child.Find("lights").GetComponent<SpriteRenderer>().sprite = planetGen.sceneryLights[i];
		}
	}
}
