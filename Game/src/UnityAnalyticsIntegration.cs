/*
 * Each method sends one Unity Analytics custom event named after itself. Its arguments go in a
 * dictionary keyed by parameter name; ViewVideo and ViewAbout send an empty one. Values pass
 * straight through: nothing here buffers, checks or changes them.
 */
using System.Collections.Generic;

/// <summary>
/// Sends the game's events to the analytics service, one custom event each.
/// </summary>
public static class UnityAnalyticsIntegration {

	public static void StartTheGame(string missionName) {
		UnityEngine.Analytics.Analytics.CustomEvent("StartTheGame", new Dictionary<string, object> { { "missionName", missionName } });
	}

	public static void WinTheGame(int personalKills, int cp) {
		UnityEngine.Analytics.Analytics.CustomEvent("WinTheGame", new Dictionary<string, object> { { "personalKills", personalKills }, { "cp", cp } });
	}

	/// <summary>
	/// Sends the same two keys as WinTheGame, so won and lost games report the same fields.
	/// </summary>
	public static void LoseTheGame(int personalKills, int cp) {
		UnityEngine.Analytics.Analytics.CustomEvent("LoseTheGame", new Dictionary<string, object> { { "personalKills", personalKills }, { "cp", cp } });
	}

	public static void ViewVideo() {
		UnityEngine.Analytics.Analytics.CustomEvent("ViewVideo", new Dictionary<string, object>());
	}

	public static void ViewAbout() {
		UnityEngine.Analytics.Analytics.CustomEvent("ViewAbout", new Dictionary<string, object>());
	}

	public static void ImproveTechnology(string technology) {
		UnityEngine.Analytics.Analytics.CustomEvent("ImproveTechnology", new Dictionary<string, object> { { "technology", technology } });
	}
}
