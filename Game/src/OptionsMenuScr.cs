/*
 * Draws a settings panel on each OnGUI pass, centred and sized to 80% by 60% of the screen. Its
 * toggles read and write StaticClassWithVariables.gameSettings directly. A music change takes
 * effect at once through AudioManager, while grass and shadows are only stored until
 * GoBackToMainMenu applies them, saves prefs and swaps this object for a new main menu. The reset
 * button opens a confirmation overlay governed by two flags, and its "sure" button resets prefs
 * and loads level 0. Initialization supplies the styles used here and handed on to the main menu.
 */
using UnityEngine;

public class OptionsMenuScr : MainMenuObjectScr
{
	
	/// <summary>
	/// k_x and k_y are fractions of the group's width and height: k_x sets the left margin of
	/// labels and the right margin of controls, k_y the top offset of every row.
	/// </summary>
	public float k_x = 0.06f;
	public float k_y = 0.1f;
	/// <summary>
	/// Extra fraction of the group height added only to the toggle controls and the grass note,
	/// shifting them relative to their labels; it is zero unless set on the component.
	/// </summary>
	public float k_ybut;
	
	/// <summary>
	/// While the reset confirmation is open, resetdialogueActivity is true and menuActivity is
	/// false; menuActivity is passed to the main panel's controls, while the dialogue's own buttons
	/// are passed true.
	/// </summary>
	private bool resetdialogueActivity;
	private bool menuActivity = true;
	
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
	
	public override void Initialization(GUIStyle _GuiButtonSmallStyle, GUIStyle _GuiBigPanel, GUIStyle _GuiSmallPanel, GUIStyle _emptyButtonGUIStyle)
	{
		GuiButtonSmallStyle = _GuiButtonSmallStyle;
		GuiBigPanel = _GuiBigPanel;
		GuiSmallPanel = _GuiSmallPanel;
		emptyButtonGUIStyle = _emptyButtonGUIStyle;	
	}
	private void OnGUI()
	{
		
		int screenW = Screen.width;
		int screenH = Screen.height;
		int GW = (int)(screenW*0.8f);
		int GH = (int)(screenH*0.6f);
		
		// GH/6 is integer division done before the float conversion, so a 605-pixel group gives
		// rows of 100, not 100.83; row labels sit at deltaH times 0.5, 1.5, 2.5 and so on.
		float deltaH = GH/6;
		
		GUI.BeginGroup(new Rect((screenW-GW)/2, (screenH-GH)/2, GW, GH));
		GUI.Box(new Rect(0,0,GW,GH),string.Empty,GuiBigPanel);
		
		// One style is built each pass and then changed between labels, so each block inherits the
		// size, weight and colour left by the block before it.
		GUIStyle _tmpS = new GUIStyle();
		
		_tmpS.alignment = TextAnchor.MiddleCenter;
		_tmpS.font = MainInterfaceScript.instance.GuiButtonSmallStyle.font;
		_tmpS.fontSize = (int)(MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize*1.4f);
		_tmpS.normal.textColor=Color.white;
		_tmpS.fontStyle = FontStyle.Bold;		
		GUI.Label(new Rect(0, GH*0.05f, GW, GH*0.1f),"settings",_tmpS);
		
		_tmpS.fontStyle = FontStyle.Normal;
		_tmpS.alignment = TextAnchor.MiddleLeft;
		_tmpS.fontSize = (int)(MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize*1.2f);
		
		//music toggle
		GUI.Label(new Rect(GW*(k_x), GH*(k_y) + deltaH*0.5f, GW*0.4f, deltaH*0.5f),"music",_tmpS);
		bool musicToggle = StaticClassWithVariables.gameSettings.musicEnabled;
		musicToggle = StaticServiceClass.ToggleButton(new Rect (GW - GW*0.2f - GW*k_x, GH*(k_y+k_ybut) + deltaH*0.5f, GW*0.1f, deltaH*0.6f), StaticClassWithVariables.gameSettings.musicEnabled,string.Empty, MainResContainer.instance.gUIResources.RadioButton, SoundsID.ShortMenu, menuActivity);
		// Comparing against the stored flag means AudioManager is called only on the pass where
		// the toggle changes, not on every repaint.
		if (musicToggle != StaticClassWithVariables.gameSettings.musicEnabled) {
			StaticClassWithVariables.gameSettings.musicEnabled = musicToggle;
			if (StaticClassWithVariables.gameSettings.musicEnabled) AudioManager.SetMusic(MusicStat.Menu);
			else AudioManager.SetMusic(MusicStat.OFF);
		}
			
		
		//grass toggle
		GUI.Label(new Rect(GW*(k_x), GH*(k_y) + deltaH*1.5f, GW*0.4f, deltaH*0.5f),"grass",_tmpS);
		// Without grassCanBe a red note replaces the toggle; the style is then restored so the
		// shadows label below keeps the normal white look.
		if(StaticClassWithVariables.gameSettings.grassCanBe) 
			StaticClassWithVariables.gameSettings.grassVisibility = StaticServiceClass.ToggleButton(new Rect (GW - GW*0.2f - GW*k_x, GH*(k_y+k_ybut) + deltaH*1.5f, GW*0.1f, deltaH*0.6f), StaticClassWithVariables.gameSettings.grassVisibility,string.Empty, MainResContainer.instance.gUIResources.RadioButton, SoundsID.ShortMenu, menuActivity);
		else {
			_tmpS.fontSize = (int)(MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize*0.75f);
			_tmpS.fontStyle = FontStyle.Italic;
			_tmpS.normal.textColor = Color.red;
			GUI.Label(new Rect(GW - GW*0.25f - GW*k_x, GH*(k_y+k_ybut) + deltaH*1.5f, GW*0.1f, deltaH*0.6f),"not allowed\non Your device",_tmpS);
			_tmpS.fontStyle = FontStyle.Normal;
			_tmpS.fontSize = (int)(MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize*1.2f);
			_tmpS.normal.textColor=Color.white;
		}
		
		//shadows toggle
		GUI.Label(new Rect(GW*(k_x), GH*(k_y) + deltaH*2.5f, GW*0.4f, deltaH*0.5f),"shadows",_tmpS);
		// Like grass, shadows only change the stored setting here; GoBackToMainMenu is where both
		// are applied.
		StaticClassWithVariables.gameSettings.shadowsEnabled = StaticServiceClass.ToggleButton(new Rect(GW - GW*0.2f - GW*k_x, GH*(k_y+k_ybut) + deltaH*2.5f, GW*0.1f, deltaH*0.6f), StaticClassWithVariables.gameSettings.shadowsEnabled,string.Empty, MainResContainer.instance.gUIResources.RadioButton, SoundsID.ShortMenu, menuActivity);
		
		//reset the game
		GUI.Label(new Rect(GW*(k_x), GH*(k_y) + deltaH*3.5f, GW*0.4f, deltaH*0.5f),"reset the game",_tmpS);
		if(StaticServiceClass.ButtonWithSound(new Rect(GW - GW*0.3f - GW*k_x, GH*k_y + deltaH*3.5f, GW*0.3f, deltaH*0.6f), "reset", GuiButtonSmallStyle, SoundsID.Menu , menuActivity))
		{
			// Clearing menuActivity before the dialogue opens keeps the main panel's controls and
			// the dialogue from both being passed true on the same pass.
			menuActivity = false;
			resetdialogueActivity = true;
		}
		
		//back button
		if(StaticServiceClass.ButtonWithSound(new Rect(GW*(k_x), GH*k_y + deltaH*4.5f, GW*0.4f, deltaH*0.6f), "back", GuiButtonSmallStyle, SoundsID.Menu, menuActivity))
		{
			GoBackToMainMenu();
		}
		
		_tmpS.fontSize = (int)(MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize*0.75f);
		_tmpS.fontStyle = FontStyle.Italic;
		_tmpS.normal.textColor=Color.magenta;
		
		//"caution" label
		GUI.Label(new Rect(GW*(k_x), GH*k_y + deltaH*1.9f, GW*0.4f, deltaH*0.5f),"caution: game may crush\non some devices",_tmpS);
		
		
		// Drawn after the rest of the panel so its box lies over the rows above.
		if(resetdialogueActivity)
		{
			GUI.Box(new Rect(0,GH*0.05f,GW,GH/2),string.Empty,GuiBigPanel);
			_tmpS.fontSize = (int)(MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize*1.2f);
			_tmpS.fontStyle = FontStyle.Normal;
			_tmpS.normal.textColor = Color.white;
			GUI.Label(new Rect(GW*(k_x), GH*k_y + deltaH*0.9f, GW*0.4f, deltaH*0.5f),"Completely reset the game??",_tmpS);
			if(StaticServiceClass.ButtonWithSound(new Rect(GW*(k_x), GH*0.55f - deltaH*0.7f, GW*0.4f, deltaH*0.6f), "back", GuiButtonSmallStyle, SoundsID.Menu,true))
			{
				menuActivity = true;
				resetdialogueActivity = false;
				
			}
			if(StaticServiceClass.ButtonWithSound(new Rect(GW*(1-k_x-0.4f), GH*0.55f - deltaH*0.7f, GW*0.4f, deltaH*0.6f), "sure", GuiButtonSmallStyle, SoundsID.Menu,true))
			{
				menuActivity = true;
				resetdialogueActivity = false;
				// Prefs are reset before level 0 is loaded, so the reload starts from the cleared
				// values.
				StaticServiceClass.ResetGamePrefs();
				RunTimeService.instance.LoadLevel(0);
			}
			
		}
		
		GUI.EndGroup();	
	}
	
	/// <summary>
	/// Applies grass and shadows, builds the main menu from the "menus/MainMenu" prefab with the
	/// same four styles, then saves prefs before destroying this object.
	/// </summary>
	private void GoBackToMainMenu()
	{
		//apply the Settings
		StaticServiceClass.GrassToggle(StaticClassWithVariables.gameSettings.grassVisibility);
		StaticServiceClass.ShadowsToggle(StaticClassWithVariables.gameSettings.shadowsEnabled);
		
		GameObject mainMenuScripts = Instantiate(Resources.Load("menus/MainMenu", typeof(GameObject))) as GameObject;
		MainMenuObjectScr mainMenuObjSrc = mainMenuScripts.GetComponent<MainMenuObjectScr>();
		mainMenuObjSrc.Initialization(GuiButtonSmallStyle, GuiBigPanel, GuiSmallPanel, emptyButtonGUIStyle);
		
		StaticServiceClass.SaveGamePrefs();
		Destroy(gameObject);	
	}
}
