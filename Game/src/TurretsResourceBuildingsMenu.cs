/*
 * Pop-up menu for turrets and resource buildings. It shows the object's health and a single
 * repair-key button. MainInit must run first. Any mouse release after a press seen while the menu
 * is open closes it. The menu also closes once the object's health drops below zero.
 */
using UnityEngine;

public class TurretsResourceBuildingsMenu : ParentPopUpMenuScript {
	AllActiveObjectsScript objScript;
	Vector2 mousetouchPosition;
	bool touchflag;
	
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if(objScript.Health<0)
			Destroy(this.gameObject);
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
		if(Input.GetMouseButtonUp(0)&&touchflag){
			ResetAllAxisAndDestroy();
		}
		
		if(Input.GetMouseButtonDown(0))	
			touchflag=true;
	}
	
	void OnGUI () {
		float finalPosX,finalPosY; 
		float width=Screen.width*0.25f;
		// Placement follows the touch quadrant, but in the lower half the panel is also moved down
		// by 10% of the screen height.
		float height=Screen.height*0.25f;
		//calculating group X position
		if(mousetouchPosition.x<Screen.width/2)
			finalPosX=mousetouchPosition.x;
		else
			finalPosX=mousetouchPosition.x-width;
		//calculating group Y position
		if(mousetouchPosition.y<Screen.height/2)
			finalPosY=mousetouchPosition.y;
		else
			finalPosY=mousetouchPosition.y-height+Screen.height*0.1f;
		
		// The health bar sits 5% of the screen height above the panel, and its length is health
		// over max health.
		DrawHealthBar(new Rect(finalPosX,finalPosY-Screen.height*0.05f,width,Screen.height*0.03f),objScript.Health/objScript.MaxHealth);

		GUI.BeginGroup(new Rect(finalPosX,finalPosY,width,height));

		
		// The step is 30% of the panel height (7.5% of the screen), and the button takes 80% of
		// it.
		float step=height*0.3f;

		// Using a key needs at least one key, the main tank within operating distance and the
		// object below full health. Otherwise the button is drawn disabled and its click is
		// ignored.
		if(StaticClassWithVariables.repairKeysCount>0&&(myGameObject.transform.position-getMainTankPosition()).magnitude<MainInterfaceScript.instance.getOperateDistance()&&StaticClassWithVariables.AllActiveObjects[myGameObject].Health<StaticClassWithVariables.AllActiveObjects[myGameObject].MaxHealth)
		{
			if(StaticServiceClass.ButtonWithSound(new Rect(0,0,Screen.width*0.25f,step*0.8f),
			                                      "repair "+StaticClassWithVariables.repairKeysCount.ToString(),
			                                      MainInterfaceScript.instance.GuiButtonSmallStyle,SoundsID.ShortMenu,true))
				StaticClassWithVariables.AllActiveObjects[myGameObject].Repair();	
		}
		else 
			StaticServiceClass.ButtonWithSound(new Rect(0,0,Screen.width*0.25f,step*0.8f),
			                                      "repair "+StaticClassWithVariables.repairKeysCount.ToString(),
			                                      MainInterfaceScript.instance.GuiButtonSmallStyledisabled,SoundsID.ShortMenu,true);
		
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
