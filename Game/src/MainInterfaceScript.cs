/*
 * Runs the battle scene's screen-space interface and routes player input. Each frame Update
 * decides, from the gameState and three shared permission flags, whether taps open unit menus,
 * whether drags and pinches move or zoom the camera, and whether the main tank gets mouse orders;
 * OnGUI draws whichever panel matches that state. Code that opens a menu or starts a support-build
 * drag clears the flags, and the build drag sets them back when the button is released. Pausing
 * saves Time.timeScale before setting it to zero so resume can restore it, and the ad panel
 * freezes time the same way.
 */
using System;
using System.Linq;
using UnityEngine; 

public class MainInterfaceScript : MonoBehaviour
{	
	
	public GUIStyle MessageGstyleLeft;	
	
	public GUIStyle GuiButtonSmallStyle;
	public GUIStyle GuiButtonSmallStyle2;
	public GUIStyle GuiButtonSmallStyledisabled;
	public GUIStyle GuiBigPanel;
	public GUIStyle GuiSmallPanel;
	/// <summary>
	/// Passed to the main menu object when the scene starts in the menu state, and given the
	/// small-button font size in InitializeGUI.
	/// </summary>
	public GUIStyle emptyButtonGUIStyle;	//for main menu
								
	/// <summary>
	/// Smoothed frame-rate estimate shown only in the debug box.
	/// </summary>
	private float UpdFps;
	
	/// <summary>
	/// Press state for the left mouse button, advanced once per frame in MouseCameraServe.
	/// </summary>
	private TouchPhases MouseButtonPhase;	
	/// <summary>
	/// Screen position of the previous drag sample; CameraMoving returns the new sample, which is
	/// stored here so each frame only pushes the camera by that frame's movement.
	/// </summary>
	private Vector3 InitialMouseTouchPosition=Vector3.zero;
	
	
	
	public bool TouchPresent;
	/// <summary>
	/// Input permission flags read by Update and RepeatButton; menu and build-drag code clear them
	/// while a pop-up or drag is active.
	/// </summary>
	public bool canOperateCamera=true;
	//Camera
	public Camera MainCam;
	public Camera interface1Camera;
	
	
	public bool canGiveOrdersToTank=true;
	public bool canSelectFriendlyUnit=true;
	private GameObject MainBattletankEx;
	
	private MainTankScript mainTankScriptComponent;
	
	public bool showLowMenuFlag=true;	
	public bool ShowToMenuButton=true;
	
	
	
	
	
	
	public GameObject Prefab3dText;
		
	
	public Texture2D statusTexture;
	public GameObject ring;
	public GameObject waterMark;
	public RingScript ringScript;
	/// <summary>
	/// Screen position where the last left press began, used to tell a tap from a drag.
	/// </summary>
	private Vector3 mouse_touch_saved_pos=Vector3.zero;
	
	public bool pressedSupBut=false;
	/// <summary>
	/// Time scale in force before pausing, restored by the pause panel buttons.
	/// </summary>
	private float savedTimeScale;
	
	public bool showAdMessage=false;
	/// <summary>
	/// Seconds left before the ad panel's close button works; it counts down with unscaled time
	/// because the panel sets Time.timeScale to zero.
	/// </summary>
	private float showAdTimer=4.0f;
	/// <summary>
	/// Makes the campaign menu lookup and destroy in the ad panel happen only once.
	/// </summary>
	private bool campaignMenuClosed;
	/// <summary>
	/// Scratch style shared by the ad, pause and end-game panels; properties set by one panel stay
	/// set when the next one draws.
	/// </summary>
	private GUIStyle tmpStyle=new GUIStyle();
	
	
	/// <summary>
	/// Screen size cached at the start of each OnGUI call for the ad and pause panel layouts.
	/// </summary>
	int W;
	int H;
	
	
	/// <summary>
	/// Set in Awake, so Start and other scripts' Start methods can reach this object through it.
	/// </summary>
	public static MainInterfaceScript instance;
	
	/// <summary>
	/// Farthest a support unit may be placed from the main tank when the build drag is released.
	/// </summary>
	private float maxsupportBuildDistance=15.0f;
	/// <summary>
	/// Only read through getOperateDistance.
	/// </summary>
	private float maxsupportBuySupportDistance=40.0f;
	
	public void Awake(){
		instance=this;	
	}
	
	
	/// <summary>
	/// GUI.skin can only be touched inside OnGUI, so the style setup waits for the first OnGUI
	/// call.
	/// </summary>
	private bool IsGUIInitialized=false;	//will check in OnGUI and initialize if false
	
	private void Start(){
		
		
		
		waterMark=GameObject.Find("watermark");
		waterMark.GetComponent<TextMesh>().text="Promo version \nnot for commerical use";
		
		
		ring=GameObject.Find("buildPointer");
		if(ring!=null)ring.SetActive(false);
		
		// The watermark stays visible only in promo builds.
		if(!StaticClassWithVariables.isPromoVersion)
			Destroy(waterMark);
		else
			waterMark.renderer.enabled=true;
		
		// Font scales with screen height, so a 760-pixel screen gets size 25.
		MessageGstyleLeft.fontSize=(int)(Screen.height*0.032894737f);
		
		//Camera
		MainCam=GameObject.Find("MainCamera").camera;
		interface1Camera=GameObject.Find("Interface1Camera").camera;
		
		
		
		// Desktop devices use mouse input only; other devices also get two-finger pinch zoom.
		if(SystemInfo.deviceType == DeviceType.Desktop){
			TouchPresent=false; 
			// Shows a text marker at a fixed world position for 40 seconds, with white text
			// because the time is positive.
			instance.PrintMessage("Touch Disabled",new Vector3(139.0f,0.0f,72.0f),40.0f);
			
		}else{
			TouchPresent=true; 
			instance.PrintMessage("Touch enabled",new Vector3(139.0f,0.0f,72.0f),40.0f);
		}
		
		mainTankScriptComponent =	GameObject.Find("MainBattleTank").GetComponent<MainTankScript>();
		
		// Keeps the interface camera's zoom the same as the main camera's from the first frame.
		if(interface1Camera.camera!=null)				
			interface1Camera.orthographicSize=MainCam.orthographicSize;
		
		
		if(StaticClassWithVariables.gameState==GameState.menu){
			MainMenu();
		}
		
		if(ring!=null)
			ringScript=ring.GetComponent<RingScript>();
	}	
	private GameObject mainMenuObject;
	
	private void Update(){	
		// Counts down before the gameState check so the countdown continues whatever state the
		// game is in.
		if(showAdTimer>0.0f && showAdMessage)
			showAdTimer-=Time.unscaledDeltaTime;
		
		
		// All gameplay input below is ignored while in the menu, paused or ended.
		if(StaticClassWithVariables.gameState!=GameState.going)
			return;
		
		if(canSelectFriendlyUnit)
			MouseTouchFIOServe();
		if(canOperateCamera){
			if(TouchPresent)TouchCameraServe();
			MouseCameraServe();	
			DebugOperate();
		}
		
		if(canGiveOrdersToTank)
			mainTankScriptComponent.MouseServe();
		
		// Runs only while a support-build drag started by RepeatButton is in progress.
		if(lowerButtonStat!=LowerButtonStat.none)
			ManagingLowerButtons();
		
	}	 
	
	private void MouseCameraServe(){
		
		// Skipped while two touches are down, so a pinch does not also drag the camera.
		if(Input.touchCount>=2) //if zooming with second touch
			return;
		
		if(Input.GetMouseButton(0)){
			// Presses over the bottom button strip or the top status bar do not start or continue
			// a drag.
			if(!isMouseWhithinArea())
				return;
			// Checked before the next line, so a new press stays in the down phase for exactly one
			// frame before it becomes hold.
			if(MouseButtonPhase==TouchPhases.down)MouseButtonPhase=TouchPhases.hold;
			if(MouseButtonPhase==TouchPhases.none || MouseButtonPhase==TouchPhases.up )MouseButtonPhase=TouchPhases.down;
		}else{
			// Release goes through the up phase for one frame, then back to none.
			if(MouseButtonPhase==TouchPhases.down || MouseButtonPhase==TouchPhases.hold){
				MouseButtonPhase=TouchPhases.up;	
			}else  MouseButtonPhase=TouchPhases.none;
		}
		
		
		
		
		// The first frame of a press only records the start point; movement begins on the next
		// frame.
		if(MouseButtonPhase==TouchPhases.down ){
			InitialMouseTouchPosition=Input.mousePosition;
		}
		
		if(MouseButtonPhase==TouchPhases.hold || MouseButtonPhase==TouchPhases.moving){
			InitialMouseTouchPosition=CameraMoving(InitialMouseTouchPosition, Input.mousePosition);
		}
		
		
		
		// Each wheel notch zooms by one unit of orthographic size: wheel up zooms in, wheel down
		// zooms out.
		if(Input.GetAxis ("Mouse ScrollWheel")>0)				CameraZooming(-1.0f);
		if(Input.GetAxis ("Mouse ScrollWheel")<0)				CameraZooming(1.0f);   
		
		
	}	
	
	private void TouchCameraServe(){
		if (Input.touchCount == 2) {
			//2 fingers scale
			// Store both touches.
			float DeltaZoom;
			Touch touchZero = Input.GetTouch(0);
			Touch touchOne = Input.GetTouch(1);
			// Find the position in the previous frame of each touch.
			Vector2 PrevTouchPos = touchZero.position - touchOne.position;
			// The previous finger distance minus the current one, so fingers moving apart give a
			// negative value and zoom in, and pinching together zooms out.
			DeltaZoom = ((touchZero.position - touchZero.deltaPosition) -
			             (touchOne.position - touchOne.deltaPosition)).magnitude -
				PrevTouchPos.magnitude;
			// Scales pixels to orthographic size units: fingers spreading by 40 pixels zoom in by
			// one unit.
			DeltaZoom/=40.0f;            
			
			CameraZooming(DeltaZoom);
		}
		
		
		
	}
	
	
	
	
	private void MouseTouchFIOServe(){
		
		// A tap is a press and a release; the press only records its position.
		if(Input.GetMouseButtonDown(0)){
			mouse_touch_saved_pos=Input.mousePosition;
			return;
		}else if(!Input.GetMouseButtonUp(0))
			return;
		
		// A release more than one fiftieth of the screen width from the press point counts as a
		// drag, not a tap (20 pixels on a 1000-pixel-wide screen).
		if((Input.mousePosition-mouse_touch_saved_pos).magnitude>(Screen.width/50.0f)) return;
		
		//Select Friendly Vehicle menu
		
		Ray theRay=instance.MainCam.ScreenPointToRay(Input.mousePosition);
		
		
		// RaycastAll does not sort hits by distance; the first registered object on the main
		// tank's side, in the returned order, gets the menu.
		RaycastHit[] hits=Physics.RaycastAll(theRay,100);
		if(hits.Length>0){
			foreach (RaycastHit hit in hits){
				// Colliders not registered as active objects, such as terrain, are skipped.
				if(StaticClassWithVariables.AllActiveObjects.ContainsKey(hit.collider.gameObject)==false) 	continue;
				if(mainTankScriptComponent.MySide==StaticClassWithVariables.AllActiveObjects[hit.collider.gameObject].MySide){
					ServeFriendlyObjectHit(hit.collider.gameObject);
					break;
				}
			}
		}
		
	}
	
	
	private void LateUpdate(){

	}
	
	// Zoom camera in-out on metric plane.
	public void CameraZooming(float _DeltaZoom){
		
		// Changes Camera.main and then copies the result to the interface camera so both stay at
		// the same zoom.
		Camera.main.orthographicSize+=_DeltaZoom;
		
		// Zoom is always kept between orthographic sizes 10 and 14.
		Camera.main.orthographicSize=Mathf.Clamp(Camera.main.orthographicSize, 10, 14);
		
		interface1Camera.orthographicSize=Camera.main.orthographicSize;
	}
	
	public Vector3 CameraMoving(Vector3 _fromPosition, Vector3 _toPosition){
		// Screen movement becomes a force on the camera's rigidbody: horizontal motion maps to
		// world X and vertical to world Z, and is reversed so the view follows the finger. On an
		// 800-pixel-wide screen at size 14, each pixel gives 400/800*365 = 182.5 force units; at
		// size 10 it gives about 130, so zooming in slows panning.
		Vector3 delta=new Vector3(_fromPosition.x-_toPosition.x,0,_fromPosition.y-_toPosition.y)*400/(float)Screen.width*365*MainCam.orthographicSize/14f;
			
		MainCam.rigidbody.AddForce(delta);
		
		// Returning the new point makes it the start of the next frame's delta.
		return _toPosition;
	}	
	
	
	public Vector3 CameraMoving_old(Vector3 _fromPosition, Vector3 _toPosition){
		// Movements under 0.02 pixels are ignored.
		if((_fromPosition-_toPosition).magnitude<0.02f)
			return _toPosition;
		
		
		Ray theRay1,theRay2;
		
		theRay1=MainCam.ScreenPointToRay(_fromPosition);
		theRay2=MainCam.ScreenPointToRay(_toPosition);	
		
		RaycastHit[] hits;
		
		Vector3 positionOnGround1=Vector3.zero;		
		Vector3 positionOnGround2=Vector3.zero;
		
		
		hits=Physics.RaycastAll(theRay1,100);
		if(hits.Length>0){
			foreach (RaycastHit hit in hits){
				// Only hits on the object named MetricPlane count; if a ray misses it, that ground
				// point stays at the origin.
				if(hit.collider.gameObject.name=="MetricPlane"){
					positionOnGround1=hit.point;
					break;
				};				
			}					
		}
		
		hits=Physics.RaycastAll(theRay2,100);
		if(hits.Length>0){
			foreach (RaycastHit hit in hits){
				if(hit.collider.gameObject.name=="MetricPlane"){
					positionOnGround2=hit.point;break;
				}
			}					
		}	
		
		
		Vector3 delta=(positionOnGround1-positionOnGround2);
			// Pushes the camera by the ground-plane distance between the two screen points, scaled
			// by 200.
			MainCam.rigidbody.AddForce(delta*200);
		return _toPosition;
		
	}
	
	private void OnGUI(){
		
		
		if(!IsGUIInitialized)InitializeGUI();
		W=Screen.width;
		H=Screen.height;
		
		
		
		
		
		
		if(StaticClassWithVariables.debugflag){			
			// Moving average that keeps 95% of the old value; multiplying by timeScale reports
			// game-time frames rather than real ones.
			if(Time.deltaTime>0)UpdFps=UpdFps*0.95f+1.0f/Time.deltaTime*Time.timeScale*0.05f;
			GUI.Box(new Rect(0,0.07f*Screen.height,Screen.width*0.4f,Screen.height*0.12f),"Enemy money"+StaticClassWithVariables.enemyMoney+"\nFPS: "+Mathf.RoundToInt(UpdFps)+"\nfriendly Objs "+StaticClassWithVariables.friendlyObjects+"\n enemy units "+StaticClassWithVariables.enemyObjects);
		}
		
		
		if(showAdMessage){
			// The campaign menu is looked up by its clone name and removed once, before the ad
			// panel takes over.
			if(!campaignMenuClosed){
				campaignMenuClosed=true;
				GameObject go=GameObject.Find("CampaignMenu(Clone)");
				if(go!=null)Destroy(go);
			}
		
			canOperateCamera=false;
			canGiveOrdersToTank=false;
			canSelectFriendlyUnit=false;
			showLowMenuFlag=false;
			ShowToMenuButton=false;
			// Every gameplay input and the lower and menu buttons are turned off and time is
			// frozen, so only this panel responds until a level loads.
			Time.timeScale=0.0f;
			
			
			string mText="Our indie team is very grateful to you for choosing our new game.\nTo explore the full gaming potential, please buy the full version, which has no ads and unlocks all maps\nThis will help us to create better games for you to enjoy.";
			
			
			
			
			GUI.Box(new Rect(W*0.1f,H*0.3f,W*0.8f,H*0.51f),string.Empty,GuiSmallPanel);
			
			tmpStyle.font=instance.GuiButtonSmallStyle.font;
			tmpStyle.alignment=TextAnchor.UpperLeft;
			tmpStyle.normal.textColor=Color.white;
			tmpStyle.fontSize=(int)(Screen.height*0.024671054f);
			tmpStyle.fontStyle=FontStyle.Normal;
			tmpStyle.wordWrap=true;
			
			GUI.Label(new Rect(W*0.15f,H*0.32f,W*0.7f,H*0.4f),mText,tmpStyle);
			
			tmpStyle.alignment=TextAnchor.MiddleLeft;
			tmpStyle.normal.textColor=Color.cyan;
			tmpStyle.fontStyle=FontStyle.Italic;
			tmpStyle.active.textColor=Color.magenta;
			if(GUI.Button(new Rect(W*0.15f,H*0.61f,W*0.5f,H*0.1f),"Tap here for more...",tmpStyle)){
				AudioManager.PlayMenuSound(MainResContainer.instance.sounds[(int)SoundsID.Menu]);	
				Application.OpenURL(StaticClassWithVariables.MyUrl);
				
			}
			
			
			
			// Truncates the timer to one decimal place, so 2.37 shows 2.3. A value such as 2.05
			// becomes 2.0, which ToString prints as 2, so the check below adds the missing ".0".
			float tmpF=(int)(showAdTimer*10.0f)/10.0f;
			string Text=showAdTimer>0.0f?tmpF.ToString():"close";
			if(tmpF-(int)(tmpF)==0.0f && showAdTimer>0.0f){
				Text+=".0";
			}
			
			if(GUI.Button(new Rect(W*0.3f,H*0.73f,W*0.4f,H*0.07f),Text,GuiButtonSmallStyle)){				
				// The close button does nothing until the countdown has reached zero; after that
				// it loads the level stored in levelNumToGo.
				if(showAdTimer<=0.0f)
					RunTimeService.instance.ManualLoadLevel(LANNORIO_Helper.instance.levelNumToGo);
			}
			
			
			
			// The ad panel replaces all other GUI for this frame.
			return;
		}
		
		
		
		if(StaticClassWithVariables.gameState==GameState.paused){
			GUI.Box(new Rect(W*0.2f,H*0.3f,W*0.6f,H*0.4f),string.Empty,GuiSmallPanel);
			
			tmpStyle.alignment=TextAnchor.MiddleCenter;
			tmpStyle.font=instance.GuiButtonSmallStyle.font;
			
			tmpStyle.fontStyle=instance.GuiButtonSmallStyle.fontStyle;
			
			tmpStyle.normal.textColor=Color.cyan;
			tmpStyle.fontSize=(int)(instance.GuiButtonSmallStyle.fontSize*1.2f);
			
			GUI.Label(new Rect(W*0.2f,H*0.3f,W*0.6f,H*0.07f),"paused..",tmpStyle);
			
			string st="Tanks Killed "+StaticClassWithVariables.statistic.tanksKilled.ToString();
			st+="\nTanks Lost "+StaticClassWithVariables.statistic.tanksLost.ToString();
			st+="\nBuildings Destroyed "+StaticClassWithVariables.statistic.buildingsDestroyed.ToString();
			st+="\nBuildings Lost "+StaticClassWithVariables.statistic.buildingsLost.ToString();
			st+="\nPersonal Kills "+StaticClassWithVariables.statistic.personalKills.ToString();
			st+="\nMoney Earned "+StaticClassWithVariables.statistic.moneyGot.ToString();
			st+="\nCP received "+StaticClassWithVariables.CPFromScene.ToString();
			st+="\nEnemy resources: ";
			string resourcesstring="low";
			// Enemy money of 2500 or less reads as low, above 2500 as average and above 3000 as
			// high, so 2800 reads as average.
			if(StaticClassWithVariables.enemyMoney>2500)
				resourcesstring="average";
			if(StaticClassWithVariables.enemyMoney>3000)
				resourcesstring="high";
			st+=resourcesstring;
			
			tmpStyle.alignment=TextAnchor.UpperLeft;
			tmpStyle.normal.textColor=Color.white;
			tmpStyle.fontSize=(int)(instance.GuiButtonSmallStyle.fontSize*0.9f);
			
			GUI.Label(new Rect(W*0.23f,H*0.37f,W*0.6f,H*0.6f),st,tmpStyle);
			
		
			
			if(StaticServiceClass.ButtonWithSound(new Rect(W*0.1f,H*0.73f,W*0.3f,H*0.06f),"resume",GuiButtonSmallStyle,SoundsID.ShortMenu,true)){
				// Restores the scale saved when the pause button was pressed.
				Time.timeScale=savedTimeScale;
				StaticClassWithVariables.gameState=GameState.going;
			}
			if(StaticServiceClass.ButtonWithSound(new Rect(W*0.6f,H*0.73f,W*0.3f,H*0.06f),"to menu",GuiButtonSmallStyle,SoundsID.ShortMenu,true)){
				Time.timeScale=savedTimeScale;
				// Set before loading the menu scene (level 0); the end-game buttons do the same
				// before their loads.
				StaticClassWithVariables.onLevelQuitFlag=true;
				RunTimeService.instance.LoadLevel(0);
			}
			
		}
		
		if(StaticClassWithVariables.gameState==GameState.going){
			if(ShowToMenuButton && StaticServiceClass.ButtonWithSound(new Rect(Screen.width*0.75f,Screen.height*0.92f,Screen.width*0.25f,Screen.height*0.08f),string.Empty,MainResContainer.instance.gUIResources.MenuButton,SoundsID.ShortMenu,true)){
				
				// Saved so the pause panel's buttons can restore the speed that was in effect.
				savedTimeScale=Time.timeScale;
				Time.timeScale=0.0f;
				StaticClassWithVariables.gameState=GameState.paused;
			}
			
			
			
			if(showLowMenuFlag){
				
				// A count of zero or less shows a dash instead of a number, for example "Tank -".
				string st=StaticClassWithVariables.supportTanksCount>0? "Tank "+StaticClassWithVariables.supportTanksCount.ToString():"Tank -";
				if(RepeatButton(new Rect(0, Screen.height*0.92f, Screen.width*0.25f, Screen.height*0.08f), st, LowerButtonStat.Tank)){
					// RepeatButton returns true only on the press that starts a build drag; from
					// then on Update calls ManagingLowerButtons each frame until release.
					lowerButtonStat=LowerButtonStat.Tank;
				}
				
				st=StaticClassWithVariables.supportMRLCount>0? "MRL "+StaticClassWithVariables.supportMRLCount.ToString():"MRL -";		
				
				if(RepeatButton(new Rect(Screen.width*0.375f, Screen.height*0.92f, Screen.width*0.25f, Screen.height*0.08f), st, LowerButtonStat.MRL)){
					lowerButtonStat=LowerButtonStat.MRL;
				}
				
			}
			
			
		}
		
		
		switch(StaticClassWithVariables.gameState){
			// The status bar is drawn over both gameplay and the pause panel.
			case GameState.going:case GameState.paused:
				DrawPlayerStatistic();
				break;
			case GameState.ended:
				DrawEndGameStatistic();
				break;
		}
		
	}
	
	void DrawEndGameStatistic(){
		int W=Screen.width;
		int H=Screen.height;
		
		
		Color tmpColor=Color.cyan;
		string tmpString="";
		tmpStyle.alignment=TextAnchor.MiddleCenter;
		tmpStyle.font=instance.GuiButtonSmallStyle.font;
		
		tmpStyle.fontStyle=instance.GuiButtonSmallStyle.fontStyle;
		
		GUI.Box(new Rect(W*0.05f,H*0.05f,W*0.9f,H*0.35f),string.Empty,GuiBigPanel);
		
		// Winner.blue is treated as the player's victory throughout this method.
		switch(MainDoScript.instance.GetWinner()){
			case Winner.blue:
				tmpString="Victory!";
				tmpColor=Color.blue;
				break;
			case Winner.red:
				tmpString="Defeated..";
				tmpColor=Color.red;
				break;
			case Winner.noone:
				tmpString="NoOne Wins..";
				tmpColor=Color.white;
				break;
		}
		tmpStyle.normal.textColor=tmpColor;
		tmpStyle.fontSize=(int)(H*0.024671054f*1.1f);
		GUI.Label(new Rect(W*0.05f,H*0.05f,W*0.9f,H*0.1f),tmpString,tmpStyle);
		
		
		// Reads savedStatistic rather than the live statistic shown on the pause panel.
		tmpString="Tanks Killed "+StaticClassWithVariables.savedStatistic.tanksKilled;
		tmpString+="\nTanks Lost "+StaticClassWithVariables.savedStatistic.tanksLost;
		tmpString+="\nBuildings Destroyed "+StaticClassWithVariables.savedStatistic.buildingsDestroyed;
		tmpString+="\nBuildings Lost "+StaticClassWithVariables.savedStatistic.buildingsLost;
		tmpString+="\nPersonal Kills "+StaticClassWithVariables.savedStatistic.personalKills;
		tmpString+="\nMoney Earned "+StaticClassWithVariables.savedStatistic.moneyGot;
		tmpString+="\nCommand Poins(CP) received ";
		
		string tmpString2;
		// A loss or draw keeps only a quarter of the scene's CP, using integer division: 10 CP
		// becomes 2 and shows "2" plus the penalty line, while 3 CP becomes 0 and shows "none".
		int Cp=MainDoScript.instance.GetWinner()==Winner.blue?StaticClassWithVariables.CPFromScene:StaticClassWithVariables.CPFromScene/4;
		tmpString2=Cp>0?Cp.ToString():"none";
		if(Cp>0 && MainDoScript.instance.GetWinner()!=Winner.blue)
					tmpString2+="\n75% penalty";
		tmpString+=tmpString2;
		
		tmpStyle.fontSize=(int)(H*0.024671054f);
		tmpStyle.alignment=TextAnchor.MiddleLeft;
		tmpStyle.normal.textColor=Color.cyan;
		GUI.Label(new Rect(W*0.07f,H*0.09f,W*0.9f,H*0.3f),tmpString,tmpStyle);
		
		// Retry is offered only when the player did not win; it reloads the current scene.
		if(MainDoScript.instance.GetWinner()!=Winner.blue)
			if(StaticServiceClass.ButtonWithSound(new Rect(Screen.width*0.00f,Screen.height*0.93f,Screen.width*0.25f,Screen.height*0.07f),"again?",GuiButtonSmallStyle,SoundsID.ShortMenu,true)){ 
			
				int levelNum=Application.loadedLevel;
				StaticClassWithVariables.onLevelQuitFlag=true;
				RunTimeService.instance.LoadLevel(levelNum);
		}
		
		if(StaticServiceClass.ButtonWithSound(new Rect(Screen.width*0.75f,Screen.height*0.93f,Screen.width*0.25f,Screen.height*0.07f),"to menu",GuiButtonSmallStyle,SoundsID.ShortMenu,true)){
			//if win
				if(MainDoScript.instance.GetWinner()==Winner.blue)
					StaticClassWithVariables.TotalCP+=StaticClassWithVariables.CPFromScene;
				else StaticClassWithVariables.TotalCP+=StaticClassWithVariables.CPFromScene/4;
			
			StaticServiceClass.SaveGamePrefs();
			
			StaticClassWithVariables.onLevelQuitFlag=true;
			if(MainDoScript.instance.GetWinner()==Winner.blue){
				
				//scene passed
				int sceneNum=Application.loadedLevel-1;
				StaticClassWithVariables.sceneInfo[sceneNum].passed=true;
				StaticClassWithVariables.sceneInfo[sceneNum].CPGained+=StaticClassWithVariables.CPFromScene;
				StaticClassWithVariables.sceneInfo[sceneNum].personalKills+=StaticClassWithVariables.savedStatistic.personalKills;
				StaticClassWithVariables.sceneInfo[sceneNum].PlayedTimes++;
				
				
				// Campaign progress is saved only after a win; game prefs are saved on every exit.
				StaticServiceClass.SaveCampaignData();
				
			}
			
			RunTimeService.instance.LoadLevel(0);
		}
	}
	
	
	private void InitializeGUI(){
		Debug.Log("GUI init");
		 IsGUIInitialized=true;
		 
		// The button styles take their alignment from the current skin's button style.
		GuiButtonSmallStyledisabled.alignment=GuiButtonSmallStyle2.alignment=GuiButtonSmallStyle.alignment=GUI.skin.button.alignment;
		
		GUI.skin.button.fontSize=15;
		
		GuiButtonSmallStyle2.fontSize=GuiButtonSmallStyle.fontSize=GuiButtonSmallStyledisabled.fontSize=GUI.skin.button.fontSize;	
		
		
		Vector2 Size=GuiButtonSmallStyle.CalcSize(new GUIContent("Tank +++"));
		
		
		
		// Final button font size scales with screen height: a 760-pixel screen gives 18, and the
		// status-bar style gets 1.3 times that.
		GuiButtonSmallStyledisabled.fontSize=GuiButtonSmallStyle.fontSize=GuiButtonSmallStyle2.fontSize=(int)(Screen.height*0.024671054f);
		
		
		MainResContainer.instance.guiStyles[0].fontSize=(int)(GuiButtonSmallStyle2.fontSize*1.3f);
		
		
		emptyButtonGUIStyle.fontSize=GuiButtonSmallStyle.fontSize;
	}
	
	
	void DrawPlayerStatistic(){
		int W=Screen.width;
		int H=Screen.height;
		
		int posY=0;
		

	
		// Background strip across the top 8% of the screen; isMouseWhithinArea keeps camera drags
		// out of this area.
		GUI.Box(new Rect(0,posY,W,H*0.08f),string.Empty,MainResContainer.instance.guiStyles[2]);		
		
		// Health is shown as a whole number, or "---" once it drops to zero or below.
		string s=mainTankScriptComponent.Health>0?((int)mainTankScriptComponent.Health).ToString():"---";
				GUI.Box(new Rect(W*0.15f,posY,W*0.18f,H*0.07f),s,MainResContainer.instance.guiStyles[0]);
		
		GUI.Box(new Rect(W*0.45f,posY,W*0.18f,H*0.07f),mainTankScriptComponent.shotsLeft.ToString(),MainResContainer.instance.guiStyles[0]);	
		GUI.Box(new Rect(W*0.78f,posY,W*0.18f,H*0.07f),StaticClassWithVariables.money.ToString(),MainResContainer.instance.guiStyles[0]);	
	}
	
	
	
	public GameObject PrintMessage(string _messStr,Vector3 _position, Color _color, float _time){
		GameObject go;
		// Rotated 90 degrees about X so the text lies flat in the ground plane.
		go=(GameObject)Instantiate(Prefab3dText, _position, Quaternion.Euler(90,0,0));
		go.GetComponent<TextMesh>().color=_color;
		go.GetComponent<TextMesh>().text=_messStr;
		
		// A positive time removes the text after that many seconds; zero or less leaves it until
		// the caller destroys the returned object.
		if(_time>0.0f)
			Destroy(go,_time);
		return go;
	}
	public GameObject PrintMessage(string _messStr,Vector3 _position, float _time){
		
		// Timed messages are white and permanent ones cyan.
		if(_time>0.0f)return PrintMessage(_messStr,_position,Color.white,_time);
		else return PrintMessage(_messStr,_position,Color.cyan,_time);
		
	}
	
	
	public void PrintFlyingMessage(string _messStr,Vector3 _position,Color color, float _time){		
		GameObject go;
		go=(GameObject)Instantiate(Prefab3dText, _position, Quaternion.Euler(90,0,0));
		go.GetComponent<TextMesh>().color=color;
		// Sets the TextPref velocity to 4 on this copy only; PrintMessage leaves it unchanged.
		go.GetComponent<TextPref>().velocity=4.0f;
		go.GetComponent<TextMesh>().text=_messStr;
		
		if(_time>0.0f)
			Destroy(go,_time);

	
	}	
	
	
	
	private void ServeFriendlyObjectHit(GameObject go){	
		// The click sound plays for any friendly hit, even when its type has no menu.
		AudioManager.PlayMenuSound(MainResContainer.instance.sounds[(int)SoundsID.ShortMenu]);
		GameObject go1;
			// The main tank is recognised by its object name, not by its registered type.
			if(go.name=="MainBattleTank"){
				//main one
				
				canGiveOrdersToTank=false;
				canOperateCamera=false;
				canSelectFriendlyUnit=false;
				
				go1=(GameObject)Instantiate(Resources.Load("menus/MainTankMenu",typeof(GameObject)));
				ParentPopUpMenuScript c=go1.GetComponent<ParentPopUpMenuScript>();
				c.MainInit(this,go, (Vector2)Input.mousePosition);
				
			}else{
			
				// Tanks and MRLs share one menu prefab; turrets and resource buildings share
				// another.
				if(StaticClassWithVariables.AllActiveObjects[go].Mytype==ActiveObjType.Tank || StaticClassWithVariables.AllActiveObjects[go].Mytype==ActiveObjType.MRL){
					//support vehicle
					
					canGiveOrdersToTank=false;
					canOperateCamera=false;
					canSelectFriendlyUnit=false;
					
					go1=(GameObject)Instantiate(Resources.Load("menus/FriendlyVehicleMenu",typeof(GameObject)));
					ParentPopUpMenuScript c=go1.GetComponent<ParentPopUpMenuScript>();
					c.MainInit(this,go, (Vector2)Input.mousePosition);				
				}else 
					
					if(StaticClassWithVariables.AllActiveObjects[go].Mytype==ActiveObjType.CannonTurret ||
					   StaticClassWithVariables.AllActiveObjects[go].Mytype==ActiveObjType.RocketTurret ||
					   StaticClassWithVariables.AllActiveObjects[go].Mytype==ActiveObjType.ResourceBuilding){
						//turret or resource building
						
						canGiveOrdersToTank=false;
						canOperateCamera=false;
						canSelectFriendlyUnit=false;
						
					go1=(GameObject)Instantiate(Resources.Load("menus/TurretsResourceBuildingsMenu",typeof(GameObject)));
					ParentPopUpMenuScript c=go1.GetComponent<ParentPopUpMenuScript>();
					c.MainInit(this,go, (Vector2)Input.mousePosition);	
						
					
				}else if(StaticClassWithVariables.AllActiveObjects[go].Mytype==ActiveObjType.Fort){
						//fort
						
						canGiveOrdersToTank=false;
					canOperateCamera=false;
					canSelectFriendlyUnit=false;
						
					go1=(GameObject)Instantiate(Resources.Load("menus/FortMenu",typeof(GameObject)));
					ParentPopUpMenuScript c=go1.GetComponent<ParentPopUpMenuScript>();
					c.MainInit(this,go, (Vector2)Input.mousePosition);	
					
				}else if(StaticClassWithVariables.AllActiveObjects[go].Mytype==ActiveObjType.Factory){
					//Factory
					
						canGiveOrdersToTank=false;
					canOperateCamera=false;
					canSelectFriendlyUnit=false;
					
					go1=(GameObject)Instantiate(Resources.Load("menus/FactoryMenu",typeof(GameObject)));
					ParentPopUpMenuScript c=go1.GetComponent<ParentPopUpMenuScript>();
					c.MainInit(this,go, (Vector2)Input.mousePosition);	
					
				}
				
			}		
			
			
			
			
			
	}
	
	/// <summary>
	/// Screen coordinates start at the bottom, so this excludes the bottom 7% (the lower buttons)
	/// and the top 10% (the status bar); on a 1000-pixel-high screen only y from 70 to 900 passes.
	/// </summary>
	public bool isMouseWhithinArea(){
		int H=Screen.height;
		if(Input.mousePosition.y<0.07f*H)
			return false;
		
	if(Input.mousePosition.y>0.9f*H) 
		return false;
		
		return true;
	}
	
	//test operations
	
	private void DebugOperate(){
		if(!StaticClassWithVariables.debugflag)return;
		
		if(!Input.anyKeyDown)return;
		if(Input.GetKeyDown(KeyCode.Space)){Debug.Log ("Stop here");}
	}
	
		
	//returns true if pressed and dragging wrote in status
	private bool RepeatButton(Rect area, string _s, LowerButtonStat me){
		// A button is disabled when its unit count is zero or less, or when no more friendly units
		// may be built, in which case it also reads "max".
		bool status=true;
		string s=_s;
		if(me==LowerButtonStat.Tank && StaticClassWithVariables.supportTanksCount<=0) status=false;
		if(me==LowerButtonStat.MRL && StaticClassWithVariables.supportMRLCount<=0)status=false;

		if(!StaticClassWithVariables.friendlyCanBuildMore){
			status=false;
			s="max";
		}
		
		GUIStyle gs=GuiButtonSmallStyle;
		// Highlighted style marks the button whose drag is active; disabled style takes priority.
		if(me==lowerButtonStat && status)
			gs=GuiButtonSmallStyle2;
		if(!status) 
			gs=GuiButtonSmallStyledisabled;
		
		
		
		
		
		
		// Drawn as a box rather than a GUI button, so the press is detected manually below.
		GUI.Box(area, s, gs);
		
		// No drag starts while any input flag is off, for example while a pop-up menu is open.
		if(!canOperateCamera || !canSelectFriendlyUnit || !canGiveOrdersToTank)
			return false;
		// Once a drag has started, later OnGUI calls in the same frame return false, so it is not
		// started twice.
		if(lowerButtonStat!=LowerButtonStat.none)
			return false;
		if(!status)
			return false;
		
		if(Input.GetMouseButtonDown(0))
		{
			// GUI rectangles measure y from the top, so the mouse y is flipped: on a 600-pixel
			// screen a press at y=20 checks y=580, inside the lower strip starting at 552.
			Vector2 touchPos=new Vector2(Input.mousePosition.x,Screen.height-Input.mousePosition.y);
			if(area.Contains(touchPos)){
				
				// The main tank is looked up again so the release code can measure the placement
				// distance from it.
				MainBattletankEx=GameObject.Find("MainBattleTank");
				if(MainBattletankEx==null)return false;
				
				canOperateCamera=false;
				canGiveOrdersToTank=false;
				canSelectFriendlyUnit=false;
				// Shows the placement ring that ManagingLowerButtons moves under the pointer.
				ring.SetActive(true);
				return true;
			}	
		}
		return false;
	}	
	
	
	private LowerButtonStat lowerButtonStat=LowerButtonStat.none;	
	//if choosed look or build supp tank
	private bool ManagingLowerButtons(){
		if(lowerButtonStat==LowerButtonStat.none)
			return false;
		
		// Releasing the mouse ends the drag: input comes back on, the ring hides and a unit is
		// placed if the spot passes both checks below.
		if(Input.GetMouseButtonUp(0)){
			//out of repeat butto, build or cancel
			
			
		
			canOperateCamera=true;
			canGiveOrdersToTank=true;
			canSelectFriendlyUnit=true;
			
			ActiveObjType ToBuild=ActiveObjType.none;			
			switch(lowerButtonStat){ 
			case LowerButtonStat.Tank:
				ToBuild=ActiveObjType.Tank;
				break;
			case LowerButtonStat.MRL:
				ToBuild=ActiveObjType.MRL;
				break;
			}
			
			lowerButtonStat=LowerButtonStat.none;
			
			ring.SetActive(false);
			// Checks for room with radius 1.5 around the ring; a result of Vector3.zero means
			// there is no room.
			Vector3 supPos=StaticServiceClass.checkingFreeSpaceOneShot(ring.transform.position,1.5f);
			
			
			if(supPos==Vector3.zero)return false;
			// The unit is not placed if the spot is more than 15 units from the main tank.
			if((supPos-MainBattletankEx.transform.position).magnitude>maxsupportBuildDistance)
				return false;
			if(ToBuild!=ActiveObjType.none){
				MainDoScript.instance.bornTheSupport(supPos,ToBuild);
			}
			
		}
		
		Ray theRay=MainCam.ScreenPointToRay(Input.mousePosition);
		
		
		RaycastHit[] hits=Physics.RaycastAll(theRay,100);
		
		foreach (RaycastHit hit in hits){
			// The ring follows the first returned hit, lifted 0.1 units so it sits just above the
			// surface.
			ring.transform.position=hit.point+Vector3.up*0.1f;
			break;
		}
		
		// Red means no free space and green means free. Because sharedMaterial is changed, every
		// renderer using that material changes color too.
		if(StaticServiceClass.checkingFreeSpaceOneShot(ring.transform.position,1.5f)==Vector3.zero)
			ringScript.d.renderer.sharedMaterial.color=new Color(0.9f,0.2f,0.2f);
		else
			ringScript.d.renderer.sharedMaterial.color=new Color(0.2f,0.9f,0.2f);
		
		// Too far from the main tank also turns the ring red and shows the extra ringScript.t
		// object.
		if((ring.transform.position-MainBattletankEx.transform.position).magnitude>maxsupportBuildDistance){
			ringScript.t.SetActive(true);
			ringScript.d.renderer.sharedMaterial.color=new Color(0.9f,0.2f,0.2f);
		}
		else ringScript.t.SetActive(false);
		
		
		return true;
	}
	
	public float getOperateDistance(){return maxsupportBuySupportDistance;}
	
	
	private void MainMenu(){
		
		
		// The menu object is created only once per instance of this script.
		if(mainMenuObject==null){
			mainMenuObject=((GameObject)Instantiate(Resources.Load("menus/MainMenu",typeof(GameObject))));
			
			MainMenuObjectScr mmos= mainMenuObject.GetComponent<MainMenuObjectScr>();
			mmos.Initialization(GuiButtonSmallStyle,GuiBigPanel,GuiSmallPanel,emptyButtonGUIStyle);
		}
		
	}
	
}
