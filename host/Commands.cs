// The typed commands of the console host, one per line; the tests run them too.
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Host
{
	public static class Commands
	{
		public static TextWriter Out = Console.Out;
		public static int Failures;
		const int DragFrames = 8;

		/// <summary>Runs one line; false once the game should end.</summary>
		public static bool Run(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) return true;
			try
			{
				switch (words[0])
				{
					case "frames": Player.Frames(int.Parse(words[1])); break;
					case "wait": Player.Frames((int)Math.Round(Number(words[1]) / Player.FrameTime)); break;
					case "drag": Drag(new Vector2(Number(words[1]), Number(words[2])), new Vector2(Number(words[3]), Number(words[4]))); break;
					case "click": Click(words[1]); break;
					case "type": Type(words[1], Regex.Match(line, @"^\s*type\s+\S+ ?(.*)$").Groups[1].Value); break;
					case "back": Input.PressKey(KeyCode.Escape); Player.Step(); break;
					case "online": Application.internetReachability = words[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; break;
					case "show": Show(); break;
					case "quit": return false;
					default: Fail("unknown command " + words[0]); break;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Fail("bad command: " + line);
			}
			return !Player.QuitRequested;
		}

		static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

		static void Fail(string message)
		{
			Failures++;
			Out.WriteLine("error: " + message);
		}

		/// <summary>One finger, in screen pixels: down, moved over several frames, lifted.</summary>
		public static void Drag(Vector2 from, Vector2 to)
		{
			Touch(from, TouchPhase.Began);
			for (int i = 1; i <= DragFrames; i++) Touch(from + (to - from) * ((float)i / DragFrames), TouchPhase.Moved);
			Touch(to, TouchPhase.Ended);
		}

		static void Touch(Vector2 at, TouchPhase phase)
		{
			Input.touches = new[] { new Touch(at, phase) };
			Player.Step();
		}

		/// <summary>An NGUI click on an active object, "Parent/Child" naming a child.</summary>
		public static void Click(string path)
		{
			GameObject target = GameObject.Find(path);
			if (target == null || target.GetComponent<UIButton>() == null) { Fail("no active button " + path); return; }
			target.SendMessage("OnClick");
			Player.Step();
		}

		/// <summary>The keyboard's part: the text lands in the field's label while its collider is on.</summary>
		public static void Type(string path, string text)
		{
			GameObject target = GameObject.Find(path);
			UILabel label = target == null ? null : target.GetComponent<UILabel>();
			Collider2D field = label == null ? null : label.collider2D;
			if (label == null || (field != null && !field.enabled)) { Fail("no active field " + path); return; }
			label.text = text;
			Player.Step();
		}

		/// <summary>The loaded scene, then each active object with its screen position and what it shows.</summary>
		public static void Show()
		{
			Out.WriteLine("scene " + Application.loadedLevelName + (Time.timeScale == 0 ? " (paused)" : ""));
			Camera camera = Camera.main;
			foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
			{
				string path = go.name;
				for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
				Vector3 at = camera != null ? camera.WorldToScreenPoint(go.transform.position) : go.transform.position;
				UILabel label = go.GetComponent<UILabel>();
				UISprite sprite = go.GetComponent<UISprite>();
				Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} ({1:0}, {2:0}){3}{4}", path, at.x, at.y,
					label != null ? " \"" + label.text + "\"" : "", sprite != null && sprite.fillAmount < 1 ? string.Format(CultureInfo.InvariantCulture, " fill {0:0.00}", sprite.fillAmount) : ""));
			}
		}
	}
}
