/*
 * The host's commands: frames, touches, NGUI taps, focus and a listing of the level, as typed on
 * standard input. Tests drive the game through the same calls.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static class Game
	{
		public const int FramesPerSecond = 30;
		static bool registered;

		/// <summary>Clears the engine and builds the given level, as starting the game there.</summary>
		public static void Start(int level)
		{
			// Scenes.Register sets LevelBuilder and registers the prefabs. RegisterPrefab takes
			// them out of the object list, so Reset leaves them alone and later Starts reuse them.
			if (!registered) Scenes.Register();
			registered = true;
			Engine.Reset();
			Application.LoadLevel(level);
			// A zero-length frame whose end builds the level set by LoadLevel. That level's
			// scripts get Start on the next frame or click.
			Engine.Frame(0);
		}

		/// <summary>The active object of that name, "(Clone)" suffixes aside.</summary>
		public static GameObject Find(string name)
		{
			// Every "(Clone)" is dropped, so "mob03(Clone)" matches "mob03". Among several active
			// matches, the first one made wins.
			return Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name.Replace("(Clone)", "") == name);
		}

		public static void Wait(float seconds)
		{
			// Whole frames of 1/30 s: "wait 0.5" runs 15 frames, and "wait 0.01" rounds 0.3 down
			// to none.
			for (int i = (int)Math.Round(seconds * FramesPerSecond); i > 0; i--) Engine.Frame(1f / FramesPerSecond);
		}

		public static void Run(string line)
		{
			int hash = line.IndexOf('#');
			// Text after '#' is dropped, and a null separator splits on any whitespace, so blank
			// and comment-only lines do nothing.
			string[] words = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return;
			// Invariant culture, so "0.5" parses alike in every locale; a missing or non-numeric
			// argument throws out of Run.
			Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
			switch (words[0])
			{
				case "wait": Wait(number(1)); break;
				case "touch":
					Engine.touches.Add(new Touch { position = new Vector2(number(1), number(2)), phase = TouchPhase.Began });
					break;
				case "drag":
					if (Engine.touches.Count == 0) { Console.WriteLine("no finger down"); break; }
					Touch t = Engine.touches[0];
					t.position = new Vector2(t.position.x + number(1), t.position.y + number(2));
					// Deltas add up across drags in one frame. Frame then zeroes them and marks
					// the finger Stationary, though a finger that began this frame stays Began.
					t.deltaPosition = new Vector2(t.deltaPosition.x + number(1), t.deltaPosition.y + number(2));
					if (t.phase != TouchPhase.Began) t.phase = TouchPhase.Moved;
					Engine.touches[0] = t;
					break;
				case "lift":
					Engine.touches.Clear();
					// Frame clears mouseUp at its end, so GetMouseButtonUp(0) holds for one frame
					// only.
					Engine.mouseUp = true;
					break;
				case "click": Click(words[1]); break;
				case "focus":
					foreach (GameObject go in Engine.Objects) go.SendMessage("OnApplicationFocus", true, SendMessageOptions.DontRequireReceiver);
					break;
				case "show": Show(); break;
				default: Console.WriteLine("unknown command " + words[0]); break;
			}
		}

		/// <summary>NGUI's tap: OnPress, then OnClick, to the active object of that name.</summary>
		public static void Click(string name)
		{
			// Objects made or shown since the last frame run Start before the tap reaches them.
			Engine.StartPending();
			GameObject go = Find(name);
			if (go == null) { Console.WriteLine("no active " + name); return; }
			go.SendMessage("OnPress", SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		static void Show()
		{
			Console.WriteLine("level " + Engine.level);
			foreach (GameObject go in Engine.Objects.Where(o => o.transform.parent == null)) Show(go, "  ", false);
		}

		static void Show(GameObject go, string indent, bool ui)
		{
			if (!go.activeInHierarchy) return;
			// Once an object sits under a panel or anchor, it and all its descendants are listed
			// without a position.
			ui |= go.GetComponent<UIPanel>() != null || go.GetComponent<UIAnchor>() != null;
			string line = indent + go.name;
			UILabel label = go.GetComponent<UILabel>();
			UISlider slider = go.GetComponent<UISlider>();
			UICheckbox check = go.GetComponent<UICheckbox>();
			if (!ui) line += " at " + go.transform.position;
			if (label != null) line += " \"" + label.text + "\"";
			if (slider != null) line += " slider " + slider.sliderValue.ToString("0.##", CultureInfo.InvariantCulture);
			if (check != null) line += check.isChecked ? " checked" : " unchecked";
			Console.WriteLine(line);
			foreach (Transform child in go.transform.children.ToArray()) Show(child.gameObject, indent + "  ", ui);
		}
	}
}
