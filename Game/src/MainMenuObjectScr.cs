/*
 * Base class for every menu screen: it holds four GUI skins that each screen passes to the next
 * through the virtual Initialization, and its own OnGUI draws the main menu. That menu has a
 * gameplay video link and five centred buttons. Each navigation button loads a menu prefab from
 * Resources, gives it these skins and destroys the current menu, so one screen replaces another.
 */
using UnityEngine;

public class MainMenuObjectScr : MonoBehaviour {
    
    const string VIDEO_MISSION_URL="http://youtu.be/jkbwpdoqEJ0";
    /// <summary>
    /// These style references are shared from screen to screen, so a change made to one by any menu
    /// shows in all of them.
    /// </summary>
    public GUIStyle GuiButtonSmallStyle;
    public GUIStyle GuiBigPanel;
    public GUIStyle GuiSmallPanel;
    public GUIStyle emptyButtonGUIStyle;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Subclasses override this to do their own setup after storing the skins, such as spawning the
    /// campaign map.
    /// </summary>
    public virtual void Initialization(GUIStyle _GuiButtonSmallStyle,GUIStyle _GuiBigPanel,GUIStyle _GuiSmallPanel, GUIStyle  _emptyButtonGUIStyle) {
        GuiButtonSmallStyle = _GuiButtonSmallStyle;
        GuiBigPanel = _GuiBigPanel;
        GuiSmallPanel = _GuiSmallPanel;
        emptyButtonGUIStyle= _emptyButtonGUIStyle;
    }
    void OnGUI() {
        int screenWidth = Screen.width;//320
        int screenHeigth = Screen.height;//480
        int maxW = (int)(screenWidth * 0.5f);
        int maxH = (int)(screenHeigth * 0.7f);
        // The group is half the width and 70% of the height; integer division gives lineHeight 56
        // at 480 high, and each button sits at a half-line row, 0.7 lines tall.
        float lineHeight = maxH / 6;

        // Placed in screen coordinates before the group starts, near the top of the screen.
        if (StaticServiceClass.ButtonWithSound(new Rect(screenWidth * 0.01f, screenHeigth * 0.12f, screenWidth * 0.8f, lineHeight * 0.7f), "Tap here to watch gameplay video", emptyButtonGUIStyle,SoundsID.ShortMenu)) {
            UnityAnalyticsIntegration.ViewVideo();
            Application.OpenURL(VIDEO_MISSION_URL);
        }

        GUI.BeginGroup(new Rect((screenWidth - maxW) / 2, (screenHeigth - maxH) / 2, maxW, maxH));
        if (StaticServiceClass.ButtonWithSound(new Rect(maxW * 0.1f, lineHeight * 0.5f, maxW * 0.8f, lineHeight * 0.7f), "Campaign", GuiButtonSmallStyle,SoundsID.ShortMenu)) {
            GameObject go = Instantiate(Resources.Load("menus/CampaignMenu", typeof(GameObject))) as GameObject;
            // GetComponent with the base type finds the subclass on the new prefab, so the
            // override of Initialization runs.
            MainMenuObjectScr mainMenuScr = go.GetComponent<MainMenuObjectScr>();
            //use old skins
            mainMenuScr.Initialization(GuiButtonSmallStyle, GuiBigPanel, GuiSmallPanel, emptyButtonGUIStyle);

            // Destroy is deferred to the end of the frame, so the rest of this OnGUI pass still
            // runs.
            Destroy(gameObject);

        }
        if (StaticServiceClass.ButtonWithSound(new Rect(maxW * 0.1f, lineHeight * 1.5f, maxW * 0.8f, lineHeight * 0.7f), "Technology", GuiButtonSmallStyle,SoundsID.ShortMenu)) {
            GameObject go = Instantiate(Resources.Load("menus/TechnologiesMenu", typeof(GameObject))) as GameObject;
            MainMenuObjectScr mainMenuScr = go.GetComponent<MainMenuObjectScr>();
            //use old skins
            mainMenuScr.Initialization(GuiButtonSmallStyle, GuiBigPanel, GuiSmallPanel, emptyButtonGUIStyle);

            Destroy(gameObject);

        }
        if (StaticServiceClass.ButtonWithSound(new Rect(maxW * 0.1f, lineHeight * 2.5f, maxW * 0.8f, lineHeight * 0.7f), "Options", GuiButtonSmallStyle,SoundsID.ShortMenu)) {
            GameObject go = Instantiate(Resources.Load("menus/OptionsMenu", typeof(GameObject))) as GameObject;
            MainMenuObjectScr mainMenuScr = go.GetComponent<MainMenuObjectScr>();
            //use old skins
            mainMenuScr.Initialization(GuiButtonSmallStyle, GuiBigPanel, GuiSmallPanel, emptyButtonGUIStyle);

            Destroy(gameObject);

        }
        if (StaticServiceClass.ButtonWithSound(new Rect(maxW * 0.1f, lineHeight * 3.5f, maxW * 0.8f, lineHeight * 0.7f), "Credits", GuiButtonSmallStyle,SoundsID.ShortMenu)) {
            UnityAnalyticsIntegration.ViewAbout();
            GameObject go = Instantiate(Resources.Load("menus/CreditsMenu", typeof(GameObject))) as GameObject;
            MainMenuObjectScr mainMenuScr = go.GetComponent<MainMenuObjectScr>();
            //use old skins
            mainMenuScr.Initialization(GuiButtonSmallStyle, GuiBigPanel, GuiSmallPanel, emptyButtonGUIStyle);

            Destroy(gameObject);

        }

        if (StaticServiceClass.ButtonWithSound(new Rect(maxW * 0.1f, lineHeight * 4.5f, maxW * 0.8f, lineHeight * 0.7f), "exit", GuiButtonSmallStyle,SoundsID.ShortMenu)) {
            StaticServiceClass.QuitApplication();
        }

        GUI.EndGroup();
    }
}
