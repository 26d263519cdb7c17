using System;

/// <summary>
/// One campaign mission: its texts (from the data file) and the player's progress (saved).
/// </summary>
[Serializable]
public class SceneInfo {
	public bool canBeplayed;
	public bool passed;
	public string MissionName;
	public string MissionText;
	public int CPGained;
	public int personalKills;
	public int PlayedTimes;
}
