/*
 * Draws a centred credits panel with a title, six credit lines placed on rows of lineHeight, three
 * invisible buttons under lines that open external pages, and a back button. Initialization only
 * stores the skins; GoBackToMainMenu reapplies grass and shadow settings, spawns the main menu
 * with the same skins, saves preferences and destroys this screen.
 */
using UnityEngine;
using BinarySerialization;

public class CreditsMenuScr : MainMenuObjectScr {
    public float k_ybut;
    /// <summary>
    /// Left margin as a fraction of panel width; labels span 1 - 2*k_x of it.
    /// </summary>
    public float k_x = 0.04f;
    /// <summary>
    /// Top offset as a fraction of panel height, added to every row.
    /// </summary>
    public float k_y = 0.1f;
    bool menuActivity = true;
    GUIStyle tappableWriting = new GUIStyle();
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public override void Initialization(GUIStyle _GuiButtonSmallStyle,GUIStyle _GuiBigPanel,GUIStyle _GuiSmallPanel, GUIStyle  _emptyButtonGUIStyle) {
        GuiButtonSmallStyle = _GuiButtonSmallStyle;
        GuiBigPanel = _GuiBigPanel;
        GuiSmallPanel = _GuiSmallPanel;
        emptyButtonGUIStyle= _emptyButtonGUIStyle;

    }
    void OnGUI() {
        int screenWidth = Screen.width;//320
        int screenHeigth = Screen.height;//480
        int maxW = (int)(screenWidth * 0.8f);
        int maxH = (int)(screenHeigth * 0.6f);
        // maxH / 8 is integer division before the float conversion: a 480-high screen gives maxH
        // 288 and lineHeight 36, and maxH 290 also gives 36.
        float lineHeight = maxH / 8;
        // Rects inside the group are relative to the panel corner, which at 320x480 sits at (32,
        // 96).
        GUI.BeginGroup(new Rect((screenWidth - maxW) / 2, (screenHeigth - maxH) / 2, maxW, maxH));
        GUI.Box(new Rect(0, 0, maxW, maxH), string.Empty, GuiBigPanel);

        // Built anew on every OnGUI call, then reshaped in turn for the title and the credit
        // lines.
        GUIStyle labelStyle = new GUIStyle();
        labelStyle.richText=true;
        labelStyle.alignment = TextAnchor.MiddleCenter;
        labelStyle.font = MainInterfaceScript.instance.GuiButtonSmallStyle.font;
        labelStyle.fontSize = (int)(MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize * 1.3f);
        labelStyle.normal.textColor = Color.white;
        labelStyle.fontStyle = FontStyle.Bold;
        GUI.Label(new Rect(0, maxH * 0.05f, maxW, maxH * 0.1f), "Authors:", labelStyle);
        labelStyle.fontStyle = FontStyle.Normal;
        labelStyle.alignment = TextAnchor.UpperLeft;

        labelStyle.fontSize = (int)(MainInterfaceScript.instance.GuiButtonSmallStyle.fontSize * 0.95f);

        // An invisible button with empty text sits on the same row as the following label, so
        // tapping the left part of that line opens the page.
        if (GUI.Button(new Rect(maxW * k_x, maxH * k_y + lineHeight * 0.5f, maxW * 0.45f, lineHeight * 0.5f), string.Empty, labelStyle)) {
            Application.OpenURL("http://play.google.com/store/apps/developer?id=Example+Studio");
        }
        labelStyle.wordWrap = true;
        GUI.Label(new Rect(maxW * k_x, maxH * k_y + lineHeight * 0.5f, maxW * (1 - (2 * k_x)), lineHeight * 0.5f),
            "<color=#1fffffff><i><b>Sam Carter:</b></i></color> pm, game design, programming, music&sounds", labelStyle);


        labelStyle.wordWrap = true;
        // Rows are fixed by their lineHeight multiple (0.5 to 5.5), not by their order in the
        // source.
        GUI.Label(new Rect(maxW * k_x, maxH * k_y + lineHeight * 4.5f, maxW * (1 - (2 * k_x)), lineHeight * 0.5f),
            "<color=cyan><i>Lee Jordan:</i></color> 3D modeling", labelStyle);
        if (GUI.Button(new Rect(maxW * k_x, maxH * k_y + lineHeight * 5.5f, maxW * 0.55f, lineHeight * 0.5f), string.Empty, labelStyle)) {
            Application.OpenURL("http://composer.example");
        }
        labelStyle.wordWrap = true;
        GUI.Label(new Rect(maxW * k_x, maxH * k_y + lineHeight * 5.5f, maxW * (1 - (2 * k_x)), lineHeight * 0.5f),
            "<color=#1fffffff><b><i>Chris Walker:</i></b></color> music", labelStyle);

        if (GUI.Button(new Rect(maxW * k_x, maxH * k_y + lineHeight * 3.5f, maxW * 0.6f, lineHeight * 0.5f), string.Empty, labelStyle)) {
            Application.OpenURL("http://artstudio.example");
        }
        labelStyle.wordWrap = true;
        GUI.Label(new Rect(maxW * k_x, maxH * k_y + lineHeight * 3.5f, maxW * (1 - (2 * k_x)), lineHeight * 0.5f),
            "<color=#1fffffff><i><b>Bright Pixel team:</b></i></color> 2D Art ", labelStyle);
		
        labelStyle.wordWrap = true;
        GUI.Label(new Rect(maxW * k_x, maxH * k_y + lineHeight * 1.5f, maxW * (1 - (2 * k_x)), lineHeight * 0.5f),
            "<color=cyan><i>Pat Ellis:</i></color> Texts ", labelStyle);

        labelStyle.wordWrap = true;
        GUI.Label(new Rect(maxW * k_x, maxH * k_y + lineHeight * 2.5f, maxW * (1 - (2 * k_x)), lineHeight * 0.5f),
            "<color=cyan><i>Max Turner:</i></color> Localization", labelStyle);


        // Row 6.5 at 320x480: y = 28.8 + 234 = 262.8 with height 21.6, ending at 284.4, inside the
        // 288-high panel.
        if (StaticServiceClass.ButtonWithSound(new Rect(maxW * k_x, maxH * k_y + lineHeight * 6.5f, maxW * 0.4f, lineHeight * 0.6f), "back",
                       GuiButtonSmallStyle, SoundsID.Menu, menuActivity)) {
            GoBackToMainMenu();
        }

        GUI.EndGroup();



    }

    /// <summary>
    /// Settings are reapplied before the main menu appears, and preferences are saved before this
    /// object is destroyed.
    /// </summary>
    void GoBackToMainMenu() {
        //show
        StaticServiceClass.GrassToggle(StaticClassWithVariables.gameSettings.grassVisibility);
        StaticServiceClass.ShadowsToggle(StaticClassWithVariables.gameSettings.shadowsEnabled);
        GameObject go = Instantiate(Resources.Load("menus/MainMenu", typeof(GameObject))) as GameObject;
        MainMenuObjectScr mainMenuScr = go.GetComponent<MainMenuObjectScr>();
        //use old skins
        mainMenuScr.Initialization(GuiButtonSmallStyle, GuiBigPanel, GuiSmallPanel, emptyButtonGUIStyle);
        StaticServiceClass.SaveGamePrefs();
        Destroy(gameObject);

    }
}
