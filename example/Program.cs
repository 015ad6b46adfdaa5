using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: Unity's own part of running the game. It loads scene 0 and then reads one command a
/// line from standard input until the game quits or the input ends.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string data = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "Data");
		Directory.CreateDirectory(data);
		Application.dataPath = Path.GetFullPath(data);
		Host.EchoLog = true;
		Host.RethrowExceptions = false;
		Scenes.Register();
		Host.LoadScene(0);

		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			string rest = words.Length > 1 ? words[1] : string.Empty;
			try { Run(words[0], rest); }
			catch (Exception e) when (e is FormatException || e is ArgumentException) { Console.WriteLine("? " + e.Message); }
		}
		// Quitting ends the scene, as the player does: its objects get OnDisable and OnDestroy.
		Host.Quit();
		return 0;
	}

	static void Run(string command, string rest)
	{
		switch (command)
		{
			case "frames": Host.Frames(int.Parse(rest)); break;
			case "press": Host.Press(Key(rest)); break;
			case "hold": Host.Hold(Key(rest)); break;
			case "release": Host.Release(Key(rest)); break;
			case "mouse":
				string[] d = rest.Split(' ');
				Host.Mouse(float.Parse(d[0]), float.Parse(d[1]));
				break;
			case "click":
				int n;
				if (int.TryParse(rest, out n)) Host.Click(n); else Host.Click(rest);
				break;
			case "set":
				string[] s = rest.Split(new[] { ' ' }, 2);
				Host.Set(int.Parse(s[0]), s.Length > 1 ? s[1] : string.Empty);
				break;
			case "screen": foreach (string l in Host.Screen) Console.WriteLine(l); break;
			case "lines": foreach (string l in Host.Lines) Console.WriteLine(l); break;
			case "state":
				GameObject player = GameObject.Find("Player");
				Console.WriteLine("scene " + Application.loadedLevelName + ", time " + Time.time.ToString("F2") +
					(player != null ? ", player at " + player.transform.position : string.Empty));
				break;
			default: Console.WriteLine("? unknown command " + command); break;
		}
	}

	static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }
}
