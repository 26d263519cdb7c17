/*
 * Runs a tutorial as one coroutine, StepByStep, which Start launches. The coroutine moves the
 * phase field forward one step at a time. On each even phase it freezes game time, locks tank
 * orders, the camera and unit selection, and waits for a tap that Update detects. On each odd
 * phase it restores time and input, then polls until the player has done the action just taught.
 * OnGUI reads phase to draw MessBoxTxt[phase/2] with a "tap to continue" hint on even phases, and
 * a sliding arrow on phase 11.
 */
using UnityEngine;
using System.Collections;
using AssemblyCSharp;

public class AcademyScript : MonoBehaviour
{
	/// <summary>
	/// Even values show message phase/2 and odd values show none. Phase 19 is skipped, so phases 18
	/// and 20 show messages 9 and 10.
	/// </summary>
	public int phase;
	/// <summary>
	/// Holds the time scale saved just before each pause, which is put back when the pause ends.
	/// </summary>
	float savedTimeScale;
	/// <summary>
	/// Arrow pivot in pixels, rebuilt from pointk on every OnGUI call.
	/// </summary>
	Vector2 point;
	/// <summary>
	/// Arrow offset in pixels. Update grows it and OnGUI wraps it.
	/// </summary>
	float vectorPos;
	public GameObject areaMarker;
	public GameObject mainTank,enemyTank,factoryBlue;
	public Texture arrowTexture;
	/// <summary>
	/// Arrow pivot as fractions of screen width and height. On a 1920x1080 screen, 0.14 and 0.94
	/// give (268.8, 1015.2).
	/// </summary>
	Vector2 pointk=new Vector2(0.14f,0.94f);
	GUIStyle BoxStyle;
	GUIStyle LabelStyle;
	
	/// <summary>
	/// The coroutine sets this true before each message, and Update clears it on a mouse or touch
	/// release.
	/// </summary>
	bool waitfortap;
	bool waitforcorrectplayeraction=true;
	
	/// <summary>
	/// Indexed by phase/2, so the 12 entries must stay in the order of the even phases 0 to 22.
	/// </summary>
	string[] MessBoxTxt={"Welcome to the academy, commander!\n "+
		"You are about to gain some skills that you are going to need in the future.",
			
		"So let’s get started.\n"+
		"Here is your battle tank. Losing it means losing the game.\n"+
		"Tap the center of the green zone to send your tank there. "+
		"You can change the view by swiping a finger across the screen",
			
		"Now let’s learn how to attack.\n"+
		"Tap an enemy tank in green zone to make it a target.",
			
		"The target is too far away for the attack.\n"+
		"Move your tank closer to the target.",
			
		"Ok, now your tank is damaged and your ammunition is almost over.\n"+
		"Tap the tank and select Repair and Reload.\n"+
		"The Hold fire button tells the main tank to stop its attack.",
			
		"Now let’s find out how to call for support.\n"+
		"Swipe from the Tank button to any place on the map.",
			
		"Ok. Now tap on your unit",
			
		"Here you can repair a damaged unit by tapping the Repair button\n"+
		"Your supports will respond to the following commands\n"+
		"Assist – the unit will follow you. If you attack a target, the unit will attack this target too.\n"+
		"Follow – the unit will follow you, but will select a target by itself.\n"+
		"Defend – the unit will attack all visible enemies.\n"+
		"Hold – the unit will attack all visible enemies, but will not move.\n"+
		"Get out – the unit will clear the way.\n"+
		"You can also repair all your buildings by selecting the Repair button in their menu..\n"+
		"Keep in mind that the Repair button does not work at a larger distance.\n"+
		"Now command your unit to assist.",
			
		"Ok. Now tap on factory",
			
		"Here your can buy backup units or your can repair the factory if damaged.\n"+
		"In a fortress you can buy ammunition and repair kits. Keep in mind that the Buy and Repair buttons "+
		"do not work at a larger distance.",
			
		"Finally, it’s time to destroy the enemy fortress.\n"+
		"Good luck!",
			
		"Congratulations!\n"+
		"You've done the education.\n"+
		"Now it's time to look how are You in real battle\n"
	};
	
	MainTankScript mainTankScript;
	
	void Awake()
	{
		// Cached once here. The tank stays hidden until phase 2 makes it visible.
		mainTankScript=mainTank.GetComponent<MainTankScript>();
		mainTankScript.MyVisibility(false);
	}
	
	// Use this for initialization
	void Start () {
		// Both styles copy their background and font from the main interface panel. Word wrap lets
		// long messages fit inside the box.
		BoxStyle=new GUIStyle();
		LabelStyle=new GUIStyle();
		
		BoxStyle.normal.background=MainInterfaceScript.instance.GuiSmallPanel.normal.background;
		
		LabelStyle.font=MainInterfaceScript.instance.GuiSmallPanel.font;
		LabelStyle.fontSize=MainInterfaceScript.instance.GuiSmallPanel.fontSize;
		LabelStyle.wordWrap=true;
		mainTank.GetComponent<MainTankScript>().MyVisibility(false);
		StartCoroutine(StepByStep());
	}

	// Update is called once per frame
	void Update () {
		if (waitfortap)
		{
			// Update still runs while timeScale is 0, so a tap can end a pause. The menu button is
			// hidden only while a message waits for that tap.
			if (Input.GetMouseButtonUp(0))waitfortap=false;
			MainInterfaceScript.instance.ShowToMenuButton=false;
		}
		else MainInterfaceScript.instance.ShowToMenuButton=true;
		// Unscaled time moves the arrow 0.3 screen heights per second whatever timeScale is. OnGUI
		// wraps the value.
		vectorPos+=Time.unscaledDeltaTime*Screen.height*0.3f;
	}
	
	void OnGUI()
	{
		

		int x=Screen.width;
		int y=Screen.height;
		
		point=new Vector2(Screen.width*pointk.x,Screen.height*pointk.y);
		
		
		
		if (phase==11)
		{
			
			Vector3 vect=new Vector3(1,0,0);
			// Repeat keeps the offset in [0, 0.3 * height). On a 1000 px tall screen it runs from
			// 0 to 300 px and restarts every second. Rotating by -40 around the pivot tilts the
			// slide, and the later +40 undoes it for the GUI calls that follow.
			vectorPos=Mathf.Repeat(vectorPos,Screen.height*0.3f);
			vect*=vectorPos;
			GUIUtility.RotateAroundPivot(-40,point);
			GUI.DrawTexture(new Rect(point.x+vect.x,point.y+vect.y,x * 0.07f,x * 0.07f),arrowTexture);;
			GUIUtility.RotateAroundPivot(40,point);
		}
		
		if (phase%2==0)
		{
			//otstup
			Rect r=new Rect(x * 0.05f,y * 0.08f, x * 0.9f,y * 0.5f);
			// Phase 14 shows message 7, the longest one, so its box is 80% of the screen tall
			// instead of 50%.
			if (phase==14)r=new Rect(x * 0.05f,y * 0.08f, x * 0.9f,y * 0.8f);
			// LabelStyle is shared with the hint below, which turns it cyan italic at the button
			// font size. Colour, style and size must therefore be set again before each message.
			LabelStyle.normal.textColor=Color.white;
			LabelStyle.fontStyle=FontStyle.Normal;
			LabelStyle.fontSize=MainInterfaceScript.instance.GuiSmallPanel.fontSize;
			
		
			// Padding is 3% of the screen on each side, which keeps the text inside the box
			// background.
			int paddingWidth=(int)(x * 0.03f);
   			int paddingHeight=(int)(y * 0.03f);
   			LabelStyle.padding=new RectOffset(paddingWidth,paddingWidth,paddingHeight,paddingHeight);
			
			GUI.Box(r,string.Empty,BoxStyle);
			GUI.Label(r,MessBoxTxt[phase/2],LabelStyle);
			
			LabelStyle.normal.textColor=Color.cyan;
			LabelStyle.fontStyle = FontStyle.Italic;
			LabelStyle.fontSize=MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize;
			
			// The hint sits at the box's bottom edge, at 50% or 80% of the screen height, matching
			// the box height chosen above.
			Rect secButton=new Rect(x*0.05f,y *0.5f,x*0.8f,y*0.05f);
			if (phase==14)secButton=new Rect(x*0.05f,y*0.8f,x*0.8f,y*0.05f);
			GUI.Label(secButton,"tap to continue",LabelStyle);
		}
	}
	
	public IEnumerator StepByStep()
	{
		
		
		MainInterfaceScript.instance.showLowMenuFlag=false;
		
		// A pause begins here: menus and input are locked and time is frozen until the first tap.
		mainTankScript.shotsLeft=15;
			
		MainInterfaceScript.instance.showLowMenuFlag=false;
		MainInterfaceScript.instance.canGiveOrdersToTank=false;
		MainInterfaceScript.instance.canOperateCamera=false;
		MainInterfaceScript.instance.canSelectFriendlyUnit=false;
		
		// Pauses poll with yield return null because WaitForSeconds counts scaled time and would
		// never finish at timeScale 0.
		savedTimeScale=Time.timeScale;
		Time.timeScale=0;
		
		waitfortap=true;
		
		while (waitfortap)//plase 0
		{
			
			// Ammo is held at 20 every frame while the welcome message waits, overwriting any
			// change made in the meantime.
			mainTankScript.shotsLeft=20;
			yield return null;
		}
	
		AudioManager.PlayMenuSound(MainResContainer.instance.sounds[(int)SoundsID.ShortMenu]);
		// Time runs for half a second before the next pause. Phase is still 0, so the welcome
		// message stays drawn during it.
		Time.timeScale=savedTimeScale;
		
		waitfortap=true;
		
		yield return new WaitForSeconds(0.5f);
		
		Time.timeScale=0;
		
		phase=2;
		// Phase 2 shows message 1 and reveals both the marker and the tank.
		areaMarker.SetActive(true);
		mainTank.GetComponent<MainTankScript>().MyVisibility(true);
		
		waitfortap=true;
		
		while (waitfortap)
		{
			yield return null;
		}
		AudioManager.PlayMenuSound(MainResContainer.instance.sounds[(int)SoundsID.ShortMenu]);
		phase=3;
		
		
		
		// The marker moves to a fixed world spot. The tank must get within 5 units of its centre,
		// checked every 0.1 s of game time.
		areaMarker.transform.localScale=new Vector3(20,20,1);
		areaMarker.transform.position=new Vector3(32,1f,53);
		// Clears input for a frame, so the release that ended the pause is not also read as an
		// order once orders are enabled below.
		Input.ResetInputAxes();
		
		MainInterfaceScript.instance.canGiveOrdersToTank=true;
		MainInterfaceScript.instance.canOperateCamera=true;
		MainInterfaceScript.instance.canSelectFriendlyUnit=false;
		Time.timeScale=savedTimeScale;
		
		waitforcorrectplayeraction=true;
		while (Vector3.Distance(mainTank.transform.position,areaMarker.transform.position)>5)
		{
			
			yield return new WaitForSeconds(0.1f);
		}
		phase=4;
		
		MainInterfaceScript.instance.showLowMenuFlag=false;
		MainInterfaceScript.instance.canGiveOrdersToTank=false;
		MainInterfaceScript.instance.canOperateCamera=false;
		MainInterfaceScript.instance.canSelectFriendlyUnit=false;
		
		// Time was restored above, so this saves the normal scale again.
		savedTimeScale=Time.timeScale;
		Time.timeScale=0;
		waitfortap=true;
		
		while (waitfortap)
		{
			
			yield return null;
		}
		AudioManager.PlayMenuSound(MainResContainer.instance.sounds[(int)SoundsID.ShortMenu]);
		phase=5;
		
		MainInterfaceScript.instance.canGiveOrdersToTank=true;
		MainInterfaceScript.instance.canOperateCamera=true;
		Time.timeScale=savedTimeScale;
		
		enemyTank.SetActive(true);
		// Move orders are switched off and the current move targets cleared, so in this step the
		// tank can only be given a target. The marker then shrinks onto the enemy.
		mainTankScript.CanPointMoveTarget=false;
		mainTankScript.MoveAim=mainTankScript.mainMoveAim=null;
		
		areaMarker.transform.localScale=new Vector3(10,10,1);
		areaMarker.transform.position=enemyTank.transform.position;
		
		// Continues only once the enemy's transform is the tank's fire target. The extra second
		// delays message 3.
		while (mainTankScript.FireAim!=enemyTank.transform)
		{
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(1);
		
		phase=6;
		waitfortap=true;
		
		MainInterfaceScript.instance.showLowMenuFlag=false;
		MainInterfaceScript.instance.canGiveOrdersToTank=false;
		MainInterfaceScript.instance.canOperateCamera=false;
		MainInterfaceScript.instance.canSelectFriendlyUnit=false;
		
		savedTimeScale=Time.timeScale;
		Time.timeScale=0;
		
		while (waitfortap)
		{
			yield return null;
		}
		AudioManager.PlayMenuSound(MainResContainer.instance.sounds[(int)SoundsID.ShortMenu]);
		phase=7;
		
		MainInterfaceScript.instance.canGiveOrdersToTank=true;
		MainInterfaceScript.instance.canOperateCamera=true;
		Time.timeScale=savedTimeScale;
		
		// Move orders are allowed again so the tank can close in. Unity reports a destroyed object
		// as null, so the loop ends when the enemy is destroyed.
		mainTankScript.CanPointMoveTarget=true;
		
		while (enemyTank!=null)
		{
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(1.5f);
		
		areaMarker.SetActive(false);
		
		
		
		phase=8;
		
		waitfortap=true;
		
		MainInterfaceScript.instance.showLowMenuFlag=false;
		MainInterfaceScript.instance.canGiveOrdersToTank=false;
		MainInterfaceScript.instance.canOperateCamera=false;
		MainInterfaceScript.instance.canSelectFriendlyUnit=false;
		
		savedTimeScale=Time.timeScale;
		Time.timeScale=0;
		
		
		
		while (waitfortap)
		{
			yield return null;
		}
		
		// Time is restored before WaitForSeconds, which would otherwise stall at timeScale 0. The
		// later pauses follow the same pattern.
		Time.timeScale=savedTimeScale;
		yield return new WaitForSeconds(1f);
		
		AudioManager.PlayMenuSound(MainResContainer.instance.sounds[(int)SoundsID.ShortMenu]);
		phase=9;
		
		MainInterfaceScript.instance.canGiveOrdersToTank=true;
		MainInterfaceScript.instance.canOperateCamera=true;
		MainInterfaceScript.instance.canSelectFriendlyUnit=true;
		Time.timeScale=savedTimeScale;
		
		// Both values must rise above this snapshot. With health 60 and 3 shots, repairing to 100
		// alone leaves 3 >= 3, so the loop keeps waiting.
		float healthbefore=mainTankScript.Health;
		int ammobefore=mainTankScript.shotsLeft;
		
		// Grants two repair kits and two reloads for this step.
		StaticClassWithVariables.repairKeysCount=2;
		StaticClassWithVariables.reloadsCount=2;
		
		while (healthbefore>=mainTankScript.Health ||ammobefore>=mainTankScript.shotsLeft)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		yield return new WaitForSeconds(2.5f);
		
		phase=10;
		
		waitfortap=true;
		
		MainInterfaceScript.instance.showLowMenuFlag=false;
		MainInterfaceScript.instance.canGiveOrdersToTank=false;
		MainInterfaceScript.instance.canOperateCamera=false;
		MainInterfaceScript.instance.canSelectFriendlyUnit=false;
		
		savedTimeScale=Time.timeScale;
		Time.timeScale=0;
		
		while (waitfortap)
		{
			yield return null;
		}
		
		Time.timeScale=savedTimeScale;
		yield return new WaitForSeconds(1f);
		
		AudioManager.PlayMenuSound(MainResContainer.instance.sounds[(int)SoundsID.ShortMenu]);
		// Phase 11 is the step in which OnGUI draws the arrow.
		phase=11;
		
		MainInterfaceScript.instance.canGiveOrdersToTank=true;
		MainInterfaceScript.instance.canOperateCamera=true;
		MainInterfaceScript.instance.canSelectFriendlyUnit=true;
		Time.timeScale=savedTimeScale;
		
		MainInterfaceScript.instance.showLowMenuFlag=true;
		
		// Grants one support tank. The count reaching 0 shows that it has been called.
		StaticClassWithVariables.supportTanksCount=1;
		
		while (StaticClassWithVariables.supportTanksCount>0)
		{
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(1f);
		
		phase=12;
		
		waitfortap=true;
		
		MainInterfaceScript.instance.showLowMenuFlag=false;
		MainInterfaceScript.instance.canGiveOrdersToTank=false;
		MainInterfaceScript.instance.canOperateCamera=false;
		MainInterfaceScript.instance.canSelectFriendlyUnit=false;
		
		savedTimeScale=Time.timeScale;
		Time.timeScale=0;
		
		while (waitfortap)
		{
			yield return null;
		}
		
		Time.timeScale=savedTimeScale;
		yield return new WaitForSeconds(1f);
		
		AudioManager.PlayMenuSound(MainResContainer.instance.sounds[(int)SoundsID.ShortMenu]);
		phase=13;
		
		MainInterfaceScript.instance.canGiveOrdersToTank=true;
		MainInterfaceScript.instance.canOperateCamera=true;
		MainInterfaceScript.instance.canSelectFriendlyUnit=true;
		Time.timeScale=savedTimeScale;
		
		MainInterfaceScript.instance.showLowMenuFlag=true;
		
		// The vehicle menu is found by its clone name, so renaming that prefab would leave this
		// loop waiting.
		while (GameObject.Find("FriendlyVehicleMenu(Clone)")==null)
		{
			yield return new WaitForSeconds(0.3f);
		}
		
		phase=14;
		
		waitfortap=true;
		
		MainInterfaceScript.instance.showLowMenuFlag=false;
		MainInterfaceScript.instance.canGiveOrdersToTank=false;
		MainInterfaceScript.instance.canOperateCamera=false;
		MainInterfaceScript.instance.canSelectFriendlyUnit=false;
		
		savedTimeScale=Time.timeScale;
		Time.timeScale=0;
		
		while (waitfortap)
		{
			yield return null;
		}
		
		Time.timeScale=savedTimeScale;
		yield return new WaitForSeconds(1f);
		
		phase=15;
		
		// The support tank is found by its clone name and looked up in AllActiveObjects. The loop
		// ends when its order is assist.
		GameObject newbornedTank=GameObject.Find("TankBLUE(Clone)");

		MainInterfaceScript.instance.canGiveOrdersToTank=true;
		MainInterfaceScript.instance.canOperateCamera=true;
		MainInterfaceScript.instance.canSelectFriendlyUnit=true;
		Time.timeScale=savedTimeScale;
		
		MainInterfaceScript.instance.showLowMenuFlag=true;
		
		while (StaticClassWithVariables.AllActiveObjects[newbornedTank].MyOrder!=OrderTypes.assist)
		{
			yield return new WaitForSeconds(0.3f);
		}
		
		phase=16;
		// The factory appears and money is set to 300 for the factory step.
		factoryBlue.SetActive(true);
		StaticClassWithVariables.money=300;
		
		waitfortap=true;
		
		MainInterfaceScript.instance.showLowMenuFlag=false;
		MainInterfaceScript.instance.canGiveOrdersToTank=false;
		MainInterfaceScript.instance.canOperateCamera=false;
		MainInterfaceScript.instance.canSelectFriendlyUnit=false;
		
		savedTimeScale=Time.timeScale;
		Time.timeScale=0;
		
		while (waitfortap)
		{
			yield return null;
		}
		
		Time.timeScale=savedTimeScale;
		yield return new WaitForSeconds(1f);
		
		phase=17;
		
		MainInterfaceScript.instance.canGiveOrdersToTank=true;
		MainInterfaceScript.instance.canOperateCamera=true;
		MainInterfaceScript.instance.canSelectFriendlyUnit=true;
		Time.timeScale=savedTimeScale;
		
		MainInterfaceScript.instance.showLowMenuFlag=true;
		
		while (GameObject.Find("FactoryMenu(Clone)")==null)
		{
			yield return new WaitForSeconds(0.3f);
		}
		
		phase=18;
		factoryBlue.SetActive(true);
		
		waitfortap=true;
		
		MainInterfaceScript.instance.showLowMenuFlag=false;
		MainInterfaceScript.instance.canGiveOrdersToTank=false;
		MainInterfaceScript.instance.canOperateCamera=false;
		MainInterfaceScript.instance.canSelectFriendlyUnit=false;
		
		savedTimeScale=Time.timeScale;
		Time.timeScale=0;
		
		while (waitfortap)
		{
			yield return null;
		}
		
		Time.timeScale=savedTimeScale;
		yield return new WaitForSeconds(1f);
		
		// Phase jumps from 18 to 20, so message 10 follows message 9 directly.
		waitfortap=true;
		
		phase=20;
		// Money is raised to 2500 for the final attack.
		StaticClassWithVariables.money=2500;
		
		MainInterfaceScript.instance.showLowMenuFlag=false;
		MainInterfaceScript.instance.canGiveOrdersToTank=false;
		MainInterfaceScript.instance.canOperateCamera=false;
		MainInterfaceScript.instance.canSelectFriendlyUnit=false;
		
		
		savedTimeScale=Time.timeScale;
		Time.timeScale=0;
		
		while (waitfortap)
		{
			yield return null;
		}
		
		Time.timeScale=savedTimeScale;
		
		Time.timeScale=savedTimeScale;
		yield return new WaitForSeconds(1f);
		
		phase=21;
		
		MainInterfaceScript.instance.canGiveOrdersToTank=true;
		MainInterfaceScript.instance.canOperateCamera=true;
		MainInterfaceScript.instance.canSelectFriendlyUnit=true;
		Time.timeScale=savedTimeScale;
		
		MainInterfaceScript.instance.showLowMenuFlag=true;
		
		// The fort is looked up only once. Because Unity reports destroyed objects as null, the
		// loop ends when the fort is destroyed.
		GameObject enemyFort=GameObject.Find("FortV2Red");
		
		while (enemyFort!=null)
		{
			yield return new WaitForSeconds(0.3f);
		}
		
		yield return new WaitForSeconds(1f);
		
		phase=22;
		
		StaticClassWithVariables.money=2500;
		
		MainInterfaceScript.instance.showLowMenuFlag=false;
		MainInterfaceScript.instance.canGiveOrdersToTank=false;
		MainInterfaceScript.instance.canOperateCamera=false;
		MainInterfaceScript.instance.canSelectFriendlyUnit=false;
		
		
		savedTimeScale=Time.timeScale;
		Time.timeScale=0;
		
		// Phase 22 shows message 11 until a tap.
		waitfortap=true;

		while (waitfortap)
		{
			yield return null;
		}
		
		Time.timeScale=savedTimeScale;
		
		// Phase 23 is odd, so OnGUI draws nothing more, and the coroutine ends with time running.
		phase=23;
	}
}
