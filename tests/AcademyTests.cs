using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class AcademyTests
{
	[Fact]
	public void G23_TheAcademyFromTheCampaignMapRunsItsMessagesAndTasksInOrderToTheLastMessage()
	{
		Host host = TestGame.Start();
		host.Run("click Campaign");
		host.Run("wait 1");
		TestGame.TapObject(host, "\"Academy\"");
		host.Run("wait 1");
		host.Run("click to battle!");
		TapThrough(host, "Welcome to the academy, commander!");
		Assert.Equal(1, Application.loadedLevel);
		AcademyScript academy = GameObject.Find("Academy").GetComponent<AcademyScript>();
		MainTankScript tank = StaticClassWithVariables.MainTankScript;
		TapThrough(host, "So let’s get started.");

		// Drive to the zone: nothing comes until the tank is there.
		LookAt(academy.areaMarker.transform.position);
		AssertWaitsForTheTask(host);
		TestGame.TapObject(host, "AreaMarker");
		TapThrough(host, "Now let’s learn how to attack.");

		LookAt(academy.enemyTank.transform.position);
		AssertWaitsForTheTask(host);
		TestGame.TapObject(host, "TankRED");
		Assert.Equal(academy.enemyTank.transform, tank.FireAim);
		TapThrough(host, "The target is too far away for the attack.");

		// Destroy it: drive towards it, onto the ground just short of it.
		GameObject enemy = academy.enemyTank;
		float[] at = ScreenPoint(host, "TankRED");
		host.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", at[0], at[1] + 60));
		TapThrough(host, "Ok, now your tank is damaged");
		Assert.True(enemy == null);
		Assert.True(tank.Health < tank.MaxHealth);

		AssertWaitsForTheTask(host);
		TestGame.TapObject(host, "MainBattleTank");
		host.Run("click Repair");
		TestGame.TapObject(host, "MainBattleTank");
		host.Run("click Reload");
		Assert.Equal(tank.maxShots, tank.shotsLeft);
		TapThrough(host, "Now let’s find out how to call for support.");

		// Deploy a support tank: swipe from the Tank button to the ground beside the main tank.
		AssertWaitsForTheTask(host);
		at = ScreenPoint(host, "MainBattleTank");
		host.Run(string.Format(CultureInfo.InvariantCulture, "drag 60 768 {0} {1}", at[0] - 120, at[1] - 170));
		TapThrough(host, "Ok. Now tap on your unit");

		AssertWaitsForTheTask(host);
		TestGame.TapObject(host, "TankBLUE(Clone)");
		TapThrough(host, "Here you can repair a damaged unit");

		AssertWaitsForTheTask(host);
		TestGame.TapObject(host, "TankBLUE(Clone)");
		host.Run("click assist");
		Assert.Equal(OrderTypes.assist, GameObject.Find("TankBLUE(Clone)").GetComponent<TankScript>().MyOrder);
		TapThrough(host, "Ok. Now tap on factory");

		LookAt(academy.factoryBlue.transform.position);
		AssertWaitsForTheTask(host);
		TestGame.TapObject(host, "FactoryBlue");
		TapThrough(host, "Here your can buy backup units");
		TapThrough(host, "Finally, it’s time to destroy the enemy fortress.");

		// Destroy the fort: target it, then drive up to it.
		GameObject fort = GameObject.Find("FortV2Red");
		LookAt(fort.transform.position);
		AssertWaitsForTheTask(host);
		TestGame.TapObject(host, "FortV2Red");
		at = ScreenPoint(host, "FortV2Red");
		host.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", at[0], at[1] + 150));
		TapThrough(host, "Congratulations!");
		Assert.True(fort == null);
		Assert.Equal(23, academy.phase);
		WaitFor(host, "\"Victory!\"");
	}

	// Waits for the message, sees that it stays (the game paused) until tapped, and taps it away on the top
	// bar, clear of an open popup's buttons.
	static void TapThrough(Host host, string message)
	{
		WaitFor(host, message);
		host.Run("wait 1");
		Assert.Equal(0, Time.timeScale);
		Assert.Contains(message, host.Run("screen"));
		host.Run("tap 240 30");
		host.Run("wait 1");
		Assert.DoesNotContain(message, host.Run("screen"));
	}

	static void AssertWaitsForTheTask(Host host)
	{
		host.Run("wait 2");
		Assert.DoesNotContain("tap to continue", host.Run("screen"));
	}

	static void WaitFor(Host host, string text)
	{
		for (int i = 0; i < 240 && !host.Run("screen").Contains(text); i++) host.Run("wait 0.5");
		Assert.Contains(text, host.Run("screen"));
	}

	static float[] ScreenPoint(Host host, string name)
	{
		string[] words = host.Run("screen").Split('\n').First(l => l.StartsWith("object " + name + " ")).Split(' ');
		return new[] { float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture) };
	}

	// The camera over a point, as a swipe would bring it there.
	static void LookAt(Vector3 point)
	{
		GameObject camera = GameObject.Find("MainCamera");
		camera.GetComponent<Rigidbody>().velocity = Vector3.zero;
		camera.transform.position = new Vector3(point.x, camera.transform.position.y, point.z);
	}
}
