/*
 * Draws an immediate-mode popup for a selected object, showing its health bar, a repair button,
 * the player's money and free space, and buy buttons for support tanks or MRLs. MainInit must run
 * before the first Update or OnGUI, since it sets the target and the anchor point. The menu closes
 * on a mouse release that did not hit a buy button, or when its target's health falls below zero.
 * When it is destroyed, it hands camera, order and selection control back to the interface.
 */
using UnityEngine;

public class FactoryMenu:ParentPopUpMenuScript
{
	
	private AllActiveObjectsScript objScript;

	private Vector2 mousetouchPosition;
	
	/// <summary>
	/// A buy button sets this so the next release keeps the menu open, and that release clears it
	/// again.
	/// </summary>
	private bool lastButtonPressed=false;
	private bool touchflag=false;

	
	private GUIStyle tmpStyle=new GUIStyle();
	
	void Start () 
	{
	}
	
	void Update () 
	{
		// Health below zero closes the menu, while exactly zero keeps it open.
		if(objScript.Health<0)
		{
			Destroy(this.gameObject);
			return;
		}
		
	}
	
	void LateUpdate()
	{
		serveTouchMouse();
	}
	
	public override void MainInit(MainInterfaceScript iScript,GameObject gObject,Vector2 activePos)
	{
		base.MainInit(iScript,gObject,activePos);
		
		interfaceScript=iScript;
		myGameObject=gObject;
		objScript=myGameObject.GetComponent<AllActiveObjectsScript>();
		// Flips y, since OnGUI measures from the top of the screen.
		mousetouchPosition = new Vector2(activePos.x, Screen.height- activePos.y);
	}
	
	private void serveTouchMouse()
	{
		// A release closes the menu only after this menu's LateUpdate has seen a press.
		if (Input.GetMouseButtonUp(0)&&touchflag) 
		{
			if(!lastButtonPressed)
			{
				ResetAllAxisAndDestroy();
			}
			else
			{
				lastButtonPressed=false;
			}
		}
		
		if (Input.GetMouseButtonDown(0)) 
		{
			touchflag=true;
		}
	}
	
	
	void OnGUI()
	{
		float coordX_ = 0;
		float coordY_ = 0;
		
		float w_ = Screen.width*0.6f;
		// The panel is 60% of the screen width. It sits 10% from the left edge when the click is
		// on the left half, and otherwise ends at 90%; at 1000 wide with x = 700, it starts at
		// 300.
		if(mousetouchPosition.x<Screen.width*0.5f)
		{
			coordX_ = Screen.width*0.1f;
		}
		else
		{
			coordX_ = Screen.width*0.9f-w_;
		}
		
		
		
		float h_ = Screen.height*0.3f;
		// The panel opens below the click in the top half of the screen and above it in the bottom
		// half.
		if(mousetouchPosition.y<Screen.height/2)
		{
			coordY_ = mousetouchPosition.y;
		}
		else
		{
			coordY_ = mousetouchPosition.y - h_;
		}
		
		string str=string.Empty;
		

		DrawHealthBar(new Rect(coordX_,coordY_-Screen.height*0.05f, w_, Screen.height*0.03f),objScript.Health/objScript.MaxHealth);

		GUI.BeginGroup(new Rect( coordX_, coordY_, w_, h_) );
		
		// sh is a quarter of the panel height, which is 7.5% of the screen; at 800 pixels high, it
		// is 60.
		float sh = h_ * 0.15f*0.5f/0.3f;
		
		// Repair is active only with a repair key, the main tank within operate distance, and the
		// object damaged. Otherwise the same button is drawn in the disabled style and its click
		// is ignored.
		if(StaticClassWithVariables.repairKeysCount>0)
		{
			if((myGameObject.transform.position - getMainTankPosition()).magnitude < MainInterfaceScript.instance.getOperateDistance())
			{
				if(StaticClassWithVariables.AllActiveObjects[myGameObject].Health<StaticClassWithVariables.AllActiveObjects[myGameObject].MaxHealth)
				{
					if(StaticServiceClass.ButtonWithSound(new Rect( 0, 0, Screen.width*0.25f, sh*0.8f),"repair "+StaticClassWithVariables.repairKeysCount.ToString(),MainInterfaceScript.instance.GuiButtonSmallStyle,SoundsID.ShortMenu,true))
					{
						StaticClassWithVariables.AllActiveObjects[myGameObject].Repair();
					}
				}
				else
				{
					StaticServiceClass.ButtonWithSound(new Rect( 0, 0, Screen.width*0.25f, sh*0.8f),"repair "+StaticClassWithVariables.repairKeysCount.ToString(),MainInterfaceScript.instance.GuiButtonSmallStyledisabled,SoundsID.ShortMenu,true);
				}
				
			}
			else
			{
				StaticServiceClass.ButtonWithSound(new Rect( 0, 0, Screen.width*0.25f, sh*0.8f),"repair "+StaticClassWithVariables.repairKeysCount.ToString(),MainInterfaceScript.instance.GuiButtonSmallStyledisabled,SoundsID.ShortMenu,true);
			
			}
		}
		else
		{
				StaticServiceClass.ButtonWithSound(new Rect( 0, 0, Screen.width*0.25f, sh*0.8f),"repair "+StaticClassWithVariables.repairKeysCount.ToString(),MainInterfaceScript.instance.GuiButtonSmallStyledisabled,SoundsID.ShortMenu,true);
		
		}
		GUI.EndGroup();
		
		GUI.BeginGroup(new Rect( coordX_, coordY_+sh, Screen.width*0.9f, Screen.height*0.4f) );
		
		
		// Overwrites the font settings on the shared small panel style on every draw.
		MainInterfaceScript.instance.GuiSmallPanel.normal.textColor=Color.cyan;
		MainInterfaceScript.instance.GuiSmallPanel.fontSize = MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize;
		MainInterfaceScript.instance.GuiSmallPanel.font = MainInterfaceScript.instance.GuiButtonSmallStyle.font;
		MainInterfaceScript.instance.GuiSmallPanel.fontStyle = MainInterfaceScript.instance.GuiButtonSmallStyle.fontStyle;
		MainInterfaceScript.instance.GuiSmallPanel.alignment = TextAnchor.MiddleCenter;
		
		str=StaticClassWithVariables.money.ToString()+" $ : free space "+StaticServiceClass.returnFreePackageSpace();
		GUI.Box(new Rect( 0, 0, w_, sh),str,MainInterfaceScript.instance.GuiSmallPanel);
		
		
		GUI.Box(new Rect( 0, sh*1.1f, w_, sh*2.5f),string.Empty,MainInterfaceScript.instance.GuiBigPanel);
		
		
		tmpStyle.fontSize = MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize;
		tmpStyle.font = MainInterfaceScript.instance.GuiButtonSmallStyle.font;
		tmpStyle.fontStyle = MainInterfaceScript.instance.GuiButtonSmallStyle.fontStyle;
		tmpStyle.alignment=TextAnchor.MiddleLeft;
		tmpStyle.normal.textColor=Color.cyan;
		
		str=StaticServiceClass.GetObjectPrice(ActiveObjType.Tank).ToString()+"$";
		GUI.Label(new Rect(w_*0.15f+Screen.width*0.3f, sh*1.4f, Screen.width*0.3f, sh*0.83f), str,tmpStyle);
		
		str=StaticServiceClass.GetObjectPrice(ActiveObjType.MRL).ToString()+"$";
		GUI.Label(new Rect(w_*0.15f+Screen.width*0.3f, sh*2.4f, Screen.width*0.3f, sh*0.83f), str,tmpStyle);	
		
		// A purchase needs free package space above 1, enough money, and the main tank within
		// range. A disabled button can still be clicked, but the click only keeps the menu open.
		bool flg = true;
		if(StaticServiceClass.returnFreePackageSpace()<=1)
		{
			flg = false;
		}
		
		if(StaticServiceClass.GetObjectPrice(ActiveObjType.Tank)>StaticClassWithVariables.money)
		{
			flg = false;
		}
		
		
		if((myGameObject.transform.position - getMainTankPosition()).magnitude > MainInterfaceScript.instance.getOperateDistance())
		{
			flg=false;
		}
		
		GUIStyle tmpGuiBtnStyle;
		
		if(flg)
		{
			tmpGuiBtnStyle = MainInterfaceScript.instance.GuiButtonSmallStyle;
		}
		else
		{
			tmpGuiBtnStyle=MainInterfaceScript.instance.GuiButtonSmallStyledisabled;
		}
		
		str="Tank ("+StaticClassWithVariables.supportTanksCount.ToString()+")";
		
		if(StaticServiceClass.ButtonWithSound(new Rect( w_*0.05f, sh*1.4f, Screen.width*0.3f, sh*0.83f),str,tmpGuiBtnStyle,SoundsID.ShortMenu,true))
		{
			if(flg)BuyItem(1);
			lastButtonPressed=true;
		}
		
		// The same checks again, this time priced for the MRL.
		flg = true;
		if(StaticServiceClass.returnFreePackageSpace()<=1)
		{
			flg = false;
		}
		
		if(StaticServiceClass.GetObjectPrice(ActiveObjType.MRL)>StaticClassWithVariables.money)
		{
			flg = false;
		}
		
		
		if((myGameObject.transform.position - getMainTankPosition()).magnitude>MainInterfaceScript.instance.getOperateDistance())
		{
			flg=false;
		}
		
		if(flg)
		{
			tmpGuiBtnStyle = MainInterfaceScript.instance.GuiButtonSmallStyle;
		}
		else
		{
			tmpGuiBtnStyle=MainInterfaceScript.instance.GuiButtonSmallStyledisabled;
		}
		
		str="MRL ("+StaticClassWithVariables.supportMRLCount.ToString()+")";
		
		
		if(StaticServiceClass.ButtonWithSound(new Rect( w_*0.05f, sh*2.4f, Screen.width*0.3f, sh*0.83f),str,tmpGuiBtnStyle,SoundsID.ShortMenu,true))
		{
			if(flg)BuyItem(2);
			lastButtonPressed=true;
		}
		
		GUI.EndGroup();
		
	}

	
	
	private void ResetAllAxisAndDestroy()
	{
		MainInterfaceScript.instance.canGiveOrdersToTank=true;
		MainInterfaceScript.instance.canOperateCamera = true;
		MainInterfaceScript.instance.canSelectFriendlyUnit = true;
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Runs on any destruction, including the health check in Update. ResetInputAxes clears all
	/// input for a frame, so the closing click does not also reach other input code.
	/// </summary>
	void OnDestroy()
	{
		Input.ResetInputAxes();
		MainInterfaceScript.instance.canGiveOrdersToTank=true;
		MainInterfaceScript.instance.canOperateCamera = true;
		MainInterfaceScript.instance.canSelectFriendlyUnit = true;
	}
	/// <summary>
	/// Index 1 buys a tank and 2 an MRL, deducting the price and raising the matching support
	/// count. Any other index does nothing.
	/// </summary>
	private void BuyItem(int itemIndex)
	{
		switch(itemIndex)
		{
			case 1:
			{
				StaticClassWithVariables.money-=StaticServiceClass.GetObjectPrice(ActiveObjType.Tank);
				StaticClassWithVariables.supportTanksCount++;
				break;
			}
			
			case 2:
			{
				StaticClassWithVariables.money-=StaticServiceClass.GetObjectPrice(ActiveObjType.MRL);
				StaticClassWithVariables.supportMRLCount++;
				break;
			}
		}
		
	}
}
