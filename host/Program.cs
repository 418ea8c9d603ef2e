// The host: does Unity's part for the game's scripts. It registers the scenes, loads the one named
// on the command line and runs the frame loop only while a typed command asks for time.

using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// dotnet run --project host [-- SCENE] [--debug] [--seed N]
	/// </summary>
	public static int Main(string[] args)
	{
		string scene = "Title";
		bool debug = false;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--debug")
			{
				debug = true;
			}
			else if (args[i] == "--seed")
			{
				UnityEngine.Random.seed = int.Parse(args[++i]);
			}
			else
			{
				scene = args[i];
			}
		}

		Engine.SetScreen(1280, 720);
		Scenes.Register(debug);
		try
		{
			Engine.Start(scene);
		}
		catch (ArgumentException e)
		{
			Console.Error.WriteLine(e.Message);
			return 1;
		}

		string line;
		while ((line = Console.ReadLine()) != null && Command(line))
		{
		}
		return 0;
	}

	/// <summary>
	/// Runs one command: wait S, press KEY, hold KEY S, look, send OBJECT METHOD [ARG], quit.
	/// False on quit.
	/// </summary>
	public static bool Command(string line)
	{
		List<string> words = Words(line);
		try
		{
			switch (words.Count == 0 ? "" : words[0])
			{
			case "":
				break;
			case "wait":
				Engine.Run(Seconds(words[1]));
				break;
			case "press":
				Engine.KeyDown(Key(words[1]));
				Engine.Step();
				Engine.KeyUp(Key(words[1]));
				break;
			case "hold":
				Engine.KeyDown(Key(words[1]));
				Engine.Run(Seconds(words[2]));
				Engine.KeyUp(Key(words[1]));
				break;
			case "look":
				Look();
				break;
			case "send":
				Send(words);
				break;
			case "quit":
				return false;
			default:
				Engine.Output("error: unknown command: " + line);
				break;
			}
		}
		catch (Exception e) when (e is ArgumentException || e is FormatException || e is ArgumentOutOfRangeException)
		{
			Engine.Output("error: " + e.Message + ": " + line);
		}
		return true;
	}

	static float Seconds(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	static KeyCode Key(string word) { return Enum.Parse<KeyCode>(word); }

	/// <summary>
	/// Prints each active object with an enabled renderer, and a TextMesh's text.
	/// </summary>
	static void Look()
	{
		foreach (Renderer r in UnityEngine.Object.FindObjectsOfType<Renderer>())
		{
			if (r.enabled)
			{
				TextMesh text = r.GetComponent<TextMesh>();
				Engine.Output("look: " + r.name + " " + r.transform.position + (text != null ? " \"" + text.text.Replace("\n", "\\n") + "\"" : ""));
			}
		}
	}

	/// <summary>
	/// SendMessage, as a web page does.
	/// </summary>
	static void Send(List<string> words)
	{
		GameObject target = GameObject.Find(words[1]);
		if (target == null)
		{
			Engine.Output("error: no active object named " + words[1]);
		}
		else if (words.Count > 3)
		{
			target.SendMessage(words[2], words[3]);
		}
		else
		{
			target.SendMessage(words[2]);
		}
	}

	/// <summary>
	/// Splits on spaces; a name with spaces goes in double quotes.
	/// </summary>
	static List<string> Words(string line)
	{
		List<string> words = new List<string>();
		string word = null;
		bool quoted = false;
		foreach (char c in line.Trim())
		{
			if (c == '"')
			{
				quoted = !quoted;
				word = word ?? "";
			}
			else if (c == ' ' && !quoted)
			{
				if (word != null)
				{
					words.Add(word);
				}
				word = null;
			}
			else
			{
				word = (word ?? "") + c;
			}
		}
		if (word != null)
		{
			words.Add(word);
		}
		return words;
	}
}
