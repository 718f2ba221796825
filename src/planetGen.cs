/*
 * Builds the scene for the static coordinates: an empty region, an asteroid field, or a planet
 * with atmosphere, sun, optional ring, sceneries and moons. Every choice is derived from modular
 * and sine formulas over the coordinates and a fixed seed, so the same coordinates always give the
 * same result, apart from the random rotations. Start caches the planet mesh's triangle centres,
 * loads the numbered textures into static lists, picks an empty starting coordinate and calls
 * reGen. After that, other scripts change coordinates and set initiateRegen, and the next Update
 * regenerates. Each reGen adds an entry to typeLog.logEntries, drives ambienSound and repositions
 * the spaceShip.
 */
using UnityEngine;
using System.Collections.Generic;

public class planetGen : MonoBehaviour {

	public Transform contenerSceneries;
	public Transform spaceShipAnchor;	
	public Transform coordTxt;
	public Transform commandsTxt;

	public static int seed;
	public static Vector3 coordinates;
	public static bool initiateRegen = false;

	public static float sizePlanet;

	/// <summary>
	/// Static lists filled once in Start and indexed with coordinate-derived values modulo their
	/// Count.
	/// </summary>
	public static List<Texture2D> planetTextures = new List<Texture2D>();
	public static List<Texture2D> atmTextures = new List<Texture2D>();
	public static List<Texture2D> sceneryTextures = new List<Texture2D>();
	/// <summary>
	/// Kept index-aligned with sceneryTextures, with null where a lights sprite is missing.
	/// </summary>
	public static List<Sprite> sceneryLights = new List<Sprite>();
	public static List<Texture2D> ringTextures = new List<Texture2D>();

	private	int i = 0;
	private int j = 0;
	private int k = 0;
	private int l = 0;
	private int m = 0;

	private Transform planetModel;

	public float maxPlanetSize = 40f;
	public float minPlanetSize = 10f;
	public float maxSceneries = 5f;
	public float probaRing = 10;

	private float nbSceneries;
	public Transform sceneryPrefab;

	private Vector3 iniCoord;
	public static bool isPlanet = true;

	/// <summary>
	/// Centre of each planet-mesh triangle in the model's local space, used as candidate scenery
	/// spots.
	/// </summary>
	public static List<Vector3> trianglePositions = new List<Vector3>();

	public Mesh[] sunModels;
	private float iniSunScale;


	// Use this for initialization
	void Start () {
		// Read before any reGen rescales the sun, so every sun size is relative to the prefab's
		// own scale.
		iniSunScale = transform.Find("2_light").GetChild(0).localScale.x;
		Screen.lockCursor = true;
		planetModel = transform.Find("0_planetModel");

		//Get Triangle Positions to adapt scenery positions
		Mesh mesh = transform.Find("0_planetModel").GetComponent<MeshFilter>().mesh;
		
		int[] triangles = mesh.triangles;
		Vector3[] vertices = mesh.vertices;

		// Indices come three per triangle; averaging the three vertices gives one centre per
		// triangle.
		for (int i = 0; i < mesh.triangles.Length; i+=3){
			trianglePositions.Add((vertices[triangles[i]] + vertices[triangles[i+1]] + vertices[triangles[i+2]]) / 3);
		}


		//Load Textures
		while(i < 50){
			if(Resources.Load("planetText"+i, typeof(Texture2D)) != null){
				planetTextures.Add(Resources.Load("planetText"+i, typeof(Texture2D)) as Texture2D);
				i++;
			}else{
				i = 51;
			}
		}
		while(j < 50){
			if(Resources.Load("atmText"+j, typeof(Texture2D)) != null){
				atmTextures.Add(Resources.Load("atmText"+j, typeof(Texture2D)) as Texture2D);
				j++;
			}else{
				j = 51;
			}
		}
		while(k < 50){
			if(Resources.Load("scenery"+k, typeof(Texture2D)) != null){
				sceneryTextures.Add(Resources.Load("scenery"+k, typeof(Texture2D)) as Texture2D);
				k++;
			}else{
				k = 51;
			}
		}
		// Runs once per scenery texture, adding null when no lights sprite exists so indices still
		// match.
		while(l < sceneryTextures.Count && l < 50){
			if(Resources.Load("scenery_lights"+l, typeof(Sprite)) != null){
				sceneryLights.Add(Resources.Load("scenery_lights"+l, typeof(Sprite)) as Sprite);

			}else{
				sceneryLights.Add(null);
			}
			l++;
		}
		while(m < 50){
			if(Resources.Load("ring"+m, typeof(Texture2D)) != null){
				ringTextures.Add(Resources.Load("ring"+m, typeof(Texture2D)) as Texture2D);
				m++;
			}else{
				m = 51;
			}
		}

		// With a fixed seed, identical coordinates always map to the same scene.
		seed = 1714;
		Debug.Log("SEED : " + seed);

		//Get Initial Planet
		coordinates = new Vector3(Mathf.Floor(Random.Range(10,99)),Mathf.Floor(Random.Range(10,99)),Mathf.Floor(Random.Range(10,99)));
		while((coordinates.x%10 * (coordinates.y%10) + seed)%6 != 0){
			coordinates = new Vector3(Mathf.Floor(Random.Range(10,99)),Mathf.Floor(Random.Range(10,99)),Mathf.Floor(Random.Range(10,99)));
		}

		iniCoord = coordinates;
		reGen();
	}
	
	void Update(){
		if(initiateRegen){
			reGen();
			Debug.Log("regen");
			initiateRegen = false;
		}
	
		if(Input.GetButtonDown("Fire1")){
			Screen.lockCursor = true;
		}
	}

	public void reGen () {

		foreach(Transform scene in contenerSceneries){
			Destroy(scene.gameObject);
		}

		// The starting coordinates are always shown as empty space, whatever the formula gives.
		if((coordinates.x%10 * (coordinates.y%10) + seed)%6 == 0 || coordinates == iniCoord){
			transform.Find("0_planetModel").renderer.enabled = false;
			transform.Find("1_atmosphere").renderer.enabled = false;
			transform.Find("3_asteroids").renderer.enabled = false;
			isPlanet = false;
			typeLog.logEntries.Add(new logClass(coordinates,string.Empty,"empty"));
			// Empty space and asteroids pass sequence 6; planets pass (sqrMagnitude+seed)%6, which
			// is 0 to 5 for the non-negative whole coordinates made in Start.
			Camera.main.GetComponent<ambienSound>().reGenSequence(6,coordinates,iniCoord);
		}
		else if((Mathf.Ceil(coordinates.x/10) * (coordinates.z%10) + seed)%6 == 0){
			transform.Find("0_planetModel").renderer.enabled = false;
			transform.Find("1_atmosphere").renderer.enabled = false;
			transform.Find("3_asteroids").renderer.enabled = true;
			transform.Find("3_asteroids").rotation = Random.rotation;
			isPlanet = false;
			typeLog.logEntries.Add(new logClass(coordinates,string.Empty,"asteroids"));
			Camera.main.GetComponent<ambienSound>().reGenSequence(6,coordinates,iniCoord);
		}
		else{
			isPlanet = true;
			transform.Find("0_planetModel").renderer.enabled = true;
			transform.Find("1_atmosphere").renderer.enabled = true;
			transform.Find("3_asteroids").renderer.enabled = false;
			// Example: x=21, y=45, z=30 gives 5+1+3+3=12, then 12*1714=20568; with 10 textures the
			// index is 8. The same index also picks the atmosphere, the flare colour and the moon
			// colour.
			transform.Find("0_planetModel").renderer.material.mainTexture = planetTextures[(int)((Mathf.Ceil(coordinates.y/10) + Mathf.Ceil(coordinates.x%10) + Mathf.Ceil(coordinates.z/10) + 3)*seed % planetTextures.Count)];
			transform.Find("1_atmosphere").renderer.material.mainTexture = atmTextures[(int)((Mathf.Ceil(coordinates.y/10) + Mathf.Ceil(coordinates.x%10) + Mathf.Ceil(coordinates.z/10) + 3)*seed % atmTextures.Count)];
			typeLog.logEntries.Add(new logClass(coordinates,string.Empty,"planet"));
			Camera.main.GetComponent<ambienSound>().reGenSequence((int)((coordinates.sqrMagnitude + seed)%6),coordinates,iniCoord);
		}

		// Sun, flare and moons are hidden here and only turned back on in the planet branch.
		transform.Find("2_light").GetChild(0).renderer.enabled = false;
		transform.Find("2_light").GetChild(0).GetComponent<LensFlare>().enabled = false;
		transform.Find("6_moon1").GetChild(0).renderer.enabled = false;
		transform.Find("7_moon2").GetChild(0).renderer.enabled = false;

		// The sine term keeps the factor between 0.5 and 1.5, so the defaults give sizes from 15
		// to 45.
		sizePlanet = (0.5f * Mathf.Sin(coordinates.x + 2*coordinates.y - 0.7f*coordinates.z+seed*0.8f) + 1) * (maxPlanetSize-minPlanetSize);
		transform.localScale = Vector3.one * sizePlanet;

		transform.Find("0_planetModel").rotation = Random.rotation;
		transform.Find("2_light").rotation = Random.rotation;

		// The light is reset to the origin and then moved half the planet size back along its own
		// forward axis, so it faces the origin from that distance.
		transform.Find("2_light").position = Vector3.zero;
		transform.Find("2_light").Translate(transform.Find("2_light").forward * (-0.5f* sizePlanet),Space.World);
		
		// Example, red with x=21, y=42, z=30: 42+21+30+1714=1807, 1807%10=7, giving 0.7+0.21=0.91.
		// A negative sum gives a negative remainder, which lowers that channel.
		transform.Find("2_light").light.color = new Color(0.7f+0.03f*((2*coordinates.x+0.5f*coordinates.y+coordinates.z+seed)%10),0.8f+0.02f*((-4*coordinates.x+0.5f*coordinates.y-coordinates.z+0.7f*seed)%10),0.8f+0.02f*((-3*coordinates.x+coordinates.y+coordinates.z+seed)%10));
		   

		// Pitch stays between 0.65 and 1.05.
		ambienSound.pitch = 0.85f + 0.2f * Mathf.Sin(coordinates.z * 2f + coordinates.x + 0.4f + seed);
		ambienSound.volume = 1;

		if(isPlanet){
			if(Mathf.Floor(Mathf.Abs(coordinates.sqrMagnitude-7*seed))%3 == 0){
				transform.Find("2_light").GetChild(0).GetComponent<MeshFilter>().mesh = sunModels[1];
			}else{
				transform.Find("2_light").GetChild(0).GetComponent<MeshFilter>().mesh = sunModels[0];
			}

			// The multiplier runs from 0.7 to 2.7 times the initial sun scale.
			transform.Find("2_light").GetChild(0).localScale = iniSunScale * (1.7f + Mathf.Sin(coordinates.sqrMagnitude * 7.0f * seed)) * Vector3.one;
			transform.Find("2_light").GetChild(0).renderer.enabled = true;
			transform.Find("2_light").GetChild(0).GetComponent<LensFlare>().enabled = true;
			transform.Find("2_light").GetChild(0).renderer.material.SetColor("_Color",transform.Find("2_light").light.color);
			transform.Find("2_light").GetChild(0).GetComponent<LensFlare>().color = atmTextures[(int)((Mathf.Ceil(coordinates.y/10) + Mathf.Ceil(coordinates.x%10) + Mathf.Ceil(coordinates.z/10) + 3)*seed % atmTextures.Count)].GetPixel(2,16);

			// RINGS
			if(Mathf.Ceil(seed*coordinates.sqrMagnitude)%probaRing == 0){
				 
				transform.Find("5_ring").rotation = Random.rotation;
				transform.Find("5_ring").renderer.enabled = true;
				transform.Find("5_ring").GetChild(0).renderer.enabled = true;
				transform.Find("5_ring").renderer.sharedMaterial.mainTexture = ringTextures[(int)(Mathf.Ceil(seed*coordinates.sqrMagnitude)/probaRing%ringTextures.Count)];
			}else{
				transform.Find("5_ring").renderer.enabled = false;
				transform.Find("5_ring").GetChild(0).renderer.enabled = false;
			}

			commandsTxt.GetComponent<TextMesh>().text = "<color=silver>available commands: </color>disembark<color=silver> - </color>warp<color=silver> - </color>radio";

			//CREATE SCENERIES
			nbSceneries = Mathf.Floor((seed * coordinates.x * coordinates.y + coordinates.z)%(maxSceneries + 1));
			List<Vector3> listPos = new List<Vector3>();
			for(int i = 0 ; i < nbSceneries ; i++){
				Transform clone = Instantiate(sceneryPrefab,transform.position,Quaternion.identity) as Transform;
				Vector3 pos = Vector3.zero;
				bool hasCreatedPos = false;
				float error = 0;
				while(!hasCreatedPos){
					hasCreatedPos = true;
					// Each retry adds 1 to error, which moves the index to the next triangle
					// centre until it hits a position not already used.
					pos = planetModel.TransformPoint(trianglePositions[(int)((seed + 7* coordinates.x + 3 * coordinates.y + 5 * coordinates.z + (i+1)*(seed+17) + error)) % trianglePositions.Count]);
					for(int j = 0; j < listPos.Count; j++){
						if(pos == listPos[j]){
						hasCreatedPos = false;
						// Forces the inner loop to end at the first clash.
						j = listPos.Count;
						error+= 1;
						}
					}


				}
				listPos.Add(pos);
				clone.GetComponent<scenery>().worldSpacePos = pos ;
				// Draws a red line at the scenery spot that stays visible in the Scene view for
				// 2000 seconds.
				Debug.DrawLine(pos,pos + Vector3.up,Color.red,2000);
				clone.parent = contenerSceneries;
				clone.GetComponent<scenery>().nbInstance = i+1;
			}
			foreach(Transform scene in contenerSceneries){
				scene.GetChild(0).position = new Vector3(0,0.5f*sizePlanet,0);
				// Every scenery gets the same rotation; each one's own spot is passed through
				// worldSpacePos.
				scene.Rotate(coordinates.x + 2*coordinates.y - 0.7f*coordinates.z+seed*0.8f,-coordinates.x- 3*coordinates.y+ 0.7f*coordinates.z+seed,0.5f*coordinates.x+coordinates.y- 2*coordinates.z+seed*0.2f);
			}

			// MOONS
			if(Mathf.Floor(Mathf.Abs(seed-10*sizePlanet))%3 == 0){
				transform.Find("6_moon1").GetChild(0).renderer.enabled = true;
			}
			if(Mathf.Floor(Mathf.Abs(seed-10*sizePlanet))%2 == 0){
				transform.Find("7_moon2").GetChild(0).renderer.enabled = true;
			}
			// Setting sharedMaterial changes every renderer that uses this material.
			transform.Find("6_moon1").GetChild(0).renderer.sharedMaterial.color = atmTextures[(int)((Mathf.Ceil(coordinates.y/10) + Mathf.Ceil(coordinates.x%10) + Mathf.Ceil(coordinates.z/10) + 3)*seed % atmTextures.Count)].GetPixel(1,16);

		}else{

			// In empty space and asteroid fields typing.typeMode is switched on, and only warp and
			// radio are offered.
			typing.typeMode = true;
			commandsTxt.GetComponent<TextMesh>().text = "<color=silver>there is nothing here. commands: </color>warp<color=silver> - </color>radio";
			transform.Find("5_ring").renderer.enabled = false;
			transform.Find("5_ring").GetChild(0).renderer.enabled = false;
		
		}
		
		// The ship is repositioned after every regeneration, once sizePlanet and the scene are
		// set.
		spaceShipAnchor.GetComponent<spaceShip>().replace();
		coordTxt.GetComponent<TextMesh>().text = "current coord: " + coordinates.x.ToString()+ " " + coordinates.y.ToString() + " "+ coordinates.z.ToString();
	}
}
