using UnityEngine;
using System;
using System.Xml;

/// <summary>
/// The scene's shared assets (set in the scene) and the game's texts and waves (read from the data
/// file Resources/gamedata).
/// </summary>
public class MainResContainer : MonoBehaviour {
	public static MainResContainer instance;

	//0 civilian, 1 building, 2 fort, 3 vehicle destroyed; 4 cannon, 5 rocket fired; 7 level up;
	//8 select, 9 close; 10 support unit, 11 red tank
	public AudioClip[] sounds;
	//0 dust, 2 burning hole, 3 debris
	public GameObject[] EnvPrefabs;
	//0 muzzle flash, 1 shell, 2 hit, 3 vehicle explosion, 4 building explosion, 5 rocket burst,
	//6 rocket, 7 fort explosion
	public GameObject[] WeaponPrefabs;
	//0 spawn smoke
	public GameObject[] visualEffects;
	//0 support tank, 1 support MRL
	public GameObject[] goPrefab;
	public Texture2D[] lifeIndTextures;
	public GUIStyle[] guiStyles;

	public CampaignResources campaignResources;
	public MusicClips musicClips;
	public GUIResources gUIResources;
	public TextureResources textureResources;
	public SkillsTxt skillsTxt;

	[Serializable]
	public class CampaignResources {
		public Material Greenway;
		public Material RedWay;
		public Material ZeroMaterial;
		public Material RedFlag;
	}

	[Serializable]
	public class MusicClips {
		public AudioClip Intro;
		public AudioClip[] GamePlay;
	}

	[Serializable]
	public class GUIResources {
		public GUIStyle MenuButton;
		public GUIStyle RadioButton;
		public GUIStyle SkillsBut;
		public GUIStyle SkillsButDisabled;
		public Texture LoadingTextureGUI;
	}

	[Serializable]
	public class TextureResources {
		public Texture[] ProgressBarElement;
	}

	[Serializable]
	public class SkillsTxt {
		public string[] Title;
		public string[] Description;
	}

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// Fills the technologies' and missions' texts and, where the level has an enemy AI, its waves
	/// and starting budget: level 0 gets the menu's background battle, level n mission n.
	/// </summary>
	public void LoadXmlData(int sceneNum) {
		XmlDocument doc = new XmlDocument();
		doc.LoadXml((Resources.Load("gamedata") as TextAsset).text);

		XmlNodeList technologies = doc.SelectNodes("/gamedata/technologies/technology");
		skillsTxt.Title = new string[technologies.Count];
		skillsTxt.Description = new string[technologies.Count];
		for (int i = 0; i < technologies.Count; i++) {
			skillsTxt.Title[i] = technologies[i].Attributes["title"].Value;
			skillsTxt.Description[i] = technologies[i].Attributes["description"].Value;
		}

		XmlNodeList missions = doc.SelectNodes("/gamedata/missions/mission");
		for (int i = 0; i < missions.Count; i++) {
			StaticClassWithVariables.sceneInfo[i].MissionName = missions[i].Attributes["name"].Value;
			StaticClassWithVariables.sceneInfo[i].MissionText = missions[i].Attributes["text"].Value;
		}

		if (AIMainStatic.instance == null) return;
		XmlNode level = sceneNum == 0 ? doc.SelectSingleNode("/gamedata/menubattle") : missions[sceneNum - 1];
		XmlNodeList waves = level.SelectNodes("wave");
		AIMainStatic.instance.waves = new WaveType[waves.Count];
		for (int i = 0; i < waves.Count; i++) {
			AIMainStatic.instance.waves[i] = new WaveType(int.Parse(waves[i].Attributes["count"].Value),
				(ActiveObjType)Enum.Parse(typeof(ActiveObjType), waves[i].Attributes["target"].Value));
		}
		StaticClassWithVariables.enemyMoney = 5000;
	}
}
