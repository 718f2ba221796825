// The console player: does the engine's part. It starts a level, runs 50 frames a second in real
// time with the keys typed, and prints the texts on screen whenever they change.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program {

	public static int Main(string[] args) {
		Scenes.Register();
		Engine.LoadLevel(args.Length == 0 ? "menu" : args[0]);

		var keys = new ConcurrentQueue<KeyCode>();
		bool ended = false;
		new Thread(() => {
			if (Console.IsInputRedirected) {
				for (int c = Console.In.Read(); c >= 0; c = Console.In.Read()) Press(keys, KeyOf((char)c));
			} else {
				while (true) Press(keys, KeyOf(Console.ReadKey(true)));
			}
			ended = true;
		}) { IsBackground = true }.Start();

		Stopwatch clock = Stopwatch.StartNew();
		string shown = null;
		for (long frame = 1; !Engine.quit; frame++) {
			// One key a frame: it is down, and held, for that frame.
			KeyCode key;
			if (keys.TryDequeue(out key)) Engine.Step(key);
			else if (ended) break;
			else Engine.Step();

			// A level loaded at the end of this frame is first shown after its own first frame.
			string screen = string.Join("\n", Engine.ScreenTexts());
			if (screen != shown && Time.timeSinceLevelLoad > 0) {
				Console.WriteLine(screen);
				Console.WriteLine();
				shown = screen;
			}
			long wait = frame * 20 - clock.ElapsedMilliseconds;
			if (wait > 0) Thread.Sleep((int)wait);
		}
		return 0;
	}

	static void Press(ConcurrentQueue<KeyCode> keys, KeyCode key) {
		if (key != KeyCode.None) keys.Enqueue(key);
	}

	static KeyCode KeyOf(ConsoleKeyInfo key) {
		switch (key.Key) {
			case ConsoleKey.Enter: return KeyCode.Return;
			case ConsoleKey.Backspace: return KeyCode.Backspace;
			case ConsoleKey.Escape: return KeyCode.Escape;
			case ConsoleKey.LeftArrow: return KeyCode.LeftArrow;
			case ConsoleKey.RightArrow: return KeyCode.RightArrow;
			case ConsoleKey.UpArrow: return KeyCode.UpArrow;
			case ConsoleKey.DownArrow: return KeyCode.DownArrow;
			default: return KeyOf(key.KeyChar);
		}
	}

	/// <summary>The key of a typed character: letters, digits, space, "?", ",", "/", and from a
	/// pipe "\n" for Enter, DEL or "\b" for Backspace, ESC for Escape. Others give None.</summary>
	public static KeyCode KeyOf(char c) {
		c = char.ToLowerInvariant(c);
		if (c >= 'a' && c <= 'z') return KeyCode.A + (c - 'a');
		if (c >= '0' && c <= '9') return KeyCode.Alpha0 + (c - '0');
		switch (c) {
			case ' ': return KeyCode.Space;
			case '\n': return KeyCode.Return;
			case '\b': case (char)127: return KeyCode.Backspace;
			case (char)27: return KeyCode.Escape;
			case '?': return KeyCode.Question;
			case ',': return KeyCode.Comma;
			case '/': return KeyCode.Slash;
			default: return KeyCode.None;
		}
	}
}
