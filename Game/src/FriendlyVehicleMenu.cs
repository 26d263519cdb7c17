/*
 * Pop-up menu for a friendly vehicle. It shows the vehicle's health and current order and offers
 * buttons to give a new order, use a repair key or get out. MainInit must run first to set the
 * target and the flipped touch point. Each order button applies its order and closes the menu. Any
 * mouse release after a press seen while the menu is open also closes it. While the menu is up,
 * the G key triggers getting out.
 */
using UnityEngine;

public class FriendlyVehicleMenu : ParentPopUpMenuScript {
	AllActiveObjectsScript objScript;
	Vector2 mousetouchPosition;
	bool touchflag;
	GUIStyle signStyle;
	
	
	// Use this for initialization
	void Start () {
		signStyle=new GUIStyle();
		// The label colour is cyan lightened by 0.1 on each channel.
		signStyle.normal.textColor=Color.cyan+new Color(0.1f,0.1f,0.1f,1);
		// The label uses 85% of the message font size, truncated, so a size of 20 gives 17.
		signStyle.fontSize=(int)(MainInterfaceScript.instance.MessageGstyleLeft.fontSize*0.85f);
		signStyle.font=MainInterfaceScript.instance.MessageGstyleLeft.font;
		signStyle.fontStyle=FontStyle.Italic;
	}
	
	// Update is called once per frame
	void Update () {
		if(objScript.Health<0)
			Destroy(this.gameObject);
		// G acts like the get-out button and works only when the vehicle allows getting out.
		if(Input.GetKeyDown(KeyCode.G)&&objScript.CanGetOut())
			objScript.GetOut();
	}
	void LateUpdate(){
		serveTouchMouse();
	}
	
	public override void MainInit (MainInterfaceScript iScript,GameObject gObject, Vector2 activePos) {
		base.MainInit (iScript, gObject,activePos);
		interfaceScript=iScript;
		myGameObject=gObject;
		objScript=myGameObject.GetComponent<AllActiveObjectsScript>();
		mousetouchPosition=new Vector2(activePos.x,Screen.height-activePos.y);
	}
	
	void serveTouchMouse(){
		// Any release after a seen press closes this menu, including a release over a button.
		if(Input.GetMouseButtonUp(0)&&touchflag){
			ResetAllAxisAndDestroy();
		}
		if(Input.GetMouseButtonDown(0))	
			touchflag=true;
	}
	
	void OnGUI () {
		float finalPosX,finalPosY;
		// The panel starts at the touch x when it fits to the right. Otherwise it is pulled in so
		// its right edge lies 5% of its width inside the screen.
		float width=Screen.width*0.55f;
		// The panel top stays at 20% of the screen height unless the touch is below 80% (20% plus
		// the 60% panel height). On a 1000-pixel screen a touch at y 900 gives a top of 400.
		float height=Screen.height*0.6f;
		
		//calculating group X position
		if(mousetouchPosition.x<Screen.width-width)
			finalPosX=mousetouchPosition.x;
		else
			finalPosX=Screen.width-width*1.05f;
		//calculating group Y position
		if(mousetouchPosition.y<Screen.height*0.2f+height)
			finalPosY=Screen.height*0.2f;
		else
			finalPosY=mousetouchPosition.y-height+Screen.height*0.1f;
		
		// The health bar and the order text are stacked above the panel, at 6.5% and 3% of the
		// screen height.
		DrawHealthBar(new Rect(finalPosX,finalPosY-Screen.height*0.065f,width,Screen.height*0.03f),objScript.Health/objScript.MaxHealth);
		DrawOrderBar(new Rect(finalPosX,finalPosY-Screen.height*0.03f,width,Screen.height*0.03f));
		
		GUI.BeginGroup(new Rect(finalPosX,finalPosY+height*0.04f,width,height));
		
		//buttons below !!!
		float step=height/6;
		
		// Each row is a sixth of the panel height, which is 10% of the screen. Row 0 holds the
		// repair key, rows 1 and 2 hold the four orders in two columns, and row 3 holds get out.
		if(StaticServiceClass.ButtonWithSound(new Rect(0,step,Screen.width*0.2f,step*0.8f),"assist",
		                                      MainInterfaceScript.instance.GuiButtonSmallStyle,SoundsID.ShortMenu,true))
		{
			objScript.SetOrder(OrderTypes.assist);
			ResetAllAxisAndDestroy();
		}
		
		if(StaticServiceClass.ButtonWithSound(new Rect(width*0.5f,step,Screen.width*0.2f,step*0.8f),"follow",
		                                      MainInterfaceScript.instance.GuiButtonSmallStyle,SoundsID.ShortMenu,true))
		{
			objScript.SetOrder(OrderTypes.follow);
			ResetAllAxisAndDestroy();
		}

		if(StaticServiceClass.ButtonWithSound(new Rect(0,step*2,Screen.width*0.2f,step*0.8f),"defend",
		                                      MainInterfaceScript.instance.GuiButtonSmallStyle,SoundsID.ShortMenu,true))
		{
			objScript.SetOrder(OrderTypes.defend);
			ResetAllAxisAndDestroy();
		}
		
		if(StaticServiceClass.ButtonWithSound(new Rect(width*0.5f,step*2,Screen.width*0.2f,step*0.8f),"hold",
		                                      MainInterfaceScript.instance.GuiButtonSmallStyle,SoundsID.ShortMenu,true))
		{
			objScript.SetOrder(OrderTypes.hold);
			ResetAllAxisAndDestroy();
		}

		//repair swhow only if we have repair keys!
		if(StaticClassWithVariables.repairKeysCount>0&&(myGameObject.transform.position-getMainTankPosition()).magnitude<MainInterfaceScript.instance.getOperateDistance()&&StaticClassWithVariables.AllActiveObjects[myGameObject].Health<StaticClassWithVariables.AllActiveObjects[myGameObject].MaxHealth)
		{
			// This branch is reached only with a key, the main tank in range and the vehicle
			// damaged.
			if(StaticServiceClass.ButtonWithSound(new Rect(0,0,Screen.width*0.25f,step*0.8f),
			                                      "repair "+StaticClassWithVariables.repairKeysCount.ToString(),
			                                      MainInterfaceScript.instance.GuiButtonSmallStyle,SoundsID.ShortMenu,true))
				StaticClassWithVariables.AllActiveObjects[myGameObject].Repair();	
		}
		else 
			StaticServiceClass.ButtonWithSound(new Rect(0,0,Screen.width*0.25f,step*0.8f),
			                                      "repair "+StaticClassWithVariables.repairKeysCount.ToString(),
			                                      MainInterfaceScript.instance.GuiButtonSmallStyledisabled,SoundsID.ShortMenu,true);
		
		// The get-out button is drawn only when the vehicle allows it; otherwise row 3 stays
		// empty.
		if(objScript.CanGetOut())
		{
			if(StaticServiceClass.ButtonWithSound(new Rect(0,step*3,Screen.width*0.25f,step*0.8f),"getOUT!",
			                                      MainInterfaceScript.instance.GuiButtonSmallStyle,SoundsID.ShortMenu,true))
				objScript.GetOut();
		}
		GUI.EndGroup();
	}

	//status of the robot below health bar
	void DrawOrderBar(Rect _rect){
		string toOut=string.Empty;
		
		// An order with no case here leaves the label empty.
		switch(objScript.MyOrder){
		case OrderTypes.move:
			toOut="moving";
			break;
		case OrderTypes.defend:
			toOut="defending";
			break;
		case OrderTypes.follow:
			toOut="following";
			break;
		case OrderTypes.hold:
			toOut="hold position";
			break;
		case OrderTypes.assist:
			toOut="assisting";
			break;
		}
		GUI.Label(_rect,toOut,signStyle);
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
