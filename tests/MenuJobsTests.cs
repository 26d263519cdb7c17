/*
 * Each test starts a fresh game with TestGame.Start and drives it through Host.Run with text
 * commands such as screen, click with a label, tap or drag with pixel positions, key and wait with
 * game seconds. It then checks the text Run returns, the message log, PlayerPrefs and the game's
 * static fields. The screen text shows labels in quotes, controls as a kind followed by x, y,
 * width and height, and world objects as name, screen position and material in brackets.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The start and the main menu's screens (jobs G1-G6, G21, G22, G24), driven through the host as a user would.
public class MenuJobsTests
{
	[Fact]
	public void G1_FirstStartMeasuresGraphicsFor8GameSecondsThenOpensTheMainMenu()
	{
		Host host = TestGame.Start(firstStart: true);
		host.Run("wait 6");
		// The screen text shows a label's line break as a backslash followed by n, hence the
		// escaped string. Six seconds in, the graphics are still being measured and nothing is
		// saved yet.
		Assert.Contains("Preparing\\ngraphics..", host.Run("screen"));
		Assert.False(PlayerPrefs.HasKey("GRFXINITIALIZED"));
		host.Run("wait 1");
		Assert.Contains("\"Campaign\"", host.Run("screen"));
		// The menu opens in scene 0 after one more second, and the graphics results are then in
		// PlayerPrefs.
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal("true", PlayerPrefs.GetString("GRFXINITIALIZED"));
		Assert.Equal("true", PlayerPrefs.GetString("GRFX_GRASS_CAN_BE"));
	}

	[Fact]
	public void G2_MainMenuOpensTheVideoShowsTheBannerAndExitSavesAndQuits()
	{
		// A named prefs file lets the test reload it after the game quits.
		string prefs = TestGame.NewPrefsFile();
		Host host = TestGame.Start(prefs);
		string screen = host.Run("screen");
		foreach (string button in new[] { "Campaign", "Technology", "Options", "Credits", "exit" })
			Assert.Contains("\"" + button + "\"", screen);
		// The banner tap shows up as the OpenURL call that the click produces.
		Assert.Contains("OpenURL http://youtu.be/jkbwpdoqEJ0", host.Run("click Tap here"));
		Assert.Contains("Try to Show Ad", MSGR.messStrs);
		Assert.Contains("Quit", host.Run("click exit"));
		Assert.True(host.Ended);
		// Resetting the engine and reading the file again shows that exit wrote MUSIC_ENABLED to
		// disk, not only to memory.
		EngineHost.Reset();
		EngineHost.UsePrefsFile(prefs);
		Assert.Equal("true", PlayerPrefs.GetString("MUSIC_ENABLED"));
	}

	[Fact]
	public void G3_CampaignMapShowsProgressPansOpensMissionsAndStartsABattle()
	{
		Host host = TestGame.Start();
		host.Run("key Tab");
		host.Run("click Campaign");
		string map = host.Run("screen");
		// Each regex fixes an object's name and material but accepts any screen position.
		Assert.Matches(@"object Way3 \d+ \d+ \[Greenway\]", map);
		Assert.Matches(@"object Way7 \d+ \d+ \[RedWay\]", map);
		Assert.Matches(@"object Way8 \d+ \d+ \[ZeroMaterial\]", map);
		Assert.Matches(@"object missObjOnMap \d+ \d+ \[RedFlag\]", map);
		// The eighth mission (index 7) gets no label on the map.
		Assert.DoesNotContain("\"" + StaticClassWithVariables.sceneInfo[7].MissionName + "\"", map);

		// Index 4 is past the four free missions, so its panel offers the FULL version link to
		// MyUrl.
		TestGame.TapObject(host, "\"" + StaticClassWithVariables.sceneInfo[4].MissionName + "\"");
		Assert.Contains(StaticClassWithVariables.sceneInfo[4].MissionName, host.Run("screen"));
		Assert.Contains("OpenURL " + StaticClassWithVariables.MyUrl, host.Run("click FULL version"));
		host.Run("click back");

		GameObject campaign = GameObject.Find("CampaignGo(Clone)");
		float x = campaign.transform.position.x;
		// A 440-pixel drag to the left moves the campaign map 17.5 units down x.
		host.Run("drag 460 400 20 400");
		Assert.Equal(x - 17.5f, campaign.transform.position.x, 3);
		host.Run("click back");
		Assert.Contains("\"Campaign\"", host.Run("screen"));

		host.Run("click Campaign");
		TestGame.TapObject(host, "\"" + StaticClassWithVariables.sceneInfo[2].MissionName + "\"");
		host.Run("click to battle!");
		// The battle is requested by level number, here 3 for the mission at index 2.
		Assert.Equal(3, LANNORIO_Helper.instance.levelNumToGo);
	}

	[Fact]
	public void G4_TechnologiesSpendCpOnPendingLevelsThatResetReturnsAndApplyKeeps()
	{
		Host host = TestGame.Start(preset: () => PlayerPrefs.SetInt("CP", 30));
		host.Run("click Technology");
		Assert.Contains("Command Points available:  30", host.Run("screen"));
		// The button label is the price of the first level of skill 8.
		int price = StaticClassWithVariables.SkillPrice[8][0];
		host.Run("click " + price);
		Assert.Contains("Command Points available:  " + (30 - price), host.Run("screen"));
		// Spent points stay pending: Skills is unchanged until apply, and reset gives the points
		// back.
		Assert.Equal(0, StaticClassWithVariables.Skills[8]);
		host.Run("click reset");
		Assert.Contains("Command Points available:  30", host.Run("screen"));
		host.Run("click " + price);
		host.Run("click apply");
		Assert.Equal(1, StaticClassWithVariables.Skills[8]);
		host.Run("click back");
		// By the time back returns to the menu, the remaining points are in PlayerPrefs.
		Assert.Equal(30 - price, PlayerPrefs.GetInt("CP"));
		Assert.Contains("\"Campaign\"", host.Run("screen"));
	}

	[Fact]
	public void G5_OptionsToggleAndApplySettingsAndTheResetDialogClearsEverything()
	{
		// Grass is allowed, so Options shows three toggles; toggles 1 and 2 switch off shadows and
		// grass.
		Host host = TestGame.Start(preset: () => PlayerPrefs.SetString("GRFX_GRASS_CAN_BE", "true"));
		host.Run("click Options");
		TestGame.TapControl(host, "Toggle", 1);
		TestGame.TapControl(host, "Toggle", 2);
		host.Run("click back");
		Assert.Equal(LightShadows.None, GameObject.Find("Directional light").light.shadows);
		Assert.Equal(0f, GameObject.Find("MainTerrain").GetComponent<Terrain>().detailObjectDensity);
		Assert.Equal("false", PlayerPrefs.GetString("GRFX_SHADOWS"));

		host.Run("click Options");
		// In the reset dialog back cancels; sure clears the prefs, and after five seconds a close
		// button leads to scene 17.
		host.Run("click reset");
		Assert.Contains("Completely reset the game??", host.Run("screen"));
		host.Run("click back");
		Assert.DoesNotContain("Completely reset the game??", host.Run("screen"));
		host.Run("click reset");
		host.Run("click sure");
		Assert.False(PlayerPrefs.HasKey("GRFX_SHADOWS"));
		host.Run("wait 5");
		host.Run("click close");
		host.Run("wait 1");
		Assert.Equal(17, Application.loadedLevel);
	}

	[Fact]
	public void OptionsOfferNoGrassWhereTheGraphicsTestDidNotAllowIt()
	{
		Host host = TestGame.Start(preset: () => {
			PlayerPrefs.SetString("GRFX_GRASS_CAN_BE", "false");
			PlayerPrefs.SetString("GRFX_GRASS_VISIBILITY", "true");
		});
		host.Run("click Options");
		string screen = host.Run("screen");
		Assert.Contains("not allowed\\non Your device", screen);
		// With grass not allowed, only two toggles remain, and the terrain gets no grass even
		// though the visibility pref says true.
		Assert.Equal(2, screen.Split('\n').Count(l => l.StartsWith("Toggle ")));
		Assert.Equal(0f, GameObject.Find("MainTerrain").GetComponent<Terrain>().detailObjectDensity);
	}

	[Fact]
	public void G6_CreditsLinesOpenTheirPagesAndBackReturns()
	{
		Host host = TestGame.Start();
		host.Run("click Credits");
		Assert.Contains("Chris Walker:", host.Run("screen"));
		// The second button opens its page through OpenURL.
		Assert.Contains("OpenURL http://composer.example", TestGame.TapControl(host, "Button", 1));
		host.Run("click back");
		Assert.Contains("\"Campaign\"", host.Run("screen"));
	}

	[Fact]
	public void G21_MenuMusicPlaysStopsWhenDisabledAndButtonsSound()
	{
		Host host = TestGame.Start();
		// A tenth of a second gives the intro music time to start.
		host.Run("wait 0.1");
		AudioSource music = GameObject.Find("MainGameObj/musicBox").audio;
		Assert.True(music.isPlaying);
		Assert.Equal(MainResContainer.instance.musicClips.Intro, music.clip);
		host.Run("click Options");
		AudioSource sounds = GameObject.Find("MainGameObj/audiobox").audio;
		Assert.True(sounds.isPlaying);
		Assert.Equal(MainResContainer.instance.sounds[(int)SoundsID.ShortMenu], sounds.clip);
		// Toggle 0 stops the music, and going back plays the Menu sound instead of ShortMenu.
		TestGame.TapControl(host, "Toggle", 0);
		Assert.False(music.isPlaying);
		host.Run("click back");
		Assert.Equal(MainResContainer.instance.sounds[(int)SoundsID.Menu], sounds.clip);
	}

	[Fact]
	public void G22_SettingsCpSkillsAndProgressPersistToTheNextStart()
	{
		string prefs = TestGame.NewPrefsFile();
		Host host = TestGame.Start(prefs);
		for (int i = 0; i < 3; i++) host.Run("key Space");
		host.Run("click Technology");
		host.Run("click " + StaticClassWithVariables.SkillPrice[8][0]);
		host.Run("click apply");
		host.Run("click back");
		host.Run("click Options");
		TestGame.TapControl(host, "Toggle", 1);
		host.Run("click back");
		host.Run("key Tab");
		Assert.True(PlayerPrefs.HasKey("CAMPAIGNDATA"));
		host.Run("quit");

		// A second Start on the same file resets all static state, so the values checked below can
		// only come from the prefs file.
		host = TestGame.Start(prefs);
		host.Run("screen");
		Assert.Equal(30 - StaticClassWithVariables.SkillPrice[8][0], StaticClassWithVariables.TotalCP);
		Assert.Equal(1, StaticClassWithVariables.Skills[8]);
		Assert.False(StaticClassWithVariables.gameSettings.shadowsEnabled);
		Assert.True(StaticClassWithVariables.sceneInfo[5].passed);
	}

	[Fact]
	public void G24_AdEventsGoToTheMessageLogShownWhenSwitchedOn()
	{
		Host host = TestGame.Start();
		host.Run("wait 0.5");
		// Ad events reach MSGR.messStrs right away but show on the screen only after ShowMsgBox.
		Assert.Contains("Load ad Successful", MSGR.messStrs);
		Assert.Contains("Try to Show Ad", MSGR.messStrs);
		Assert.DoesNotContain("Load ad Successful", host.Run("screen"));
		MSGR.ShowMsgBox();
		Assert.Contains("Load ad Successful", host.Run("screen"));
	}
}
