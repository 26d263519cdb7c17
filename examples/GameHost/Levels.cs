/*
 * Builds a level's scene in code from its index. Index 17 gets only the graphics test. Every other
 * index first gets a common setup: MainGameObj with the game's managers and a filled
 * MainResContainer, two downward cameras, a light, the ground collider, the pathfinding graph and
 * the main tank. Then it gets the level's own objects from Battle or Academy. Names gives each
 * index its level name.
 */
using UnityEngine;

/// <summary>
/// Builds each level in code when the engine loads it: what every level has, then the level's own objects.
/// </summary>
static class Levels
{
	/// <summary>
	/// Eighteen names: 0 the main menu, 1 the academy, 2 to 16 the missions, and 17 the graphics
	/// test that Build checks for.
	/// </summary>
	public static string[] Names = {
		"MainMenu", "Academy", "Mission2", "Mission3", "Mission4", "Mission5", "Mission6", "Mission7", "Mission8",
		"Mission9", "Mission10", "Mission11", "Mission12", "Mission13", "Mission14", "Mission15", "Mission16", "PerfomanceTest"
	};

	public static void Build(int index)
	{
		// The graphics test is a level of its own: a MainDoScript here would send it to itself again.
		if (index == 17) {
			PerfomanceTest();
			return;
		}
		GameObject main = new GameObject("MainGameObj");
		main.AddComponent<MainDoScript>();
		main.AddComponent<MainInterfaceScript>().Prefab3dText = Units.FloatingText;
		main.AddComponent<RunTimeService>();
		main.AddComponent<LANNORIO_Helper>();
		FillResources(main.AddComponent<MainResContainer>());
		main.AddComponent<PathFindInterface>();
		Child(main, "audiobox").AddComponent<AudioSource>();
		GameObject musicBox = Child(main, "musicBox");
		musicBox.AddComponent<AudioSource>();
		musicBox.AddComponent<MusicBoxScr>();

		GameObject mainCamera = NewCamera("MainCamera", new Vector3(30, 30, 12));
		CameraScript shake = mainCamera.AddComponent<CameraScript>();
		shake.ShakeDir = new Vector3(1, 0, 1);
		shake.maxK = 0.2f;
		Rigidbody body = mainCamera.AddComponent<Rigidbody>();
		body.mass = 60;
		body.drag = 3;
		// This camera sits 8.75 above the campaign map that Menus places at y -60 and looks down
		// like MainCamera, so it shows the map.
		NewCamera("Interface1Camera", new Vector3(-32.5f, -51.25f, -35.48f));
		new GameObject("Directional light").AddComponent<Light>();
		new GameObject("watermark").AddComponent<TextMesh>();

		GameObject terrain = new GameObject("MainTerrain");
		terrain.AddComponent<Terrain>();
		// With this center and size the box spans x -5 to 65 and z -20 to 105, and its top face
		// lies at y 0, the ground the units stand on.
		BoxCollider ground = terrain.AddComponent<BoxCollider>();
		ground.center = new Vector3(30, -0.5f, 42.5f);
		ground.size = new Vector3(70, 1, 125);

		AstarPath astar = new GameObject("AstarPath").AddComponent<AstarPath>();
		astar.origin = new Vector3(0, 0, -10);
		// With 30 by 55 nodes of size 2 the graph covers 60 by 110 world units; the mask selects
		// Units.ObstacleLayer alone.
		astar.nodeSize = 2;
		astar.width = 30;
		astar.depth = 55;
		astar.obstacleLayerMask = 1 << Units.ObstacleLayer;

		// The tank is placed before the level's own objects because Academy.Build looks it up with
		// GameObject.Find("MainBattleTank").
		Units.MainBattleTank(new Vector3(30, 0, 12));
		if (index == 0)
			Battle.BuildBackground();
		else if (index == 1)
			Academy.Build();
		else
			Battle.Build(index);
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static GameObject NewCamera(string name, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.transform.rotation = Quaternion.Euler(90, 0, 0);
		go.AddComponent<Camera>().orthographicSize = 12;
		return go;
	}

	// The scene's shared assets; Units fills the prefabs.
	static void FillResources(MainResContainer res)
	{
		// This order sets the indices of MainResContainer.sounds, so 8 and 9 are the select and
		// close sounds that SoundsID names.
		string[] sounds = { "civilian destroyed", "building destroyed", "fort destroyed", "vehicle destroyed", "cannon shot",
			"rocket launch", "debug", "level up", "select", "close", "support arrived", "red tank built" };
		res.sounds = new AudioClip[sounds.Length];
		// The first four, the destruction sounds, get 3-second clips; the rest get 1 second.
		for (int i = 0; i < sounds.Length; i++) res.sounds[i] = Menus.Clip(sounds[i], i < 4 ? 3 : 1);
		res.lifeIndTextures = new[] { Menus.Tex("health low"), Menus.Tex("health half"), Menus.Tex("health full") };
		res.guiStyles = new[] { Menus.Style(18), Menus.Style(14), Menus.Style(14) };
		res.campaignResources.Greenway = Menus.Mat("Greenway");
		res.campaignResources.RedWay = Menus.Mat("RedWay");
		res.campaignResources.ZeroMaterial = Menus.Mat("ZeroMaterial");
		res.campaignResources.RedFlag = Menus.Mat("RedFlag");
		res.musicClips.Intro = Menus.Clip("menu theme", 60);
		res.musicClips.GamePlay = new[] { Menus.Clip("battle theme 1", 60), Menus.Clip("battle theme 2", 45) };
		res.gUIResources.MenuButton = Menus.Style(18);
		res.gUIResources.RadioButton = Menus.Style(18);
		res.gUIResources.RadioButton.normal.background = Menus.Tex("radio off");
		res.gUIResources.RadioButton.onNormal.background = Menus.Tex("radio on");
		res.gUIResources.SkillsBut = Menus.Style(16);
		res.gUIResources.SkillsButDisabled = Menus.Style(16);
		res.gUIResources.LoadingTextureGUI = Menus.Tex("loading");
		res.textureResources.ProgressBarElement = new[] { Menus.Tex("level open"), Menus.Tex("level researched"), Menus.Tex("level pending") };
		Units.FillResources(res);
	}

	// Two gears turn while GraphicsPerfomanceTest measures the frame rate.
	static void PerfomanceTest()
	{
		// The two gears are empty objects, and this level has no MainGameObj, cameras or ground.
		GraphicsPerfomanceTest test = new GameObject("PerfomanceTest").AddComponent<GraphicsPerfomanceTest>();
		test.leftObj = new GameObject("Gear1");
		test.rightObj = new GameObject("Gear2");
	}
}
