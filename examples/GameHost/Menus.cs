using UnityEngine;

/// <summary>
/// The menu prefabs and the prefabs that every level instantiates, built in code as the scene's assets,
/// and the plain placeholder assets (clips, textures, materials, styles) that the host hands to scripts.
/// </summary>
static class Menus
{
	public static void RegisterAssets()
	{
		EngineHost.BuildingAssets = true;
		Prefab<MainMenuObjectScr>("menus/MainMenu");
		Prefab<CampaignMenuScr>("menus/CampaignMenu");
		Prefab<TechnologyMenu>("menus/TechnologiesMenu");
		Prefab<OptionsMenuScr>("menus/OptionsMenu");
		Prefab<CreditsMenuScr>("menus/CreditsMenu");
		Prefab<MainTankMenu>("menus/MainTankMenu");
		Prefab<FriendlyVehicleMenu>("menus/FriendlyVehicleMenu");
		Prefab<TurretsResourceBuildingsMenu>("menus/TurretsResourceBuildingsMenu");
		Prefab<FortMenu>("menus/FortMenu");
		Prefab<FactoryMenu>("menus/FactoryMenu");
		Prefab<AdmobAdAgent>("AdmobAdAgent");
		Prefab<AdmobAdListener>("AdmobAdListener");
		Prefab<Messenger>("Messenger").messStyle.fontSize = 16;
		Prefab<AudioSource>("sounds/AudioSource");
		CampaignMap();
		EngineHost.BuildingAssets = false;
	}

	static T Prefab<T>(string path) where T : Component
	{
		GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		EngineHost.RegisterAsset(path, go);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The campaign map, seen from above by Interface1Camera (CampaignMenuScr moves it to x -32.5, z -35.48,
	/// 51.25 below the ground). The map lies in its local x-y plane, turned to face that camera, so a drag
	/// moves it along the screen. The 16 mission flags snake through four columns; "Way<N>" joins the flags
	/// of missions N-2 and N-1.
	/// </summary>
	static void CampaignMap()
	{
		GameObject map = new GameObject("CampaignGo");
		map.transform.position = new Vector3(-32.5f, -60, -35.48f);
		map.transform.rotation = Quaternion.Euler(90, 0, 0);
		EngineHost.RegisterAsset("menus/CampaignGo", map);
		Vector3[] flags = new Vector3[16];
		for (int i = 0; i < 16; i++) {
			int column = i / 4, row = column % 2 == 0 ? i % 4 : 3 - i % 4;
			flags[i] = new Vector3(-3 + 8 * column, -6 + 5 * row, 0);
			GameObject flag = Child(map, "missObjOnMap", flags[i], Mat("Flag"));
			flag.AddComponent<MissObjOnMapScr>().missionumber = i;
			flag.AddComponent<BoxCollider>().size = new Vector3(1.2f, 1.2f, 1.2f);
			GameObject label = Child(flag, "label", new Vector3(0, 0, -0.5f), null);
			label.AddComponent<TextMesh>();
		}
		for (int n = 2; n <= 16; n++)
			Child(map, "Way" + n, (flags[n - 2] + flags[n - 1]) / 2, Mat("Way")).AddComponent<CampaignWayScr>();
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition, Material material)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		go.transform.localRotation = Quaternion.identity;
		go.AddComponent<MeshRenderer>().material = material;
		return go;
	}

	public static AudioClip Clip(string name, float seconds)
	{
		return new AudioClip(name, seconds);
	}

	public static Texture2D Tex(string name)
	{
		return new Texture2D(name);
	}

	public static Material Mat(string name)
	{
		return new Material(name);
	}

	public static GUIStyle Style(int fontSize)
	{
		GUIStyle style = new GUIStyle();
		style.fontSize = fontSize;
		return style;
	}
}
