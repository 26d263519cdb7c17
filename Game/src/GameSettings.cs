/// <summary>
/// Graphics and music settings; the defaults hold until LoadGamePrefs finds saved ones.
/// </summary>
public class GameSettings {
	//set by the graphics test: the device is fast enough for grass
	public bool grassCanBe = false;
	public bool grassVisibility = true;
	public bool shadowsEnabled = true;
	public bool musicEnabled = true;
}
