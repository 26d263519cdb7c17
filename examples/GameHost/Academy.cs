using UnityEngine;

/// <summary>
/// Level 1, the academy: AcademyScript with the main tank, the enemy tank, the blue factory and the
/// green area marker, and the enemy fort FortV2Red. The zone (where AcademyScript puts the marker) lies
/// ahead of the main tank, the enemy tank beyond the main gun's reach from it, the factory beside it; the
/// fort stands far enough off that a support tank deployed near the fight does not see it before the last
/// task. The marker, the enemy tank and the factory wait, inactive, for their step.
/// </summary>
static class Academy
{
	public static void Build()
	{
		Units.Markers();
		AcademyScript academy = new GameObject("Academy").AddComponent<AcademyScript>();
		academy.mainTank = GameObject.Find("MainBattleTank");
		academy.arrowTexture = Menus.Tex("arrow");

		// A flat green square, scaled and moved by AcademyScript; no collider, so a tap on it reaches the ground.
		academy.areaMarker = new GameObject("AreaMarker");
		academy.areaMarker.transform.position = new Vector3(32, 1, 53);
		academy.areaMarker.transform.rotation = Quaternion.Euler(90, 0, 0);
		academy.areaMarker.AddComponent<MeshRenderer>().sharedMaterial = Menus.Mat("GreenZone");
		academy.areaMarker.SetActive(false);

		academy.enemyTank = Units.Tank("TankRED", ObjSide.Red, new Vector3(26, 0, 68));
		academy.enemyTank.SetActive(false);
		academy.factoryBlue = Units.Factory("FactoryBlue", ObjSide.Blue, ActiveObjType.Factory, new Vector3(24, 0, 52));
		academy.factoryBlue.SetActive(false);
		Units.Fort("FortV2Red", ObjSide.Red, new Vector3(50, 0, 95));
	}
}
