/*
 * Drives the "level" scene key by key through Play, warps to (10,11,13) with VoyageTests.WarpTo,
 * and checks three things: how the ship lands and hovers, disembarking onto a scenery or the
 * ship's own viewpoint, and the stay, age and log flow on foot. Every test starts from Play.Load,
 * which resets the scripts' shared statics. LandOver and LandOnFoot chain these steps so the later
 * tests begin already standing on the planet.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>On a planet, through the player's "level" scene: (10,11,13) has three sceneries.</summary>
public class PlanetTests {

	/// <summary>
	/// Looked up on each access. Rotating this anchor swings its child "ship" around the planet's
	/// centre.
	/// </summary>
	static Transform Anchor { get { return GameObject.Find("spaceShipAnchor").transform; } }
	static Transform Ship { get { return Anchor.Find("ship"); } }
	/// <summary>
	/// The first child of each scenery is its ground point, and its position serves as a direction
	/// from the planet's centre.
	/// </summary>
	static Transform[] Places { get { return GameObject.Find("sceneries").transform.Cast<Transform>().Select(p => p.GetChild(0)).ToArray(); } }

	/// <summary>With the prompt away: lands with the ship over this point and brings the prompt back.</summary>
	static void LandOver(Vector3 point) {
		Play.Type("e");
		// The rotation is set directly, because the arrow keys leave a landed ship where it is.
		Anchor.rotation = Quaternion.FromToRotation(Vector3.up, point);
		Play.Type(" ");
	}

	static void LandOnFoot() {
		Play.Load("level");
		VoyageTests.WarpTo("101113");
		LandOver(Vector3.up);
		Play.Type("disembark\n");
		// 1.1 s is 55 frames of 0.02 s, enough for the disembark to finish before the next
		// command.
		Play.Seconds(1.1f);
	}

	[Fact]
	public void EnginesSetTheShipDownAndLiftItAndMovesCarryItAroundThePlanet() {
		Play.Load("level");
		VoyageTests.WarpTo("101113");
		// On arrival the ship hovers 2 units above this surface radius.
		float radius = 0.5f * planetGen.sizePlanet;
		Assert.False(typing.typeMode);
		Assert.Equal(radius + 2, Ship.position.magnitude, 3);
		Play.Type("e");
		Assert.False(shipMovement.hovering);
		Assert.Equal(radius, Ship.position.magnitude, 3);
		Vector3 landed = Ship.position;
		// While landed, moves leave the position exactly unchanged.
		Play.Press(KeyCode.LeftArrow);
		Assert.Equal(landed, Ship.position);
		Play.Type("e");
		Assert.True(shipMovement.hovering);
		Vector3 hovering = Ship.position;
		Play.Press(KeyCode.LeftArrow);
		Play.Type("q");
		// Together the two moves turn the ship 3.6 degrees around the centre, and the height stays
		// at radius + 2.
		Assert.Equal(3.6f, Vector3.Angle(hovering, Ship.position), 2);
		Play.Type("zz");
		Assert.Equal(radius + 2, Ship.position.magnitude, 3);
		Play.Type(" ");
		Assert.True(typing.typeMode);
		// With the prompt open, "e" goes to the text, so the engines keep hovering.
		Play.Type("e");
		Assert.True(shipMovement.hovering);
	}

	[Fact]
	public void DisembarkGoesToTheSceneryTheShipMeetsElseToTheShipsViewpoint() {
		Play.Load("level");
		VoyageTests.WarpTo("101113");
		Play.Type(" disembark\n");
		// Disembarking is refused while the engines hover.
		Assert.Equal("*_error:_engines_on", Play.Get<TextMesh>("typingText").text);

		// This waits out the error. The Enter then leaves LandOver with the prompt away, as it
		// expects.
		Play.Seconds(1.1f);
		Play.Type("\n");
		Transform place = Places[0];
		LandOver(place.position);
		Play.Type("disembark\n");
		Play.Seconds(1.1f);
		Assert.True(warpFov.disembarked);
		Transform camera = Camera.main.transform;
		// The camera sits exactly on the scenery's cameraPoint.
		Assert.Equal(place.GetComponentInChildren<cameraPoint>().transform.position, camera.position);
		Play.Type("explore\n");
		Play.Seconds(1.1f);
		Assert.Contains("You explore the place.", Play.Screen);
		Assert.Equal("You explore the place.", animEvents.sceneryText);

		Play.Seconds(4);
		Play.Type("leave\n");
		Play.Seconds(1.1f);
		Assert.False(warpFov.disembarked);
		// After leaving, the camera is back at its offset from its parent.
		Assert.Equal(new Vector3(0, 2, -6), camera.localPosition);
		Play.Type(" ");
		Assert.True(typing.typeMode);

		// Where no scenery is in reach, the ship's own viewpoint, and the scenery's word is unknown.
		Vector3 away = new[] { Vector3.up, -Vector3.up, Vector3.right, -Vector3.right, Vector3.forward, -Vector3.forward }
			.OrderBy(d => -Places.Min(p => Vector3.Angle(d, p.position))).First();
		Anchor.rotation = Quaternion.FromToRotation(Vector3.up, away);
		// This confirms that no scenery collider lies within 1 unit of the ship.
		Assert.DoesNotContain(Physics.OverlapSphere(Ship.position, 1), c => c.tag == "scenery");
		Play.Type("disembark\n");
		Play.Seconds(1.1f);
		Assert.Equal(Ship.GetComponentInChildren<cameraPoint>().transform.position, camera.position);
		Play.Type("explore\n");
		Assert.Equal("*_command_unknown", Play.Get<TextMesh>("typingText").text);
	}

	[Fact]
	public void StayAgesAsksForTheLogAndKeepsTheWrappedText() {
		LandOnFoot();
		typing typer = VoyageTests.Typer;
		Play.Type("stay\n");
		// Each stay adds one year at once, before the text appears.
		Assert.Equal(1, typer.age);
		Play.Seconds(1.1f);
		Assert.Contains("You are young.", Play.Screen);
		Assert.Contains("write in your log? yes / no", Play.Screen);
		Play.Type("maybe\n");
		// An answer other than yes or no is refused in the log's own text.
		Assert.Equal("*_command_unknown", Play.Get<TextMesh>("logText").text);
		// The command prompt stays locked and keeps the age while the log prompt has the keys.
		Assert.Equal("You are young.", Play.Get<TextMesh>("typingText").text);
		Play.Seconds(1.1f);
		Play.Type("no\n");
		Assert.DoesNotContain("write in your log? yes / no", Play.Screen);
		Play.Seconds(1.1f);
		// "no" closes the log prompt without an entry.
		Assert.False(typing.entryLog);

		Play.Type("stay\n");
		Play.Seconds(1.1f);
		Play.Type("yes\n");
		Assert.DoesNotContain("write in your log? yes / no", Play.Screen);
		// Wrapped at lineWidth (28 letters here), and no more letters are taken after the fifth line.
		Play.Type("the sky is full of light and the ground is cold" + string.Concat(Enumerable.Repeat(" more", 40)) + "\n");
		string log = typeLog.logEntries.Last().log;
		// The break comes after the space, so each line keeps its trailing space.
		Assert.StartsWith("the sky is full of light \nand the ground is cold more ", log);
		// Four breaks make five lines.
		Assert.Equal(4, log.Count(c => c == '\n'));
		Assert.True(log.Length < 150);
		Play.Seconds(1.1f);

		// The editor opens with the log already written here.
		Play.Type("stay\n");
		Play.Seconds(1.1f);
		Play.Type("yes\n");
		// One frame lets the editor show the earlier entry.
		Play.Frames(1);
		Assert.Contains(Play.Screen, t => t.StartsWith("the sky is full of light \nand the ground is cold"));
		// Three stays, three years.
		Assert.Equal(3, typer.age);
	}

	[Fact]
	public void AgeNamesFollowTheThresholds() {
		LandOnFoot();
		typing typer = VoyageTests.Typer;
		foreach (var step in new[] { new { age = 15f, text = "You are young." }, new { age = 16f, text = "You are in your prime." },
			new { age = 33f, text = "You are getting old." }, new { age = 44f, text = "You are dying." } }) {
			// The age is set before each stay, so the yearly increments don't add up across steps.
			typer.age = step.age;
			Play.Type("stay\n");
			Play.Seconds(1.1f);
			Assert.Contains(step.text, Play.Screen);
			// "no" closes the log prompt so the next stay starts clean.
			Play.Type("no\n");
			Play.Seconds(1.1f);
		}
	}

	[Fact]
	public void TheStayThatReachesTheEndOfLifeLeadsToTheEndWithTheJourney() {
		LandOnFoot();
		VoyageTests.Typer.age = 49;
		Play.Type("stay\n");
		Play.Seconds(1.1f);
		// The level doesn't change until the last entry is written.
		Assert.Equal(1, Engine.loadedLevel);
		Play.Type("yes\nfarewell\n");
		Assert.Equal(2, Engine.loadedLevel);
		// The start's empty-space entry comes first, then this last log, which keeps its trailing
		// space.
		Assert.Equal(new[] { "empty", "planet" }, typeLog.logEntries.Select(e => e.astre));
		Assert.Equal("farewell ", typeLog.logEntries[1].log);
	}
}
