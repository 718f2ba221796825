/*
 * Loads the menu scene through the Play helpers and checks the timed intro, that typing is dropped
 * before the intro ends, the play, credits and unknown-command paths, and quitting with two
 * escapes. Intro waits 6 s, past the 5.5 s at which the intro test sees the last command group
 * appear, so tests that begin with it can type at once.
 */
using UnityEngine;
using Xunit;

/// <summary>The title menu, loaded through the player's scene.</summary>
public class MenuTests {

	static void Intro() {
		Play.Load("menu");
		Play.Seconds(6);
	}

	[Fact]
	public void IntroBlinksTypesTheTitleThenShowsTheGroupsInTurn() {
		Play.Load("menu");
		TextMesh title = Play.Get<TextMesh>("title");
		Play.Seconds(0.2f);
		Assert.Equal(string.Empty, title.text);
		Play.Seconds(0.5f);
		Assert.Equal("_", title.text);
		// Between 2.3 s and 2.8 s five more letters appear, so the title types at ten letters a
		// second, and it is whole by 4 s.
		Play.Seconds(1.6f);
		int typed = title.text.Length;
		Play.Seconds(0.5f);
		Assert.Equal(typed + 5, title.text.Length);
		// xUnit's StartsWith takes the expected start first, so this checks that the text typed so
		// far is a prefix of the title.
		Assert.StartsWith(title.text, "even the stars");
		Play.Seconds(1.2f);
		Assert.Equal("even the stars", title.text);
		Assert.Equal(new[] { "even the stars", "_" }, Play.Screen);
		Play.Seconds(0.3f);
		// The groups then appear 0.3 s and 0.6 s apart, with the cursor line always kept last.
		Assert.Equal(new[] { "even the stars", "commands:", "_" }, Play.Screen);
		Play.Seconds(0.6f);
		Assert.Equal(new[] { "even the stars", "commands:", "play", "_" }, Play.Screen);
		Play.Seconds(0.6f);
		Assert.Equal(new[] { "even the stars", "commands:", "play", "credits", "_" }, Play.Screen);
	}

	[Fact]
	public void NothingIsTypedBeforeTheIntroEnds() {
		Play.Load("menu");
		Play.Seconds(3);
		// This is typed at 3 s, during the intro. Two seconds later the level is unchanged and the
		// line holds only the cursor.
		Play.Type("play\n");
		Play.Seconds(2);
		Assert.Equal(0, Engine.loadedLevel);
		Assert.Equal("_", Play.Get<TextMesh>("command line").text);
	}

	[Fact]
	public void PlayClosesTheShutterFadesTheMusicAndLoadsTheVoyage() {
		Intro();
		AudioSource music = Camera.main.audio;
		Play.Type("play\n");
		// By 1 s the music is nearly silent but the voyage is not loaded yet; by 1.6 s it is.
		Play.Seconds(1);
		Assert.Equal(0, Engine.loadedLevel);
		Assert.InRange(music.volume, 0, 0.05f);
		Play.Seconds(0.6f);
		Assert.Equal(1, Engine.loadedLevel);
		Assert.Contains("there is nothing here. commands: warp - radio", Play.Screen);
		Assert.Contains(Play.Screen, t => t.StartsWith("current coord: "));
	}

	[Fact]
	public void CreditsTurnTheViewOpenTheNamesAndBackReturns() {
		Intro();
		Play.Type("credits\n");
		Play.Seconds(1);
		Assert.DoesNotContain("even the stars", Play.Screen);
		Assert.Contains(Play.Screen, t => t.Contains("remi") && t.EndsWith("back"));
		Play.Type("remi\n");
		Play.Type("welvabex\n");
		// The first report is left out. Each name typed adds one open report, in order.
		Assert.Equal(new[] { "open: http://remi.example/", "open: http://teldelio.example/" }, Play.reports.ToArray()[1..]);
		// Inside the credits play is not a command, so it shows the unknown-command text instead
		// of loading.
		Play.Type("play\n");
		Assert.Equal(0, Engine.loadedLevel);
		Assert.Equal("*_unknown_command_", Play.Get<TextMesh>("command line").text);
		Play.Type("back\n");
		Play.Seconds(1);
		Assert.Contains("even the stars", Play.Screen);
		Assert.DoesNotContain(Play.Screen, t => t.Contains("remi"));
	}

	[Fact]
	public void AnUnknownCommandShowsForASecond() {
		Intro();
		Play.Type("plya\n");
		Assert.Contains("*_unknown_command_", Play.Screen);
		// The message is still there at 0.9 s and gone by 1.1 s, so it lasts about one second.
		Play.Seconds(0.9f);
		Assert.Contains("*_unknown_command_", Play.Screen);
		Play.Seconds(0.2f);
		Assert.Equal("_", Play.Get<TextMesh>("command line").text);

		// Letters typed while it shows are kept on the line when it goes.
		Play.Type("plya\npl");
		Play.Seconds(1);
		Assert.Equal("pl_", Play.Get<TextMesh>("command line").text);
	}

	[Fact]
	public void EscapeAsksToQuitAndASecondEscapeQuits() {
		Intro();
		Play.Press(KeyCode.Escape);
		Assert.Contains("escape again to quit", Play.Screen);
		// Any other key clears a first escape, so only two escapes in a row quit.
		Play.Type("a");
		Assert.DoesNotContain("escape again to quit", Play.Screen);
		Assert.False(Engine.quit);
		Play.Press(KeyCode.Escape);
		Play.Press(KeyCode.Escape);
		Assert.True(Engine.quit);
	}
}
