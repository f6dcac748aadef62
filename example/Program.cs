// The host's part: registers the scenes, loads MainMenu, then runs frames and feeds the typed input.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

static class Program {
	static void Main () {
		Engine.AddScene("MainMenu", Scenes.MainMenu);
		Engine.AddScene("ProtoLevel", Scenes.ProtoLevel);
		bool quit = false;
		// Application.Quit raises this event at once, so the loop ends before the next line is
		// read, once the current command's frames and output are done.
		Application.quitting += () => quit = true;
		Engine.Load("MainMenu");
		string scene = null, line;
		while (!quit && (line = Console.ReadLine()) != null) {
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try {
				switch (w.FirstOrDefault()) {
				// A blank or all-space line splits into no words, so nothing runs and nothing is
				// printed.
				case null:
					continue;
				case "frames":
					Frames(int.Parse(w[1]));
					break;
				case "drag":
					// Pressed at the first point, held through the others, released at the last.
					Input.mouseHeld = true;
					// Coordinates come in x y pairs after the word, one frame per pair: "drag 10
					// 20 30 40" runs held frames at (10,20) and (30,40), then the release frame at
					// (30,40).
					for (int i = 1; i < w.Length; i += 2) {
						Input.mousePosition = new Vector3(float.Parse(w[i]), float.Parse(w[i + 1]), 0);
						Frames(1);
					}
					Input.mouseHeld = false;
					Frames(1);
					break;
				case "key":
					Input.keys.Add(Enum.Parse<KeyCode>(w[1]));
					Frames(1);
					break;
				case "button":
					// As a UI button does, calls the menu's method of that name.
					MenuController menu = Object.FindObjectsOfType<MenuController>().FirstOrDefault();
					// GetMethod finds only public methods, so a private method of MenuController
					// is reported as no button.
					MethodInfo click = typeof(MenuController).GetMethod(w[1]);
					if (!menu || click == null) {
						Console.WriteLine("no button " + w[1]);
						continue;
					}
					click.Invoke(menu, null);
					Frames(1);
					break;
				case "objects":
					foreach (GameObject g in Object.FindObjectsOfType<GameObject>())
						Console.WriteLine($"{g.name} [{g.tag}] {(Camera.main ? Camera.main.WorldToScreenPoint(g.transform.position).ToString() : "")}");
					break;
				default:
					Console.WriteLine("unknown command: " + line);
					continue;
				}
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
				Console.WriteLine("cannot read: " + line);
				continue;
			}
			// scene starts null, so the name prints on the first command that completes and again
			// whenever a load has changed it.
			if (scene != Application.loadedLevelName)
				Console.WriteLine("scene: " + (scene = Application.loadedLevelName));
			// These are the draws of the last frame that ran; "objects" runs no frame, so after it
			// the previous frame's draws are printed again.
			foreach (var d in GUI.drawn)
				Console.WriteLine(d.text != null ? $"label \"{d.text.Replace("\n", " ")}\" {d.rect}" : $"box {d.rect} {d.color}");
		}
	}

	static void Frames (int count) {
		for (int i = 0; i < count; i++)
			Engine.Frame(1 / 60f);
	}
}
