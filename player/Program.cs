// The start: does the Unity player's part and no more. It builds the scenes and bundles, starts the
// loader scene and runs frames, taking typed commands (one a line) from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// Defaults: game data sits beside the executable and saves go under the user's local
		// application data folder; the options below can replace both.
		string data = Path.Combine(AppContext.BaseDirectory, "data");
		string save = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ozcards");
		// Options come in name-value pairs. A final name with no value is skipped by the loop
		// condition, and any unknown name ends the run with exit code 2 before the game starts.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--screen":
					// A value such as 1280x720 gives width 1280 and height 720. Start copies this
					// into Screen, so it has to be set before Start runs.
					string[] wh = args[i + 1].Split('x');
					Screen.currentResolution = new Resolution { width = int.Parse(wh[0]), height = int.Parse(wh[1]) };
					break;
				case "--save": save = args[i + 1]; break;
				case "--data": data = args[i + 1]; break;
				case "--seed": UnityEngine.Random.InitState(int.Parse(args[i + 1])); break;
				default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
			}
		}
		Start(data, save);
		string line;
		// Commands are read until input ends or a quit command arrives; a quit request from the
		// game also ends the loop after the command that caused it.
		while ((line = Console.ReadLine()) != null)
		{
			if (!Run(line)) break;
			if (Engine.QuitRequested) { Console.WriteLine("The game called Application.Quit."); return 0; }
		}
		return 0;
	}

	public static void Start(string data, string save)
	{
		Application.dataPath = Path.GetFullPath(data);
		Application.persistentDataPath = Path.GetFullPath(save);
		Screen.width = Screen.currentResolution.width;
		Screen.height = Screen.currentResolution.height;
		// Assets and scenes are registered before the first load, so the loader scene that
		// Scenes.Register adds is there when it is loaded.
		Assets.Register();
		Scenes.Register();
		Engine.LoadLevelNow("loader", false);
	}

	/// <summary>
	/// Converts seconds to frames at the target rate, or at 30 when none is set, rounding up and
	/// never going below one: 0.5 s at 30 gives 15 frames, and 0.01 s gives ceil(0.3) = 1.
	/// </summary>
	static int Frames(float seconds) { return Math.Max(1, (int)Math.Ceiling(seconds * (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30))); }

	static void RunFrames(int n)
	{
		// Stops early once the game asks to quit, so no further steps run on a closing game.
		for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Step();
	}

	/// <summary>Puts the mouse on GUI point X,Y (origin top-left; Input has Unity's bottom-left origin).</summary>
	static void Point(float x, float y) { Input.mousePosition = new Vector3(x, Screen.height - y, 0f); }

	/// <summary>
	/// Presses, keeps the button down for the hold time (one frame when it is zero), releases, then
	/// runs one more frame so the release is seen.
	/// </summary>
	static void Click(float x, float y, float holdSeconds)
	{
		Point(x, y);
		Input.SetMouseButton(0, true);
		RunFrames(holdSeconds > 0f ? Frames(holdSeconds) : 1);
		Input.SetMouseButton(0, false);
		RunFrames(1);
	}

	/// <summary>
	/// The pointer moves in five equal steps, one frame apart: from 0,0 to 100,50 it passes 20,10
	/// and 40,20 on to 100,50. It stays one frame at the end before the button is released.
	/// </summary>
	static void Drag(float x1, float y1, float x2, float y2)
	{
		Point(x1, y1);
		Input.SetMouseButton(0, true);
		for (int i = 1; i <= 5; i++)
		{
			RunFrames(1);
			Point(x1 + (x2 - x1) * i / 5, y1 + (y2 - y1) * i / 5);
		}
		RunFrames(1);
		Input.SetMouseButton(0, false);
		RunFrames(1);
	}

	/// <summary>
	/// Invariant culture makes 0.5 parse the same in every locale; text that does not parse throws.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Runs one typed command; false when it is quit.</summary>
	public static bool Run(string line)
	{
		// Only the first space splits the line, so the rest stays whole for the type command.
		string[] w = line.Trim().Split(' ', 2);
		string[] a = w.Length > 1 ? w[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
		switch (w[0])
		{
			// Blank lines and lines whose first word is # do nothing. Missing arguments for any
			// other command throw out of Run.
			case "": case "#": break;
			case "wait": RunFrames(Frames(F(a[0]))); break;
			case "click": Click(F(a[0]), F(a[1]), 0f); break;
			case "hold": Click(F(a[0]), F(a[1]), F(a[2])); break;
			case "move": Point(F(a[0]), F(a[1])); RunFrames(1); break;
			case "drag": Drag(F(a[0]), F(a[1]), F(a[2]), F(a[3])); break;
			case "type": GUI.Typed = w.Length > 1 ? w[1] : ""; RunFrames(1); break;
			case "key":
				// Key names match KeyCode members ignoring case; an optional second value is the
				// hold time in seconds.
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), a[0], true);
				Input.SetKey(key, true);
				RunFrames(a.Length > 1 ? Frames(F(a[1])) : 1);
				Input.SetKey(key, false);
				RunFrames(1);
				break;
			case "clickworld":
				Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(F(a[0]), F(a[1]), F(a[2])));
				// WorldToScreenPoint has its origin at the bottom left, so y is flipped back to
				// the top-left GUI coordinates that Click expects.
				Click(p.x, Screen.height - p.y, 0f);
				break;
			case "screen": Console.Write(ScreenText()); break;
			case "objects": Console.Write(Objects(a.Length > 0 ? a[0] : "")); break;
			case "quit": return false;
			default: Console.WriteLine("unknown command: " + line); break;
		}
		return true;
	}

	/// <summary>The controls drawn in the last frame; of a label drawn with its outline copies, one line.</summary>
	public static string ScreenText()
	{
		var drawn = GUI.Drawn;
		var sb = new System.Text.StringBuilder();
		for (int i = 0; i < drawn.Count; i++)
		{
			GUIControl c = drawn[i];
			// A Label is dropped when a later Label with the same text sits within one pixel of
			// it. So when an outline is drawn as offset copies followed by the main text, only the
			// last copy is printed.
			bool outline = c.kind == "Label" && drawn.Skip(i + 1).Any(d => d.kind == "Label" && d.text == c.text
				&& Math.Abs(d.rect.x - c.rect.x) <= 1f && Math.Abs(d.rect.y - c.rect.y) <= 1f);
			if (outline) continue;
			sb.AppendFormat(CultureInfo.InvariantCulture, "{0,-12} {1,5:0} {2,5:0} {3,5:0} {4,5:0}  {5}{6}{7}\n", c.kind, c.rect.x, c.rect.y, c.rect.width, c.rect.height,
				c.text.Length > 0 ? "\"" + c.text.Replace("\n", "\\n") + "\"" : "", c.style.Length > 0 ? " [" + c.style + "]" : "", c.enabled ? "" : " (disabled)");
		}
		return sb.ToString();
	}

	public static string Objects(string prefix)
	{
		var sb = new System.Text.StringBuilder();
		// An empty prefix matches every object.
		foreach (GameObject go in Engine.SceneObjects.Where(g => g.name.StartsWith(prefix)))
		{
			Vector3 p = go.transform.position;
			AudioSource a = go.GetComponent<AudioSource>();
			// Sound details are added only for objects that have an AudioSource with a clip.
			string sound = a == null || a.clip == null ? "" : string.Format(CultureInfo.InvariantCulture, " sound {0} volume {1:0.##}{2}{3}", a.clip.name, a.volume, a.isPlaying ? " playing" : "", a.mute ? " muted" : "");
			sb.AppendFormat(CultureInfo.InvariantCulture, "{0} ({1:0.##}, {2:0.##}, {3:0.##}){4}\n", go.name, p.x, p.y, p.z, sound);
		}
		return sb.ToString();
	}
}
