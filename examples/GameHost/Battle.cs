using UnityEngine;

/// <summary>
/// The battle levels (2 to 16, one map; the data file gives each its waves) and level 0's live battle
/// behind the main menu. Blue stands at low z, red at high z.
/// </summary>
static class Battle
{
	public static void Build(int level)
	{
		Units.Markers();
		Units.Fort("FortV2Blue", ObjSide.Blue, new Vector3(30, 0, 3));
		Units.Factory("RefineryBlue", ObjSide.Blue, ActiveObjType.ResourceBuilding, new Vector3(24, 0, 6));
		Units.Factory("FactoryBlue", ObjSide.Blue, ActiveObjType.Factory, new Vector3(36, 0, 6));
		RedFactory();
		GameObject turret = Units.CannonTurret("CannonTurretRed", ObjSide.Red, new Vector3(25, 0, 50));
		// The turret is a part of the red fort: it goes down with it.
		Units.Fort("FortV2Red", ObjSide.Red, new Vector3(30, 0, 62)).AddComponent<BuildingDestroying>().BuildingParts = new[] { turret };
		// A leftover debug cube: key A hides it (CubeTmp).
		GameObject cube = new GameObject("Cube");
		cube.transform.position = new Vector3(35, 0.5f, 15);
		cube.AddComponent<MeshRenderer>();
		cube.AddComponent<CubeTmp>();
	}

	// Red tanks attack the blue fort forever: there is no red fort to lose.
	public static void BuildBackground()
	{
		Units.Fort("FortV2Blue", ObjSide.Blue, new Vector3(30, 0, 3));
		RedFactory();
	}

	static void RedFactory()
	{
		Units.Factory("FactoryRed", ObjSide.Red, ActiveObjType.Factory, new Vector3(38, 0, 56)).AddComponent<AIMainStatic>();
		new GameObject("meetingpoint").transform.position = new Vector3(30, 0, 42);
	}
}
