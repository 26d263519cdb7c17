/*
 * Drives the battle scenes through a console host as a user would: it taps, drags, scrolls,
 * presses keys and waits, then reads the host's "screen" dump and the game's static state and
 * scene objects. Most tests start with Battle, which boots the game and loads level 2 directly.
 * WaitUntil advances game time in steps until a condition holds. RedTank spawns enemies, Unit
 * fetches a named object's AllActiveObjectsScript, and Flat measures distance on the ground plane.
 * Screen points map to the world from the camera's start: x = 30 + (px − 240) × 0.03 and z = 12 −
 * (py − 400) × 0.03.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The battles (jobs G7-G20, G21's battle side, G25), driven through the host as a user would. The camera
// starts over the main tank at x 30, z 12: a pixel is 0.03 units, screen up is +z.
public class BattleJobsTests
{
	// Mission 2 (level 2), started as the campaign's "to battle!" does once the ad is closed.
	static Host Battle(Action preset = null)
	{
		Host host = TestGame.Start(preset: preset);
		// The level is loaded directly, so the campaign menu and the ad are skipped. The short
		// wait then lets the new scene run before the tests look up its objects.
		Application.LoadLevel(2);
		host.Run("wait 0.1");
		return host;
	}

	static void WaitUntil(Host host, Func<bool> done, float seconds)
	{
		// Each pass waits a quarter second, so the loop waits at most seconds / 0.25 times (15
		// gives 60). done is checked before each wait and once more by the assertion, so a
		// condition that comes true on the last step still passes.
		for (float t = 0; t < seconds && !done(); t += 0.25f) host.Run("wait 0.25");
		Assert.True(done());
	}

	static GameObject RedTank(float x, float z)
	{
		// Clones of the red factory's first prefab are found as "TankRED(Clone)" by the tests. y
		// 0.34 is the height the tests also give the main tank.
		GameObject prefab = GameObject.Find("FactoryRed").GetComponent<Factory>().goTechnicPrefab[0];
		return (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, 0.34f, z), Quaternion.identity);
	}

	static AllActiveObjectsScript Unit(string name)
	{
		return GameObject.Find(name).GetComponent<AllActiveObjectsScript>();
	}

	static float Flat(Vector3 a, Vector3 b)
	{
		// Height is ignored: a tank at y 0.34 and a point at y 0 that differ by 1 in x are 1
		// apart.
		return new Vector2(a.x - b.x, a.z - b.z).magnitude;
	}

	/// <summary>
	/// The first tap, at 457 717, maps to x 30 + 217 × 0.03 = 36.51 and z 12 − 317 × 0.03 = 2.49.
	/// The second tap, at 340 400, maps to x 33, z 12.
	/// </summary>
	[Fact]
	public void G7_MainTankDrivesAroundBuildingsToATapAndKillsATappedEnemyForRewards()
	{
		Host host = Battle();
		Transform tank = GameObject.Find("MainBattleTank").transform;
		// The blue factory (x 34.5-37.5, z 4.5-7.5) stands on the straight way to x 36.5, z 2.5.
		host.Run("tap 457 717");
		Assert.True(GameObject.Find("QuadAimGreen").renderer.enabled);
		WaitUntil(host, () => {
			// This assertion runs on every poll, so the test fails as soon as the tank enters the
			// factory's footprint (widened by 0.5). Arriving alone would not prove it went around.
			Assert.False(tank.position.x > 34 && tank.position.x < 38 && tank.position.z > 4 && tank.position.z < 8);
			return Flat(tank.position, new Vector3(36.5f, 0, 2.5f)) < 1;
		}, 15);
		host.Run("tap 340 400");
		WaitUntil(host, () => Flat(tank.position, new Vector3(33, 0, 12)) < 1, 10);

		// The enemy stands 8 units straight ahead (+z) of where the tank stopped.
		GameObject enemy = RedTank(33, 20);
		int money = StaticClassWithVariables.money;
		TestGame.TapObject(host, "TankRED(Clone)");
		Assert.Equal(enemy.transform, StaticClassWithVariables.MainTankScript.FireAim);
		// !enemy uses the implicit bool conversion, which turns false once the tank is destroyed.
		WaitUntil(host, () => !enemy, 20);
		Assert.Contains("\"+100$\"", host.Run("screen"));
		Assert.Equal(money + 100, StaticClassWithVariables.money);
		Assert.Equal(1, StaticClassWithVariables.CPFromScene);
		Assert.Equal(1, StaticClassWithVariables.statistic.tanksKilled);
		Assert.Equal(1, StaticClassWithVariables.statistic.personalKills);
		// The range means at least one shot was spent and at most ten.
		Assert.InRange(StaticClassWithVariables.MainTankScript.shotsLeft, 20, 29);

		money = StaticClassWithVariables.money;
		// The red cannon turret is killed outright, without a fight, so the rewards can be
		// checked. The 0.2 s wait lets the 150 reward arrive.
		Unit("CannonTurretRed").getDamage(100000);
		host.Run("wait 0.2");
		Assert.Equal(money + 150, StaticClassWithVariables.money);
	}

	[Fact]
	public void G8_MainTankMenuRepairsReloadsAndHoldsFire()
	{
		Host host = Battle();
		MainTankScript tank = StaticClassWithVariables.MainTankScript;
		// Low health and 3 shots make both Repair and Reload apply. Tapping 240 400 hits the main
		// tank at the screen centre.
		tank.Health = 200;
		tank.shotsLeft = 3;
		tank.FireAim = GameObject.Find("FortV2Red").transform;
		host.Run("tap 240 400");
		string menu = host.Run("screen");
		Assert.Contains("\"Repair 2\"", menu);
		Assert.Contains("\"Reload 2\"", menu);
		host.Run("click Repair");
		host.Run("wait 5");
		// A repair spends one key (2 → 1) and, over 5 s, adds 100 health. The comparison is to one
		// decimal place.
		Assert.Equal(300, tank.Health, 1);
		Assert.Equal(1, StaticClassWithVariables.repairKeysCount);

		host.Run("tap 240 400");
		host.Run("screen");
		host.Run("click Reload");
		Assert.Equal(tank.maxShots, tank.shotsLeft);
		Assert.Equal(1, StaticClassWithVariables.reloadsCount);
		host.Run("tap 240 400");
		host.Run("screen");
		host.Run("click Hold fire");
		Assert.Null(tank.FireAim);
		Assert.DoesNotContain("Hold fire", host.Run("screen"));

		// With no aim the turret turns back to the centre, from the left as from the right.
		Transform turret = tank.transform.Find("Corpus_001").Find("Tower_001");
		// A yaw of −30° reads back from eulerAngles as 330°. A centred turret may read as just
		// under 360, so both ends of the range count.
		turret.localRotation = Quaternion.Euler(0, -30, 0);
		host.Run("wait 1");
		Assert.True(turret.localRotation.eulerAngles.y < 5 || turret.localRotation.eulerAngles.y > 355);
	}

	[Fact]
	public void G9_SupportUnitsDeployFromTheBottomButtonsOnFreeSpotsNearTheTank()
	{
		Host host = Battle();
		// The drag runs from the Tank button to x 30 + 90 × 0.03 = 32.7 and z 12 + 150 × 0.03 =
		// 16.5, the spot asserted below.
		host.Run("drag 60 768 330 250");
		GameObject unit = GameObject.Find("TankBLUE(Clone)");
		Assert.InRange(Flat(unit.transform.position, new Vector3(32.7f, 0, 16.5f)), 0, 0.2f);
		Assert.Equal(0, StaticClassWithVariables.supportTanksCount);
		Assert.Contains("\"Tank -\"", host.Run("screen"));
		// A tap on the button, with no drag, deploys nothing: there is still one clone.
		host.Run("tap 60 768");
		Assert.Single(EngineHost.SceneObjects(), go => go.name == "TankBLUE(Clone)");

		// Onto the blue fort: taken. Zoomed out, the top right corner is over 15 units away.
		RingScript ring = MainInterfaceScript.instance.ringScript;
		// The drag ends at z 12 − 290 × 0.03 = 3.3, on the blue fort. The ring turns red and
		// nothing is placed.
		host.Run("drag 240 768 240 690");
		Assert.Equal(new Color(0.9f, 0.2f, 0.2f), ring.d.renderer.sharedMaterial.color);
		Assert.False(ring.t.activeSelf);
		host.Run("scroll -1");
		host.Run("scroll -1");
		// After two zoom-out steps, a pixel covers more ground, so this corner lands far from the
		// tank. The MRL count stays 1, so nothing was placed.
		host.Run("drag 240 768 475 10");
		Assert.True(ring.t.activeSelf);
		Assert.Equal(1, StaticClassWithVariables.supportMRLCount);
		host.Run("drag 240 768 150 250");
		Assert.NotNull(GameObject.Find("MRLBLUE(Clone)"));
		Assert.Equal(0, StaticClassWithVariables.supportMRLCount);

		// Past the cap of blue objects the buttons read "max" and deploy nothing.
		StaticClassWithVariables.supportTanksCount = 1;
		// Seven blue prefabs are placed in a row at z 20, from x 10 to x 22. The 1.1 s wait lets
		// the buttons refresh.
		for (int i = 0; i < 7; i++)
			UnityEngine.Object.Instantiate(MainResContainer.instance.goPrefab[0], new Vector3(10 + 2 * i, 0.34f, 20), Quaternion.identity);
		host.Run("wait 1.1");
		Assert.Contains("\"max\"", host.Run("screen"));
		host.Run("drag 60 768 330 250");
		Assert.Equal(1, StaticClassWithVariables.supportTanksCount);
	}

	[Fact]
	public void G10_FriendlyVehicleMenuGivesOrdersRepairsAndGetsTheUnitOut()
	{
		Host host = Battle();
		host.Run("drag 60 768 330 250");
		AllActiveObjectsScript unit = Unit("TankBLUE(Clone)");
		TestGame.TapObject(host, "TankBLUE(Clone)");
		Assert.Contains("\"defending\"", host.Run("screen"));
		// A freshly deployed unit reports "defending". Each order is read back from MyOrder and
		// from the menu's label.
		host.Run("click follow");
		Assert.Equal(OrderTypes.follow, unit.MyOrder);
		TestGame.TapObject(host, "TankBLUE(Clone)");
		Assert.Contains("\"following\"", host.Run("screen"));
		host.Run("click hold");
		Assert.Equal(OrderTypes.hold, unit.MyOrder);

		unit.Health = 100;
		TestGame.TapObject(host, "TankBLUE(Clone)");
		host.Run("screen");
		// The label's number is the key count before use: one key goes (2 → 1) and health rises by
		// 100 over 5 s.
		host.Run("click repair 2");
		host.Run("wait 5");
		Assert.Equal(1, StaticClassWithVariables.repairKeysCount);
		Assert.Equal(200, unit.Health, 1);

		TestGame.TapObject(host, "TankBLUE(Clone)");
		// Key G gets the unit out of the main tank. After 5 s it should be 10 to 14 units from the
		// tank.
		host.Run("key G");
		host.Run("wait 5");
		Assert.InRange(Flat(unit.transform.position, GameObject.Find("MainBattleTank").transform.position), 10, 14);

		// Where the way out leads off the ground (x below -5), the unit stays.
		unit.transform.position = new Vector3(-2, 0.34f, 12);
		GameObject.Find("MainBattleTank").transform.position = new Vector3(2, 0.34f, 12);
		// Both aims are cleared first, so a null MoveAim after GetOut shows that no new way out
		// was set.
		unit.MoveAim = unit.mainMoveAim = null;
		unit.GetOut();
		Assert.Null(unit.MoveAim);
	}

	[Fact]
	public void G11_FortMenuSellsRepairKeysAndReloadsWhileThereIsRoomAndRepairsTheFort()
	{
		Host host = Battle();
		// Tapping 240 680 maps to x 30, z 3.6, the blue fort. The menu shows the money and the
		// free space for items.
		host.Run("tap 240 680");
		Assert.Contains("\"500 $ : free space 2\"", host.Run("screen"));
		host.Run("click Repair (");
		host.Run("click Reload (");
		Assert.Contains("\"350 $ : free space 0\"", host.Run("screen"));
		// With no free space left, this third purchase is refused: the money stays at 350 and both
		// counts stay at 3.
		host.Run("click Reload (");
		Assert.Equal(350, StaticClassWithVariables.money);
		Assert.Equal(3, StaticClassWithVariables.repairKeysCount);
		Assert.Equal(3, StaticClassWithVariables.reloadsCount);
		// A tap away from the fort closes the menu.
		host.Run("tap 240 300");
		Assert.DoesNotContain("free space", host.Run("screen"));

		AllActiveObjectsScript fort = Unit("FortV2Blue");
		fort.Health = 700;
		host.Run("tap 240 680");
		host.Run("screen");
		host.Run("click repair 3");
		host.Run("wait 5");
		Assert.Equal(800, fort.Health, 1);
		Assert.Equal(2, StaticClassWithVariables.repairKeysCount);
	}

	[Fact]
	public void G12_FactoryMenuSellsSupportUnitsForTwoFreeSlotsEach()
	{
		Host host = Battle();
		// Tapping 440 600 maps to x 36, z 6, inside the blue factory's footprint (x 34.5–37.5, z
		// 4.5–7.5).
		host.Run("tap 440 600");
		string menu = host.Run("screen");
		Assert.Contains("\"200$\"", menu);
		Assert.Contains("\"300$\"", menu);
		host.Run("click Tank (1)");
		host.Run("tap 440 600");
		host.Run("screen");
		host.Run("click MRL (1)");
		Assert.Equal(2, StaticClassWithVariables.supportTanksCount);
		Assert.Equal(1, StaticClassWithVariables.supportMRLCount);
		Assert.Equal(300, StaticClassWithVariables.money);
		host.Run("tap 440 600");
		Assert.Contains("\"300 $ : free space 0\"", host.Run("screen"));
	}

	[Fact]
	public void G13_ResourceBuildingMenuRepairsTheRefinery()
	{
		Host host = Battle();
		AllActiveObjectsScript refinery = Unit("RefineryBlue");
		refinery.Health = 300;
		// Tapping 40 600 maps to x 24, z 6, on the refinery.
		host.Run("tap 40 600");
		host.Run("screen");
		host.Run("click repair 2");
		host.Run("wait 5");
		Assert.Equal(400, refinery.Health, 1);
		Assert.Equal(1, StaticClassWithVariables.repairKeysCount);
	}

	[Fact]
	public void G14_EnemyWavesGatherAtTheMeetingPointThenAttackTheirTargetAndTheLastRepeats()
	{
		// The menu's background battle spends the red budget; the mission starts with its own.
		Host host = TestGame.Start();
		// Thirty seconds of the menu scene let its background battle spend red money before the
		// mission resets it.
		host.Run("wait 30");
		Assert.True(StaticClassWithVariables.enemyMoney < 5000);
		Application.LoadLevel(2);
		host.Run("wait 0.1");
		AIMainStatic ai = AIMainStatic.instance;
		// A wave is every registered active object named "bornedredtank", so the count covers all
		// live red tanks spawned by the AI.
		Func<AllActiveObjectsScript[]> wave = () => StaticClassWithVariables.AllActiveObjects.Keys.Where(go => go.name == "bornedredtank")
			.Select(go => StaticClassWithVariables.AllActiveObjects[go]).ToArray();
		host.Run("wait 5");
		Assert.Equal("meetingpoint", wave().Single().mainMoveAim.name);
		Assert.Equal(4800, StaticClassWithVariables.enemyMoney);
		WaitUntil(host, () => ai.currentWave == 1, 8);
		Assert.All(wave(), tank => Assert.Equal(GameObject.Find("FortV2Blue").transform, tank.mainMoveAim));

		// The gap between waves is shortened to 1 s, so the later waves spawn within the 20 s
		// windows.
		ai.deltaTimeBetweenWaves = 1;
		WaitUntil(host, () => wave().Count(tank => tank.mainMoveAim.name == "RefineryBlue") == 2, 20);
		Assert.Equal(1, ai.currentWave);
		WaitUntil(host, () => wave().Count(tank => tank.mainMoveAim.name == "RefineryBlue") == 4, 20);
		Assert.Equal(3800, StaticClassWithVariables.enemyMoney);
	}

	[Fact]
	public void G15_UnitsFightByThemselvesLevelUpAndBuildingsBurnAndFallWithTheirParts()
	{
		Host host = Battle();
		// The MRL stands at x 26, z 20. The target is 11 units ahead, and the neighbour is about
		// 1.1 units from the target so it can take splash damage.
		MainDoScript.instance.bornTheSupport(new Vector3(26, 0, 20), ActiveObjType.MRL);
		ArmedActiveObject mrl = (ArmedActiveObject)Unit("MRLBLUE(Clone)");
		mrl.expPoint = 20;
		GameObject target = RedTank(26, 31), neighbour = RedTank(27, 31.5f);
		target.GetComponent<TankScript>().Health = 30;
		bool rocketSeen = false;
		// |= keeps a rocket seen on any poll, since the rocket may be gone by the time the target
		// dies. It sits left of &&, so it is updated on every poll.
		WaitUntil(host, () => (rocketSeen |= GameObject.Find("Rocket(Clone)") != null) && !target, 20);
		Assert.True(neighbour.GetComponent<TankScript>().Health < 150);
		Assert.Equal(1, StaticClassWithVariables.statistic.tanksKilled);
		Assert.Equal(2, mrl.level);
		Assert.Equal(60, mrl.MyWeapon.Damage);
		Assert.Equal(225, mrl.MaxHealth);
		Assert.NotNull(mrl.transform.Find("starplane(Clone)"));
		Assert.NotNull(GameObject.Find("BurningHole(Clone)"));
		Assert.NotNull(GameObject.Find("Debris(Clone)"));

		AllActiveObjectsScript fort = Unit("FortV2Red");
		// Half health should light exactly two "Fire" children of the fort.
		fort.Health = fort.MaxHealth / 2;
		host.Run("wait 0.1");
		Assert.Equal(2, fort.gameObject.GetComponentsInChildren<Transform>().Count(t => t.name == "Fire" && t.gameObject.activeSelf));
		// The red cannon turret disappears with the fort, though only the fort is damaged.
		fort.getDamage(100000);
		host.Run("wait 0.2");
		Assert.Null(GameObject.Find("FortV2Red"));
		Assert.Null(GameObject.Find("CannonTurretRed"));
		Assert.Equal(1, StaticClassWithVariables.statistic.buildingsDestroyed);
	}

	[Fact]
	public void G16_PauseStopsTimeAndShowsTheStatisticsUntilResumed()
	{
		Host host = Battle();
		// The tank is sent towards z 18, then 420 768 pauses the game, so it must not move during
		// the 1 s wait.
		host.Run("tap 240 200");
		host.Run("tap 420 768");
		Vector3 position = GameObject.Find("MainBattleTank").transform.position;
		host.Run("wait 1");
		Assert.Equal(position, GameObject.Find("MainBattleTank").transform.position);
		string screen = host.Run("screen");
		Assert.Contains("\"paused..\"", screen);
		// The dump escapes newlines, so the statistics read as \n inside one quoted label.
		Assert.Contains("Tanks Killed 0\\nTanks Lost 0", screen);
		Assert.Contains("\"to menu\"", screen);
		host.Run("click resume");
		Assert.Equal(GameState.going, StaticClassWithVariables.gameState);
		host.Run("wait 1");
		Assert.NotEqual(position, GameObject.Find("MainBattleTank").transform.position);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void G17_LevelChangeShowsTheInterstitialOrTheNoticeThenTheLoadingPictureAndATip(bool adLoaded)
	{
		Host host = Battle();
		host.Run("tap 420 768");
		host.Run("screen");
		// Set just before leaving, this decides the branch: the interstitial, or the full-version
		// notice with its buttons.
		LANNORIO_Helper.instance.isAdLoaded = adLoaded;
		host.Run("click to menu");
		if (!adLoaded) {
			Assert.Contains("please buy the full version", host.Run("screen"));
			host.Run("wait 2");
			host.Run("click 1.");
			Assert.DoesNotContain("DrawTexture", host.Run("screen"));
			host.Run("wait 2");
			host.Run("click close");
		}
		string screen = "";
		// The screen is polled up to five times until the loading picture is drawn.
		for (int i = 0; i < 5 && !screen.Contains("DrawTexture"); i++) screen = host.Run("screen");
		Assert.Contains("\"loading\"", screen);
		Assert.Equal(adLoaded, MSGR.messStrs.Contains("OnDismissScreenInterstitial"));
		// The tip is the first quoted text on the last Label line. It must still show after the
		// switch to level 0 and be gone 4 s later.
		string tip = screen.Split('\n').Last(line => line.StartsWith("Label")).Split('"')[1];
		host.Run("wait 0.2");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Contains(tip, host.Run("screen"));
		host.Run("wait 4");
		Assert.DoesNotContain(tip, host.Run("screen"));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void G18_TheBattleEndsInVictoryOrDefeatWithItsCpThenReplaysOrSavesProgress(bool win)
	{
		Host host = Battle();
		MainTankScript tank = StaticClassWithVariables.MainTankScript;
		// The camera and the tank are moved next to the red fort, around z 52–55.
		GameObject.Find("MainCamera").transform.position = new Vector3(30, 30, 55);
		tank.transform.position = new Vector3(30, 0.34f, 52);
		// On defeat, 8 CP becomes 2 after the 75% penalty (8 × 0.25).
		StaticClassWithVariables.CPFromScene = 8;
		if (win) {
			Unit("FortV2Red").Health = 60;
			TestGame.TapObject(host, "FortV2Red");
		} else tank.Health = 10;
		WaitUntil(host, () => StaticClassWithVariables.gameState == GameState.ended, 20);
		string screen = host.Run("screen");
		Assert.Contains(win ? "\"Victory!\"" : "\"Defeated..\"", screen);
		Assert.Contains(win ? "received 13\"" : "received 2\\n75% penalty\"", screen);

		if (!win) {
			host.Run("click again?");
			WaitUntil(host, () => StaticClassWithVariables.gameState == GameState.going, 2);
			Assert.Equal(2, Application.loadedLevel);
			Assert.Equal(400, StaticClassWithVariables.MainTankScript.Health);
			return;
		}
		host.Run("click to menu");
		WaitUntil(host, () => Application.loadedLevel == 0, 2);
		Assert.Equal(13, PlayerPrefs.GetInt("CP"));
		Assert.True(StaticClassWithVariables.sceneInfo[1].passed);
		Assert.Equal(13, StaticClassWithVariables.sceneInfo[1].CPGained);
		Assert.Equal(1, StaticClassWithVariables.sceneInfo[1].PlayedTimes);
	}

	[Fact]
	public void G19_BlueIsHealedBehindTheMenuAndFieldRepairHealsVeteransInBattle()
	{
		int[] skills = new int[9];
		skills[(int)SkillsID.InGameTankRepaire] = 1;
		// Nine skill levels with one field-repair level are serialized into PlayerPrefs for the
		// game to read at start.
		Host host = TestGame.Start(preset: () => PlayerPrefs.SetString("SKILLS", Convert.ToBase64String(BinarySerialization.Extender.GetBytes(skills))));
		host.Run("wait 0.1");
		AllActiveObjectsScript fort = Unit("FortV2Blue");
		fort.Health = 100;
		// The menu's background scene heals the blue fort to full within 2.5 s.
		host.Run("wait 2.5");
		Assert.Equal(fort.MaxHealth, fort.Health);

		Application.LoadLevel(2);
		host.Run("wait 0.1");
		MainDoScript.instance.bornTheSupport(new Vector3(24, 0, 14), ActiveObjType.Tank);
		AllActiveObjectsScript veteran = Unit("TankBLUE(Clone)");
		veteran.level = 2;
		veteran.Health = 100;
		StaticClassWithVariables.MainTankScript.Health = 100;
		host.Run("wait 9");
		// Over 9 s, the level-2 unit gains 5 health, while the main tank at 100 gains none.
		Assert.Equal(105, veteran.Health);
		Assert.Equal(100, StaticClassWithVariables.MainTankScript.Health);
	}

	[Fact]
	public void G20_CameraGlidesWhenDraggedZoomsBetween10And14StaysOnTheMapAndShakes()
	{
		Host host = Battle();
		Transform camera = GameObject.Find("MainCamera").transform;
		// Dragging screen-down moves the camera to a higher z. The later check shows it keeps
		// gliding after release.
		host.Run("drag 240 300 240 500");
		float z = camera.position.z;
		Assert.True(z > 12);
		host.Run("wait 0.5");
		Assert.True(camera.position.z > z);
		// Four 320-pixel drags to the left push the camera past the map edge, where it stops at x
		// 55.
		for (int i = 0; i < 4; i++) host.Run("drag 400 400 80 400");
		host.Run("wait 2");
		Assert.Equal(55, camera.position.x, 2);
		host.Run("scroll 1");
		Assert.Equal(11, Camera.main.orthographicSize);
		// Five steps out stop at the 14 cap.
		for (int i = 0; i < 5; i++) host.Run("scroll -1");
		Assert.Equal(14, Camera.main.orthographicSize);

		host.Run("wait 3");
		Vector3 still = camera.position;
		Unit("CannonTurretRed").getDamage(100000);
		host.Run("wait 0.1");
		// The shake from the destroyed turret moves the camera 0.1 to 1 unit within 0.1 s, and it
		// settles back within 1 s.
		Assert.InRange(Vector3.Distance(still, camera.position), 0.1f, 1);
		host.Run("wait 1");
		Assert.InRange(Vector3.Distance(still, camera.position), 0, 0.01f);
	}

	[Fact]
	public void G21_BattleMusicChangesTrackAndEffectsSoundAtTheirObjects()
	{
		Host host = Battle();
		AudioSource music = GameObject.Find("MainGameObj/musicBox").audio;
		AudioClip track = music.clip;
		Assert.Contains(track, MainResContainer.instance.musicClips.GamePlay);
		music.Stop();
		host.Run("wait 0.1");
		// Once the track is stopped, another gameplay track must start within 0.1 s.
		Assert.True(music.isPlaying);
		Assert.NotEqual(track, music.clip);

		RedTank(30, 20);
		TestGame.TapObject(host, "TankRED(Clone)");
		// The tank sits near z 12 and the enemy at z 20, so a clip played at z below 13 sounds at
		// the tank's end.
		WaitUntil(host, () => EngineHost.SceneObjects().Any(go => go.name == "AudioSource(Clone)"
			&& go.audio.clip == MainResContainer.instance.sounds[4] && go.transform.position.z < 13), 5);
	}

	[Fact]
	public void G25_MarkersPlayAndHideTheRingTurnsTextsRiseSmokeFadesKeyAHidesTheCubeAndGuidsDiffer()
	{
		Host host = Battle();
		GameObject green = GameObject.Find("QuadAimGreen"), red = GameObject.Find("QuadAimRed");
		host.Run("tap 240 200");
		Assert.True(green.renderer.enabled && green.GetComponent<Animation>().enabled);
		host.Run("wait 0.8");
		Assert.False(green.renderer.enabled || green.GetComponent<Animation>().enabled);
		GameObject enemy = RedTank(36, 14);
		TestGame.TapObject(host, "TankRED(Clone)");
		Assert.True(red.renderer.enabled);
		host.Run("wait 0.8");
		Assert.False(red.renderer.enabled);
		// The red marker is drawn 0.6 above the tapped enemy's position.
		Assert.Equal(enemy.transform.position + Vector3.up * 0.6f, red.transform.position);

		MainInterfaceScript.instance.PrintFlyingMessage("up", new Vector3(30, 0, 20), Color.white, 2);
		host.Run("wait 0.5");
		Assert.True(EngineHost.SceneObjects().Single(go => go.GetComponent<TextMesh>()?.text == "up").transform.position.y > 1);
		RingScript ring = MainInterfaceScript.instance.ringScript;
		host.Run("drag 60 768 150 450");
		Assert.NotEqual(Quaternion.identity, ring.d.transform.localRotation);
		host.Run("wait 0.1");
		Assert.Equal(0.5f, GameObject.Find("SpawnSmoke(Clone)").renderer.material.color.a);

		Assert.Contains("object Cube", host.Run("screen"));
		host.Run("key A");
		Assert.DoesNotContain("object Cube", host.Run("screen"));

		string[] guids = UnityEngine.Object.FindObjectsOfType(typeof(Pathfinding.UnityReferenceHelper))
			.Cast<Pathfinding.UnityReferenceHelper>().Select(h => h.GetGUID()).ToArray();
		// The six reference helpers must each hold a different GUID.
		Assert.Equal(6, guids.Distinct().Count());
	}

	[Fact]
	public void G25_LockFreeStackPopsEveryPushedPathAndSonLogsBeforeGrandPa()
	{
		Pathfinding.Util.LockFreeStack stack = new Pathfinding.Util.LockFreeStack();
		Pathfinding.Path first = new Pathfinding.Path(), second = new Pathfinding.Path();
		// PopAll returns the last pushed path, with the earlier paths chained through next, and
		// empties the stack, so a second PopAll gives null.
		stack.Push(first);
		stack.Push(second);
		Pathfinding.Path all = stack.PopAll();
		Assert.Same(second, all);
		Assert.Same(first, all.next);
		Assert.Null(first.next);
		Assert.Null(stack.PopAll());

		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		// printme writes to Console.Error, which is swapped for a StringWriter and restored even
		// if the call throws.
		try { new Son().printme(); } finally { Console.SetError(error); }
		Assert.Equal(new[] { "Son", "GrandPa" }, log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
	}
}
