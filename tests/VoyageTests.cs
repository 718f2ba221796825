/*
 * Covers the warp from the "level" scene: the starting place, entering six digits at the warp
 * prompt, the camera zoom and fuel cost, invalid and cancelled entries, the place generated for
 * given coordinates, refused commands and the ambience sound. Typer and WarpTo also serve
 * PlanetTests. Each test resets the shared state with Play.Load first.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The voyage, loaded through the player's "level" scene.</summary>
public class VoyageTests {

	/// <summary>
	/// Found anew on each access, on the "typingText" object.
	/// </summary>
	internal static typing Typer { get { return Play.Get<typing>("typingText"); } }

	/// <summary>Types a warp to these six digits and waits for the arrival.</summary>
	internal static void WarpTo(string digits) {
		// One frame lets the confirmation show before Enter. 1.6 s (80 frames) covers the zoom and
		// the arrival.
		Play.Type("warp\n" + digits);
		Play.Frames(1);
		Play.Type("\n");
		Play.Seconds(1.6f);
	}

	[Fact]
	public void TheVoyageStartsInEmptySpaceWithThePromptReady() {
		Play.Load("level", 7);
		Vector3 c = planetGen.coordinates;
		// With seed 7, each axis of the start falls in 10..98.
		foreach (float axis in new[] { c.x, c.y, c.z }) Assert.InRange(axis, 10, 98);
		// The start satisfies this rule on the last digits of x and y plus planetGen.seed, and its
		// only log entry is "empty".
		Assert.Equal(0, (c.x % 10 * (c.y % 10) + planetGen.seed) % 6);
		Assert.Equal("empty", typeLog.logEntries.Single().astre);
		Assert.Equal(c, typeLog.logEntries[0].coordinates);
		Assert.Contains("sound: ambience6 (loop)", Play.reports);
		// After 20 frames the screen holds the coordinates, the message, a ten-bar fuel gauge and
		// the cursor.
		Play.Frames(20);
		Assert.Equal(new[] { "current coord: " + c.x + " " + c.y + " " + c.z, "there is nothing here. commands: warp - radio", "IIIIIIIIII  fuel", "_" }, Play.Screen);
	}

	[Fact]
	public void AWarpZoomsTakesFuelAndBuildsThePlaceTyped() {
		Play.Load("level");
		Typer.fuel = 45;
		Play.Type("warp\n");
		Assert.Contains("warp to coordinates:", Play.Screen);
		Assert.Contains("type six digits: x y z, two each", Play.Screen);
		Play.Type("123456");
		// The confirmation joins the digit pairs with middle dots.
		Play.Frames(2);
		Assert.Contains("12·34·56", Play.Screen);
		Assert.Contains("enter: warp - any other key: cancel", Play.Screen);
		Play.Type("\n");
		Camera camera = Camera.main;
		float least = 60, most = 60;
		// During the zoom the field of view dips to exactly 52, then rises past 160, and the fuel
		// gauge stays hidden.
		for (int frame = 0; frame < 40; frame++) {
			Play.Frames(1);
			least = System.Math.Min(least, camera.fieldOfView);
			most = System.Math.Max(most, camera.fieldOfView);
			Assert.DoesNotContain("IIIIIIIIII  fuel", Play.Screen);
		}
		Assert.Equal(52, least);
		Assert.True(most > 160);
		Play.Seconds(1);
		Assert.Equal(new Vector3(12, 34, 56), planetGen.coordinates);
		// A second later the field of view is back to 60, one unit of fuel is gone, and a second
		// log entry exists.
		Assert.Equal(60, camera.fieldOfView);
		Assert.Equal(44, Typer.fuel);
		Assert.Equal(2, typeLog.logEntries.Count);
		Assert.Equal("empty", typeLog.logEntries[1].astre);
		Assert.True(typing.typeMode);
		Play.Seconds(1);
		// At 44 fuel the gauge shows one dot in place of a bar.
		Assert.Equal(new[] { "current coord: 12 34 56", "there is nothing here. commands: warp - radio", ".IIIIIIIII  fuel", "_" }, Play.Screen);
	}

	[Fact]
	public void ALetterMakesTheEntryInvalidAndAnyKeyButEnterCancels() {
		Play.Load("level");
		Vector3 start = planetGen.coordinates;
		Play.Type("warp\n12a456");
		Play.Frames(2);
		Assert.Contains("invalid coordinates", Play.Screen);
		// The invalid message lasts past 1.3 s and is gone by 1.5 s. The prompt then returns to
		// commands with warpCoord off.
		Play.Seconds(1.3f);
		Assert.Contains("invalid coordinates", Play.Screen);
		Play.Seconds(0.2f);
		Assert.DoesNotContain("invalid coordinates", Play.Screen);
		Assert.DoesNotContain("warp to coordinates:", Play.Screen);
		Assert.True(typing.typeMode);
		Assert.False(typing.warpCoord);

		Play.Seconds(1);
		Play.Type("warp\n654321");
		Play.Frames(1);
		// Any key but Enter cancels. Coordinates, the default fuel of 50 and the single log entry
		// stay unchanged.
		Play.Type("x");
		Assert.DoesNotContain("warp to coordinates:", Play.Screen);
		Play.Seconds(2);
		Assert.Equal(start, planetGen.coordinates);
		Assert.Equal(50, Typer.fuel);
		Assert.Single(typeLog.logEntries);
		Assert.True(typing.typeMode);
	}

	[Fact]
	public void PlacesFollowTheRulesAndTheSameCoordinatesGiveTheSamePlace() {
		Play.Load("level");
		Transform planet = GameObject.Find("planet").transform;
		Transform sun = planet.Find("2_light").GetChild(0);

		// (1,1,1) gives asteroids: the planet model and the sun are hidden.
		WarpTo("111111");
		Assert.Equal("asteroids", typeLog.logEntries.Last().astre);
		Assert.True(planet.Find("3_asteroids").renderer.enabled);
		Assert.False(planet.Find("0_planetModel").renderer.enabled);
		Assert.False(sun.renderer.enabled);
		Assert.Contains("there is nothing here. commands: warp - radio", Play.Screen);

		// (10,11,13): texture index (2+0+2+3)*1714 % 3 = 1, size (0.5 sin(10+22-9.1+1371.2)+1)*30,
		// a ring (1714*390 ends in 0), both moons, 3 sceneries ((1714*110+13) % 6).
		for (int visit = 0; visit < 2; visit++) {
			WarpTo("101113");
			Assert.Equal("planet", typeLog.logEntries.Last().astre);
			Assert.True(planet.Find("0_planetModel").renderer.enabled);
			Assert.False(planet.Find("3_asteroids").renderer.enabled);
			Assert.Equal("planetText1", planet.Find("0_planetModel").renderer.material.mainTexture.name);
			Assert.Equal("atmText1", planet.Find("1_atmosphere").renderer.material.mainTexture.name);
			Assert.Equal(19.589f, planetGen.sizePlanet, 2);
			Assert.True(sun.renderer.enabled);
			Assert.Equal(1, sun.GetComponent<LensFlare>().color.r);
			Assert.Equal(200 / 255f, sun.GetComponent<LensFlare>().color.g, 3);
			Assert.True(planet.Find("5_ring").renderer.enabled);
			Assert.Equal("ring0", planet.Find("5_ring").renderer.sharedMaterial.mainTexture.name);
			Assert.True(planet.Find("6_moon1").GetChild(0).renderer.enabled);
			Assert.True(planet.Find("7_moon2").GetChild(0).renderer.enabled);
			Assert.Contains("available commands: disembark - warp - radio", Play.Screen);

			Transform[] places = GameObject.Find("sceneries").transform.Cast<Transform>().ToArray();
			Assert.Equal(3, places.Length);
			// The three sceneries stand on distinct ground points.
			Assert.Equal(3, places.Select(p => p.GetChild(0).position).Distinct().Count());
			foreach (Transform place in places) {
				scenery s = place.GetComponent<scenery>();
				Vector3 ground = place.GetChild(0).position;
				// Each ground point lies on the surface, within 0.1 degree of the scenery's
				// worldSpacePos.
				Assert.Equal(0.5f * planetGen.sizePlanet, ground.magnitude, 3);
				Assert.True(Vector3.Angle(ground, s.worldSpacePos) < 0.1f);
				// Picture (1714+10+11+13 + nbInstance) % 3; only the first has lights.
				int picture = (1748 + s.nbInstance) % 3;
				Assert.Equal("scenery" + picture, place.GetChild(0).renderer.material.mainTexture.name);
				// A renderer with no sprite yields null here.
				Assert.Equal(picture == 0 ? "scenery_lights0" : null, place.GetChild(0).Find("lights").GetComponent<SpriteRenderer>().sprite?.name);
			}
			// This reopens the prompt before the next warp.
			Play.Type(" ");
		}
	}

	[Fact]
	public void WarpNeedsFuelAndEnginesAndUnknownCommandsAreRefused() {
		Play.Load("level");
		WarpTo("101113");
		Play.Type(" ");
		// With no fuel, warp is refused, and the message clears within 1.1 s.
		Typer.fuel = 0;
		Play.Type("warp\n");
		Assert.Equal("*_out_of_fuel", Play.Get<TextMesh>("typingText").text);
		Play.Seconds(1.1f);
		Assert.DoesNotContain("*_out_of_fuel", Play.Screen);

		Typer.fuel = 1;
		// "e" lands the ship, then the space reopens the prompt, so warp fails on the engines.
		Play.Type("\ne ");
		Play.Type("warp\n");
		Assert.Equal("*_error:_engines_off", Play.Get<TextMesh>("typingText").text);

		Play.Type("a");
		Play.Type("b\n");
		Assert.Equal("*_command_unknown", Play.Get<TextMesh>("typingText").text);
		// The next letter starts fresh text in place of the error.
		Play.Type("r");
		Play.Frames(1);
		Assert.Equal("r", Typer.currentText);
	}

	[Fact]
	public void EachPlacePlaysItsAmbienceSilentDuringTheWarpAndTheRadioOverIt() {
		Play.Load("level");
		AudioSource source = Camera.main.audio;
		Assert.Equal(new[] { "sound: ambience6 (loop)" }, Play.reports);
		Play.Type("warp\n101113");
		Play.Frames(1);
		Play.Type("\n");
		Play.Frames(1);
		// One frame after Enter, the ambience is silent for the warp.
		Assert.Equal(0, source.volume);
		Play.Seconds(1.6f);
		// (100+121+169+1714) % 6 = 4, at the pitch planetGen set.
		Assert.Equal("sound: ambience4 (loop)", Play.reports.Last());
		Assert.Equal("ambience4", source.clip.name);
		Assert.True(source.loop);
		Assert.Equal(1, source.volume);
		Assert.Equal(0.85f + 0.2f * Mathf.Sin(13 * 2f + 10 + 0.4f + 1714), source.pitch);
		// The radio is reported over the ambience, and the looping clip stays the same.
		Play.Type(" radio\n");
		Assert.Equal("sound: radio", Play.reports.Last());
		Assert.Equal("ambience4", source.clip.name);
	}
}
