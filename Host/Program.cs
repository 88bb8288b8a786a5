// The start of the game: points the engine stand-in at 002_Assets, loads the Login scene and runs frames in real time
// until `quit`, reading typed commands from standard input (answers on standard output, the game's log on standard error).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			// A first argument skips the folder search.
			string assets = args.Length > 0 ? args[0] : FindAssets();
			if (assets == null) { Console.Error.WriteLine("Can't find the 002_Assets folder; give it as the first argument."); return 1; }
			// GAME_DATA, when set, replaces the default data folder.
			string data = System.Environment.GetEnvironmentVariable("GAME_DATA")
				?? Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "PetBattle");
			var lines = new BlockingCollection<string>();
			// ReadLine blocks, so it runs on its own thread and feeds a queue while frames keep
			// running. IsBackground lets the process end while the thread waits. CompleteAdding at
			// the end of input lets Run stop.
			new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
			Run(assets, data, lines, Console.Out, true);
			return 0;
		}

		static string FindAssets()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "002_Assets"))) return Path.Combine(d.FullName, "002_Assets");
			return null;
		}

		/// <summary>Starts the game and answers the commands until `quit` or the end of the input. Frames run all the time,
		/// at the pace of real time when realTime is set (else as fast as they can, with the network still given time).</summary>
		public static void Run(string assets, string dataPath, BlockingCollection<string> input, TextWriter output, bool realTime)
		{
			Engine.Start(assets, dataPath);
			Engine.LoadScene("Login");
			if (Application.loadedLevelName != "Login")
				output.WriteLine("The Login scene is not there yet (Scenes/Login.json in the asset folder); the engine keeps running.");
			output.WriteLine("Commands: tree | click PATH | dclick PATH | type PATH TEXT | hold PATH SECONDS | drag FROM TO | tap PATH | wait SECONDS | quit");
			output.Flush();
			Frame(realTime);
			while (!Engine.QuitRequested)
			{
				string line;
				// In real time, each wait for input lasts one frame, so an idle loop still runs
				// about one frame per FrameTime. Otherwise the wait is zero and frames run as fast
				// as they can.
				if (input.TryTake(out line, realTime ? (int)(Engine.FrameTime * 1000) : 0))
				{
					if (!Execute(line.Trim(), output, realTime)) break;
					output.Flush();
					// Each command is followed by a frame, so its effect is visible before the
					// next command is read.
					Frame(realTime);
				}
				else if (input.IsCompleted) break;
				else Engine.Step();
			}
			Application.Quit();
		}

		static void Frame(bool realTime)
		{
			Engine.Step();
			if (realTime) Thread.Sleep((int)(Engine.FrameTime * 1000));
		}

		static bool Execute(string line, TextWriter output, bool realTime)
		{
			if (line.Length == 0) return true;
			// The line is split into at most three parts, so the TEXT of a type command keeps its
			// inner spaces. The line is trimmed and not empty, so parts[0] always exists.
			string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			switch (parts[0])
			{
				case "quit":
					return false;
				case "tree":
					foreach (GameObject root in Engine.Roots()) Tree(root.transform, 0, output);
					break;
				case "click":
				case "dclick":
				case "type":
					GameObject go = parts.Length < 2 ? null : Find(parts[1]);
					if (go == null) { output.WriteLine("No active object at " + (parts.Length < 2 ? "(no path)" : parts[1])); break; }
					bool done = parts[0] == "click" ? UICamera.Click(go) : parts[0] == "dclick" ? UICamera.DoubleClick(go) : UICamera.Type(go, parts.Length > 2 ? parts[2] : "");
					output.WriteLine(done ? (parts[0] == "type" ? "typed into " : parts[0] + "ed ") + parts[1] : "Can't " + parts[0] + " " + parts[1] + " (no enabled collider" + (parts[0] == "type" ? " or input" : "") + ")");
					break;
				case "hold":
					// a finger held on an object for some seconds (NGUI's OnPress), as a long press
					string held = parts.Length < 3 ? "" : parts[1] + " " + parts[2];
					float holdFor;
					GameObject pressed = held.Length == 0 ? null : Find(held.Substring(0, held.LastIndexOf(' ')));
					if (pressed == null || !float.TryParse(held.Substring(held.LastIndexOf(' ') + 1), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out holdFor))
					{ output.WriteLine("hold PATH SECONDS (an active object)"); break; }
					// This is a snapshot of every transform before the press, used to find what
					// appears during the hold.
					var before = new System.Collections.Generic.HashSet<Transform>(Engine.Roots().SelectMany(r => r.GetComponentsInChildren<Transform>()));
					if (!UICamera.Press(pressed, true)) { output.WriteLine("Can't hold " + held + " (no enabled collider)"); break; }
					// The hold lasts ceil(seconds / FrameTime) frames, at least one: with
					// FrameTime 0.02, 0.5 s is 25 frames. It stops early on quit.
					for (int i = 0; i < Math.Max(1, (int)Math.Ceiling(holdFor / Engine.FrameTime)) && !Engine.QuitRequested; i++) Frame(realTime);
					output.WriteLine("held " + held);
					// what the finger shows while it holds (gone at the release), as `tree` shows it
					foreach (Transform t in Engine.Roots().SelectMany(r => r.GetComponentsInChildren<Transform>()).Where(t => !before.Contains(t) && (t.parent == null || before.Contains(t.parent))))
						Tree(t, 1, output);
					// The release comes after the print, so the objects shown are still present
					// while they are listed.
					UICamera.Press(pressed, false);
					break;
				case "drag":
					output.WriteLine(parts.Length < 3 ? "drag FROM TO" : Drag(parts[1], parts[2]));
					break;
				case "tap":
					output.WriteLine(parts.Length < 2 ? "tap PATH" : Tap(parts[1]));
					break;
				case "wait":
					float seconds;
					if (parts.Length < 2 || !float.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
					{ output.WriteLine("wait SECONDS"); break; }
					int frames = Math.Max(1, (int)Math.Ceiling(seconds / Engine.FrameTime));
					for (int i = 0; i < frames && !Engine.QuitRequested; i++)
					{
						Engine.Step();
						// When not in real time, each frame still sleeps 1 ms, which gives the
						// network time to run.
						Thread.Sleep(realTime ? (int)(Engine.FrameTime * 1000) : 1);
					}
					output.WriteLine("waited " + seconds + "s");
					break;
				default:
					output.WriteLine("Unknown command: " + parts[0]);
					break;
			}
			return true;
		}

		/// <summary>Frames a finger takes to move from one point to the other in a drag.</summary>
		public const int DragFrames = 6;

		/// <summary>A finger that touches an object's screen point and lifts at once (two frames): two taps typed together
		/// are a double tap in a fight. Returns what the Host answers.</summary>
		public static string Tap(string path)
		{
			Camera camera = Camera.main;
			if (camera == null) return "No main camera: nothing to tap on";
			GameObject go = Find(path);
			if (go == null) return "No active object at " + path;
			Vector3 a = camera.WorldToScreenPoint(go.transform.position);
			// Two input states are queued, press then release, and each is used on a frame of its
			// own.
			Input.Queue(a, true);
			Input.Queue(a, false);
			return "tapped " + path;
		}

		/// <summary>A finger that presses at the first object's screen point (Camera.main.WorldToScreenPoint), moves over
		/// some frames and lifts at the second's: queued on Input, one state a frame, for the frames to come. Without a
		/// main camera (the main screen), NGUI's drag at once: a press on the first, a move towards the second (in screen
		/// pixels, as NGUI's camera of size 1 sees them), the release. Returns what the Host answers.</summary>
		public static string Drag(string fromPath, string toPath)
		{
			GameObject from = Find(fromPath), to = Find(toPath);
			if (from == null || to == null) return "No active object at " + (from == null ? fromPath : toPath);
			Camera camera = Camera.main;
			// Without a main camera, the world offset is scaled to pixels: an offset of 0.5 on a
			// 640-pixel-high screen is 160 pixels.
			if (camera == null) return UICamera.Drag(from, (to.transform.position - from.transform.position) * (Screen.height / 2f)) ? "dragged " + fromPath + " to " + toPath : "Can't drag " + fromPath + " (no enabled collider)";
			Vector3 a = camera.WorldToScreenPoint(from.transform.position), b = camera.WorldToScreenPoint(to.transform.position);
			Input.Queue(a, true);
			// The last step has i = DragFrames, which lands exactly on b. With the press and the
			// release, there are eight states, so the drag takes eight frames.
			for (int i = 1; i <= DragFrames; i++) Input.Queue(Vector3.Lerp(a, b, (float)i / DragFrames), true);
			Input.Queue(b, false);
			return "dragged " + fromPath + " to " + toPath;
		}

		/// <summary>The active object at a path of names from a scene root ("LoginController/UILogin/BtnLogin"), or else
		/// whose path ends with it; of several such, the first that a finger can touch (an enabled collider).</summary>
		public static GameObject Find(string path)
		{
			// Trimming slashes makes "/A/B/" find the same object as "A/B".
			string p = path.Trim('/');
			var found = Engine.Roots().SelectMany(r => r.GetComponentsInChildren<Transform>())
				.Where(t => t.gameObject.activeInHierarchy && ("/" + PathOf(t)).EndsWith("/" + p))
				.OrderBy(t => PathOf(t) == p ? 0 : 1).ThenBy(t => t.GetComponent<Collider>() != null && t.GetComponent<Collider>().enabled ? 0 : 1)
				.Select(t => t.gameObject).ToList();
			return found.FirstOrDefault();
		}

		static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

		/// <summary>The active objects under t, one a line, with their components and the text of labels and inputs.</summary>
		static void Tree(Transform t, int depth, TextWriter output)
		{
			// An inactive object is skipped together with all its children.
			if (!t.gameObject.activeInHierarchy) return;
			var sb = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
			// Transform is left out because every object has one.
			string comps = string.Join(", ", t.GetComponents<Component>().Where(c => !(c is Transform)).Select(Describe));
			if (comps.Length > 0) sb.Append(" [").Append(comps).Append(']');
			output.WriteLine(sb.ToString());
			foreach (Transform c in t) Tree(c, depth + 1, output);
		}

		static string Describe(Component c)
		{
			if (c is UIInput) return "UIInput \"" + ((UIInput)c).value + "\"";
			if (c is UILabel) return "UILabel \"" + ((UILabel)c).text + "\"";
			if (c is UIToggle) return "UIToggle " + (((UIToggle)c).value ? "on" : "off");
			return c.GetType().Name;
		}
	}
}
