/*
 * Shows the end screen: types a message letter by letter, then lets the player orbit a scaled map
 * of the logged route, save a screenshot and restart. Start reads the static typeLog.logEntries,
 * filling it and the planetGen texture lists with random test data when testArbitrary is set and
 * the log is empty, draws a segment between each consecutive pair of entries with an icon at each
 * point, and shrinks the map to fit maxMapXZ by maxMapY. FixedUpdate moves through a cursor blink,
 * typing, map controls and a quit prompt that resets other classes' static state before loading
 * scene 0.
 */
using UnityEngine;

public class endcam : MonoBehaviour {

	public bool testArbitrary;

	public float timeBetweenWrite=.1f;
	public string TextToDisplay="You passed away.";
	/// <summary>
	/// Letters typed so far; the next letter is due once timeSinceLevelLoad passes 2 +
	/// timeBetweenWrite * indLetter.
	/// </summary>
	private float indLetter;

	private TextMesh passedAway;

	public bool hasFinishedWritingText;
	public bool canScreen;
	/// <summary>
	/// Screenshots unlock 0.5 s after this time.
	/// </summary>
	private float timeFinishWrite;

	/// <summary>
	/// The first key press after typing only reveals the control hints; later presses drive the
	/// map.
	/// </summary>
	private bool firstInput;

	public float probaRing=10;

	public float maxPlanetSize=40;
	public float minPlanetSize=10;

	public float maxMapXZ=10;
	public float maxMapY=5;

	/// <summary>
	/// Grows to contain the first segment and every logged point; its extents drive the map scaling
	/// in Start.
	/// </summary>
	private Bounds cumulativeBounds;

	public LineRenderer trajectory;
	public Transform centerMap;
	public Transform planetIcon;
	public Transform asteroidIcon;
	public Transform spaceShipIcon;
	public Transform miniPlanet;

	public float rotationSpeed=40;
	public float zoomForce=2;
	/// <summary>
	/// Center of the route, scaled along with the map so the final Translate in Start matches the
	/// shrunk route.
	/// </summary>
	private Vector3 provCenter;

	private bool isQuitting;
	/// <summary>
	/// If still false when quitting, the udidntscreen warning is also shown.
	/// </summary>
	private bool hasScreened;

	void Start () {
		Screen.lockCursor=true;
		passedAway=transform.parent.Find("You passed away").GetComponent<TextMesh>();
		// These hints stay hidden until FixedUpdate reveals them.
		GameObject.Find("textCam").renderer.enabled=false;
		GameObject.Find("textQuit").renderer.enabled=false;
		GameObject.Find("sureToQuit?").renderer.enabled=false;
		GameObject.Find("udidntscreen").renderer.enabled=false;

		// Test data only when nothing was logged: ten entries at random integer coordinates from 0
		// to 98, each with a coin flip between a log text and an empty log.
		if(testArbitrary && typeLog.logEntries.Count==0){
			typeLog.logEntries=new System.Collections.Generic.List<logClass>();
			for(int n=0; n<10; n++){
				if(Random.Range(0,2)==0){
					typeLog.logEntries.Add(new logClass(
						new Vector3(Random.Range(0,99),Random.Range(0,99),Random.Range(0,99)),
						"test test test test\ntesttest lalala",
						"planet"));
				}else{
					typeLog.logEntries.Add(new logClass(
						new Vector3(Random.Range(0,99),Random.Range(0,99),Random.Range(0,99)),
						string.Empty,
						"planet"));
				}
			}

			planetGen.planetTextures=new System.Collections.Generic.List<Texture2D>();
			planetGen.atmTextures=new System.Collections.Generic.List<Texture2D>();
			planetGen.sceneryTextures=new System.Collections.Generic.List<Texture2D>();
			planetGen.sceneryLights=new System.Collections.Generic.List<Sprite>();
			planetGen.ringTextures=new System.Collections.Generic.List<Texture2D>();

			// Each loader reads numbered resources from 0 upward and stops at the first missing
			// index by jumping its counter to 51, so at most 50 are loaded.
			int i=0;
			int i2=0;
			int i3=0;
			int i4=0;
			int i5=0;

			while(i<50) {
				if(Resources.Load("planetText"+i,typeof(Texture2D)) != null){
					planetGen.planetTextures.Add(Resources.Load("planetText"+i,typeof(Texture2D)) as Texture2D);
					i++;
				}else{
					i=51;
				}
			}

			while(i2<50) {
				if(Resources.Load("atmText"+i2,typeof(Texture2D)) != null){
					planetGen.atmTextures.Add(Resources.Load("atmText"+i2,typeof(Texture2D)) as Texture2D);
					i2++;
				}else{
					i2=51;
				}
			}

			while(i3<50) {
				if(Resources.Load("scenery"+i3,typeof(Texture2D)) != null){
					planetGen.sceneryTextures.Add(Resources.Load("scenery"+i3,typeof(Texture2D)) as Texture2D);
					i3++;
				}else{
					i3=51;
				}
			}

			// One slot per scenery texture, with null where no lights sprite exists, so indices
			// stay aligned with sceneryTextures.
			for(;i4<planetGen.sceneryTextures.Count && i4<50;i4++){
				if(Resources.Load("scenery_lights"+i4,typeof(Sprite)) != null)
					planetGen.sceneryLights.Add(Resources.Load("scenery_lights"+i4,typeof(Sprite)) as Sprite);
				else
					planetGen.sceneryLights.Add(null);
			}

			while(i5<50) {
				if(Resources.Load("ring"+i5,typeof(Texture2D)) != null){
					planetGen.ringTextures.Add(Resources.Load("ring"+i5,typeof(Texture2D)) as Texture2D);
					i5++;
				}else{
					i5=51;
				}
			}

			// Integer Random.Range excludes the upper bound, so the seed lies in 1000..1999.
			planetGen.seed=Random.Range(1000,2000);
		}

		foreach(Transform child in centerMap){
			Destroy(child.gameObject);
		}

		if(typeLog.logEntries.Count > 0){
			// With N entries, i runs 0..N-2 and joins entry i to i+1; a single entry draws nothing
			// and leaves the bounds and provCenter at zero.
			for(int i=0;i<=typeLog.logEntries.Count-2;i++){
				LineRenderer newTrajectory=(Instantiate(trajectory, centerMap.position, Quaternion.identity)) as LineRenderer;
				newTrajectory.transform.parent=centerMap;
				newTrajectory.SetVertexCount(2);
				newTrajectory.SetPosition(0,typeLog.logEntries[i].coordinates);
				newTrajectory.SetPosition(1,typeLog.logEntries[i+1].coordinates);

				// The first entry gets the ship icon and seeds cumulativeBounds from the first
				// segment's bounds.
				if(i==0){
					cumulativeBounds=newTrajectory.renderer.bounds;
					
					Transform newIcon=(Instantiate(spaceShipIcon, typeLog.logEntries[i].coordinates, Random.rotation)) as Transform;
					newIcon.parent=centerMap;
					
				}else{
					// A planet without a log gets a plain icon; one with a log gets a generated
					// mini planet labelled with the log and its coordinates joined by ·.
					if(typeLog.logEntries[i].astre=="planet" && typeLog.logEntries[i].log==string.Empty){
						Transform newIcon=(Instantiate(planetIcon, typeLog.logEntries[i].coordinates, Quaternion.identity)) as Transform;
						newIcon.parent=centerMap;
					}else if(typeLog.logEntries[i].astre=="planet"){
						Transform newIcon=(Instantiate(miniPlanet, typeLog.logEntries[i].coordinates, Quaternion.identity)) as Transform;
						generatePlanet(newIcon.Find("planet"),typeLog.logEntries[i].coordinates);
						newIcon.GetComponentInChildren<TextMesh>().text=typeLog.logEntries[i].log;
						TextMesh logmap=newIcon.GetComponentInChildren<TextMesh>();
						logmap.text+=" \n "+typeLog.logEntries[i].coordinates.x+"·"+typeLog.logEntries[i].coordinates.y+"·"+typeLog.logEntries[i].coordinates.z;
						newIcon.parent=centerMap;
					}else if(typeLog.logEntries[i].astre=="asteroids"){
						Transform newIcon=(Instantiate(asteroidIcon, typeLog.logEntries[i].coordinates, Quaternion.identity)) as Transform;
						newIcon.parent=centerMap;
					}
					
				}
				// The loop never reaches the final entry as entry i, so its icon is placed here on
				// the last segment.
				if(i==typeLog.logEntries.Count-2){
					
					if(typeLog.logEntries[i+1].astre=="planet" && typeLog.logEntries[i+1].log==string.Empty){
						Transform newIcon=(Instantiate(planetIcon, typeLog.logEntries[i+1].coordinates, Quaternion.identity)) as Transform;
						newIcon.parent=centerMap;

						cumulativeBounds.Encapsulate(typeLog.logEntries[i+1].coordinates);
					}else if(typeLog.logEntries[i+1].astre=="planet"){
						Transform newIcon=(Instantiate(miniPlanet, typeLog.logEntries[i+1].coordinates, Quaternion.identity)) as Transform;
						newIcon.GetComponentInChildren<TextMesh>().text=typeLog.logEntries[i+1].log;
						TextMesh logmap=newIcon.GetComponentInChildren<TextMesh>();
						logmap.text+=" \n "+typeLog.logEntries[i+1].coordinates.x+"·"+typeLog.logEntries[i+1].coordinates.y+"·"+typeLog.logEntries[i+1].coordinates.z;
						generatePlanet(newIcon.Find("planet"),typeLog.logEntries[i+1].coordinates);
						newIcon.parent=centerMap;
						cumulativeBounds.Encapsulate(typeLog.logEntries[i+1].coordinates);
					}else if(typeLog.logEntries[i+1].astre=="asteroids"){
						Transform newIcon=(Instantiate(asteroidIcon, typeLog.logEntries[i+1].coordinates, Quaternion.identity)) as Transform;
						newIcon.parent=centerMap;
						cumulativeBounds.Encapsulate(typeLog.logEntries[i+1].coordinates);
					}
				}
				cumulativeBounds.Encapsulate(typeLog.logEntries[i].coordinates);
			}
			provCenter=cumulativeBounds.center;
		}
		
		// Shrinks the map until the half-extent fits half the allowed size, while scaling 'resize'
		// children back up so their size stays the same. Example: extents.x 20 with maxMapXZ 10
		// gives 5/20 = 0.25, so centerMap scales by 0.25, tagged icons by 4, and all extents are
		// quartered before the next checks read them.
		if(cumulativeBounds.extents.x > maxMapXZ*0.5f){
			centerMap.localScale*=(0.5f*maxMapXZ)/cumulativeBounds.extents.x;
			foreach(Transform child in centerMap){
				if(child.tag=="resize"){
					child.localScale/=(maxMapXZ*0.5f)/cumulativeBounds.extents.x;
				}
			}
			provCenter*=(0.5f*maxMapXZ)/cumulativeBounds.extents.x;
			cumulativeBounds.extents*=(0.5f*maxMapXZ)/cumulativeBounds.extents.x;
		}
		Debug.Log(provCenter);
		// Reads extents already reduced by the x step, so z shrinks further only if it is still
		// too wide.
		if(cumulativeBounds.extents.z > maxMapXZ*0.5f){
			centerMap.localScale*=(0.5f*maxMapXZ)/cumulativeBounds.extents.z;
			foreach(Transform child in centerMap){
				if(child.tag=="resize"){
					child.localScale/=(0.5f*maxMapXZ)/cumulativeBounds.extents.z;
				}
			}
			provCenter*=(0.5f*maxMapXZ)/cumulativeBounds.extents.z;
			cumulativeBounds.extents*=(0.5f*maxMapXZ)/cumulativeBounds.extents.z;
		}
		Debug.Log(provCenter);
		if(cumulativeBounds.extents.y > maxMapY*0.5f){
			centerMap.localScale*=(0.5f*maxMapY)/cumulativeBounds.extents.y;
			foreach(Transform child in centerMap){
				if(child.tag=="resize"){
					child.localScale/=(0.5f*maxMapY)/cumulativeBounds.extents.y;
				}
			}
			provCenter*=(0.5f*maxMapY)/cumulativeBounds.extents.y;
			cumulativeBounds.extents*=(0.5f*maxMapY)/cumulativeBounds.extents.y;
		}
		Debug.Log(provCenter);
		centerMap.transform.Translate(-provCenter);
	}

	void Update(){
		if(Input.GetButtonDown("Fire1")){
			Screen.lockCursor=true;
		}
	}
	
	/// <summary>
	/// Order: quit prompt, map controls once typing is done, the 2 s cursor blink, then typing.
	/// Keys use GetKey, so they act on every fixed step while held.
	/// </summary>
	void FixedUpdate () {
		if(isQuitting){
			if(Input.GetKey("n")){
				isQuitting=false;
				GameObject.Find("sureToQuit?").renderer.enabled=false;
				GameObject.Find("udidntscreen").renderer.enabled=false;
			}else if(Input.GetKey("y")){
				typing.hideAllTexts=false;
				typing.warpCoord=false;
				typing.typeMode=false;
				typing.entryLog=false;
				warpFov.currentScenery=null;
				warpFov.disembarked=false;
				warpFov.fovBoost=false;
				animEvents.sceneryText=string.Empty;
				planetGen.initiateRegen=false;
				spaceShip.warp=false;
				shipMovement.hovering=true;
				typeLog.logEntries.Clear();

				Application.LoadLevel(0);
			}
		}else if(hasFinishedWritingText){

			if(!canScreen && Time.timeSinceLevelLoad > timeFinishWrite+0.5f){
				canScreen=true;
			}

			if(!firstInput){
				if(Input.anyKey){
					firstInput=true;
					GameObject.Find("textCam").renderer.enabled=true;
					GameObject.Find("textQuit").renderer.enabled=true;
				}
			}else{
				// Orbits the camera rig around the world up axis at rotationSpeed degrees per
				// second.
				if(Input.GetKey(KeyCode.LeftArrow) || Input.GetKey("q") || Input.GetKey("a")){
					transform.parent.Rotate(Vector3.up,Time.fixedDeltaTime*rotationSpeed,Space.World);
				}
				if(Input.GetKey(KeyCode.RightArrow) || Input.GetKey("d")){
					transform.parent.Rotate(Vector3.up,-Time.fixedDeltaTime*rotationSpeed,Space.World);
				}
				
				// Tilts the rig about its local left axis and moves the camera along its forward,
				// only while the camera's height stays below 35 (down) or above 0.7 (up).
				if(Input.GetKey(KeyCode.DownArrow) || Input.GetKey("s")){
					if(transform.position.y < 35){
						transform.parent.Rotate(Vector3.left,-Time.fixedDeltaTime*rotationSpeed,Space.Self);
						transform.Translate(-transform.forward*Time.fixedDeltaTime*zoomForce,Space.World);
					}
				}
				if(Input.GetKey(KeyCode.UpArrow) || Input.GetKey("w") || Input.GetKey("z")){
					if(transform.position.y > 0.7f){
						transform.parent.Rotate(Vector3.left,Time.fixedDeltaTime*rotationSpeed,Space.Self);
						transform.Translate(transform.forward*Time.fixedDeltaTime*zoomForce,Space.World);
					}
				}
				
				// Turns the camera toward the world origin by at most fixedDeltaTime radians per
				// step.
				transform.forward = Vector3.RotateTowards(transform.forward,Vector3.zero-transform.position,Time.fixedDeltaTime,1f);

				// Saves journey.png at twice the screen resolution.
				if(canScreen && Input.GetKey("p")) {
					Application.CaptureScreenshot("journey.png", 2);
					hasScreened=true;
				}

				if(Input.GetKey("m")) {
					isQuitting=true;
					GameObject.Find("sureToQuit?").renderer.enabled=true;
					if(!hasScreened){
						GameObject.Find("udidntscreen").renderer.enabled=true;
					}
				}
			}
		}else if(Time.timeSinceLevelLoad < 2){
			// Cursor is empty in the first half of each second and _ in the second.
			if(Time.timeSinceLevelLoad%1 < 0.5f){
				passedAway.text=string.Empty;
			}else{
				passedAway.text="_";
			}
		}else{	
			
			if(passedAway.text=="_"){
				passedAway.text=string.Empty;
			}
			// Example: with timeBetweenWrite 0.1, the fourth letter (indLetter 3) appears after
			// 2.3 s; the current text length picks which character comes next.
			if(Time.timeSinceLevelLoad > timeBetweenWrite*indLetter + 2)
			{
				if(passedAway.text.Length < TextToDisplay.Length) {
					passedAway.text+=TextToDisplay[passedAway.text.Length];
					indLetter++;
				}else{
					// From the next step on, the map branch runs.
					hasFinishedWritingText=true;
					timeFinishWrite=Time.timeSinceLevelLoad;
					audio.Play();
				}
			}
		}

	}

	/// <summary>
	/// Styles a mini planet from its coordinates and planetGen.seed, so one point and seed always
	/// give the same textures, size and ring choice; only rotations are random.
	/// </summary>
	private void generatePlanet(Transform planet, Vector3 coordinates){
		Debug.Log(planet.Find("0_planetModel"));

		// Example: coordinates (25, 31, 7), seed 1500: 4 + 5 + 5 + 1 + 3 = 18, 18 * 1500 = 27000,
		// and with 7 textures 27000 % 7 = 1.
		planet.Find("0_planetModel").renderer.material.mainTexture=
			planetGen.planetTextures[(int) ((Mathf.Ceil(coordinates.y/10)+Mathf.Ceil(coordinates.x%10)+Mathf.Ceil(coordinates.x%10)+Mathf.Ceil(coordinates.z/10)+3)*planetGen.seed % planetGen.planetTextures.Count)];

		// The inner ceilings are whole numbers, so this sum equals the planet index sum, taken
		// modulo the atmosphere count.
		planet.Find("1_atmosphere").renderer.material.mainTexture=
			planetGen.atmTextures[(int) ((Mathf.Ceil(coordinates.y/10+Mathf.Ceil(coordinates.x%10)+Mathf.Ceil(coordinates.x%10))+Mathf.Ceil(coordinates.z/10)+3)*planetGen.seed % planetGen.atmTextures.Count)];
		planet.Find("1_atmosphere").renderer.material.SetColor("_TintColor",new Color(0.5f,0.5f,0.5f,0.4f));

		// scaleret lies in 0.5..1.5, so with defaults the size is 15..45 before the final
		// division.
		float scaleret=0.5f*Mathf.Sin(coordinates.x + 2*coordinates.y - 0.7f*coordinates.z + planetGen.seed *0.8f)+1;
		planet.localScale=((maxPlanetSize-minPlanetSize)*(scaleret))*Vector3.one;

		planet.Find("0_planetModel").rotation=Random.rotation;
			
		// Ring when ceil(seed * squared distance) is a multiple of probaRing; that value divided
		// by probaRing picks one texture for the ring and its first child.
		if( Mathf.Ceil(planetGen.seed*coordinates.sqrMagnitude) %probaRing==0){
			planet.Find("5_ring").rotation=Random.rotation;
			planet.Find("5_ring").renderer.enabled=true;
			planet.Find("5_ring").GetChild(0).renderer.enabled=true;
			planet.Find("5_ring").GetChild(0).renderer.material.mainTexture=
				planetGen.ringTextures[ (int) (Mathf.Ceil(planetGen.seed*coordinates.sqrMagnitude)/probaRing % planetGen.ringTextures.Count	)] ;

			planet.Find("5_ring").renderer.material.mainTexture=
				planetGen.ringTextures[ (int) (Mathf.Ceil(planetGen.seed*coordinates.sqrMagnitude)/probaRing % planetGen.ringTextures.Count	)] ;
			
		}else{
			planet.Find("5_ring").renderer.enabled=false;
			planet.Find("5_ring").GetChild(0).renderer.enabled=false;
		}
		
		// With defaults this divides by 160, giving about 0.09..0.28.
		planet.localScale/=(4*maxPlanetSize);
	}

}
