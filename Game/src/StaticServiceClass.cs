/*
 * Provides shared static helpers for a Unity game: raycast-based searches for flat, unoccupied
 * ground, route checks for vehicles, prices and skill multipliers, GUI buttons that play sounds,
 * and the load and save of settings, skills and campaign progress through PlayerPrefs. Most state
 * lives in StaticClassWithVariables; only the hole queue, the once-only flag and the build timer
 * are kept here. Initialization is the scene entry point: it loads prefs and campaign data,
 * applies graphics toggles, then XML data and music. LoadGamePrefs must fill Skills before it
 * calls getSkillsEffect, since maxPackage is derived from the capacity skill.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;

public static class StaticServiceClass {

    /// <summary>
    /// Static, so it lasts for the whole application run; FirstTimeInitialization clears it so its
    /// body runs once.
    /// </summary>
    static bool firstTimeInitialization = true;

    /// <summary>
    /// FIFO of spawned hole objects; ManageHoles destroys the oldest once the count passes the
    /// scene limit.
    /// </summary>
    private static List<GameObject> holes = new List<GameObject>();

    //build check variables
    private static float buildCheckTimer = 0.0f;

    //special internal function for raycast
    public static Vector3 checkingFreeSpace(Vector3 position, float radius) {
        Vector3 checkPoint;
        RaycastHit[] hits;
        float randAngle, randDist, x, y;
        Vector3 terrainPoint, normal;
        // Tries up to 15 random samples and returns the first ground point that is free and level
        // enough, or Vector3.zero as the failure value.
        for (int i = 0; i < 15; i++) {
            randAngle = UnityEngine.Random.Range(0.0f, Mathf.PI * 2);
            // Samples land between radius*2 and 7 units away; if radius*2 exceeds 7, Random.Range
            // still returns values in that span.
            randDist = UnityEngine.Random.Range(radius * 2, 7);
            // Polar offset around position in the XZ plane: angle 0 with distance 3 gives an
            // offset of (0, 3) on x and z, since sin 0 = 0 and cos 0 = 1.
            x = randDist * Mathf.Sin(randAngle) + position.x;
            y = randDist * Mathf.Cos(randAngle) + position.z;
            checkPoint = new Vector3(x, position.y + 4, y);
            hits = Physics.RaycastAll(checkPoint, -Vector3.up, 20);
            // A sample where the downward ray hits nothing (off the ground) is skipped. RaycastAll
            // gives no ordering, so hits[0] is not guaranteed to be the nearest or the terrain.
            if (hits.Length == 0) continue;
            terrainPoint = hits[0].point;
            normal = hits[0].normal;
            // A capsule of radius radius*2, placed 10 to 20 units above the ground point and swept
            // 40 units downward, catches anything standing on that spot; every hit other than
            // MainTerrain marks it occupied.
            hits = Physics.CapsuleCastAll(terrainPoint + Vector3.up * 10, terrainPoint + Vector3.up * 20, radius * 2, -Vector3.up, 40);
            bool occupied = false;
            foreach (RaycastHit hit in hits) {
                if (hit.collider.name != "MainTerrain") {
                    occupied = true;
                }
            }
            if (occupied) continue;
            // The ground normal must be within 10 degrees of up. The point also must not rise more
            // than 10 degrees above position: 5 units away and 1 unit higher gives about 78.7
            // degrees from vertical, so 11.3 > 10 and the sample is rejected.
            float angleFromVertical = Vector3.Angle(Vector3.up, terrainPoint - position);
            if (Vector3.Angle(normal, Vector3.up) > 10 || (90 - angleFromVertical) > 10) continue;
            return terrainPoint;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Tests only the exact given position instead of random samples, adds a pathfinding
    /// walkability check, and returns Vector3.zero on any failure.
    /// </summary>
    public static Vector3 checkingFreeSpaceOneShot(Vector3 position, float radius) {
        Vector3 checkPoint = new Vector3(position.x, position.y + 4, position.z);
        RaycastHit[] hits = Physics.RaycastAll(checkPoint, -Vector3.up, 20);
        if (hits.Length == 0)
            return Vector3.zero;
        Vector3 terrainPoint = hits[0].point;
        Vector3 normal = hits[0].normal;
        //check recast point
        Pathfinding.GraphNode hit = AstarPath.active.GetNearest(terrainPoint).node;
        if (!hit.Walkable)
            return Vector3.zero;
        hits = Physics.CapsuleCastAll(terrainPoint + Vector3.up * 10, terrainPoint + Vector3.up * 20, radius * 2, -Vector3.up, 40);
        foreach (RaycastHit spHit in hits) {
            if (spHit.collider.name != "MainTerrain") {
                return Vector3.zero;
            }
        }
        float angleFromVertical = Vector3.Angle(Vector3.up, terrainPoint - position);
        if (Vector3.Angle(normal, Vector3.up) > 10 || (90 - angleFromVertical) > 10) return Vector3.zero;
        // Four corner offsets of ±1.2 on x and ±0.7 on z in world axes, not rotated with any
        // object; each corner's terrain height can lift the result, so one corner 0.3 higher
        // raises the returned y by 0.3.
        Vector3[] checkVector = new Vector3[] {
			new Vector3(1.2f, 0, 0.7f),
			new Vector3(-1.2f, 0, 0.7f),
			new Vector3(1.2f, 0, -0.7f),
			new Vector3(-1.2f, 0, -0.7f)
		};
        // The point is raised to the highest of its own and the corners' ground heights.
        float maxHeight = terrainPoint.y;
        for (int i = 0; i < 4; i++) {
            hits = Physics.RaycastAll(terrainPoint + Vector3.up * 4 + checkVector[i], -Vector3.up, 20);
            foreach (RaycastHit rHit in hits) {
                if (rHit.collider.name == "MainTerrain") {
                    maxHeight = maxHeight > rHit.point.y ? maxHeight : rHit.point.y;
                }
            }
        }
        return new Vector3(terrainPoint.x, maxHeight, terrainPoint.z);
    }

    /// <summary>
    /// Casts two rays along the point1 to point2 direction, starting 0.85 units ahead of and behind
    /// the object along its forward axis. Any hit whose root is not the object itself, MainTerrain
    /// or metric blocks the route.
    /// </summary>
    public static bool CheckFreeRoute(GameObject _go, Vector3 point1, Vector3 point2, float yShift = 0) {
        //check way foward
        point2 = new Vector3(point2.x, point1.y, point2.z);
        RaycastHit[] hits;
        // The rays reach 2.5 times the distance between the points: points 4 units apart give rays
        // 10 units long.
        Vector3 direction = (point2 - point1) * 2.5f;
        //i have two ray, one from left wheel one from right wheel
        Ray ray = new Ray(point1 + _go.transform.forward * 0.85f, direction);
        hits = Physics.RaycastAll(ray, direction.magnitude);
        foreach (RaycastHit direct in hits) {
            // The object itself is recognized by its root's name, not by reference.
            if (direct.transform.root.name == _go.name) continue;
            if (direct.transform.root.name == "MainTerrain") continue;
            if (direct.transform.root.name == "metric") continue;
            return false;
        }

        ray = new Ray(point1 - _go.transform.forward * 0.85f, direction);
        hits = Physics.RaycastAll(ray, direction.magnitude);
        foreach (RaycastHit direct in hits) {
            if (direct.transform.root.name == _go.name) continue;
            if (direct.transform.root.name == "MainTerrain") continue;
            if (direct.transform.root.name == "metric") continue;
            return false;
        }
        return true;
    }

    //get contact point for navigator
    public static bool returnContactPointAndNormalWithTerrain(Vector3 objPosition, out Vector3 contactPoint, out Quaternion rotation) {
        contactPoint = Vector3.zero;
        rotation = Quaternion.identity;
        // Starts 10 units above the object and reaches 45 units down, so terrain up to 35 units
        // below the object is found.
        RaycastHit[] hitsUnderGround = Physics.RaycastAll(objPosition + Vector3.up * 10, -Vector3.up, 45);
        foreach (RaycastHit hit in hitsUnderGround) {
            // The first MainTerrain hit in array order wins; on no terrain hit the method returns
            // false with zero and identity outputs.
            if (hit.collider.name == "MainTerrain") {
                if (StaticClassWithVariables.debugflag)
                    Debug.Log(hit.transform.name + " " + hit.point);
                contactPoint = hit.point;
                // LookRotation makes the rotation's forward axis point along the ground normal.
                rotation = UnityEngine.Quaternion.LookRotation(hit.normal);
                return true;
            }
        }
        return false;
    }

    public static string IntToBin(int number) {
        string result = string.Empty;
        for (int i = 0; i < 32; i++) {
            // Builds all 32 bits with bit 0 rightmost by prepending each one; 5 gives 29 zeros
            // then 101, and -1 gives 32 ones, because 1 << 31 sets the sign bit.
            result = ((number & (1 << i)) != 0 ? '1' : '0') + result;
        }
        return result;
    }

    //check object type
    public static bool isMobileType(ActiveObjType _type) {
        if (_type == ActiveObjType.MRL)
            return true;
        if (_type == ActiveObjType.Tank)
            return true;
        return false;
    }

    //store cost of main tank object types
    public static int GetObjectPrice(ActiveObjType _type) {
        // Any type other than Tank or MRL costs 0.
        switch (_type) {
            case ActiveObjType.Tank:
                return StaticClassWithVariables.TankCost;
            case ActiveObjType.MRL:
                return StaticClassWithVariables.MRLCost;
            default:
                return 0;
        }
    }

    //cost for repair
    public static int GetRepairCost() {
        return StaticClassWithVariables.RepairCost;
    }

    //cost for reload
    public static int GetReloadCost() {
        return StaticClassWithVariables.ReloadCost;
    }

    //get left space in crate
    public static int returnFreePackageSpace() {
        //supportobjects * 2 (for each support object) + repairs + reload
        int result = StaticClassWithVariables.maxPackage - StaticClassWithVariables.supportTanksCount * 2
            - StaticClassWithVariables.supportMRLCount * 2 - StaticClassWithVariables.repairKeysCount - StaticClassWithVariables.reloadsCount;
        // Result is clamped so the space is never reported as negative.
        if (result < 0)
            result = 0;
        return result;
    }

    //common function for initialization
    public static void Initialization(int sceneNum) {
        // Without the GRFXINITIALIZED key, the scene number is stored and the performance test
        // scene is loaded. The statistic, the MainTankScript reference and the CP reset are still
        // set before the early return.
        bool grfxInited = PlayerPrefs.HasKey("GRFXINITIALIZED");
        StaticClassWithVariables.CPFromScene = 0;
        StaticClassWithVariables.statistic = new Statistic();
        // Needs an object named MainBattleTank with a MainTankScript in the scene.
        StaticClassWithVariables.MainTankScript = GameObject.Find("MainBattleTank").GetComponent<MainTankScript>();
        if (!grfxInited) {
            StaticClassWithVariables.savedLevelNum = sceneNum;
            Application.LoadLevel("PerfomanceTest");
            return;
        }
        //if it is the first time of initialization - we need to check gui effects perfomance
        //else we simply initialize something
        Time.timeScale = 1.2f;
        StaticClassWithVariables.onLevelQuitFlag = false;
        LoadGamePrefs();
        LoadCampaignData();
        // If grass is not allowed, visibility is forced off before the toggles are applied, so the
        // saved preference cannot turn grass on.
        if (!StaticClassWithVariables.gameSettings.grassCanBe)
            StaticClassWithVariables.gameSettings.grassVisibility = false;
        GrassToggle(StaticClassWithVariables.gameSettings.grassVisibility);
        ShadowsToggle(StaticClassWithVariables.gameSettings.shadowsEnabled);
        //startup init
        MainResContainer.instance.LoadXmlData(sceneNum);

        // Scene 0 is treated as the main menu; every other scene number starts gameplay.
        if (sceneNum == 0) {
            //if it is main menu scene - we do not need anything, but menu music
            AudioManager.SetMusic(MusicStat.Menu);
            StaticClassWithVariables.gameState = GameState.menu;
        } else {
            AudioManager.SetMusic(MusicStat.GamePlay);
            StaticClassWithVariables.gameState = GameState.going;
        }
        GameObject.Find("MainCamera").camera.enabled = true;
        StaticClassWithVariables.CPFromScene = 0;
    }

    /// <summary>
    /// Keeps at most holesInSceneCount holes: with a limit of 3, adding a fourth destroys the
    /// first. Only one hole is removed per call.
    /// </summary>
    public static void ManageHoles(GameObject newHole) {
        holes.Add(newHole);
        if (holes.Count > StaticClassWithVariables.holesInSceneCount) {
            GameObject.Destroy(holes[0]);
            holes.RemoveAt(0);
        }
    }

    //before first time initialization - some stuff
    public static void FirstTimeInitialization() {
        if (!firstTimeInitialization)
            return;
        Debug.Log("First time init");
        firstTimeInitialization = false;
        // A target frame rate of -1 leaves the platform default in place.
        Application.targetFrameRate = -1;
        if (StaticClassWithVariables.isDeskTopVersion)
            Screen.SetResolution(408, 680, false);
    }

    //quit from game
    public static void QuitApplication() {
        // Only the settings, CP and skills are written here; campaign progress is written by
        // SaveCampaignData.
        SaveGamePrefs();
        Application.Quit();
    }

    public static void LoadGamePrefs() {
        // Starts from a fresh GameSettings and overrides only the keys that exist; booleans are
        // stored as the strings "true" and "false", and any other string reads as false.
        StaticClassWithVariables.gameSettings = new GameSettings();
        if (PlayerPrefs.HasKey("GRFX_GRASS_CAN_BE")) {
            StaticClassWithVariables.gameSettings.grassCanBe = PlayerPrefs.GetString("GRFX_GRASS_CAN_BE") == "true";
        }
        if (PlayerPrefs.HasKey("GRFX_GRASS_VISIBILITY")) {
            StaticClassWithVariables.gameSettings.grassVisibility = PlayerPrefs.GetString("GRFX_GRASS_VISIBILITY") == "true";
        }
        if (PlayerPrefs.HasKey("GRFX_SHADOWS")) {
            StaticClassWithVariables.gameSettings.shadowsEnabled = PlayerPrefs.GetString("GRFX_SHADOWS") == "true";
        }
        if (PlayerPrefs.HasKey("MUSIC_ENABLED")) {
            StaticClassWithVariables.gameSettings.musicEnabled = PlayerPrefs.GetString("MUSIC_ENABLED") == "true";
        }

        //LoadCp And Skills
        if (PlayerPrefs.HasKey("CP")) {
            StaticClassWithVariables.TotalCP = PlayerPrefs.GetInt("CP");
        } else
            StaticClassWithVariables.TotalCP = 0;
        if (PlayerPrefs.HasKey("SKILLS")) {
            String b64SkillsKey = PlayerPrefs.GetString("SKILLS");
            // Skills are stored as a Base64 string of the bytes from BinarySerialization.Extender.
            StaticClassWithVariables.Skills = BinarySerialization.Extender.GetObject<int[]>(System.Convert.FromBase64String(b64SkillsKey), 0);
        } else
            StaticClassWithVariables.Skills = new int[9];

        // Capacity is 10 plus 5 per capacity skill level: level 2 gives 20.
        StaticClassWithVariables.maxPackage = (int)getSkillsEffect(SkillsID.MainTankCapacity);
    }

    //saving funcs
    public static void SaveGamePrefs() {
        string boolString;
        boolString = StaticClassWithVariables.gameSettings.grassVisibility ? "true" : "false";
        PlayerPrefs.SetString("GRFX_GRASS_VISIBILITY", boolString);
        boolString = StaticClassWithVariables.gameSettings.shadowsEnabled ? "true" : "false";
        PlayerPrefs.SetString("GRFX_SHADOWS", boolString);
        boolString = StaticClassWithVariables.gameSettings.musicEnabled ? "true" : "false";
        PlayerPrefs.SetString("MUSIC_ENABLED", boolString);
        //cp and skills save
        PlayerPrefs.SetInt("CP", StaticClassWithVariables.TotalCP);
        // Mirrors the decoding in LoadGamePrefs: bytes from BinarySerialization.Extender encoded
        // as Base64.
        PlayerPrefs.SetString("SKILLS", System.Convert.ToBase64String(BinarySerialization.Extender.GetBytes(StaticClassWithVariables.Skills)));

        PlayerPrefs.Save();
    }

    public static void ResetGamePrefs() {
        // DeleteAll also removes GRFXINITIALIZED and CAMPAIGNDATA; only the game prefs are then
        // reloaded into memory.
        PlayerPrefs.DeleteAll();
        LoadGamePrefs();
    }

    //camera shake
    public static void ShakeCamera() {
        GameObject.Find("MainCamera").GetComponent<CameraScript>().ShakeCamera();
    }

    //button with sound OnMouseDown
    public static bool ButtonWithSound(UnityEngine.Rect position, string text, UnityEngine.GUIStyle style, SoundsID sID = SoundsID.ShortMenu, bool _activeStat = true) {
        // When inactive, draws a non-clickable box with the same style and reports no click.
        if (!_activeStat) {
            UnityEngine.GUI.Box(position, text, style);
            return false;
        }
        if (UnityEngine.GUI.Button(position, text, style)) {
            // The SoundsID value is used directly as the index into the sounds array.
            AudioManager.PlayMenuSound(MainResContainer.instance.sounds[(int)sID]);
            return true;
        }
        return false;
    }

    //button with sound OnMouseClick
    public static bool ToggleButton(UnityEngine.Rect position, bool toggleFlag, string text, UnityEngine.GUIStyle style, SoundsID sID = SoundsID.ShortMenu, bool _activeStat = true) {
        // When inactive, draws only the background texture for the current state, without text,
        // and returns the flag unchanged.
        if (!_activeStat) {
            UnityEngine.Texture2D tex = toggleFlag ? style.onNormal.background : style.normal.background;
            UnityEngine.GUI.DrawTexture(position, tex, ScaleMode.StretchToFill);
            return toggleFlag;
        }
        bool result = UnityEngine.GUI.Toggle(position, toggleFlag, text, style);
        // The sound plays only when the toggle actually changed state.
        if (result != toggleFlag) {
            AudioManager.PlayMenuSound(MainResContainer.instance.sounds[(int)sID]);
            return result;
        }
        return result;
    }

    //graphics functions
    public static void ShadowsToggle(bool stat) {
        // Needs a scene object named exactly "Directional light" with a light component.
        GameObject go = GameObject.Find("Directional light");
        if (stat)
            go.light.shadows = LightShadows.Hard;
        else
            go.light.shadows = LightShadows.None;
    }

    public static void GrassToggle(bool stat) {
        // Grass is shown or hidden by setting the terrain detail density to 1 or 0.
        Terrain terrainGo = (GameObject.Find("MainTerrain").GetComponent("Terrain") as Terrain);
        if (stat)
            terrainGo.detailObjectDensity = 1.0f;
        else
            terrainGo.detailObjectDensity = 0.0f;
    }

    //full update of per sec services
    //one frame check
    public static void OneFrameService() {
        buildCheckTimer += Time.deltaTime;
        // The recount runs once the timer passes one second; resetting to 0 drops the leftover
        // fraction of time.
        if (buildCheckTimer > 1) {
            buildCheckTimer = 0.0f;
            CheckPosibilityOfBuild();
        }
    }

    //build posibility
    public static void CheckPosibilityOfBuild() {
        ICollection<GameObject> objs = StaticClassWithVariables.AllActiveObjects.Keys;
        int friendlyObjects = 0;
        int enemyObjects = 0;
        // Only Blue and Red objects are counted; objects of any other side are ignored.
        foreach (var objKey in objs) {
            if (StaticClassWithVariables.AllActiveObjects[objKey].MySide == ObjSide.Blue) {
                friendlyObjects++;
            }
            if (StaticClassWithVariables.AllActiveObjects[objKey].MySide == ObjSide.Red) {
                enemyObjects++;
            }
        }
        //friendly
        StaticClassWithVariables.friendlyObjects = friendlyObjects;
        // Building stays allowed while the count is at or below the limit: with a limit of 10, a
        // count of 10 still allows it and 11 does not.
        if (friendlyObjects > StaticClassWithVariables.MaxMyObjsAllowed)
            StaticClassWithVariables.friendlyCanBuildMore = false;
        else
            StaticClassWithVariables.friendlyCanBuildMore = true;
        //red
        StaticClassWithVariables.enemyObjects = enemyObjects;
        if (enemyObjects > StaticClassWithVariables.MaxEnemyObjsAllowed)
            StaticClassWithVariables.enemyCanBuildMore = false;
        else
            StaticClassWithVariables.enemyCanBuildMore = true;
    }

    //skills effect temp function
    public static float getSkillsEffect(SkillsID _skill) {
        // Each skill level adds a fixed step to a base of 1, except capacity, which is a slot
        // count. Example: FirePower level 3 gives 1 + 0.2 * 3 = 1.6. Unlisted skills return 0, and
        // Skills must already be loaded.
        switch (_skill) {
            case SkillsID.MainTankVelocityAndManeuverability:
                return 1 + 0.1f * StaticClassWithVariables.Skills[(int)SkillsID.MainTankVelocityAndManeuverability];
            case SkillsID.MainTankShootRate:
                return 1 + 0.1f * StaticClassWithVariables.Skills[(int)SkillsID.MainTankShootRate];
            case SkillsID.MainTankCapacity:
                return 10 + 5 * StaticClassWithVariables.Skills[(int)SkillsID.MainTankCapacity];
            case SkillsID.FirePower:
                return 1 + 0.2f * StaticClassWithVariables.Skills[(int)SkillsID.FirePower];
            case SkillsID.ArmorQuality:
                return 1 + 0.2f * StaticClassWithVariables.Skills[(int)SkillsID.ArmorQuality];
            case SkillsID.Economic:
                return 1 + 0.2f * StaticClassWithVariables.Skills[(int)SkillsID.Economic];
            case SkillsID.PriceForKill:
                return 1 + 0.3f * StaticClassWithVariables.Skills[(int)SkillsID.PriceForKill];
            case SkillsID.RepairQuality:
                return 1 + 0.2f * StaticClassWithVariables.Skills[(int)SkillsID.RepairQuality];
            default:
                return 0;
        }
    }

    //campaign settings
    public static void LoadCampaignData() {
        // Restores the stored array if present; otherwise 16 fresh SceneInfo entries are created.
        if (PlayerPrefs.HasKey("CAMPAIGNDATA")) {
            String b64campKey = PlayerPrefs.GetString("CAMPAIGNDATA");
            StaticClassWithVariables.sceneInfo = BinarySerialization.Extender.GetObject<SceneInfo[]>(System.Convert.FromBase64String(b64campKey), 0);
        } else {
            StaticClassWithVariables.sceneInfo = new SceneInfo[16];
            for (int i = 0; i < StaticClassWithVariables.sceneInfo.Length; i++)
                StaticClassWithVariables.sceneInfo[i] = new SceneInfo();
        }
        // Playability is recomputed on every load rather than taken from storage. A full version
        // opens every scene; otherwise the promo version opens indexes 0 to 5 and other versions
        // open 0 to 3.
        for (int i = 0; i < StaticClassWithVariables.sceneInfo.Length; i++) {
            StaticClassWithVariables.sceneInfo[i].canBeplayed = true;
            if (!StaticClassWithVariables.isFullVersion) {
                int maxScene = StaticClassWithVariables.isPromoVersion ? 5 : 3;
                if (i > maxScene)
                    StaticClassWithVariables.sceneInfo[i].canBeplayed = false;
            }
        }
    }

    public static void SaveCampaignData() {
        // Uses the same Base64 and BinarySerialization encoding that LoadCampaignData decodes.
        string b64campKey = System.Convert.ToBase64String(BinarySerialization.Extender.GetBytes(StaticClassWithVariables.sceneInfo));
        PlayerPrefs.SetString("CAMPAIGNDATA", b64campKey);
        PlayerPrefs.Save();
    }

    public static bool isMobileType(GameObject go) {
        // Objects not registered in AllActiveObjects are never mobile; registered Tank and MRL
        // entries are.
        if (StaticClassWithVariables.AllActiveObjects.ContainsKey(go)) {
            switch (StaticClassWithVariables.AllActiveObjects[go].Mytype) {
                case ActiveObjType.Tank:
                case ActiveObjType.MRL:
                    return true;
            }
        }
        return false;
    }
}
