/*
 * Pop-up menu for a fort. It is placed near the touch point and shows the fort's health, a
 * repair-key button, the player's money and free space, and buttons that spend money on repair
 * keys or reloads. MainInit must run before the first frame, because it sets the target object,
 * its health script and the touch point. OnGUI draws and handles the buttons every frame.
 * LateUpdate closes the menu on a mouse release, unless a buy button took that click.
 */
using UnityEngine;

public class FortMenu : ParentPopUpMenuScript {

	AllActiveObjectsScript objScript;
	Vector2 mousetouchPosition;
	/// <summary>
	/// Set when a buy button is clicked, so the release of that same click keeps the menu open
	/// instead of closing it.
	/// </summary>
	bool lastButtonPressed;
	/// <summary>
	/// Stays false until a press happens while the menu is open, so the release of the click that
	/// opened it does not close it at once.
	/// </summary>
	bool touchflag;
	GUIStyle tmpStyle=new GUIStyle();

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Closes the menu once health drops below zero; OnDestroy still hands control back to the
		// interface.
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
		// Input counts y from the bottom of the screen, while OnGUI rectangles count y from the
		// top, so y is flipped. On a 1080-pixel screen a touch at y 200 becomes 880.
		mousetouchPosition=new Vector2(activePos.x,Screen.height-activePos.y);
	}

	void serveTouchMouse(){
		// The release is tested before the press flag is set, so a click counts only if its press
		// was seen in an earlier frame.
		if(Input.GetMouseButtonUp(0)&&touchflag){
			if(!lastButtonPressed)
				ResetAllAxisAndDestroy();
			else
				lastButtonPressed=false;
		}
		if(Input.GetMouseButtonDown(0))	
			touchflag=true;
	}

	void OnGUI () {
		float finalPosX,finalPosY;
		// On a 1920×1080 screen the group is 1152×324. A touch at x 1000 is past 40% of the width
		// (768), so the group's right edge sits at 90% and its left edge at x 576.
		float groupWidth=Screen.width*0.6f;
		// In the upper half the group hangs below the touch point. In the lower half its bottom
		// edge sits on the touch point.
		float groupHeight=Screen.height*0.3f;
		string displayString=string.Empty;
		//calculating group X position
		if(mousetouchPosition.x<Screen.width*0.4f)
			finalPosX=Screen.width*0.1f;
		else
			finalPosX=Screen.width*0.9f-groupWidth;
		//calculating group Y position
		if(mousetouchPosition.y<Screen.height/2)
			finalPosY=mousetouchPosition.y;
		else
			finalPosY=mousetouchPosition.y-groupHeight;

		DrawHealthBar(new Rect(finalPosX,finalPosY-Screen.height*0.05f,groupWidth,Screen.height*0.03f), objScript.Health/objScript.MaxHealth);

		GUI.BeginGroup(new Rect(finalPosX,finalPosY,groupWidth,groupHeight));

		GUIStyle tstyle;
		// This reduces to a quarter of the group height, or 7.5% of the screen height: 81 pixels
		// on a 1080-pixel screen.
		float step=groupHeight*0.15f*0.5f/0.3f;

		// Using a key needs at least one key, the main tank within operating distance and the fort
		// below full health. Otherwise the same button is drawn in the disabled style and its
		// click is ignored.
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
		
		GUI.BeginGroup(new Rect(finalPosX,finalPosY+step,Screen.width*0.9f,Screen.height*0.4f));
		
		//display money player got now
		MainInterfaceScript.instance.GuiSmallPanel.normal.textColor=Color.cyan;
		// These lines copy the small button font into the interface's shared small-panel style,
		// and the change stays on that style after this menu closes.
		MainInterfaceScript.instance.GuiSmallPanel.fontSize=MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize;
		MainInterfaceScript.instance.GuiSmallPanel.font=MainInterfaceScript.instance.GuiButtonSmallStyle.font;
		MainInterfaceScript.instance.GuiSmallPanel.fontStyle=MainInterfaceScript.instance.GuiButtonSmallStyle.fontStyle;
		MainInterfaceScript.instance.GuiSmallPanel.alignment=TextAnchor.MiddleCenter;

		displayString=StaticClassWithVariables.money.ToString()+" $ : free space "+StaticServiceClass.returnFreePackageSpace();
		GUI.Box(new Rect(0,0,groupWidth,step),displayString,MainInterfaceScript.instance.GuiSmallPanel);
		
		//background panel for cost and buy button
		GUI.Box(new Rect(0,step*1.1f,groupWidth,step*2.5f),string.Empty,MainInterfaceScript.instance.GuiBigPanel);
		
		//preparing the costs
		tmpStyle.fontSize=MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize;
		tmpStyle.font=MainInterfaceScript.instance.GuiButtonSmallStyle.font;
		tmpStyle.fontStyle=MainInterfaceScript.instance.GuiButtonSmallStyle.fontStyle;
		tmpStyle.alignment=TextAnchor.MiddleLeft;
		tmpStyle.normal.textColor=Color.cyan;
		
		//show costs of repair
		displayString=StaticServiceClass.GetRepairCost().ToString()+"$";
		// The label starts at 15% of the group width plus 30% of the screen width. That places it
		// right of the 30%-wide button, which starts at 5% of the group width.
		GUI.Label(new Rect(groupWidth*0.15f+Screen.width*0.3f,step*1.4f,Screen.width*0.3f,step*0.83f),displayString,tmpStyle);
		//show costs of reload
		displayString=StaticServiceClass.GetReloadCost().ToString()+"$";
		GUI.Label(new Rect(groupWidth*0.15f+Screen.width*0.3f,step*2.4f,Screen.width*0.3f,step*0.83f),displayString,tmpStyle);	
		
		//check if possible to get any item
		bool buttonAvailable=true;
		//check lack of money
		if(StaticServiceClass.returnFreePackageSpace()<=0)
			buttonAvailable=false;
		// A purchase needs free package space, enough money and the main tank within operating
		// distance. getMainTankPosition gives a far-off point when no main tank exists.
		if(StaticServiceClass.GetRepairCost()>StaticClassWithVariables.money)
			buttonAvailable=false;
		if((myGameObject.transform.position-getMainTankPosition()).magnitude>MainInterfaceScript.instance.getOperateDistance())
			buttonAvailable=false;
		
		
		if(buttonAvailable)
			tstyle=MainInterfaceScript.instance.GuiButtonSmallStyle;
		else
			tstyle=MainInterfaceScript.instance.GuiButtonSmallStyledisabled;
		
		//repair
		displayString="Repair ("+StaticClassWithVariables.repairKeysCount.ToString()+")";
		if(StaticServiceClass.ButtonWithSound(new Rect(groupWidth*0.05f,step*1.4f,Screen.width*0.3f,step*0.83f),displayString,tstyle,SoundsID.ShortMenu,true))
		{
			// A click on a disabled button buys nothing but still marks the click as used, so the
			// menu stays open.
			if(buttonAvailable)
				BuyItem(1);
			lastButtonPressed=true;
		}

		
		buttonAvailable=true;
		//check lack of money
		if(StaticServiceClass.returnFreePackageSpace()<=0)
			buttonAvailable=false;
		if(StaticServiceClass.GetReloadCost()>StaticClassWithVariables.money)
			buttonAvailable=false;
		if((myGameObject.transform.position-getMainTankPosition()).magnitude>MainInterfaceScript.instance.getOperateDistance())
			buttonAvailable=false;
		
		
		if(buttonAvailable)
			tstyle=MainInterfaceScript.instance.GuiButtonSmallStyle;
		else
			tstyle=MainInterfaceScript.instance.GuiButtonSmallStyledisabled;
		
		//reload
		displayString="Reload ("+StaticClassWithVariables.reloadsCount.ToString()+")";
		if(StaticServiceClass.ButtonWithSound(new Rect(groupWidth*0.05f,step*2.4f,Screen.width*0.3f,step*0.83f),displayString,tstyle,SoundsID.ShortMenu,true))
		{
			if(buttonAvailable)
				BuyItem(2);
			lastButtonPressed=true;
		}
		GUI.EndGroup();
	}
	
	/// <summary>
	/// OnDestroy sets the same flags again, so a menu closed by any path hands control back.
	/// </summary>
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


	//bying items for the menu
	void BuyItem(int itemIndex){
		// No money check happens here, because callers buy only after comparing the cost with the
		// money. Index 1 buys a repair key, index 2 buys a reload, and any other index changes
		// nothing.
		switch(itemIndex){
		case 1:
			StaticClassWithVariables.money-=StaticServiceClass.GetRepairCost();
			StaticClassWithVariables.repairKeysCount++;
			break;
		case 2:
			StaticClassWithVariables.money-=StaticServiceClass.GetReloadCost();
			StaticClassWithVariables.reloadsCount++;
			break;
		}
	}
}
