// Stand-in for the Unity engine (a plain one, for this project's console host): the few host-facing
// members Unity has no public form of (build a level, run a frame, set input, read the recorded GUI).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static string[] LevelNames;
		// Called when a level load takes effect; Awake/OnEnable of the components added inside it run after it returns.
		public static Action<int> BuildLevel;
		public static float FrameStep = 0.02f;

		public static void RunFrame() { Engine.RunFrame(); }

		// While true, new GameObjects are prefabs: not in the scene, invisible to Find, no messages.
		public static bool BuildingAssets;
		public static void RegisterAsset(string path, Object asset) { Resources.assets[path] = asset; }

		// Screen pixels, y up; the button's down/up for the next frame derive from the change.
		public static void SetMouse(Vector3 position, bool buttonHeld) { Input.SetMouse(position, buttonHeld); }
		// "Tab", "Space", "G", "A", "0".."6": down during the next frame only.
		public static void PressKey(string name) { Input.PressKey(name); }
		public static void Scroll(float steps) { Input.Scroll(steps); }

		public class GuiControl { public string Kind; public Rect Rect; public string Text; }
		public static List<GuiControl> DrawnControls = new List<GuiControl>();

		public static List<GameObject> SceneObjects() { return Engine.objects.FindAll(g => !g.destroyed); }
		public static Vector3 WorldToScreen(Camera camera, Vector3 world) { return camera.WorldToScreen(world); }

		public static List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;

		public static void UsePrefsFile(string path) { PlayerPrefs.Load(path); }

		public static void Reset()
		{
			Engine.Reset();
			BuildingAssets = false;
			Resources.assets.Clear();
			Time.timeScale = 1;
			Time.deltaTime = Time.unscaledDeltaTime = FrameStep;
			Application.loadedLevel = 0;
			Application.targetFrameRate = -1;
			Input.Reset();
			GUI.Reset();
			DrawnControls.Clear();
			OpenedUrls.Clear();
			QuitRequested = false;
			PlayerPrefs.Load(null);
			Random.generator = new System.Random(Random.Seed);
		}
	}
}
