/*
 * Runs a screen where command points (TotalCP) buy tiers of each skill. Start snapshots TotalCP
 * into SavedCP and expands the per-skill tier counts in StaticClassWithVariables.Skills into
 * CurrentSkills. In that matrix each cell is 0 for unbought, 1 for owned and 2 for bought since
 * the last apply. Each OnGUI pass draws, per skill, its texts, a buy button for the next unbought
 * tier and a bar segment per tier chosen by the cell value. Apply turns 2s into 1s and moves
 * SavedCP to the current total. Reset and back both restore TotalCP from SavedCP, which drops
 * unapplied purchases.
 */
using UnityEngine;

public class TechnologyMenu : MainMenuObjectScr 
{
	
	private float k_x = 0.06f;
	private float k_y = 0.1f;
	public float k_ybut;
	
	/// <summary>
	/// One row per skill with one cell per tier; Skills[i] and SkillPrice[i].Length must not exceed
	/// the row length or the loops below index past it.
	/// </summary>
	public int[][] CurrentSkills = new int[][] {new int[2], new int[2], new int[3], new int[3], new int[3], new int[2], new int[2], new int[2], new int[1] };
	/// <summary>
	/// CP total as of opening or the last apply, used to refund purchases that were never applied.
	/// </summary>
	private int SavedCP;
	
	public float tmpVar;
	public float tmpVar2;
	public float tmpVar3;
	
	void Start()
	{
		PrepareSkillsToMatrix();
		SavedCP = StaticClassWithVariables.TotalCP;	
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
		int GW = (int)(screenW*0.8f);	// group width
		int GH = (int)(screenH*0.9f);	// group height
	
		// GH/11 is integer division, so a 972-pixel group gives 88; skill rows sit at
		// deltaH*(i+0.5) and the bottom buttons at 9.3 rows.
		float deltaH = GH/11;		// to divide height, button height too
		// Horizontal step between tier segments, a tenth of the group width: 80 pixels for an
		// 800-pixel group.
		float progBarW = GW/2/5f;

		GUI.BeginGroup(new Rect((screenW-GW)/2, (screenH-GH)/2, GW, GH*1.02f));	// main group
		GUI.Box(new Rect(0,0,GW,GH*1.02f),string.Empty,GuiBigPanel);	// main backgroung
		
		GUIStyle _tmpS = new GUIStyle();
		
		_tmpS.alignment = TextAnchor.UpperCenter;			// Title style
		_tmpS.font = MainInterfaceScript.instance.GuiButtonSmallStyle.font;
		_tmpS.fontSize = (int)(MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize*1.4f); 
		_tmpS.normal.textColor=Color.white;
		_tmpS.fontStyle = FontStyle.Bold;		
		GUI.Label(new Rect(0, GH*0.015f, GW, GH*0.1f),"Technologies",_tmpS);	// Title 
		
		_tmpS.fontStyle = FontStyle.Normal;					// Subtitle "Command Points:"
		_tmpS.alignment = TextAnchor.MiddleLeft;
		_tmpS.fontSize = MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize;
		GUI.Label(new Rect((GW*k_x), GH*0.027f , GW, GH*0.1f),"Command Points available:  " + StaticClassWithVariables.TotalCP.ToString(),_tmpS);	// Subtitle

		for (int i = 0; i < StaticClassWithVariables.SkillPrice.Length; i++)
		{
			_tmpS.fontStyle = FontStyle.Bold;	//Title of skill i
			_tmpS.normal.textColor = Color.white;
			_tmpS.fontSize = MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize;
			GUI.Label(new Rect(GW*(k_x), GH*k_y*0.7f + deltaH*(i+0.5f), GW*0.4f, deltaH*0.5f), MainResContainer.instance.skillsTxt.Title[i] ,_tmpS);
			
			_tmpS.fontStyle = FontStyle.Italic;	//Description
			_tmpS.normal.textColor=Color.cyan;
			_tmpS.fontSize = (int)(MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize*0.85f);
			GUI.Label(new Rect(GW*(k_x), GH*0.112f + deltaH*(i+0.5f), GW*0.4f, deltaH*0.5f), MainResContainer.instance.skillsTxt.Description[i] ,_tmpS);
			

			// Drawn inside the loop, so each skill gets at most one buy button, for its next tier.
			ActionButton(new Rect(GW-GW*0.17f-GW*k_x, GH*0.067f + deltaH*(i+0.5f), GW*0.15f, deltaH*0.6f), i);
		}
		
		DrawProgressBar(GW,GH,progBarW,deltaH);
		
		if(StaticServiceClass.ButtonWithSound(new Rect(GW*k_x, GH*k_y + deltaH*9.3f, GW*0.28f, deltaH*0.6f), "back", GuiButtonSmallStyle, SoundsID.Menu, true ))
		{
			GoBackToMainMenu();
		}
		
		if(StaticServiceClass.ButtonWithSound(new Rect(GW*k_x + GW*0.3f, GH*k_y + deltaH*9.3f, GW*0.28f, deltaH*0.6f), "reset", GuiButtonSmallStyle, SoundsID.Menu,true))
		{
			ResetCurrentChoice();
		}
		
		if(StaticServiceClass.ButtonWithSound(new Rect(GW*k_x + GW*0.6f, GH*k_y + deltaH*9.3f, GW*0.28f, deltaH*0.6f), "apply", GuiButtonSmallStyle, SoundsID.Menu,true))
		{
			ApplyCurrentChoice();
		}



		_tmpS.fontSize = (int)(MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize*0.75f);
		_tmpS.fontStyle = FontStyle.Italic;
		_tmpS.normal.textColor=Color.magenta;
		
		GUI.EndGroup();	// finish main group
		
	}
	//-------------------------------------------------------------------------------------------------------------
	
	private void GoBackToMainMenu()
	{
		//restore the Settings
		StaticServiceClass.GrassToggle(StaticClassWithVariables.gameSettings.grassVisibility);
		StaticServiceClass.ShadowsToggle(StaticClassWithVariables.gameSettings.shadowsEnabled);
		
		
		GameObject mainMenuScripts = Instantiate(Resources.Load("menus/MainMenu", typeof(GameObject))) as GameObject;
		MainMenuObjectScr mainMenuObjSrc = mainMenuScripts.GetComponent<MainMenuObjectScr>();
		mainMenuObjSrc.Initialization(GuiButtonSmallStyle, GuiBigPanel, GuiSmallPanel, emptyButtonGUIStyle);
		
		
		// Restoring SavedCP before writing back the matrix discards unapplied purchases on both
		// sides: their points return, and their cells (2) are not counted by
		// PrepareMatrixToSkills.
		StaticClassWithVariables.TotalCP = SavedCP;
		PrepareMatrixToSkills();
		StaticServiceClass.SaveGamePrefs();
		Destroy(gameObject);	
	}
	
	
	//---------------------------------------------------------------------------------------------------------------
	private void PrepareSkillsToMatrix()		// from skill numbers to matrix
	{
		// Clears the row, then sets the first Skills[i] cells to 1; with Skills[2] = 2 and a row
		// of three, row 2 becomes {1,1,0}.
		for (int i = 0;  i< StaticClassWithVariables.Skills.Length; i++)
		{
			for (int j = 0; j < CurrentSkills[i].Length; j++)
			{
				CurrentSkills[i][j]=0;
			}
			
			for (int j = 0; j < StaticClassWithVariables.Skills[i]; j++)
			{
				CurrentSkills[i][j]=1;
			}
		}
	}
	
	/// <summary>
	/// Counts only cells equal to 1, so a row {1,2,0} stores 1 in Skills.
	/// </summary>
	private void PrepareMatrixToSkills()
	{
		for (int i = 0;  i< StaticClassWithVariables.Skills.Length; i++)
		{
			StaticClassWithVariables.Skills[i] = 0;
			for (int j = 0; j < CurrentSkills[i].Length; j++)
			{
				if (CurrentSkills[i][j] == 1)
				{
					StaticClassWithVariables.Skills[i]++;
				}
			}
		}
	}	
	
	/// <summary>
	/// Rebuilding from Skills turns every 2 back into 0, and the CP restore refunds them.
	/// </summary>
	private void ResetCurrentChoice()
	{
		StaticClassWithVariables.TotalCP = SavedCP;
		PrepareSkillsToMatrix();
	}
	
	private void ApplyCurrentChoice()
	{
		// Committing the current total as the new refund point makes this session's spending
		// permanent.
		SavedCP  = StaticClassWithVariables.TotalCP;
		for (int i = 0;  i< StaticClassWithVariables.Skills.Length; i++)
		{
			for (int j = 0; j < CurrentSkills[i].Length; j++)
			{
				if(CurrentSkills[i][j] == 2)
				{
					CurrentSkills[i][j]=1;
				}
			}
		}
		
		PrepareMatrixToSkills();
	}
	
	
	
	//---------------------------------------------------------------
	
	private void ActionButton(Rect rect, int index)
	{
		GUIStyle tmpGS;
		int tmpJ = 0;
				
		// search for un-researched skill
		for (tmpJ = 0; tmpJ < StaticClassWithVariables.SkillPrice[index].Length; tmpJ++)
			if(CurrentSkills[index][tmpJ] == 0) break;
		
		// Every tier is bought or owned, so no button is drawn for this skill.
		if(tmpJ>StaticClassWithVariables.SkillPrice[index].Length-1) return;
		
			
		if(StaticClassWithVariables.TotalCP >= StaticClassWithVariables.SkillPrice[index][tmpJ])	
			tmpGS = MainResContainer.instance.gUIResources.SkillsBut;
		else
			tmpGS = MainResContainer.instance.gUIResources.SkillsButDisabled;
		
		
		
		// The font size is written into the style object itself on each call.
		tmpGS.fontSize = (int)(MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize*0.9f);
		
		// With prices {5,10}, row {1,0} and TotalCP 7, tmpJ is 1 and 10 > 7, so the disabled style
		// is shown and a click on it changes nothing.
		if (StaticClassWithVariables.TotalCP < StaticClassWithVariables.SkillPrice[index][tmpJ])			// not enough CP
		{
			GUI.Button(rect,StaticClassWithVariables.SkillPrice[index][tmpJ].ToString(),tmpGS);
		}
		else
		{
			if (StaticServiceClass.ButtonWithSound(rect,StaticClassWithVariables.SkillPrice[index][tmpJ].ToString(),tmpGS, SoundsID.ShortMenu ,true))
			{
				// The points are taken off at once, but the cell is marked 2, so the purchase can
				// still be undone by reset or back until apply.
				StaticClassWithVariables.TotalCP -= StaticClassWithVariables.SkillPrice[index][tmpJ];
				CurrentSkills[index][tmpJ]=2;
				
				UnityAnalyticsIntegration.ImproveTechnology(index.ToString());
			}
		}
	}
	
	
	private void DrawProgressBar(float GW, float GH, float deltaW, float deltaH)
	{
		for (int i = 0; i < StaticClassWithVariables.SkillPrice.Length; i++)
		{
			
			for (int j = 0; j < StaticClassWithVariables.SkillPrice[i].Length; j++)
			{
				// The cell value 0, 1 or 2 indexes ProgressBarElement directly, so that array
				// needs at least three textures.
				int tmpMode = CurrentSkills[i][j];
				
				GUI.DrawTexture(new Rect(GW-GW*0.57f-GW*k_x+deltaW*j , GH*0.083f + deltaH*(i+0.5f), GW*0.12f, deltaH*0.25f),MainResContainer.instance.textureResources.ProgressBarElement[tmpMode]);				
			}
		}
	}
	
}
