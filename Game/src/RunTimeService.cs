/*
 * Per-scene service that delays level loads while drawing a loading texture and a random tip. It
 * keeps showing that tip for about four seconds after the next scene starts and runs periodic
 * healing for Blue objects. ManualLoadLevel stores the target index. OnGUI then draws the loading
 * screen, and LateUpdate waits one frame before calling Application.LoadLevel, so the screen is
 * drawn first. Update also runs menu healing, the healing enabled by the InGameTankRepaire skill,
 * and a debug key that deletes saved campaign data.
 */
using UnityEngine;

public class RunTimeService : MonoBehaviour {
	
	private float healerTimer = 0f;
	private float inGameHealerTimer = 0f;

	public static RunTimeService instance;
	
	/// <summary>
	/// -1 means no load is pending. Any other value makes OnGUI draw the loading screen and
	/// LateUpdate load that level.
	/// </summary>
	private int selectedLevelToSwitch = -1; //desired level to switch

	/// <summary>
	/// On the first LateUpdate after a request this goes from 0 to 1 and returns; the load happens
	/// on the next one.
	/// </summary>
	private int levelpause = 0; //pause between exit and load

	private int tipnum;

	#region TIPS
	/// <summary>
	/// Static, so the tip shown while loading survives the scene change and the new scene can draw
	/// it during its tipTimer. It stays empty until a loading screen has been shown.
	/// </summary>
	static string tipBeginSceneString = string.Empty;

	static string[] tips = new string[]{
		"Locate and destroy enemy factory.\nThis will stop his agression",
		"Use GetOUT order to Your units to clear route for Your tank.",
		"Pay attention for enemy resources level.\n No resources - no attack",
		"Destroy enemy refineries to cut off his resources gain",
		"Veterans are much stronger then common units",
		"Sometimes defense is the best tactics in the beginning",
		"Collect CP and spend it to improve technologies",
		"Pay attention for health and ammo level of Your Tank.\nNo ammo - You'r dead on the battlefield",
		"Update your technologies wisely.\nSome of them play key role in missions",
		"Win completed missions several times\nto stash more Command Points",

	};
	#endregion

	private bool debugtips = false;

	void Awake()
	{
		instance = this;
	}

	void LateUpdate()
	{
		if(selectedLevelToSwitch == -1) return;
		if(levelpause<1)
		{
			levelpause++;
			return;
		}
		Application.LoadLevel(selectedLevelToSwitch);
	}


	
	/// <summary>
	/// Level loads go through LANNORIO_Helper; ManualLoadLevel sets the pending index that LateUpdate
	/// acts on.
	/// </summary>
	public void LoadLevel(int num)
	{
		LANNORIO_Helper.instance.RunLANNORIOChangeLevel( num );
	}

	public void ManualLoadLevel(int num)
	{
		selectedLevelToSwitch = num;
	}

	GUIStyle tipStyle = new GUIStyle();

	private float tipTimer = 4.0f;


	void Start ()
	{
		// Start needs MainInterfaceScript.instance to exist already. Font size is 2.5/76 of the
		// screen height, truncated; for example 912 px gives 30.
		tipStyle.font = MainInterfaceScript.instance.GuiButtonSmallStyle.font;
		tipStyle.normal.textColor = Color.yellow*0.7f + Color.red;
		tipStyle.fontSize = (int)( (Screen.height/76.0f) * 2.5f );
		tipStyle.alignment = TextAnchor.MiddleCenter;
		tipStyle.fontStyle = FontStyle.Bold;
		tipStyle.wordWrap = true;
		// One tip is picked per scene and reused on every OnGUI call.
		tipnum = Random.Range(0, tips.Length);
	}
	
	void OnGUI()
	{
		if(debugtips || selectedLevelToSwitch != -1)
		{
			GUI.DrawTexture(new Rect(Screen.width * 0.25f, Screen.height * 0.25f, Screen.width * 0.5f, Screen.height * 0.2f), MainResContainer.instance.gUIResources.LoadingTextureGUI);

			tipStyle.normal.textColor = Color.red;
			// Each label is drawn twice: a red copy offset by 0.2% of the screen, then the main
			// color on top, which gives a shadow.
			GUI.Label(new Rect(Screen.width * 0.052f, Screen.height * 0.752f, Screen.width * 0.9f, Screen.height * 0.15f), tips[tipnum], tipStyle);

			tipStyle.normal.textColor = Color.yellow*0.7f + Color.red;
			GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.75f, Screen.width * 0.9f, Screen.height * 0.15f), tips[tipnum], tipStyle);

			// Saving the tip in the static field lets the next scene keep showing it.
			tipBeginSceneString = tips[tipnum];
		}

		// tipTimer starts at 4 and counts down in Update, so the carried-over tip shows for about
		// four seconds after the scene starts.
		if(tipTimer > 0.0f)
		{
			tipStyle.normal.textColor = Color.red;
			GUI.Label(new Rect(Screen.width * 0.052f, Screen.height * 0.752f, Screen.width * 0.9f, Screen.height * 0.15f), tipBeginSceneString, tipStyle);
			
			tipStyle.normal.textColor = Color.yellow*0.8f + Color.red;
			GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.75f, Screen.width * 0.9f, Screen.height * 0.15f), tipBeginSceneString, tipStyle);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The skill value is read by its SkillsID index; any level above zero enables veteran
		// healing.
		if(StaticClassWithVariables.Skills[(int)SkillsID.InGameTankRepaire] > 0)
		{
			InGameHealerTimer();
		}
		
		if(StaticClassWithVariables.gameState == GameState.menu)
		{
			Healing();
		}

		// In debug mode, Tab deletes the saved CAMPAIGNDATA key.
		if(StaticClassWithVariables.debugflag && Input.GetKeyDown(KeyCode.Tab)) PlayerPrefs.DeleteKey("CAMPAIGNDATA");

		tipTimer -= Time.deltaTime;
	}

	/// <summary>
	/// In the menu level (its background battle), every two seconds all Blue objects are set
	/// straight to full health.
	/// </summary>
	void Healing()
	{
		healerTimer += Time.deltaTime;
		if(healerTimer > 2.0f)
		{
			healerTimer = 0.0f;
			foreach(GameObject i in StaticClassWithVariables.AllActiveObjects.Keys)
			{
				if(StaticClassWithVariables.AllActiveObjects[i].MySide == ObjSide.Blue)
					StaticClassWithVariables.AllActiveObjects[i].Health = StaticClassWithVariables.AllActiveObjects[i].MaxHealth;
			}
		}
	}
	
	/// <summary>
	/// Every 10 s, each hurt Blue object above level 1 gains MaxHealth/40, truncated and capped at
	/// MaxHealth. For example, MaxHealth 300 heals 7. Objects with MaxHealth under 40 gain 0 but
	/// still show "+0 hp".
	/// </summary>
	void InGameHealerTimer()
	{
		inGameHealerTimer += Time.deltaTime;
		if(inGameHealerTimer > 10.0f)
		{
			inGameHealerTimer = 0.0f;
			foreach(GameObject i in StaticClassWithVariables.AllActiveObjects.Keys)
			{
				if(StaticClassWithVariables.AllActiveObjects[i].MySide == ObjSide.Blue &&
				   StaticClassWithVariables.AllActiveObjects[i].level > 1 &&
				   StaticClassWithVariables.AllActiveObjects[i].Health < StaticClassWithVariables.AllActiveObjects[i].MaxHealth)
				{
					int healPoints = (int)(StaticClassWithVariables.AllActiveObjects[i].MaxHealth / 40.0f);
					MainInterfaceScript.instance.PrintFlyingMessage("+" + healPoints.ToString() + " hp",
					                   i.transform.position, Color.green, 2);
					StaticClassWithVariables.AllActiveObjects[i].Health += healPoints;
					if(StaticClassWithVariables.AllActiveObjects[i].Health > StaticClassWithVariables.AllActiveObjects[i].MaxHealth)
					{
						StaticClassWithVariables.AllActiveObjects[i].Health = StaticClassWithVariables.AllActiveObjects[i].MaxHealth;
					}

				}
			}
		}
	}
}
