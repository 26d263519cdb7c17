/*
 * Shows the campaign map inside a framed panel, lets the player drag to pan it and tap a mission
 * marker to read its details. Start sizes the panel and fits Interface1Camera inside it, disabled
 * so that OnGUI renders it by hand. Initialization is called by the menu that spawned this one; it
 * stores the skins and spawns the map prefab, whose start position anchors panning. While
 * selectedScene is -1, Update pans through MouseCameraServe and OnGUI picks markers through
 * MouseTouchServe; otherwise SelectedSceneShow draws the mission until its back button resets
 * selectedScene. GoBackToMainMenu restores the camera, then destroys the map and this menu.
 */
using UnityEngine;
using System;

public class CampaignMenuScr : MainMenuObjectScr {
    #region interrface vars
    /// <summary>
    /// Press state advanced once per Update in MouseCameraServe: a press moves none or up to down,
    /// the next pressed frame moves down to hold, and a release moves down or hold to up, then to
    /// none.
    /// </summary>
    TouchPhases MouseButtonPhase;
    /// <summary>
    /// Converts pixel drag into map units relative to a 365x608 reference screen, so the same
    /// fraction of the screen dragged gives the same pan; on a 730-wide screen x is 0.5.
    /// </summary>
    Vector2 normVector;
    public Vector3 InitialTransformPosition;
    GameObject parentMenuObject;
    Camera interface1Camera;
    GameObject campaignGo;
    /// <summary>
    /// Kept in GUI coordinates with the origin at the top left: a 5% margin, 90% wide and 80% tall,
    /// so a 320x480 screen gives (16, 24, 288, 384).
    /// </summary>
    public Rect cVPRect;//campaign view port rect
    /// <summary>
    /// Last pointer position already consumed by CameraMoving; each step measures from here to the
    /// current position.
    /// </summary>
    Vector3 InitialMouseTouchPosition = Vector3.zero;
    /// <summary>
    /// Total pan offset along the map's own right and up axes, kept within the clamps in
    /// CameraMoving.
    /// </summary>
    public Vector3 shiftPosition = Vector3.zero;
    Vector3 intCamSavedPosition;
    /// <summary>
    /// Read once when the component is created, so all layout uses the screen size from that
    /// moment.
    /// </summary>
    int W = Screen.width;//width
    int H = Screen.height;//height

    Vector3 mouse_touch_saved_pos = Vector3.zero;
    /// <summary>
    /// -1 means map mode; any other value is the index into StaticClassWithVariables.sceneInfo for
    /// the mission being shown.
    /// </summary>
    int selectedScene = -1;

    /// <summary>
    /// One style reused by SelectedSceneShow; each label overwrites its alignment, size and colour
    /// before drawing.
    /// </summary>
    GUIStyle tmpStyle = new GUIStyle();
    #endregion
    // Use this for initialization
    void Start() {// awake is too early
        cVPRect = new Rect(W * 0.05f, H * 0.05f, W * 0.9f, H * 0.8f);//create camera viewport rect
        // Insets the camera by 1% of the width and 0.75% of the height on each side so the map
        // sits inside the panel border; at 320x480 this gives left 19.2, top 27.6, width 281.6 and
        // height 376.8.
        Rect cameraPixelRect = new Rect(cVPRect.left + W * 0.01f, cVPRect.top + H * 0.0075f, cVPRect.width - W * 0.02f, cVPRect.height - H * 0.015f);
        // Camera pixel rects start at the bottom left, so y is flipped: 480 - 27.6 - 376.8 = 75.6.
        cameraPixelRect.y = H - cameraPixelRect.top - cameraPixelRect.height;
        interface1Camera = GameObject.Find("Interface1Camera").camera;//get camera reference
        interface1Camera.pixelRect = cameraPixelRect;//change camera pixel area
        // While disabled the camera draws only when OnGUI calls Render, after the panel box.
        interface1Camera.enabled = false;
        // Kept so the interface camera can be put back when leaving this menu.
        intCamSavedPosition = interface1Camera.transform.localPosition;//save interface's camera last position
        interface1Camera.transform.localPosition = new Vector3(-32.5F, -51.25f, -35.48f);
        //set normvector to get mouse movement limits
        normVector = new Vector2(365f / Screen.width, 608f / Screen.height);
    }

    void Update() {
        if (selectedScene == -1) {
            MouseCameraServe();//wather for camera moving by touch
        }
    }

    /// <summary>
    /// Called by the spawning menu right after it instantiates this prefab, which is why the map
    /// object is created here rather than in Start.
    /// </summary>
    public override void Initialization(GUIStyle _GuiButtonSmallStyle,GUIStyle _GuiBigPanel,GUIStyle _GuiSmallPanel, GUIStyle  _emptyButtonGUIStyle) {
        GuiButtonSmallStyle = _GuiButtonSmallStyle;
        GuiBigPanel = _GuiBigPanel;
        GuiSmallPanel = _GuiSmallPanel;
        emptyButtonGUIStyle= _emptyButtonGUIStyle;
        TurnOnCampaignObj();
    }
    void OnGUI() {
        // Drawn before the manual camera render in the same pass, so the map is rendered over the
        // panel background.
        GUI.Box(cVPRect, string.Empty, GuiBigPanel);
        //BACK button
        if (selectedScene == -1 && StaticServiceClass.ButtonWithSound(new Rect(W * 0.3f, H * 0.9f, W * 0.4f, H * 0.08f), "back", GuiButtonSmallStyle,SoundsID.ShortMenu)) {
            GoBackToMainMenu();
        }

        // OnGUI runs for layout and input events as well as repaint; rendering only on Repaint
        // draws the map once per frame.
        if (Event.current.type == EventType.Repaint) {
            interface1Camera.Render();
        }
        if (selectedScene == -1) {
            MouseTouchServe();
        } else {
            SelectedSceneShow();
        }

    }


    void TurnOnCampaignObj() {
        // The spawn position becomes the fixed origin from which every pan offset is applied.
        campaignGo = Instantiate(Resources.Load("menus/CampaignGo", typeof(GameObject))) as GameObject;
        InitialTransformPosition = campaignGo.transform.position;
    }

    /// <summary>
    /// Hands the current skins to a fresh main menu, gives the interface camera its full screen
    /// back, and only then destroys the map and this object.
    /// </summary>
    void GoBackToMainMenu() { //get out from game
        GameObject go = Instantiate(Resources.Load("menus/MainMenu", typeof(GameObject))) as GameObject;
        MainMenuObjectScr mainMenuScr = go.GetComponent<MainMenuObjectScr>();
        //use old skins
        mainMenuScr.Initialization(GuiButtonSmallStyle, GuiBigPanel, GuiSmallPanel,emptyButtonGUIStyle);
        //change pixel area to full screen
        interface1Camera.pixelRect = new Rect(0, 0, Screen.width, Screen.height);
        interface1Camera.enabled = true;
        interface1Camera.transform.position = intCamSavedPosition;//return back saved position of interface camera to return scene vier
        Destroy(campaignGo);//remove scene with camera
        Destroy(gameObject);//remove this object
    }
    void MouseCameraServe() {
        // Multi-touch gestures are ignored, and the press phase is left as it is.
        if (Input.touchCount >= 2) { return; }
        // Mouse y is flipped into GUI coordinates so it can be tested against cVPRect; outside the
        // panel the phase is not updated.
        Vector2 vec = new Vector2(Input.mousePosition.x, H - Input.mousePosition.y);
        bool inRect = cVPRect.Contains(vec);
        if (inRect == false) {
            return;//do not work if mouse touched another rect
        }
        if (Input.GetMouseButton(0)) {
            if (MouseButtonPhase == TouchPhases.down) {
                MouseButtonPhase = TouchPhases.hold;
            }
            if (MouseButtonPhase == TouchPhases.none || MouseButtonPhase == TouchPhases.up) {
                MouseButtonPhase = TouchPhases.down;
            }
        } else {
            if (MouseButtonPhase == TouchPhases.down || MouseButtonPhase == TouchPhases.hold) {
                MouseButtonPhase = TouchPhases.up;
            } else {
                MouseButtonPhase = TouchPhases.none;
            }
        }


        // The first pressed frame records the start point, so the first hold step measures from
        // where the press began.
        if (MouseButtonPhase == TouchPhases.down) {
            InitialMouseTouchPosition = Input.mousePosition;
        }
        if (MouseButtonPhase == TouchPhases.hold || MouseButtonPhase == TouchPhases.moving) {
            InitialMouseTouchPosition = CameraMoving(InitialMouseTouchPosition, Input.mousePosition);
        }
    }

    /// <summary>
    /// Steps shorter than width/200 pixels (1.6 at 320 wide) are dropped, yet the current position
    /// is still returned, so small moves are discarded rather than accumulated.
    /// </summary>
    Vector3 CameraMoving(Vector3 _fromPosition, Vector3 _toPosition) {
        if ((_fromPosition - _toPosition).magnitude < Screen.width / 200f) {
            return _toPosition;
        }
        Vector3 vec = Vector3.zero;
        // Example on a 365-wide screen: a 100 px drag to the right adds 100 * 0.06 * 1 = 6 units
        // to x.
        vec = new Vector3(
            (_toPosition.x - _fromPosition.x) * 0.06f * normVector.x,
            (_toPosition.y - _fromPosition.y) * 0.06f * normVector.y,
            0);

        shiftPosition += vec;
        // Keeps the pan within -17.5..2.5 horizontally and -8..3 vertically.
        shiftPosition.x = Mathf.Clamp(shiftPosition.x, -17.5f, 2.5f);
        shiftPosition.y = Mathf.Clamp(shiftPosition.y, -8f, 3f);
        // The position is rebuilt from the initial position plus the clamped offset rather than
        // nudged each frame, so the total displacement can never pass the clamps.
        campaignGo.transform.position = InitialTransformPosition + campaignGo.transform.up * shiftPosition.y + campaignGo.transform.right * shiftPosition.x;

        return _toPosition;

    }

    /// <summary>
    /// A tap is a press and release within width/50 pixels (6.4 at 320 wide); the press only
    /// records its position, and the release does the picking.
    /// </summary>
    void MouseTouchServe() {
        if (Input.GetMouseButtonDown(0)) {
            mouse_touch_saved_pos = Input.mousePosition;
            return;
        }
        if (Input.GetMouseButtonUp(0) == false) {
            return;
        }
        if ((Input.mousePosition - mouse_touch_saved_pos).magnitude > Screen.width / 50f) { return; }//do not react if vector is very long
        //throw  touch to interface camera
        Vector2 mousePos2d = Input.mousePosition;
        // The ray is built by the inset interface camera, so screen positions map through its
        // pixel rect onto the map.
        Ray ray = interface1Camera.ScreenPointToRay(mousePos2d);
        RaycastHit[] hit;

        // RaycastAll gives hits in no set order, so when markers overlap, the first named collider
        // in the array is chosen, not the nearest.
        hit = Physics.RaycastAll(ray, 100);



        if (hit.Length > 0) {
            foreach (RaycastHit rh in hit) {
                if (rh.collider.name == "missObjOnMap") {
                    MissObjOnMapScr missObjScr = rh.collider.gameObject.GetComponent<MissObjOnMapScr>();
				AudioManager.PlayMenuSound(MainResContainer.instance.sounds[(int) SoundsID.ShortMenu]);
                    //show mission description
                    selectedScene = missObjScr.missionumber;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Draws the title, the description, an achievements box and the buttons, using the
    /// MainInterfaceScript skins for panels and fonts.
    /// </summary>
    void SelectedSceneShow() {
        //big label for describe mission
        Rect selectedSceneDescRect = new Rect(W * 0.1f, H * 0.07f, W * 0.8f, H * 0.5F);
        GUI.Box(selectedSceneDescRect, string.Empty, MainInterfaceScript.instance.GuiBigPanel);
        tmpStyle.alignment = TextAnchor.UpperCenter;
        tmpStyle.font = MainInterfaceScript.instance.GuiButtonSmallStyle.font;
        tmpStyle.fontStyle = MainInterfaceScript.instance.GuiButtonSmallStyle.fontStyle;
        tmpStyle.fontSize = (int)(MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize * 1.2f);
        tmpStyle.normal.textColor = Color.cyan;
        tmpStyle.wordWrap = true;
        // 10 reference pixels of padding scaled from the 365x608 reference, so a 730-wide screen
        // gets 20 pixels at the sides.
        RectOffset passedPaddings = new RectOffset((int)(10f * W / 365f), (int)(10f * W / 365f), (int)(10f * H / 608f), (int)(10f * H / 608f));
        tmpStyle.padding = passedPaddings;
        GUI.Label(new Rect(W * 0.1f, H * 0.08f, W * 0.8f, H * 0.5F), StaticClassWithVariables.sceneInfo[selectedScene].MissionName, tmpStyle);
        //text
        tmpStyle.alignment = TextAnchor.UpperLeft;
        tmpStyle.normal.textColor = Color.white;
        tmpStyle.fontSize = MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize;
        GUI.Label(new Rect(W * 0.1f, H * 0.12f, W * 0.8f, H * 0.4F), StaticClassWithVariables.sceneInfo[selectedScene].MissionText, tmpStyle);
        Rect selectedSceneAccomRect = new Rect(W * 0.1f, H * 0.62f , W * 0.8f, H * 0.21f);
        GUI.Box(selectedSceneAccomRect, string.Empty, MainInterfaceScript.instance.GuiBigPanel);
        tmpStyle.fontSize = MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize;
        tmpStyle.normal.textColor = Color.cyan;
        GUI.Label(new Rect(W * 0.1f, H * 0.62f, W * 0.8f, H * 0.2F), "Mission achievements:", tmpStyle);
        string passedText;
        tmpStyle.fontSize = (int)(MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize * 0.85f);
        // Unfinished missions show a magenta notice; finished ones list status, points, kills and
        // win count.
        if (StaticClassWithVariables.sceneInfo[selectedScene].passed == false) {
            tmpStyle.fontSize = (int)(MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize * 0.95f);
            passedText= "\nNot completed yet";
            tmpStyle.normal.textColor = Color.magenta;
        } else {
            tmpStyle.fontSize = (int)(MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize * 0.85f);
            tmpStyle.normal.textColor = Color.white;
            passedText = "Status: passed\n";
            passedText+="Command Points received: "+StaticClassWithVariables.sceneInfo[selectedScene].CPGained.ToString()+"\n";
            passedText += "Personal kills: " + StaticClassWithVariables.sceneInfo[selectedScene].personalKills.ToString()+"\n";
            passedText += "This mission wins: " + StaticClassWithVariables.sceneInfo[selectedScene].PlayedTimes.ToString();
        }

        GUI.Label(new Rect(W * 0.1f, H * 0.66f, W * 0.8f, H * 0.2F), passedText, tmpStyle);
        //BACK button
        if (StaticServiceClass.ButtonWithSound(new Rect(W * 0.05f, H * 0.9f, W * 0.25f, H * 0.07F), "back", GuiButtonSmallStyle,SoundsID.ShortMenu)) {
            // Clearing the tap origin and phase, then resetting input, stops the click on back
            // from counting as a tap or drag on the map.
            mouse_touch_saved_pos = Vector3.zero;
            MouseButtonPhase = TouchPhases.none;
            selectedScene = -1;//return back
            Input.ResetInputAxes();
        }
        // The back button may have just cleared the selection, and indexing sceneInfo with -1
        // would fail.
        if (selectedScene == -1) { return; }//do not play if no selectedscene choosed
        if (StaticClassWithVariables.sceneInfo[selectedScene].canBeplayed) {
            if (StaticServiceClass.ButtonWithSound(new Rect(W * 0.7f, H * 0.9f, W * 0.25f, H * 0.07F), "to battle!", GuiButtonSmallStyle,SoundsID.Menu)) {
				RunTimeService.instance.LoadLevel(selectedScene + 1);
                // Any exception from analytics is swallowed so it cannot break the button
                // handling.
                try {
                    UnityAnalyticsIntegration.StartTheGame(StaticClassWithVariables.sceneInfo[selectedScene].MissionName);
                } catch (Exception) {}
            }
        } else {
            // The shared button style is changed for the locked-mission button and restored right
            // after; every menu holding this style sees the same object.
            int fontSize = GuiButtonSmallStyle.fontSize;
            Color tColor = GuiButtonSmallStyle.normal.textColor;
            GuiButtonSmallStyle.normal.textColor = Color.red;
            GuiButtonSmallStyle.fontSize = (int)(GuiButtonSmallStyle.fontSize * 0.7f);
            //it is AD Version, show free button
            if (StaticServiceClass.ButtonWithSound(new Rect(W * 0.7f, H * 0.9f, W * 0.25f, H * 0.07F), "FULL version\nonly", GuiButtonSmallStyle,SoundsID.ShortMenu)) {
                Application.OpenURL(StaticClassWithVariables.MyUrl);
            }
            GuiButtonSmallStyle.fontSize = fontSize;
            GuiButtonSmallStyle.normal.textColor = tColor;
        }

    }

}
