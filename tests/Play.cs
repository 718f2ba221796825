using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine and the scripts' statics are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the player's scenes as the player does: a fresh game, frames of 0.02 s, one key a
/// frame.</summary>
static class Play {
	public static List<string> reports = new List<string>();

	/// <summary>Loads a level of a new game, as if the player had just started.</summary>
	public static void Load(string level, int seed = 1) {
		typeLog.logEntries.Clear();
		typing.hideAllTexts = typing.warpCoord = typing.typeMode = typing.entryLog = false;
		warpFov.currentScenery = null;
		warpFov.disembarked = warpFov.fovBoost = false;
		planetGen.initiateRegen = false;
		planetGen.isPlanet = true;
		planetGen.trianglePositions.Clear();
		planetGen.planetTextures.Clear();
		planetGen.atmTextures.Clear();
		planetGen.sceneryTextures.Clear();
		planetGen.sceneryLights.Clear();
		planetGen.ringTextures.Clear();
		shipMovement.hovering = true;
		ambienSound.pitch = ambienSound.volume = 1;
		Engine.quit = false;
		reports.Clear();
		Engine.Report = reports.Add;
		UnityEngine.Random.seed = seed;
		Scenes.Register();
		Engine.LoadLevel(level);
		Frames(1);
	}

	public static void Frames(int count) {
		for (int i = 0; i < count; i++) Engine.Step();
	}

	public static void Seconds(float seconds) {
		Frames((int)Math.Round(seconds / 0.02f));
	}

	/// <summary>Each character is one key down for one frame, as the player gives them.</summary>
	public static void Type(string keys) {
		foreach (char c in keys) Engine.Step(Program.KeyOf(c));
	}

	public static void Press(KeyCode key) {
		Engine.Step(key);
	}

	public static List<string> Screen { get { return Engine.ScreenTexts(); } }

	public static T Get<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}
}
