using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's shared state and its fixed prices and limits; static, so it lives across scene loads.
/// </summary>
public static class StaticClassWithVariables {

	//objects of the scene, keyed by the object holding their script
	public static Dictionary<GameObject, AllActiveObjectsScript> AllActiveObjects = new Dictionary<GameObject, AllActiveObjectsScript>();

	public static GameState gameState = GameState.notStartedYet;

	//command points
	public static int CPFromScene;
	public static int TotalCP;

	//money and the main tank's package
	public static int money = 500;
	public static int enemyMoney = 5000;
	public static int repairKeysCount = 2;
	public static int reloadsCount = 2;
	public static int supportTanksCount = 1;
	public static int supportMRLCount = 1;
	public static int maxPackage;

	//technologies: level of each skill and the CP price of each level
	public static int[] Skills = new int[9];
	public static readonly int[][] SkillPrice = new int[][] {
		new int[] {5, 10},
		new int[] {5, 10},
		new int[] {5, 10, 15},
		new int[] {10, 20, 30},
		new int[] {10, 20, 30},
		new int[] {5, 10},
		new int[] {5, 10},
		new int[] {5, 10},
		new int[] {20}
	};

	public static SceneInfo[] sceneInfo;
	public static GameSettings gameSettings = new GameSettings();
	public static Statistic statistic = new Statistic();
	public static Statistic savedStatistic;

	public static MainTankScript MainTankScript;
	public static int savedLevelNum;
	public static bool onLevelQuitFlag;

	//object census, see StaticServiceClass.CheckPosibilityOfBuild
	public static int friendlyObjects;
	public static int enemyObjects;
	public static bool friendlyCanBuildMore = true;
	public static bool enemyCanBuildMore = true;

	//prices and limits
	public const int TankCost = 200;
	public const int MRLCost = 300;
	public const int RepairCost = 100;
	public const int ReloadCost = 50;
	public const int MaxMyObjsAllowed = 12;
	public const int MaxEnemyObjsAllowed = 15;
	public const int holesInSceneCount = 10;
	//health one repair restores before the repair skill
	public const float RepairPoints = 100;

	//store page of the full version
	public const string MyUrl = "https://example.com/full-version";

	public const bool debugflag = false;
	public const bool isSound = true;
	public const bool isDeskTopVersion = false;
	public const bool isFullVersion = false;
	public const bool isPromoVersion = false;
	public const bool adBannerInThisGame = true;

	public static float getRepairPoints() {
		return RepairPoints * StaticServiceClass.getSkillsEffect(SkillsID.RepairQuality);
	}

	//money for a destroyed object, before the PriceForKill skill
	public static int priceForKill(GameObject go) {
		switch (AllActiveObjects[go].Mytype) {
			case ActiveObjType.Tank:
			case ActiveObjType.APC:
				return 100;
			case ActiveObjType.MRL:
				return 120;
			case ActiveObjType.CannonTurret:
			case ActiveObjType.RocketTurret:
				return 150;
			case ActiveObjType.ResourceBuilding:
			case ActiveObjType.Factory:
				return 250;
			case ActiveObjType.Fort:
				return 500;
			default:
				return 0;
		}
	}
}
