/*
 * Checks four rules the game computes from its static state: how a skill's level scales its
 * effect, how much package space is left, how much health a hit takes through armor, and which
 * missions a loaded campaign lets the player start. Each test swaps its own values into
 * StaticClassWithVariables, calls the game's method or component directly and compares the result,
 * with a decimal tolerance where the result is a float.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Rules of the game's own code that its jobs rest on. The game's state is static: each test puts
// back what it changes.
public class GameRulesTests
{
	[Theory]
	[InlineData(SkillsID.MainTankVelocityAndManeuverability, 3, 1.3f)]
	[InlineData(SkillsID.MainTankShootRate, 2, 1.2f)]
	[InlineData(SkillsID.MainTankCapacity, 2, 20f)]
	[InlineData(SkillsID.FirePower, 1, 1.2f)]
	[InlineData(SkillsID.ArmorQuality, 3, 1.6f)]
	[InlineData(SkillsID.Economic, 1, 1.2f)]
	[InlineData(SkillsID.PriceForKill, 2, 1.6f)]
	[InlineData(SkillsID.RepairQuality, 2, 1.4f)]
	[InlineData(SkillsID.InGameTankRepaire, 1, 0f)]
	public void SkillEffectGrowsWithItsOwnLevel(SkillsID skill, int level, float expected)
	{
		int[] saved = StaticClassWithVariables.Skills;
		try {
			// A fresh array of nine zeros leaves every other skill at level 0, so only the indexed
			// skill can move the result; a SkillsID value of 9 or more would throw here.
			StaticClassWithVariables.Skills = new int[9];
			StaticClassWithVariables.Skills[(int)skill] = level;
			// Compared to four decimal places, so float rounding in the effect does not fail a row
			// such as 1.3 or 1.6.
			Assert.Equal(expected, StaticServiceClass.getSkillsEffect(skill), 4);
		} finally {
			StaticClassWithVariables.Skills = saved;
		}
	}

	[Theory]
	[InlineData(10, 3, 2, 1, 0, 0)]
	public void PackageSpaceCountsTwoSlotsPerUnitAndNeverGoesNegative(int maxPackage, int tanks, int mrls, int repairs, int reloads, int expected)
	{
		// The five counters are saved in this order, and the finally block puts them back by the
		// same indexes 0 to 4.
		int[] saved = { StaticClassWithVariables.maxPackage, StaticClassWithVariables.supportTanksCount, StaticClassWithVariables.supportMRLCount,
			StaticClassWithVariables.repairKeysCount, StaticClassWithVariables.reloadsCount };
		try {
			StaticClassWithVariables.maxPackage = maxPackage;
			StaticClassWithVariables.supportTanksCount = tanks;
			StaticClassWithVariables.supportMRLCount = mrls;
			StaticClassWithVariables.repairKeysCount = repairs;
			StaticClassWithVariables.reloadsCount = reloads;
			// Three tanks and two MRLs at two slots each already fill the ten slots, so any space
			// the repair key takes would go below zero; the expected 0 is that floor.
			Assert.Equal(expected, StaticServiceClass.returnFreePackageSpace());
		} finally {
			StaticClassWithVariables.maxPackage = saved[0];
			StaticClassWithVariables.supportTanksCount = saved[1];
			StaticClassWithVariables.supportMRLCount = saved[2];
			StaticClassWithVariables.repairKeysCount = saved[3];
			StaticClassWithVariables.reloadsCount = saved[4];
		}
	}

	// Health 100 hit by 30: armor is taken off the damage, blue armor is raised by the armor skill
	// (level 3: x1.6), red armor is lowered by the fire power skill (level 3: /1.6), and a hit
	// always takes at least 1.
	[Theory]
	[InlineData(ObjSide.Blue, SkillsID.ArmorQuality, 10f, 0, 80f)]
	[InlineData(ObjSide.Blue, SkillsID.ArmorQuality, 10f, 3, 86f)]
	[InlineData(ObjSide.Red, SkillsID.FirePower, 10f, 3, 76.25f)]
	[InlineData(ObjSide.Blue, SkillsID.ArmorQuality, 50f, 0, 99f)]
	public void DamageGoesThroughArmor(ObjSide side, SkillsID skill, float armor, int skillLevel, float healthLeft)
	{
		int[] savedSkills = StaticClassWithVariables.Skills;
		GameObject ui = new GameObject("ui");
		GameObject text = new GameObject("text");
		GameObject unit = new GameObject("unit");
		try {
			StaticClassWithVariables.Skills = new int[9];
			StaticClassWithVariables.Skills[(int)skill] = skillLevel;
			text.AddComponent<TextMesh>();
			text.AddComponent<TextPref>();
			ui.AddComponent<MainInterfaceScript>().Prefab3dText = text;
			AllActiveObjectsScript target = unit.AddComponent<AllActiveObjectsScript>();
			target.MySide = side;
			// MaxHealth is set along with Health so the unit starts at full health, 100.
			target.Health = target.MaxHealth = 100;
			target.Armor = armor;

			// Row traces: blue, armor 10, level 0 takes 30-10=20, leaving 80; level 3 raises armor
			// to 16 and takes 14, leaving 86; red, level 3 lowers armor to 6.25 and takes 23.75,
			// leaving 76.25; armor 50 would take a negative amount, so the minimum 1 leaves 99. No
			// row kills the unit, so getDamage returns false.
			Assert.False(target.getDamage(30));
			Assert.Equal(healthLeft, target.Health, 3);
		} finally {
			StaticClassWithVariables.Skills = savedSkills;
			// Deactivated first because Unity destroys objects only at the end of the frame, and
			// the unit should not act until then.
			unit.SetActive(false);
			Object.Destroy(unit);
			Object.Destroy(text);
			Object.Destroy(ui);
			// The static instance would otherwise keep pointing at the destroyed interface script
			// in the next test.
			MainInterfaceScript.instance = null;
		}
	}

	// Without the full version only the first four missions can be played, whatever a save says.
	[Fact]
	public void MissionsBeyondTheFourthStayLocked()
	{
		SceneInfo[] saved = StaticClassWithVariables.sceneInfo;
		// Sixteen missions, true only for indexes 0 to 3.
		bool[] expected = Enumerable.Range(0, 16).Select(i => i < 4).ToArray();
		try {
			// With no saved campaign, loading starts from the defaults.
			PlayerPrefs.DeleteKey("CAMPAIGNDATA");
			StaticServiceClass.LoadCampaignData();
			Assert.Equal(expected, StaticClassWithVariables.sceneInfo.Select(s => s.canBeplayed));

			// Marking all sixteen playable and round-tripping through save and load shows that the
			// lock is applied when loading, not only in the defaults.
			foreach (SceneInfo s in StaticClassWithVariables.sceneInfo) s.canBeplayed = true;
			StaticServiceClass.SaveCampaignData();
			StaticServiceClass.LoadCampaignData();
			Assert.Equal(expected, StaticClassWithVariables.sceneInfo.Select(s => s.canBeplayed));
		} finally {
			// PlayerPrefs outlive the test, so the saved campaign is removed for the tests that
			// follow.
			PlayerPrefs.DeleteKey("CAMPAIGNDATA");
			StaticClassWithVariables.sceneInfo = saved;
		}
	}
}
