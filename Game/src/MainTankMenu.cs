/*
 * Pop-up menu for the player's main tank, with buttons to repair, reload or hold fire. Each button
 * acts on the tank and closes the menu. The tank's script is found by object name in Start. The
 * menu closes if the selected object is gone or out of health, or on any mouse release after a
 * press seen while it is open.
 */
using UnityEngine;

public class MainTankMenu : ParentPopUpMenuScript {

	AllActiveObjectsScript objScript;
	Vector2 mousetouchPosition;
	bool touchflag;
	MainTankScript mainTankScript;

	// Use this for initialization
	void Start () {
		mainTankScript=GameObject.Find("MainBattleTank").GetComponent<MainTankScript>();
		// Every button calls this script, so the menu closes when the found object lacks it.
		if(mainTankScript==null)
			Destroy(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		//if we got info his object is destroyed, destroy us
		if(objScript==null||objScript.Health<=0)
			ResetAllAxisAndDestroy();
	}
	void LateUpdate(){
		serveTouchMouse();
	}
	
	public override void MainInit (MainInterfaceScript iScript,GameObject gObject, Vector2 activePos) {

		base.MainInit (iScript, gObject,activePos);
		interfaceScript=iScript;
		myGameObject=gObject;
		objScript=myGameObject.GetComponent<AllActiveObjectsScript>();
		// The touch point's y is flipped so it counts from the top of the screen, like OnGUI
		// rectangles.
		mousetouchPosition=new Vector2(activePos.x,Screen.height-activePos.y);
	}
	
	void serveTouchMouse(){
		if(Input.GetMouseButtonUp(0)&&touchflag)
			ResetAllAxisAndDestroy();
		
		if(Input.GetMouseButtonDown(0))	
			touchflag=true;
	}
	
	void OnGUI () {
		float finalPosX,finalPosY; 
		float width=Screen.width*0.28f;
		// The panel opens toward the screen centre: in the left half its left edge is at the
		// touch, and in the right half its right edge is. Vertical placement works the same way.
		// On a 1920-wide screen a touch at x 1500 puts the 537.6-wide panel at 962.4.
		float height=Screen.height*0.4f;
		//calculating group X position
		if(mousetouchPosition.x<Screen.width/2)
			finalPosX=mousetouchPosition.x;
		else
			finalPosX=mousetouchPosition.x-width;
		//calculating group Y position
		if(mousetouchPosition.y<Screen.height/2)
			finalPosY=mousetouchPosition.y;
		else
			finalPosY=mousetouchPosition.y-height;
		
		// The three buttons are 7% of the screen tall and are stacked 10% of the screen apart.
		GUI.BeginGroup(new Rect(finalPosX,finalPosY,width,height));
		
		//buttons below !!!
		if(StaticServiceClass.ButtonWithSound(new Rect(0,0,Screen.width*0.28f,Screen.height*0.07f),"Repair "+StaticClassWithVariables.repairKeysCount.ToString(),
		                                      MainInterfaceScript.instance.GuiButtonSmallStyle,SoundsID.ShortMenu,true))
		{
			Debug.Log("Repair");
			mainTankScript.Repair();
			ResetAllAxisAndDestroy();
		}
		
		if(StaticServiceClass.ButtonWithSound(new Rect(0,Screen.height*0.1f,Screen.width*0.28f,Screen.height*0.07f),"Reload "+StaticClassWithVariables.reloadsCount.ToString(),
		                                      MainInterfaceScript.instance.GuiButtonSmallStyle,SoundsID.ShortMenu,true)){
			Debug.Log("Reload");
			mainTankScript.Reload();
			ResetAllAxisAndDestroy();
		}
		
		if(StaticServiceClass.ButtonWithSound(new Rect(0,Screen.height*0.2f,Screen.width*0.28f,Screen.height*0.07f),"Hold fire",
		                                      MainInterfaceScript.instance.GuiButtonSmallStyle,SoundsID.ShortMenu,true)){
			// Clearing the aim is how this menu makes the tank hold fire.
			mainTankScript.FireAim=null;
			ResetAllAxisAndDestroy();
		}
		
		GUI.EndGroup();
	}
	
	void ResetAllAxisAndDestroy(){
		MainInterfaceScript.instance.canGiveOrdersToTank=true;
		MainInterfaceScript.instance.canOperateCamera=true;
		MainInterfaceScript.instance.canSelectFriendlyUnit=true;
		Destroy(this.gameObject);
	}
	
	void OnDestroy(){
		// Clears all input for one frame, so the closing click does not also reach other scripts.
		Input.ResetInputAxes();
		MainInterfaceScript.instance.canGiveOrdersToTank=true;
		MainInterfaceScript.instance.canOperateCamera=true;
		MainInterfaceScript.instance.canSelectFriendlyUnit=true;
	}	
}
