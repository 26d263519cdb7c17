using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the console host as a new process start would: the game's static state
/// (and that of the ad and pathfinding stand-ins) is set back to what a fresh process has.
/// </summary>
public static class TestGame
{
	public static string NewPrefsFile()
	{
		return Path.Combine(Directory.CreateTempSubdirectory("game").FullName, "playerprefs.txt");
	}

	/// <summary>
	/// A new Host on the prefs file (a new one if null). Unless firstStart, the graphics test counts as
	/// done; preset then writes more prefs before the start.
	/// </summary>
	public static Host Start(string prefsFile = null, bool firstStart = false, Action preset = null)
	{
		prefsFile ??= NewPrefsFile();
		Assembly stubs = typeof(AdmobAd).Assembly;
		foreach (Type type in typeof(StaticClassWithVariables).Assembly.GetTypes().Concat(stubs.GetTypes().Where(t => t.Namespace == null || !t.Namespace.StartsWith("UnityEngine")))) {
			if (type.ContainsGenericParameters) continue;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, null);
			if (type.TypeInitializer == null) continue;
			// Invoking a type initializer through reflection does nothing once it has run; a call from IL runs it again.
			DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, type.Module, true);
			ILGenerator il = rerun.GetILGenerator();
			il.Emit(OpCodes.Call, type.TypeInitializer);
			il.Emit(OpCodes.Ret);
			rerun.Invoke(null, null);
		}
		if (!firstStart) {
			EngineHost.Reset();
			EngineHost.UsePrefsFile(prefsFile);
			PlayerPrefs.SetString("GRFXINITIALIZED", "true");
			preset?.Invoke();
			PlayerPrefs.Save();
		}
		return new Host(prefsFile);
	}

	/// <summary>Taps the middle of the index-th control of that kind on the screen.</summary>
	public static string TapControl(Host host, string kind, int index)
	{
		string[] words = host.Run("screen").Split('\n').Where(l => l.StartsWith(kind + " ")).ElementAt(index).Split(' ');
		float x = float.Parse(words[1], CultureInfo.InvariantCulture) + float.Parse(words[3], CultureInfo.InvariantCulture) / 2;
		float y = float.Parse(words[2], CultureInfo.InvariantCulture) + float.Parse(words[4], CultureInfo.InvariantCulture) / 2;
		return host.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", x, y));
	}

	/// <summary>Taps the screen point of the first world object line that contains the text.</summary>
	public static string TapObject(Host host, string text)
	{
		string[] words = host.Run("screen").Split('\n').First(l => l.StartsWith("object ") && l.Contains(text)).Split(' ');
		return host.Run("tap " + words[2] + " " + words[3]);
	}
}
