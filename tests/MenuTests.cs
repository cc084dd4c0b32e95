/*
 * Drives the game's menus by simulated key presses, mouse messages and screen clicks. It checks
 * which button each screen's ButtonManager holds as current, where the menu camera moves, which
 * scenes load and what is saved. Every test starts a scene through the Play base, steps frames
 * with Press, Mouse or Click, and ends by checking that the host caught no exceptions. Save must
 * write its files before Start so that the loaded scene finds them.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	// The first screen, one button per key press, the picker with the second level locked, the level loaded through the loading screen.
	[Fact]
	public void TheMainMenuIsWalkedByKeysAndLoadsTheLevelThroughTheLoadingScreen()
	{
		Start(Scenes.MainMenu);
		Assert.True(GameObject.Find("MainMenu").active);
		Assert.Null(GameObject.Find("LevelPicker"));
		Assert.Equal("Button_Play", Selected("MainMenu"));
		// Down is held for five frames and then released for one, yet the selection moves just one
		// step, so a held key does not repeat within those frames.
		Frames(5, "Down");
		Frames(1);
		Assert.Equal("Button_Options", Selected("MainMenu"));
		// From Options, Down and the first Up cancel out, and the second Up moves back to Play.
		Press("Down");
		Press("Up");
		Press("Up");
		Assert.Equal("Button_Play", Selected("MainMenu"));

		Press("MenuSelect");
		Assert.Null(GameObject.Find("MainMenu"));
		// The picker lies 30 units right of the main menu, and the menu camera moves there without
		// a scene load.
		Assert.Equal(new Vector3(30f, 0f, 0f), GodMenu.GOD.menuCamera.transform.position);
		Assert.True(Posted("SFX_UI_Click_Positive"));
		Assert.Equal("Button_w1_level1", Selected("LevelPicker"));
		// NewProcess leaves HighestLevel at 0, so the second world shows its Inactive child and
		// the path from level 1 shows as inactive.
		Assert.True(GameObject.Find("LevelPicker/Button_w2_level1/Inactive").active);
		Assert.True(GameObject.Find("LevelPicker/Button_w1_level1/PathToNextLevelInactive").active);

		Press("MenuSelect");
		// Selecting a level loads the loading screen first, and two more frames bring up Level1.
		Assert.Equal(Scenes.LoadingScreen, Application.loadedLevelName);
		Frames(2);
		Assert.Equal(Scenes.Level1, Application.loadedLevelName);
		Assert.Equal(Scenes.Level1, GlobalParameters.CurrentLevel);
		Assert.Empty(Host.Exceptions);
	}

	// The mouse selects and clicks buttons, not locked ones (level, zipper); quit asks first and quits only on yes.
	[Fact]
	public void TheMouseClicksButtonsButNotLockedOnesAndQuitAsksFirst()
	{
		Start(Scenes.MainMenu);
		// Mouse sends the handler message straight to the button object, so these steps need no
		// screen coordinates.
		Mouse("MainMenu/Button_Zipper", "OnMouseEnter");
		Assert.Equal("Button_Zipper", Selected("MainMenu"));
		Mouse("MainMenu/Button_Zipper", "OnMouseDown");
		Mouse("ZipperMenu/Button_Zipper_2_1", "OnMouseEnter");
		Assert.Equal("Button_Zipper_0_0", Selected("ZipperMenu"));
		Assert.True(GameObject.Find("ZipperMenu/Button_Zipper_2_1/Inactive").active);

		Mouse("ZipperMenu/Button_Zipper_0_0", "OnMouseDown");
		Mouse("MainMenu/Button_Play", "OnMouseDown");
		// The locked second-world level ignores the click, and the main menu scene stays loaded.
		Mouse("LevelPicker/Button_w2_level1", "OnMouseDown");
		Assert.Equal(Scenes.MainMenu, Application.loadedLevelName);
		Mouse("LevelPicker/Button_Back", "OnMouseDown");

		Mouse("MainMenu/Button_Quit", "OnMouseDown");
		Assert.Equal("Button_Yes", Selected("QuitQuestion"));
		Mouse("QuitQuestion/Button_No", "OnMouseDown");
		Assert.False(Host.QuitRequested);
		// Answering No returns the camera to the main menu at the origin without requesting a
		// quit.
		Assert.Equal(Vector3.zero, GodMenu.GOD.menuCamera.transform.position);
		Mouse("MainMenu/Button_Quit", "OnMouseDown");
		Mouse("QuitQuestion/Button_Yes", "OnMouseDown");
		Assert.True(Host.QuitRequested);
		Assert.Empty(Host.Exceptions);
	}

	// The mouse through the camera: over Options it is the current button, its click opens the options screen.
	[Fact]
	public void TheMouseOverOptionsSelectsItAndItsClickOpensTheOptions()
	{
		Start(Scenes.MainMenu);
		// The first frame only hovers, so Options becomes current; the click comes on the next
		// frame.
		Input.mousePosition = new Vector3(512f, 451f, 0f);
		Frames(1);
		Assert.Equal("Button_Options", Selected("MainMenu"));
		Input.mouseLeftButton = true;
		// Host.Frame is called directly because Frames would first call Input.ReleaseAll.
		Host.Frame();
		Assert.Null(GameObject.Find("MainMenu"));
		Assert.True(GameObject.Find("Options").active);
		Assert.Equal(new Vector3(60f, 0f, 0f), GodMenu.GOD.menuCamera.transform.position);
		Assert.Empty(Host.Exceptions);
	}

	// Saved progress unlocks the next level and its path, shows the badge, and offers the zipper won with all majors.
	[Fact]
	public void SavedProgressUnlocksTheNextLevelTheBadgeAndTheWonZipper()
	{
		// HighestLevel 3 unlocks the next level, Badge 1 on the w1_level1 score shows the silver
		// badge, and CollectedAllMajorCollectibles 1 wins the zipper.
		Save("levelSettings.xml", "<LevelData><Global CurrentScore=\"0\" CurrentLevel=\"w1_level1\" CurrentCheckpoint=\"0\" HighestLevel=\"3\" WasGirlAwayFromBoy=\"0\""
			+ " DidGirlFlyThroughPlatform=\"0\" GirlDiedOnceAlone=\"0\" GirlDiedOnceAway=\"0\" GirlDiedOnceFall=\"0\"/><Items/></LevelData>");
		Save("gameSettings.xml", "<GameData><HighScores><Score Level=\"w1_level1\" Time=\"75\" Score=\"1234\" Badge=\"1\" CollectedAllMajorCollectibles=\"1\"/></HighScores></GameData>");
		Start(Scenes.MainMenu);
		Press("MenuSelect");
		Assert.True(GameObject.Find("LevelPicker/Button_w1_level1/PathToNextLevelActive").active);
		Assert.True(GameObject.Find("LevelPicker/Button_w1_level1/BadgeSilver").active);
		Assert.Null(GameObject.Find("LevelPicker/Button_w1_level1/BadgeGold"));
		Press("Down");
		Assert.Equal("Button_w2_level1", Selected("LevelPicker"));

		Mouse("LevelPicker/Button_Back", "OnMouseDown");
		Mouse("MainMenu/Button_Zipper", "OnMouseDown");
		// Right moves from the default 0_0 to the won 2_1, selecting it sets the zipper type, and
		// reopening the menu starts on that choice.
		Press("Right");
		Press("MenuSelect");
		Assert.Equal(ZipperSkin.ZipperType.W2_1, GlobalParameters.CurrentZipperType);
		Mouse("MainMenu/Button_Zipper", "OnMouseDown");
		Assert.Equal("Button_Zipper_2_1", Selected("ZipperMenu"));
		Assert.Empty(Host.Exceptions);
	}

	// Quality, full screen and volumes change on the options screen (clamped at the top), shown from the atlas, saved, applied by the next run (its menu too).
	[Fact]
	public void OptionsAreChangedSavedAndAppliedByTheNextRun()
	{
		StringWriter log = new StringWriter();
		TextWriter stderr = Console.Error;
		// Console.Error is redirected to catch messages written during the presses, and it is
		// restored before any assertion runs.
		Console.SetError(log);
		Start(Scenes.MainMenu);
		foreach (string button in new string[] { "Down", "MenuSelect", "MenuSelect", "Down", "Down", "MenuSelect", "Down", "MenuSelect", "Down", "Down", "Down", "MenuSelect" })
		{
			Press(button);
		}
		Console.SetError(stderr);
		Assert.DoesNotContain("not found", log.ToString());
		Assert.Equal((int)QualityLevel.Beautiful, QualitySettings.GetQualityLevel());
		Assert.True(Screen.fullScreen);
		// Volumes go in thirds: a saved MusicVolume of 2 gives 2/3 on the group, and a
		// SoundEffectsVolume of 3 gives 1.
		Assert.Equal(2f / 3f, Group("AudioMusic"), 3);
		Assert.Equal(1f, Group("AudioSFX"), 3);
		Assert.True(Posted("SFX_UI_Click_Negative"));
		// Each label shows its value through the button atlas offset, so the expected value is the
		// atlas entry converted by Atlas.
		Assert.Equal(Atlas("gen_quality_beautiful"), Offset("Options/QualityLabel"));
		Assert.Equal(Atlas("gen_2"), Offset("Options/MusicVolumeLabel"));
		Assert.Equal(Atlas("gen_3"), Offset("Options/EffectsVolumeLabel"));
		string saved = File.ReadAllText(SavePath("gameSettings.xml"));
		Assert.Contains("Quality=\"4\" Fullscreen=\"True\"", saved);
		Assert.Contains("MusicVolume=\"2\" SoundEffectsVolume=\"3\"", saved);

		NewProcess();
		// Zeroing the music volume after NewProcess means the 2/3 seen next can only come from the
		// saved file.
		GlobalParameters.CurrentMusicVolume = 0;
		Start(Scenes.MainMenu);
		Assert.Equal(2f / 3f, Group("AudioMusic"), 3);
		Assert.Equal((int)QualityLevel.Beautiful, QualitySettings.GetQualityLevel());
		Assert.True(Screen.fullScreen);
		Start();
		Assert.Equal(2f / 3f, Group("AudioMusic"), 3);
		Assert.Empty(Host.Exceptions);
	}

	// The pause menu stops the game, resumes, restarts the level and goes back to the main menu.
	[Fact]
	public void ThePauseMenuStopsResumesRestartsAndLeavesTheLevel()
	{
		Start();
		Frames(2);
		Press("MenuShow");
		Assert.True(God.GOD.IngameMenuObject.active);
		Assert.Equal(0f, Time.timeScale);
		// With timeScale at 0, the game clock must not advance over the ten frames.
		float clock = God.GOD.PassedGameTime;
		Frames(10);
		Assert.Equal(clock, God.GOD.PassedGameTime);
		Press("MenuSelect");
		Assert.False(God.GOD.IngameMenuObject.active);
		Assert.Equal(1f, Time.timeScale);
		Frames(5, "Right");
		Assert.True(Boy.transform.position.x > Scenes.Checkpoint0Position.x + 0.1f);

		Press("MenuShow");
		// Down selects Restart, which reloads through the loading screen and puts the boy back at
		// checkpoint 0 with time running.
		Press("Down");
		Press("MenuSelect");
		Assert.Equal(Scenes.LoadingScreen, Application.loadedLevelName);
		Frames(3);
		Assert.Equal(Scenes.Checkpoint0Position.x, Boy.transform.position.x, 2);
		Assert.Equal(1f, Time.timeScale);

		Press("MenuShow");
		Press("Up");
		Press("MenuSelect");
		Assert.True(GameObject.Find("MainMenu").active);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Host.Exceptions);
	}

	// Far from the start the pause menu is clicked through its own camera: Resume, Restart (the same
	// level: after a death its own loader groups come back), Main menu.
	[Fact]
	public void ThePauseMenuIsClickedThroughItsOwnCamera()
	{
		Start(Scenes.Level2);
		PlaceBoy(50f);
		Press("MenuShow");
		// The buttons sit at screen y 517 (Resume), 384 (Restart) and 251 (Main menu), 133 pixels
		// apart.
		Click(512f, 517f);
		Assert.False(God.GOD.IngameMenuObject.active);
		Assert.Equal(1f, Time.timeScale);

		Press("MenuShow");
		Click(512f, 384f);
		Assert.Equal(Scenes.LoadingScreen, Application.loadedLevelName);
		Frames(3);
		Assert.Equal(Scenes.Level2, Application.loadedLevelName);
		// After a restart, a death must keep Level2 as the current level and bring back its coins,
		// here Coin_13.
		DieBehindTheStart();
		Assert.Equal(Scenes.Level2, GlobalParameters.CurrentLevel);
		Assert.NotNull(GameObject.Find("Coin_13"));

		PlaceBoy(50f);
		Press("MenuShow");
		Click(512f, 251f);
		Assert.True(GameObject.Find("MainMenu").active);
		Assert.Empty(Host.Exceptions);
	}

	// Restarted while she is grumpy, the new level's first crawler touch makes her grumpy, and the boy lives.
	[Fact]
	public void AfterARestartWhileGrumpyOneTouchMakesHerGrumpyOnly()
	{
		Start(Scenes.Level2);
		WalkIntoTheCrawlerBehindTheStart();
		Assert.IsType<StateBalloonMoodGrumpy>(Girl.CurrentJoyState);
		Press("MenuShow");
		Click(512f, 384f);
		Frames(3);
		Assert.IsType<StateBalloonMoodMotivated>(Girl.CurrentJoyState);

		WalkIntoTheCrawlerBehindTheStart();
		Assert.IsType<StateBalloonMoodGrumpy>(Girl.CurrentJoyState);
		Assert.True(Boy.IsPushedFromEnemy);
		Assert.Empty(Host.Exceptions);
	}

	static void WalkIntoTheCrawlerBehindTheStart()
	{
		// The 200-frame cap ends the loop if the crawler is never reached, and the caller's mood
		// assert then fails.
		for (int i = 0; i < 200 && Girl.CurrentJoyState is StateBalloonMoodMotivated; i++)
			Frames(1, "Left");
	}

	// A left click at (x, y) on the screen.
	static void Click(float x, float y)
	{
		// The first frame moves the pointer so the hovered button becomes current, the click frame
		// follows, and a last frame runs with input released.
		Input.mousePosition = new Vector3(x, y, 0f);
		Frames(1);
		Input.mouseLeftButton = true;
		Host.Frame();
		Frames(1);
	}

	static void Press(string button)
	{
		// Holding for one frame and releasing for the next makes two Presses of one button count
		// as two separate presses.
		Frames(1, button);
		Frames(1);
	}

	static void Mouse(string button, string message)
	{
		// GameObject.Find returns null for a missing or inactive path, so SendMessage then throws
		// a null reference.
		GameObject.Find(button).SendMessage(message, null);
		Frames(1);
	}

	static string Selected(string screen)
	{
		return GameObject.Find(screen).GetComponent<ButtonManager>().CurrentButton.name;
	}

	static float Group(string tag)
	{
		return GameObject.FindGameObjectWithTag(tag).GetComponent<Fabric.GroupComponent>().Volume;
	}

	static Vector2 Atlas(string uvName)
	{
		UVTextureEntry entry;
		// Converts an atlas pixel position to a texture offset by dividing by 1024; an entry at
		// (512, 256) gives (0.5, 0.25). An unknown name gives Vector2.zero.
		return GlobalParameters.MenuButtonsImageMap.TryGetValue(uvName, out entry) ? new Vector2(entry.position.x / 1024f, entry.position.y / 1024f) : Vector2.zero;
	}

	static Vector2 Offset(string label)
	{
		return GameObject.Find(label).renderer.material.GetTextureOffset("_MainTex");
	}

	static void Save(string file, string xml)
	{
		// Creates the Data folder first, since the file is written before the game has run.
		Directory.CreateDirectory(Path.GetDirectoryName(SavePath(file)));
		File.WriteAllText(SavePath(file), xml);
	}
}
