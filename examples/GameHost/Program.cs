using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The console host: plays the engine's part for the game. It registers the assets, builds each level
/// in code, runs 50 frames a second of game time and turns typed commands into input.
/// </summary>
public class Host
{
	const string Commands = "commands: screen | tap X Y | click TEXT | drag X1 Y1 X2 Y2 | key NAME | scroll N | wait SECONDS | quit";

	int urlsShown;
	bool quitShown, quitTyped;

	public bool Ended { get { return quitTyped || EngineHost.QuitRequested; } }

	public Host(string prefsFile)
	{
		EngineHost.Reset();
		EngineHost.UsePrefsFile(prefsFile);
		Menus.RegisterAssets();
		Units.RegisterAssets();
		EngineHost.LevelNames = Levels.Names;
		EngineHost.BuildLevel = Levels.Build;
		Application.LoadLevel(0);
		// The level is built, its scripts start, then the screen they open draws.
		for (int i = 0; i < 3; i++) EngineHost.RunFrame();
	}

	static void Main()
	{
		Host host = new Host("playerprefs.txt");
		string line;
		while (!host.Ended && (line = Console.ReadLine()) != null)
			Console.Write(host.Run(line));
	}

	/// <summary>Runs one typed command (at least one frame) and returns what it prints.</summary>
	public string Run(string command)
	{
		StringBuilder output = new StringBuilder();
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (words.Length == 0 ? "" : words[0]) {
				case "screen":
					Frame();
					PrintScreen(output);
					break;
				case "tap":
					Tap(Number(words[1]), Number(words[2]));
					break;
				case "click":
					string text = command.Substring(command.IndexOf("click") + 5).Trim();
					EngineHost.GuiControl control = Control(text);
					// A screen that the last command opened draws in one of the next frames.
					for (int i = 0; control == null && i < 5; i++) {
						Frame();
						control = Control(text);
					}
					if (control == null) output.AppendLine("no control starting with \"" + text + "\"");
					else Tap(control.Rect.x + control.Rect.width / 2, control.Rect.y + control.Rect.height / 2);
					break;
				case "drag":
					Vector3 from = Mouse(Number(words[1]), Number(words[2])), to = Mouse(Number(words[3]), Number(words[4]));
					EngineHost.SetMouse(from, true);
					Frame();
					int steps = (int)Math.Round(0.5f / EngineHost.FrameStep);
					for (int i = 1; i <= steps; i++) {
						EngineHost.SetMouse(Vector3.Lerp(from, to, (float)i / steps), true);
						Frame();
					}
					EngineHost.SetMouse(to, false);
					Frame();
					break;
				case "key":
					EngineHost.PressKey(words[1]);
					Frame();
					break;
				case "scroll":
					EngineHost.Scroll(Number(words[1]));
					Frame();
					break;
				case "wait":
					int frames = Math.Max(1, (int)Math.Round(Number(words[1]) / EngineHost.FrameStep));
					for (int i = 0; i < frames && !Ended; i++) Frame();
					break;
				case "":
					break;
				case "quit":
					quitTyped = true;
					break;
				default:
					output.AppendLine(Commands);
					break;
			}
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) {
			output.AppendLine(Commands);
		}
		for (; urlsShown < EngineHost.OpenedUrls.Count; urlsShown++)
			output.AppendLine("OpenURL " + EngineHost.OpenedUrls[urlsShown]);
		if (EngineHost.QuitRequested && !quitShown) {
			quitShown = true;
			output.AppendLine("Quit");
		}
		return output.ToString();
	}

	static EngineHost.GuiControl Control(string text)
	{
		return EngineHost.DrawnControls.FindLast(c => c.Text != null && c.Text.StartsWith(text, StringComparison.Ordinal));
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	// Screen pixels from the top left to the mouse's pixels, y up.
	static Vector3 Mouse(float x, float y)
	{
		return new Vector3(x, UnityEngine.Screen.height - y, 0);
	}

	void Frame()
	{
		if (!EngineHost.QuitRequested) EngineHost.RunFrame();
	}

	void Tap(float x, float y)
	{
		EngineHost.SetMouse(Mouse(x, y), true);
		Frame();
		EngineHost.SetMouse(Mouse(x, y), false);
		Frame();
	}

	// The GUI controls of the last frame, then the world objects that a camera shows in its area (pixels from the top left).
	static void PrintScreen(StringBuilder output)
	{
		foreach (EngineHost.GuiControl c in EngineHost.DrawnControls)
			output.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} {1:0} {2:0} {3:0} {4:0} \"{5}\"",
				c.Kind, c.Rect.x, c.Rect.y, c.Rect.width, c.Rect.height, (c.Text ?? "").Replace("\n", "\\n")));
		foreach (GameObject go in EngineHost.SceneObjects()) {
			Renderer renderer = go.GetComponent<Renderer>();
			if (renderer == null || !renderer.enabled || !go.activeInHierarchy) continue;
			foreach (string cameraName in new[] { "MainCamera", "Interface1Camera" }) {
				GameObject cameraObject = GameObject.Find(cameraName);
				if (cameraObject == null) continue;
				Vector3 p = EngineHost.WorldToScreen(cameraObject.camera, go.transform.position);
				if (p.z < 0 || !cameraObject.camera.pixelRect.Contains(new Vector2(p.x, p.y))) continue;
				output.Append(string.Format(CultureInfo.InvariantCulture, "object {0} {1:0} {2:0}", go.name, p.x, UnityEngine.Screen.height - p.y));
				if (renderer.sharedMaterial != null) output.Append(" [" + renderer.sharedMaterial.name + "]");
				TextMesh textMesh = go.GetComponent<TextMesh>();
				if (textMesh != null) output.Append(" \"" + (textMesh.text ?? "").Replace("\n", "\\n") + "\"");
				output.AppendLine();
				break;
			}
		}
	}
}
