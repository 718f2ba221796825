// The game's three scenes, built as the Unity editor's scenes would hold them: the objects, names,
// components and links that the scripts look up. The art is left out; names stand for the clips.
using UnityEngine;

public static class Scenes {

	/// <summary>
	/// Level indices and names go into Engine's tables. Main loads "menu" unless a name is given,
	/// and a name not registered here makes the dictionary lookup throw. Registering the same index
	/// twice keeps the later builder.
	/// </summary>
	public static void Register() {
		Engine.AddLevel(0, "menu", Menu);
		Engine.AddLevel(1, "level", Level);
		Engine.AddLevel(2, "end", End);
	}

	/// <summary>
	/// The parent is set before the local position, so the position is taken relative to the
	/// parent. A null parent leaves a root object.
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 localPosition) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	/// <summary>
	/// ScreenTexts skips a TextMesh whose object has no enabled renderer, so the MeshRenderer is
	/// what lets the text appear. An empty string keeps it off screen until its text is set.
	/// </summary>
	static TextMesh Text(string name, Transform parent, Vector3 localPosition, string text) {
		GameObject go = Make(name, parent, localPosition);
		go.AddComponent<MeshRenderer>();
		TextMesh mesh = go.AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	/// <summary>
	/// With a null clip AudioSource.Play reports nothing, so a source made here without a clip
	/// stays silent until one is assigned.
	/// </summary>
	static AudioSource Audio(GameObject go, string clip) {
		AudioSource source = go.AddComponent<AudioSource>();
		if (clip != null) source.clip = new AudioClip { name = clip };
		return source;
	}

	/// <summary>
	/// Camera.main returns the first enabled, undestroyed camera whose object carries this tag, so
	/// the tag is what makes a camera main.
	/// </summary>
	static Camera MainCamera(GameObject go) {
		go.tag = "MainCamera";
		return go.AddComponent<Camera>();
	}

	/// <summary>An object with a renderer, at its parent's centre.</summary>
	static GameObject Part(string name, Transform parent) {
		GameObject go = Make(name, parent, Vector3.zero);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	/// <summary>An octahedron of radius 0.5: a small sphere-like planet model of 8 faces.</summary>
	static Mesh Octahedron() {
		Mesh mesh = new Mesh { name = "planet" };
		mesh.vertices = new[] { new Vector3(0.5f, 0, 0), new Vector3(-0.5f, 0, 0), new Vector3(0, 0.5f, 0), new Vector3(0, -0.5f, 0), new Vector3(0, 0, 0.5f), new Vector3(0, 0, -0.5f) };
		// Six vertices lie at ±0.5 on each axis, and the triangles come in groups of three
		// indices: the first four share vertex 2 at +y, the last four vertex 3 at -y. For 2, 4, 0
		// the cross product of (0,-0.5,0.5) and (0.5,-0.5,0) is (0.25,0.25,0.25), which points
		// outward, so RecalculateNormals gives outward normals.
		mesh.triangles = new[] { 2, 4, 0, 2, 0, 5, 2, 5, 1, 2, 1, 4, 3, 0, 4, 3, 5, 0, 3, 1, 5, 3, 4, 1 };
		return mesh;
	}

	// 0: the title, three groups of commands, the command line; the credits behind the camera; a
	// second camera, off, for the quit question.
	static void Menu() {
		Make("defaultScreen", null, Vector3.zero);
		// The menu camera starts at the origin facing +z, and Camera.Sees rejects points at or
		// behind the camera. The credits names at z = -10 therefore stay off screen while it faces
		// forward.
		Make("credits", null, Vector3.zero).transform.rotation = Quaternion.Euler(0, 180, 0);

		GameObject cam = Make("Main Camera", null, Vector3.zero);
		MainCamera(cam);
		// Loop is set before the Play at the end of this builder, so the report reads "sound:
		// music (loop)". That Play runs during the build, before any Awake.
		AudioSource music = Audio(cam, "music");
		music.loop = true;
		menuCam menu = cam.AddComponent<menuCam>();
		menu.title = Text("title", null, new Vector3(0, 2, 10), string.Empty);
		// These texts at z = 10 are in view: ten units ahead, the 60 degree field spans 5.77 up
		// and down, so y from 2 to -3 fits.
		menu.textToDisplay1 = new Renderer[] { Text("commands", null, new Vector3(0, 0, 10), "commands:").renderer };
		menu.textToDisplay2 = new Renderer[] { Text("play", null, new Vector3(0, -1, 10), "play").renderer };
		menu.textToDisplay3 = new Renderer[] { Text("credits text", null, new Vector3(0, -2, 10), "credits").renderer };
		Text("command line", cam.transform, new Vector3(0, -3, 10), string.Empty).gameObject.AddComponent<menuType>();
		Animator shutter = Make("shutter", cam.transform, new Vector3(0, 0, 1)).AddComponent<Animator>();
		shutter.gameObject.AddComponent<menuAnimEvent>();
		// Trigger turns 1.5 s into round(1.5 / 0.02) = 75 frames after the "close" trigger. It
		// then calls loadLvl on every MonoBehaviour of the shutter's own object, which is why
		// menuAnimEvent sits on that object.
		Engine.AddEvent(shutter, "close", 1.5f, "loadLvl");

		Text("credits names", null, new Vector3(0, 0, -10), "samdurand - spacecowboy - jordanlee - camillemoreau - remi - max - nina - leo - paulb\nwelvabex - lansarix - klondksyst - teldelio\nback");

		// The quit text ends up at (0,-100,5), far outside the main camera's field, so it can only
		// be seen through this camera. ScreenTexts looks only through enabled cameras.
		GameObject quit = Make("quit camera", null, new Vector3(0, -100, 0));
		quit.AddComponent<Camera>();
		quit.AddComponent<wannaquit>();
		Text("quit text", quit.transform, new Vector3(0, 0, 5), "escape again to quit");
		// Plays on awake.
		music.Play();
	}

	// 1: the planet and its parts, the sceneries, the ship with the camera, and the camera's texts.
	static void Level() {
		GameObject planet = Make("planet", null, Vector3.zero);
		planetGen gen = planet.AddComponent<planetGen>();
		GameObject model = Part("0_planetModel", planet.transform);
		model.AddComponent<MeshFilter>().mesh = Octahedron();
		model.AddComponent<recalculateNormalsOnStart>();
		Part("1_atmosphere", planet.transform).transform.localScale = Vector3.one * 1.05f;
		GameObject light = Make("2_light", planet.transform, Vector3.zero);
		light.AddComponent<Light>();
		// The sun hangs one unit along the light's -z, so any turn of the light carries it around
		// the planet centre.
		GameObject sun = Part("sun", light.transform);
		sun.transform.localPosition = new Vector3(0, 0, -1);
		sun.AddComponent<MeshFilter>();
		sun.AddComponent<LensFlare>();
		Part("3_asteroids", planet.transform);
		Part("ring", Part("5_ring", planet.transform).transform);
		gen.sunModels = new[] { new Mesh { name = "sun0" }, new Mesh { name = "sun1" } };
		foreach (string moon in new[] { "6_moon1", "7_moon2" }) {
			GameObject orbit = Make(moon, planet.transform, Vector3.zero);
			Part("moon", orbit.transform).transform.localPosition = new Vector3(1, 0, 0);
		}

		GameObject sceneries = Make("sceneries", null, Vector3.zero);

		GameObject anchor = Make("spaceShipAnchor", null, Vector3.zero);
		anchor.AddComponent<spaceShip>();
		// The height 20 is only a start. spaceShip.replace finds this child by the name "ship" and
		// sets its height to half of sizePlanet, plus hoverHeight 2 while hovering; with
		// sizePlanet 10 that is 5 + 2 = 7.
		GameObject ship = Make("ship", anchor.transform, new Vector3(0, 20, 0));
		ship.AddComponent<shipMovement>();
		// OverlapSphere counts this collider when the distance is at most the query radius plus
		// this radius times the largest absolute scale axis.
		ship.AddComponent<SphereCollider>().radius = 1;
		ship.AddComponent<Animator>();
		Make("cameraPoint", ship.transform, new Vector3(3, 0, 0)).AddComponent<cameraPoint>();

		GameObject cam = Make("Main Camera", ship.transform, new Vector3(0, 2, -6));
		MainCamera(cam);
		// ambienSound.reGenSequence fills this clip from sequences, reaching the source through
		// the same object.
		Audio(cam, null);
		warpFov fov = cam.AddComponent<warpFov>();
		lookAt look = cam.AddComponent<lookAt>();
		look.target = ship.transform;
		look.centerPlanet = planet.transform;
		ambienSound ambience = cam.AddComponent<ambienSound>();
		// reGenSequence indexes this array directly, so a sequence outside 0 to 6 throws.
		ambience.sequences = new AudioClip[7];
		for (int i = 0; i < 7; i++) ambience.sequences[i] = new AudioClip { name = "ambience" + i };
		ambience.radio = new AudioClip { name = "radio" };

		// Every text below sits 5 units ahead in camera space, and ScreenTexts orders them by -y /
		// z. Coordinates at 1.6 gives -0.32, commands -0.26 and fuel -0.2, down to typingText at
		// 0.3, which is listed last.
		Transform t = cam.transform;
		// typing is updated before the coordinate prompt, so the Enter that sends the coordinates
		// does not also bring typing back before the arrival.
		TextMesh typed = Text("typingText", t, new Vector3(0, -1.5f, 5), string.Empty);
		TextMesh coord = Text("coordinates", t, new Vector3(-2, 1.6f, 5), string.Empty);
		TextMesh commands = Text("commands", t, new Vector3(-2, 1.3f, 5), string.Empty);
		TextMesh fuel = Text("fuel", t, new Vector3(-2, 1, 5), "IIIIIIIIII  fuel");
		TextMesh ask = Text("warpTextAsk", t, new Vector3(0, 0.6f, 5), "warp to coordinates:");
		TextMesh prompt = Text("warpCoordPrompt", t, new Vector3(0, 0.3f, 5), string.Empty);
		prompt.renderer.enabled = false;
		TextMesh help = Text("warpTextHelp", t, new Vector3(0, 0, 5), "type six digits: x y z, two each");
		// Help, validation and invalid share one position and so one sort key. OrderBy is stable,
		// so any of them on screen together appear in creation order.
		TextMesh validation = Text("warpTextValidation", t, new Vector3(0, 0, 5), "enter: warp - any other key: cancel");
		TextMesh invalid = Text("warpTextInvalid", t, new Vector3(0, 0, 5), "invalid coordinates");
		TextMesh wannaWrite = Text("wannaWrite", t, new Vector3(0, -0.3f, 5), "write in your log? yes / no");
		wannaWrite.renderer.enabled = false;
		TextMesh log = Text("logText", t, new Vector3(0, -0.6f, 5), string.Empty);
		// Bounds give each letter 0.1 × characterSize, so a 40-character line here is 40 × 0.025 =
		// 1 unit wide at unit scale.
		log.characterSize = 0.25f;
		GameObject blackStuff = Make("blackStuff", t, new Vector3(0, 0, 0.5f));
		Animator shutter = blackStuff.AddComponent<Animator>();
		blackStuff.AddComponent<animEvents>();
		// Each trigger schedules the animEvents method of the same name one second, or 50 frames,
		// later. Call returns silently when no method has that name, so these names and
		// animEvents' methods must match.
		foreach (string e in new[] { "close", "open", "closeToScenery", "closeToSceneryInteraction", "closeToReopen" })
			Engine.AddEvent(shutter, e, 1, e);

		typing typer = typed.gameObject.AddComponent<typing>();
		typer.shipVisu = ship.transform;
		typer.blackStuff = blackStuff.transform;
		typer.warpText1 = prompt.transform;
		warpCoordPrompt coordPrompt = prompt.gameObject.AddComponent<warpCoordPrompt>();
		coordPrompt.warpTextAsk = ask.transform;
		coordPrompt.warpTextHelp = help.transform;
		coordPrompt.warpTextValidation = validation.transform;
		coordPrompt.warpTextInvalid = invalid.transform;
		coordPrompt.textFuel = fuel.transform;
		coordPrompt.typingText = typed.transform;
		coordPrompt.spaceShipAnim = ship.transform;
		typeLog logger = log.gameObject.AddComponent<typeLog>();
		logger.blackStuff = blackStuff.transform;
		logger.wannaWrite = wannaWrite.transform;
		fov.spaceShip = ship.transform;
		fov.blackStuff = blackStuff.transform;
		fov.warpCoordIndic = coord.transform;
		fov.commandsIndic = commands.transform;
		// Several texts are shared: fuel goes to both warpCoordPrompt and warpFov, and coordinates
		// to warpFov and to planetGen below.
		fov.fuelIndic = fuel.transform;

		gen.contenerSceneries = sceneries.transform;
		gen.spaceShipAnchor = anchor.transform;
		gen.coordTxt = coord.transform;
		gen.commandsTxt = commands.transform;
		gen.sceneryPrefab = SceneryPrefab().transform;
	}

	/// <summary>A place on foot: the root turns about the planet centre, its child stands on the
	/// surface with the collider the ship's sphere meets, a viewpoint and the lights.</summary>
	static GameObject SceneryPrefab() {
		// The root stands at the origin, the planet centre, and scenery.Start takes GetChild(0) as
		// the place, so "place" must stay the first child created.
		GameObject root = Make("scenery", null, Vector3.zero);
		// The component sits on the root because animEvents reaches it through the parent of the
		// scenery-tagged ground.
		scenery place = root.AddComponent<scenery>();
		place.interaction = "explore";
		place.interactionText = "You explore the place.";
		GameObject ground = Part("place", root.transform);
		ground.tag = "scenery";
		ground.AddComponent<SphereCollider>().radius = 5;
		ground.AddComponent<lookAt>();
		Make("cameraPoint", ground.transform, new Vector3(0, 0, -1)).AddComponent<cameraPoint>();
		Make("lights", ground.transform, Vector3.zero).AddComponent<SpriteRenderer>();
		// Prefab clears inLevel across the tree, so LoadLevel's Awake pass, which keeps only
		// in-level objects, skips these. Being out of Engine.objects, they are also never updated,
		// found by Camera.main or hit by OverlapSphere.
		return Engine.Prefab(root);
	}

	// 2: the camera on a pivot above the map, its texts, and the map's prefabs.
	static void End() {
		GameObject pivot = Make("pivot", null, Vector3.zero);
		GameObject cam = Make("Main Camera", pivot.transform, new Vector3(0, 12, -20));
		// The camera's world position is (0,12,-20), so LookRotation of its negation aims it at
		// the origin where the pivot stands.
		cam.transform.rotation = Quaternion.LookRotation(-cam.transform.position, Vector3.up);
		MainCamera(cam);
		Audio(cam, "passed away");
		endcam end = cam.AddComponent<endcam>();
		end.testArbitrary = true;
		// The text is placed five units along the camera's forward, so it waits empty at the
		// centre of the view. As a child of the pivot it turns with it.
		Text("You passed away", pivot.transform, Vector3.zero, string.Empty).transform.position = cam.transform.position + cam.transform.forward * 5;
		Text("textCam", cam.transform, new Vector3(0, -1.2f, 5), "arrows, wasd or zqsd: turn the view - p: screenshot");
		Text("textQuit", cam.transform, new Vector3(0, -1.5f, 5), "m: back to the menu");
		Text("sureToQuit?", cam.transform, new Vector3(0, 1.5f, 5), "back to the menu? y / n");
		Text("udidntscreen", cam.transform, new Vector3(0, 1.2f, 5), "you took no screenshot of your journey (p)");

		end.centerMap = Make("centerMap", null, Vector3.zero).transform;
		GameObject trajectory = Make("trajectory", null, Vector3.zero);
		// endcam receives a component whose object is then taken out of the level, as are the
		// icons and the mini planet below.
		end.trajectory = trajectory.AddComponent<LineRenderer>();
		Engine.Prefab(trajectory);
		end.planetIcon = Icon("planetIcon");
		end.asteroidIcon = Icon("asteroidIcon");
		end.spaceShipIcon = Icon("spaceShipIcon");

		GameObject mini = Make("miniPlanet", null, Vector3.zero);
		mini.tag = "resize";
		GameObject planet = Make("planet", mini.transform, Vector3.zero);
		Part("0_planetModel", planet.transform);
		Part("1_atmosphere", planet.transform);
		Part("ring", Part("5_ring", planet.transform).transform);
		TextMesh label = Text("label", mini.transform, new Vector3(0, 0.3f, 0), string.Empty);
		label.gameObject.AddComponent<lookAtMainCam>();
		end.miniPlanet = Engine.Prefab(mini).transform;
	}

	static Transform Icon(string name) {
		GameObject icon = Part(name, null);
		icon.tag = "resize";
		return Engine.Prefab(icon).transform;
	}
}
