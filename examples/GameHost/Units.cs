using UnityEngine;

/// <summary>
/// The battle's prefabs (support units, the red tank, shells, rockets, effects, floating text, the
/// level-up star) and the builders of units, buildings and markers, with the child names, components and
/// inspector values the scripts look up. Units and buildings keep their collider on the root, and the
/// root stands at the height a tank spawns at, so every shot flies level above the ground. Buildings lie
/// on ObstacleLayer, which the pathfinding graph avoids.
/// </summary>
static class Units
{
	public const int ObstacleLayer = 8;
	const float Height = 0.34f;

	public static GameObject FloatingText;
	static GameObject redTank;
	static GameObject[] envPrefabs, weaponPrefabs, visualEffects, goPrefab;

	public static void RegisterAssets()
	{
		EngineHost.BuildingAssets = true;
		FloatingText = Effect("FloatingText", null);
		FloatingText.AddComponent<TextMesh>();
		FloatingText.AddComponent<TextPref>();
		EngineHost.RegisterAsset("starplane", Effect("starplane", null));

		GameObject dust = new GameObject("Dust");
		dust.AddComponent<ParticleSystem>();
		envPrefabs = new[] { dust, Effect("Crater", null), Effect("BurningHole", null), Effect("Debris", null) };
		GameObject shell = Effect("Shell", null);
		shell.AddComponent<CannonBulletScript>();
		GameObject rocket = Effect("Rocket", null);
		rocket.AddComponent<Rocket>();
		weaponPrefabs = new[] { Effect("MuzzleFlash", null), shell, Effect("Hit", null), Effect("VehicleExplosion", null),
			Effect("BuildingExplosion", null), Effect("RocketBurst", null), rocket, Effect("FortExplosion", null) };

		GameObject smoke = Effect("SpawnSmoke", null);
		smoke.renderer.material = Menus.Mat("Smoke");
		bornEvent fade = smoke.AddComponent<bornEvent>();
		fade.movingAni = smoke.AddComponent<Animation>();
		fade.AlphaChannel = 0.5f;
		visualEffects = new[] { smoke };

		goPrefab = new[] { Tank("TankBLUE", ObjSide.Blue, Vector3.zero), Mrl("MRLBLUE") };
		redTank = Tank("TankRED", ObjSide.Red, Vector3.zero);
		EngineHost.BuildingAssets = false;
	}

	public static void FillResources(MainResContainer res)
	{
		res.EnvPrefabs = envPrefabs;
		res.WeaponPrefabs = weaponPrefabs;
		res.visualEffects = visualEffects;
		res.goPrefab = goPrefab;
	}

	// The player's tank, facing the red side (+z): a vehicle drives along its right.
	public static GameObject MainBattleTank(Vector3 position)
	{
		GameObject go = Vehicle("MainBattleTank", position, Quaternion.Euler(0, -90, 0));
		Gun<Cannon>(go, 1.5f, 12, 30, 40);
		Part(Part(Part(go, "Corpus_001"), "Tower_001"), "Cannon");
		MainTankScript tank = Unit<MainTankScript>(go, ObjSide.Blue, ActiveObjType.Tank, 400, 2);
		tank.minDistancetoAim = 1;
		tank.closeDistanceToTarget = 0.5f;
		return go;
	}

	public static GameObject Tank(string name, ObjSide side, Vector3 position)
	{
		GameObject go = Vehicle(name, position, Quaternion.identity);
		Gun<Cannon>(go, 2, 10, 30, side == ObjSide.Blue ? 30 : 25);
		Part(Part(Part(go, "Corpus_001"), "Tower_001"), "Cannon_001");
		TankScript tank = Unit<TankScript>(go, side, ActiveObjType.Tank, side == ObjSide.Blue ? 200 : 150, side == ObjSide.Blue ? 2 : 1);
		// Blue units stay close to their defend point or the main tank; red ones stop short of the building they attack.
		tank.minDistancetoAim = side == ObjSide.Blue ? 2 : 6;
		tank.closeDistanceToTarget = 1;
		tank.minDistanceToAttackedEnemyTarget = 7;
		return go;
	}

	// The MRL spawns higher than a tank; its turret sits at the firing height.
	static GameObject Mrl(string name)
	{
		GameObject go = Vehicle(name, Vector3.zero, Quaternion.identity);
		Gun<RocketLauncher>(go, 4, 14, 15, 40);
		GameObject turret = Part(go, "Turret");
		turret.transform.localPosition = new Vector3(0, -0.3f, 0);
		Part(turret, "RocketPod");
		MobileRocketLauncher mrl = Unit<MobileRocketLauncher>(go, ObjSide.Blue, ActiveObjType.MRL, 150, 1);
		mrl.minDistancetoAim = 2;
		mrl.closeDistanceToTarget = 1;
		mrl.minDistanceToAttackedEnemyTarget = 10;
		return go;
	}

	public static GameObject CannonTurret(string name, ObjSide side, Vector3 position)
	{
		GameObject go = Building(name, position, 2.5f);
		Gun<Cannon>(go, 2, 12, 30, 30);
		Part(Part(Part(go, "CannonTurretV4"), "2_001"), "2_000");
		CannonTurretScript turret = Unit<CannonTurretScript>(go, side, ActiveObjType.CannonTurret, 300, 3);
		turret.fire1 = Fire(go);
		turret.fire2 = Fire(go);
		return go;
	}

	public static GameObject Fort(string name, ObjSide side, Vector3 position)
	{
		GameObject go = Building(name, position, 4);
		Part(go, "Propeller");
		Fort fort = Unit<Fort>(go, side, ActiveObjType.Fort, side == ObjSide.Blue ? 800 : 500, 4);
		fort.propspeed = 100;
		fort.fire = new[] { Fire(go), Fire(go), Fire(go) };
		return go;
	}

	// A factory, or a refinery (type ResourceBuilding): a red factory builds red tanks at its pull point.
	public static GameObject Factory(string name, ObjSide side, ActiveObjType type, Vector3 position)
	{
		GameObject go = Building(name, position, 3);
		Factory factory = Unit<Factory>(go, side, type, 400, 3);
		factory.detail1 = Part(go, "Crane");
		Part(go, "factorypullpoint").transform.localPosition = new Vector3(0, -Height, -5);
		factory.fire = new[] { Fire(go), Fire(go), Fire(go) };
		if (side == ObjSide.Red) factory.goTechnicPrefab[0] = redTank;
		return go;
	}

	// The move and attack markers and the ring that shows where a support unit would deploy.
	public static void Markers()
	{
		GameObject green = Effect("QuadAimGreen", null);
		green.renderer.enabled = false;
		green.AddComponent<Animation>().enabled = false;
		green.AddComponent<MoveAimMarkerScript>();
		GameObject red = Effect("QuadAimRed", null);
		red.renderer.enabled = false;
		red.AddComponent<AtkAimMarkerScript>();

		GameObject ring = new GameObject("buildPointer");
		RingScript rings = ring.AddComponent<RingScript>();
		rings.d = Effect("Ring", ring);
		rings.d.renderer.sharedMaterial = Menus.Mat("Ring");
		rings.e = Effect("RingArrows", ring);
		rings.t = Effect("TooFar", ring);
		rings.t.AddComponent<TextMesh>().text = "too far";
	}

	static GameObject Vehicle(string name, Vector3 position, Quaternion rotation)
	{
		GameObject go = Root(name, position, new Vector3(2.4f, 1.2f, 1.6f));
		go.transform.rotation = rotation;
		go.AddComponent<Rigidbody>();
		go.AddComponent<Seeker>();
		return go;
	}

	static GameObject Building(string name, Vector3 position, float size)
	{
		GameObject go = Root(name, position, new Vector3(size, 2, size));
		go.layer = ObstacleLayer;
		go.AddComponent<Pathfinding.UnityReferenceHelper>();
		return go;
	}

	static GameObject Root(string name, Vector3 position, Vector3 size)
	{
		GameObject go = Effect(name, null);
		go.transform.position = new Vector3(position.x, Height, position.z);
		go.AddComponent<BoxCollider>().size = size;
		return go;
	}

	static T Gun<T>(GameObject go, float rateOfFire, float range, float bulletSpeed, float damage) where T : Weapon
	{
		T gun = go.AddComponent<T>();
		gun.RateOfFire = rateOfFire;
		gun.RangeOfFire = range;
		gun.bulletSpeed = bulletSpeed;
		gun.Damage = damage;
		return gun;
	}

	static T Unit<T>(GameObject go, ObjSide side, ActiveObjType type, float health, float armor) where T : AllActiveObjectsScript
	{
		T unit = go.AddComponent<T>();
		unit.MySide = side;
		unit.Mytype = type;
		unit.Health = unit.MaxHealth = health;
		unit.Armor = armor;
		return unit;
	}

	// A flame on a damaged building, off until the building's script turns it on.
	static GameObject Fire(GameObject building)
	{
		GameObject go = Effect("Fire", building);
		go.transform.localPosition = Vector3.up;
		go.SetActive(false);
		return go;
	}

	// Something seen (it has a renderer) with no collider, so no ray meets it.
	static GameObject Effect(string name, GameObject parent)
	{
		GameObject go = parent == null ? new GameObject(name) : Part(parent, name);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	static GameObject Part(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}
}
