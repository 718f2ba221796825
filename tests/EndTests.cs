/*
 * Plays the end screen through the Play helpers, either by loading that scene alone or by running
 * a whole voyage with Journey. The tests check the timed death message and its sound, the journey
 * map, the view keys, the way back to the menu and the screenshot key. Journey warps through
 * six-digit coordinates, disembarks, sets the age to 49 and stays, and the map tests then wait one
 * more frame before reading the children of centerMap. After a return to the menu and a new game,
 * state held in statics such as typeLog.logEntries and VoyageTests.Typer is checked again.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The end screen, after a death in the voyage or alone through the player's "end" scene.</summary>
public class EndTests {

	/// <summary>Warps through these places, then lands on the last one, stays until the end and
	/// writes "farewell" in its log.</summary>
	static void Journey(params string[] places) {
		Play.Load("level");
		foreach (string place in places) {
			VoyageTests.WarpTo(place);
			if (!typing.typeMode) Play.Type(" ");
		}
		Play.Type("\ne disembark\n");
		Play.Seconds(1.1f);
		// The age is set just before stay, and the tests that follow Journey find level 2 loaded.
		VoyageTests.Typer.age = 49;
		Play.Type("stay\n");
		Play.Seconds(1.1f);
		// The word farewell becomes the map label's text. For the place 101113 the tests expect
		// "farewell  \n 10·11·13", with the six digits split into pairs joined by middle dots.
		Play.Type("yes\nfarewell\n");
		Play.Frames(1);
	}

	/// <summary>
	/// Cast is needed because Transform enumerates its children only through the non-generic
	/// IEnumerable. The array holds only the direct children of centerMap.
	/// </summary>
	static Transform[] Map { get { return GameObject.Find("centerMap").transform.Cast<Transform>().ToArray(); } }

	static void UntilTheTextEnds() {
		// After this wait and one keypress, the key test expects the m hint to be on screen.
		Play.Seconds(4.2f);
		Play.Type("a");
	}

	[Fact]
	public void TheMessageBlinksIsTypedThenItsSoundPlays() {
		Play.Load("end");
		TextMesh message = Play.Get<TextMesh>("You passed away");
		// Timeline: the cursor shows alone at 0.7 s, three letters are typed by 2.25 s with no
		// report yet, and the whole sentence with exactly one sound report is there by 3.75 s.
		Play.Seconds(0.7f);
		Assert.Equal("_", message.text);
		Play.Seconds(1.55f);
		Assert.Equal("You", message.text);
		Assert.Empty(Play.reports);
		Play.Seconds(1.5f);
		Assert.Contains("You passed away.", Play.Screen);
		Assert.Equal(new[] { "sound: passed away" }, Play.reports);
		// Loaded alone, without a voyage, the log still holds exactly ten entries.
		Assert.Equal(10, typeLog.logEntries.Count);
	}

	[Fact]
	public void TheMapDrawsEachLegAndPlaceThenFitsAndCentresIt() {
		// Three places give three legs drawn as LineRenderers, plus one resize icon for each place
		// after the ship icon, with the last place drawn as miniPlanet.
		Journey("111111", "111112", "101113");
		Assert.Equal(2, Engine.loadedLevel);
		Play.Frames(1);
		Transform[] map = Map;
		Assert.Equal(3, map.Count(t => t.GetComponent<LineRenderer>() != null));
		Assert.Equal(new[] { "spaceShipIcon", "asteroidIcon", "planetIcon", "miniPlanet" }, map.Where(t => t.tag == "resize").Select(t => t.name));
		Transform mini = map.Single(t => t.name == "miniPlanet");
		Assert.Equal("farewell  \n 10·11·13", mini.GetComponentInChildren<TextMesh>().text);
		Assert.Contains("farewell  \n 10·11·13", Play.Screen);
		Transform planet = mini.Find("planet");
		Assert.Equal("planetText1", planet.Find("0_planetModel").renderer.material.mainTexture.name);
		Assert.True(planet.Find("5_ring").renderer.enabled);
		Assert.Equal(19.589f / 160, planet.localScale.x, 3);

		// Fitted in 10 x 5 x 10 about the origin, the icons keeping their size.
		Vector3[] icons = map.Where(t => t.tag == "resize").Select(t => t.position).ToArray();
		Assert.All(icons, p => Assert.True(Mathf.Abs(p.x) <= 5.01f && Mathf.Abs(p.y) <= 2.51f && Mathf.Abs(p.z) <= 5.01f));
		Assert.True(icons.Max(p => p.x) + icons.Min(p => p.x) < 0.01f);
		// A lossyScale of 1 means each icon's own scale cancels whatever scale the map applies, so
		// icons keep their size.
		Assert.All(map.Where(t => t.tag == "resize"), t => Assert.Equal(1, t.lossyScale.x, 3));
	}

	[Fact]
	public void DeathAtTheFirstPlanetStillShowsItOnTheMap() {
		Journey("101113");
		Play.Frames(1);
		// With a single place, only the ship icon and the miniPlanet appear, and the label keeps
		// the same text.
		Assert.Equal(new[] { "spaceShipIcon", "miniPlanet" }, Map.Where(t => t.tag == "resize").Select(t => t.name));
		Assert.Contains("farewell  \n 10·11·13", Play.Screen);
		// The label faces away from the camera, so it reads the right way round.
		Transform label = Map.Single(t => t.name == "miniPlanet").GetComponentInChildren<TextMesh>().transform;
		Assert.Equal(0, Vector3.Angle(label.position - Camera.main.transform.position, label.forward), 1);
	}

	[Fact]
	public void KeysTurnTheViewAskBeforeQuittingAndANewGameStartsClean() {
		Journey("101113");
		UntilTheTextEnds();
		Assert.Contains("m: back to the menu", Play.Screen);
		Transform pivot = GameObject.Find("pivot").transform;
		Vector3 before = pivot.forward;
		Play.Press(KeyCode.LeftArrow);
		// One LeftArrow press turns the pivot by 0.8 degrees, and one d brings it back, so the two
		// steps are equal and opposite.
		Assert.Equal(0.8f, Vector3.Angle(before, pivot.forward), 2);
		Play.Type("d");
		Assert.Equal(0, Vector3.Angle(before, pivot.forward), 2);
		Transform camera = Camera.main.transform;
		float height = camera.position.y;
		Play.Type("ssss");
		Assert.True(camera.position.y > height);
		// Eight w presses undo the four s presses and go further, so w and s move the camera
		// height in opposite directions.
		Play.Type("wwwwwwww");
		Assert.True(camera.position.y < height);

		Play.Type("m");
		Assert.Contains("back to the menu? y / n", Play.Screen);
		Assert.Contains("you took no screenshot of your journey (p)", Play.Screen);
		Play.Type("n");
		Assert.DoesNotContain("back to the menu? y / n", Play.Screen);
		// Because n dismissed the prompt, this lone y does nothing. Only m followed by y returns
		// to level 0 and empties the log.
		Play.Type("y");
		Assert.Equal(2, Engine.loadedLevel);
		Play.Type("my");
		Assert.Equal(0, Engine.loadedLevel);
		Assert.Empty(typeLog.logEntries);

		// The six seconds cover the menu intro, which ignores typing until it ends. The asserts
		// after play check that the new voyage starts from fuel 50, age 0, one log entry and
		// cleared flags.
		Play.Seconds(6);
		Play.Type("play\n");
		Play.Seconds(1.6f);
		Assert.Equal(1, Engine.loadedLevel);
		Assert.Equal(50, VoyageTests.Typer.fuel);
		Assert.Equal(0, VoyageTests.Typer.age);
		Assert.Single(typeLog.logEntries);
		Assert.False(warpFov.disembarked || typing.entryLog || typing.warpCoord);
		Assert.True(shipMovement.hovering);
		Assert.Contains("there is nothing here. commands: warp - radio", Play.Screen);
	}

	[Fact]
	public void PSavesAScreenshotOnceAllowedAndQuittingThenGivesNoWarning() {
		Play.Load("end");
		// Deleting the file first ties the existence checks to this run. File.Delete does nothing
		// when the file is absent.
		File.Delete("journey.png");
		Play.Seconds(3.8f);
		// At 3.8 s the p is still refused, and half a second later it is honoured.
		Play.Type("ap");
		Assert.False(File.Exists("journey.png"));
		Play.Seconds(0.5f);
		Play.Type("p");
		Assert.True(File.Exists("journey.png"));
		Assert.Equal("screenshot: " + Path.GetFullPath("journey.png"), Play.reports.Last());
		Play.Type("m");
		Assert.Contains("back to the menu? y / n", Play.Screen);
		// After a screenshot, the quit prompt leaves out the reminder that the key test sees.
		Assert.DoesNotContain("you took no screenshot of your journey (p)", Play.Screen);
	}
}
