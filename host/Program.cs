// The start: plays Unity's part for the game. It loads the main scene (MainScene.cs), runs frames and
// reads commands, one a line, from the file given as argument or from stdin ('#' starts a comment):
//   frames N              run N frames (30 a second)
//   press NAME            mouse down, up and click on the topmost visible clip of that name (none under a
//                         visible mcBtnAllScreen, the full-screen button of a popup, which a touch can't pass)
//   tap X Y               a touch at a screen point
//   drag X1 Y1 X2 Y2      a touch moved from one point to another over a few frames
//   drag NAME X2 Y2       the same from the topmost visible clip of that name, which gets the mouse down
//                         (a lever or a slider: blank art has no size, so no hit test can find it)
//   shake                 an accelerometer jerk
//   back                  the Escape (Android back) key for one frame (the game may quit on it)
//   fall                  the oldest coin on the table is pushed off the front edge
//   native NAME [PARAM]   a native callback through ObjCDispatcher ("native MCUtilsNewMessages UNREAD TOTAL":
//                         the news service now holds that many messages)
//   pause | resume        OnApplicationPause(true) / (false)
//   screen                print the visible display tree: names, frames and labels, texts, where a plain
//                         container (a scrolled list, the help pages) stands
//   table                 print the pusher's z and each item on the table: its kind and position (x y z)
//   quit                  OnApplicationQuit, save, exit (the end of the input ends the program without it)
// Screen points are pixels of the 640x960 screen, origin bottom left, as Unity's touches are.
// Usage: dotnet run --project host -- [--prefs FILE] [--seed N] [COMMAND_FILE]
//   --prefs: the saved game (default prefs.json in the current folder); --seed: a fixed random sequence.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;
using UnityEngine;

static class Program
{
	// Where the pusher leaves a coin: just past the table's front edge, over the basket.
	const float FRONT_EDGE_Z = 5.2f;
	const float HOLE_HALF_WIDTH = 0.67f;

	static int Main(string[] args)
	{
		string prefs = "prefs.json";
		string commands = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length)
				prefs = args[++i];
			else if (args[i] == "--seed" && i + 1 < args.Length)
				Engine.Seed(int.Parse(args[++i]));
			else
				commands = args[i];
		}
		Engine.PrefsPath = Path.GetFullPath(prefs);
		Engine.ResourcesPath = Path.Combine(RepoFolder(), "Resources");
		// A phone lying face up.
		Engine.SetAcceleration(new Vector3(0f, 0f, -1f));
		MainScene.Load();
		// A second for the loader to hand over to the start page.
		Engine.Frames(30);

		TextReader input = commands == null ? Console.In : new StreamReader(commands);
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			if (!Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
				return 0;
			// The game asked to quit (the back key on the start page): saved and ended as by quit.
			if (Application.s_Quitting)
			{
				Engine.Quit();
				return 0;
			}
		}
		return 0;
	}

	// The folder that holds Game.csproj, above the current folder or the program's.
	static string RepoFolder()
	{
		foreach (string start in new string[] { Environment.CurrentDirectory, AppContext.BaseDirectory })
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "Game.csproj")))
					return d.FullName;
		return Environment.CurrentDirectory;
	}

	internal static bool Run(string[] w)
	{
		try
		{
			switch (w[0])
			{
				case "frames": Engine.Frames(int.Parse(w[1])); break;
				case "press": Press(w[1]); break;
				case "tap": Touch(Point(w, 1), Point(w, 1)); break;
				case "drag": if (w.Length == 4) Drag(w[1], Point(w, 2)); else Touch(Point(w, 1), Point(w, 3)); break;
				case "shake": Shake(); break;
				case "back": Engine.PressKey(KeyCode.Escape); Engine.Frames(3); break;
				case "fall": Fall(); break;
				case "native": Native(w[1], w.Length > 2 ? string.Join(" ", w, 2, w.Length - 2) : ""); break;
				case "pause": Engine.Pause(true); break;
				case "resume": Engine.Pause(false); Engine.Frames(3); break;
				case "screen": Print(MovieClipOverlayCameraBehaviour.instance.stage, 0); break;
				case "table": Table(); break;
				case "quit": Engine.Quit(); return false;
				default: Console.WriteLine("error: unknown command " + w[0]); break;
			}
		}
		catch (Exception e) when (BadArguments(e))
		{
			Console.WriteLine("error: bad arguments for " + w[0]);
		}
		// An exception in the game's code is logged, as Unity logs it, and the run goes on.
		catch (Exception e)
		{
			Debug.LogException(e);
		}
		return true;
	}

	// An index or number error that the host's own reading of the command threw, not the game.
	static bool BadArguments(Exception e)
	{
		if (!(e is IndexOutOfRangeException || e is FormatException))
			return false;
		foreach (System.Diagnostics.StackFrame frame in new System.Diagnostics.StackTrace(e).GetFrames())
			if (frame.GetMethod().DeclaringType.Assembly != typeof(int).Assembly)
				return frame.GetMethod().DeclaringType.Assembly == typeof(Program).Assembly;
		return false;
	}

	// The phone delivers a native callback as a message.
	static void Native(string name, string param)
	{
		// The news service's new-messages event carries here what it holds ("UNREAD TOTAL"): the binding reports it.
		string[] counts = param.Split(' ');
		if (name == "MCUtilsNewMessages" && counts.Length == 2)
		{
			DALTETEC.Norronor.MCUtilsBindings.s_Unread = int.Parse(counts[0]);
			DALTETEC.Norronor.MCUtilsBindings.s_Total = int.Parse(counts[1]);
		}
		ObjCDispatcher.Instance.Dispatch(name, param);
		Engine.Frames(3);
	}

	static Vector2 Point(string[] w, int i)
	{
		return new Vector2(float.Parse(w[i], CultureInfo.InvariantCulture), float.Parse(w[i + 1], CultureInfo.InvariantCulture));
	}

	// A finger down at a, moved to b over five frames, lifted at b; the mouse position follows it, as on a phone.
	static void Touch(Vector2 a, Vector2 b)
	{
		Finger(a, TouchPhase.Began);
		if (a != b)
			for (int i = 1; i <= 5; i++)
				Finger(a + (b - a) * (i / 5f), TouchPhase.Moved);
		Finger(b, TouchPhase.Ended);
		Engine.Frames(3);
	}

	static void Finger(Vector2 at, TouchPhase phase)
	{
		Engine.SetMouse(at, false);
		Engine.SetTouches(new Touch(0, at, phase));
		Engine.Frame();
	}

	static void Shake()
	{
		Vector3 rest = Input.acceleration;
		Engine.SetAcceleration(rest + new Vector3(2.5f, 2.5f, 0f));
		Engine.Frame();
		Engine.SetAcceleration(rest);
		Engine.Frames(5);
	}

	// What UserInputHelper does after its hit test, on the topmost visible clip of that name: the finger
	// comes down on it (mouse down), and up a frame later (mouse up and click); the events bubble.
	static void Press(string name)
	{
		Vector2 at;
		DisplayObject clip = Down(name, out at);
		if (clip == null)
			return;
		Engine.Frame();
		Fire(clip, MouseEvent.MOUSE_UP, at);
		Fire(clip, MouseEvent.CLICK, at);
		// Half a second, so that the page reacts and the next click is no double click.
		Engine.Frames(15);
	}

	// The finger comes down on the clip (mouse down on it) and is dragged away to the point.
	static void Drag(string name, Vector2 to)
	{
		Vector2 at;
		if (Down(name, out at) != null)
			Touch(new Vector2(at.x, Screen.height - at.y), to);
	}

	// The finger comes down on the topmost visible clip of that name (at: its stage point); null when none is seen.
	static DisplayObject Down(string name, out Vector2 at)
	{
		at = Vector2.zero;
		DisplayObject clip = Find(name);
		if (clip == null)
			return null;
		at = clip.localToGlobal(new Vector2(0f, 0f));
		Engine.SetMouse(new Vector2(at.x, Screen.height - at.y), false);
		Fire(clip, MouseEvent.MOUSE_DOWN, at);
		return clip;
	}

	static void Fire(DisplayObject clip, string type, Vector2 at)
	{
		clip.fireEvent(new MouseEvent(type, true, false) { stageX = at.x, stageY = at.y });
	}

	static DisplayObject Find(string name)
	{
		DisplayObject clip = Topmost(MovieClipOverlayCameraBehaviour.instance.stage, name);
		if (clip != null && clip.name == name)
			return clip;
		Console.WriteLine("error: no visible clip named " + name + (clip != null ? " above mcBtnAllScreen" : ""));
		return null;
	}

	// The search stops at a visible mcBtnAllScreen (the full-screen button a popup puts over the stage), as a touch
	// does: what lies under it can't be reached.
	static DisplayObject Topmost(DisplayObject o, string name)
	{
		if (!o.visible || !o.mouseEnabled)
			return null;
		DisplayObjectContainer c = o as DisplayObjectContainer;
		if (c != null)
			for (int i = c.children.Count - 1; i >= 0; i--)
			{
				DisplayObject found = Topmost(c.children[i], name);
				if (found != null)
					return found;
			}
		return o.name == name || o.name == "mcBtnAllScreen" ? o : null;
	}

	// The physics stand-in: the pusher shoves the oldest item on the table off the front edge, keeping its x,
	// onto the lost-coin collider (over the tray, or past its sides). While the hole game has a hole open (its
	// bridge block hidden), the oldest item over that hole drops through it, across the hole trigger, instead.
	// A frozen table pushes nothing.
	static void Fall()
	{
		GameObject hole = null;
		foreach (GameObject bridge in MainScene.Bridges)
			if (!bridge.activeSelf)
				hole = bridge;
		GameObject item = null;
		foreach (GameObject go in ItemsOnTable())
			if (item == null || Over(hole, go) && !Over(hole, item))
				item = go;
		if (item == null || Time.timeScale == 0f)
		{
			Console.WriteLine(item == null ? "error: no coin on the table" : "error: the table stands still");
			return;
		}
		Vector3 p = item.transform.position;
		if (Over(hole, item))
		{
			item.transform.position = new Vector3(p.x, -1f, hole.transform.position.z);
			Engine.Trigger(GameObject.FindGameObjectWithTag("MinigameTrigger"), item);
		}
		else
			item.transform.position = new Vector3(p.x, p.y, FRONT_EDGE_Z);
		Engine.Collide(GameObject.Find("LostCoinCollider"), item);
		Engine.Frames(3);
	}

	// The items on the table (every active object with an ItemBehaviour), oldest first.
	internal static List<GameObject> ItemsOnTable()
	{
		return Engine.s_Objects.FindAll(go => go.activeInHierarchy && go.GetComponent<ItemBehaviour>() != null);
	}

	// The table as the physics stand-in holds it: the pusher's z, then each item on it (oldest first), its kind and position.
	static void Table()
	{
		Console.WriteLine("pusher z " + GameObject.Find("dozer").transform.position.z.ToString("0.00", CultureInfo.InvariantCulture));
		foreach (GameObject go in ItemsOnTable())
		{
			Vector3 p = go.transform.position;
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "item {0} {1:0.00} {2:0.00} {3:0.00}", go.GetComponent<ItemBehaviour>().type, p.x, p.y, p.z));
		}
	}

	static bool Over(GameObject hole, GameObject item)
	{
		return hole != null && Mathf.Abs(item.transform.position.x - hole.transform.position.x) < HOLE_HALF_WIDTH;
	}

	static void Print(DisplayObject o, int depth)
	{
		if (!o.visible)
			return;
		string line = new string(' ', 2 * depth) + o.name;
		MovieClip mc = o as MovieClip;
		if (mc != null)
			line += (mc.symbol != null ? " <" + mc.symbol + ">" : "") + " " + mc.currentFrame
				+ (mc.currentLabel != null ? " " + mc.currentLabel : "");
		TextField tf = o as TextField;
		if (tf != null)
			line += " \"" + tf.text + "\"";
		// A plain container has no frame to show: its position tells how far a list is scrolled or swiped.
		if (mc == null && tf == null && (o.x != 0f || o.y != 0f))
			line += " at " + o.x.ToString(CultureInfo.InvariantCulture) + " " + o.y.ToString(CultureInfo.InvariantCulture);
		Console.WriteLine(line);
		DisplayObjectContainer c = o as DisplayObjectContainer;
		if (c != null)
			foreach (DisplayObject child in c.children)
				Print(child, depth + 1);
	}
}
