using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class FinishTests : Play
{
	// The picker shows "?", the finish counts score and time bonus, shows the badge, saves the high score,
	// the second level follows through the loading screen, and back in the menu the picker shows the score and offers level 2.
	[Fact]
	public void FinishingTheLevelCountsShowsTheBadgeAndTheBestScoreInThePicker()
	{
		StringWriter log = new StringWriter();
		TextWriter stderr = Console.Error;
		// Errors are captured to check for missing-resource messages. The finally restores stderr
		// even when an assert throws.
		Console.SetError(log);
		try
		{
			Start(Scenes.MainMenu);
			Press("MenuSelect");
			Assert.Equal("?", Shown("LevelPicker/LevelScore"));
			Assert.Equal("?", Shown("LevelPicker/LevelTime"));
			Press("MenuSelect");
			Frames(3);
			Assert.Equal(Scenes.Level1, GlobalParameters.CurrentLevel);
			// Starting at x 25 he takes three coins for 30 points, then walks to the finish from x
			// 96.
			WalkRight(25f, 29f);
			WalkRight(96f, 200f);
			float time = God.GOD.PassedGameTime;
			int score = God.GOD.LevelScoreManager.CurrentScore;
			int total = score + God.GOD.LevelScoreManager.TimeBonusScore;
			float x = Boy.transform.position.x;
			Frames(250, "Right");

			// With the finishing screen up, Right held for 250 frames no longer moves him.
			Assert.Equal(x, Boy.transform.position.x, 2);
			// Minutes and seconds from whole seconds. For example, 83.7 s reads "01:23".
			string shownTime = ((int)time / 60).ToString("00") + ":" + ((int)time % 60).ToString("00");
			Assert.Equal(30, score);
			Assert.Equal(score.ToString(), Shown("FinishScreen/PointsWithoutTimeBonus"));
			Assert.Equal(total.ToString(), Shown("FinishScreen/PointsWithTimeBonus"));
			Assert.Equal("3/8", Shown("FinishScreen/MinorCollectibles"));
			Assert.Equal("0/3", Shown("FinishScreen/MajorCollectibles"));
			Assert.Equal(shownTime, Shown("FinishScreen/FinishTime"));
			Assert.True(GameObject.Find("FinishScreen/BadgeGold").active);
			Assert.Null(GameObject.Find("FinishScreen/BadgeSilver"));
			// The gold badge shown here is saved as Badge="2".
			Assert.Contains("Level=\"w1_level1\" Time=\"" + (int)time + "\" Score=\"" + total + "\" Badge=\"2\"", File.ReadAllText(SavePath("gameSettings.xml")));

			Assert.True(ThroughTheLoadingScreen(Scenes.Level2, 300));
			Frames(2);
			// Opens the menu from the second level and goes to the level picker.
			Press("MenuShow");
			Press("Up");
			Press("MenuSelect");
			Press("MenuSelect");
			Assert.True(GameObject.Find("LevelPicker/Button_w2_level1").GetComponent<TriggerMenuButton>().selectable);
			Assert.True(GameObject.Find("LevelPicker/Button_w1_level1/BadgeGold").active);
			Assert.Equal(total.ToString(), Shown("LevelPicker/LevelScore"));
			Assert.Equal(shownTime, Shown("LevelPicker/LevelTime"));
		}
		finally
		{
			Console.SetError(stderr);
		}
		// Checked after stderr is restored. The try holds the whole run, so these messages cover
		// all of it.
		Assert.DoesNotContain("not found", log.ToString());
		Assert.DoesNotContain("Did not find", log.ToString());
		Assert.Empty(Host.Exceptions);
	}

	// The second level ends as the first: the finishing screen saves its high score, demoEnd follows
	// through the loading screen, its end goes back to the menu, and the picker shows level 2's score, time and badge.
	[Fact]
	public void TheSecondLevelsFinishIsSavedAndShownInThePicker()
	{
		Start(Scenes.Level2);
		WalkRight(116f, 200f);
		Assert.True(God.GOD.FinishingScreenObject.active);
		float time = God.GOD.PassedGameTime;
		int total = God.GOD.LevelScoreManager.CurrentScore + God.GOD.LevelScoreManager.TimeBonusScore;
		Assert.Contains("Level=\"w2_level1\" Time=\"" + (int)time + "\" Score=\"" + total + "\" Badge=\"2\"", File.ReadAllText(SavePath("gameSettings.xml")));

		Assert.True(ThroughTheLoadingScreen(Scenes.DemoEnd, 600));
		Frames(2);
		Assert.Equal(Scenes.Checkpoint0Position.x, Boy.transform.position.x, 2);
		// Holds Right until demoEnd hands over to the menu, for at most 400 frames.
		for (int i = 0; i < 400 && Application.loadedLevelName == Scenes.DemoEnd; i++)
			Frames(1, "Right");
		Press("MenuSelect");
		Press("Down");
		Assert.Equal("Button_w2_level1", GameObject.Find("LevelPicker").GetComponent<ButtonManager>().CurrentButton.name);
		Assert.True(GameObject.Find("LevelPicker/Button_w2_level1/BadgeGold").active);
		Assert.Equal(total.ToString(), Shown("LevelPicker/LevelScore"));
		Assert.Equal(((int)time / 60).ToString("00") + ":" + ((int)time % 60).ToString("00"), Shown("LevelPicker/LevelTime"));
		Assert.Empty(Host.Exceptions);
	}

	// The next level begins from no score and no items: a death before its first checkpoint brings back
	// none of the first level's.
	[Fact]
	public void TheNextLevelStartsWithoutTheLastLevelsScore()
	{
		Start();
		WalkRight(25f, 31f);
		Assert.Equal(30, GlobalParameters.CurrentScore);
		WalkRight(96f, 200f);
		ThroughTheLoadingScreen(Scenes.Level2, 600);
		Frames(2);

		DieBehindTheStart();
		Assert.Equal(Scenes.Checkpoint0Position.x, Boy.transform.position.x, 2);
		// Neither the first level's score nor its coins come back at the respawn.
		Assert.Equal(0, God.GOD.LevelScoreManager.CurrentScore);
		Assert.Equal(0, God.GOD.LevelScoreManager.GetGameCount("Coin"));
		Assert.Empty(Host.Exceptions);
	}

	// levelSettings.xml written at a checkpoint is read back by the next run as it was written.
	[Fact]
	public void TheCheckpointSaveIsReadBackByTheNextRun()
	{
		Start();
		WalkRight(25f, 31f);
		string saved = File.ReadAllText(SavePath("levelSettings.xml"));
		Assert.Contains("CurrentScore=\"30\" CurrentLevel=\"w1_level1\" CurrentCheckpoint=\"1\"", saved);
		Assert.Contains("<Coin Normal=\"3\" Super=\"0\" />", saved);

		NewProcess();
		Start();
		Frames(2);

		Assert.Equal(Scenes.Checkpoint1Position.x, Boy.transform.position.x, 2);
		Assert.Equal(30, GlobalParameters.CurrentScore);
		Assert.Equal(3, GlobalParameters.ItemBoard["Coin"].NormalCount);
		// Loading must leave the save byte for byte as it was written.
		Assert.Equal(saved, File.ReadAllText(SavePath("levelSettings.xml")));
		Assert.Empty(Host.Exceptions);
	}

	// The saves of a first run, with no items and no high scores yet (<Items />, <HighScores />), read back as valid.
	[Fact]
	public void TheSavesOfAFirstRunReadBackAsValid()
	{
		Start(Scenes.MainMenu);
		Press("MenuSelect");
		Press("MenuSelect");
		Frames(3);
		Assert.Contains("<Items />", File.ReadAllText(SavePath("levelSettings.xml")));
		Assert.Contains("<HighScores />", File.ReadAllText(SavePath("gameSettings.xml")));
		Assert.True(XMLParser.ParseLevelData());
		Assert.True(XMLParser.ParseGameData());
	}

	// A finish worse than the stored one keeps the best score and majors, takes the faster time and the better badge.
	[Fact]
	public void AFinishKeepsTheBestOfTheStoredHighScore()
	{
		// The save folder may not exist before a first run.
		Directory.CreateDirectory(Path.GetDirectoryName(SavePath("gameSettings.xml")));
		// The stored entry has time 500, score 99999, badge 1 and all majors collected.
		File.WriteAllText(SavePath("gameSettings.xml"), "<GameData><Graphics Quality=\"5\" Fullscreen=\"False\"/><Sound MusicVolume=\"3\" SoundEffectsVolume=\"3\"/>"
			+ "<HighScores><Score Level=\"w1_level1\" Time=\"500\" Score=\"99999\" Badge=\"1\" CollectedAllMajorCollectibles=\"1\"/></HighScores></GameData>");
		Start();
		WalkRight(96f, 200f);
		Frames(1);

		// The faster time replaces 500 and badge 2 replaces 1. The higher stored score and the
		// majors flag are kept.
		Assert.Contains("Level=\"w1_level1\" Time=\"" + (int)God.GOD.PassedGameTime + "\" Score=\"99999\" Badge=\"2\" CollectedAllMajorCollectibles=\"1\"", File.ReadAllText(SavePath("gameSettings.xml")));
		Assert.Empty(Host.Exceptions);
	}

	// Runs frames (at most that many) until the level is loaded; whether the loading screen showed on the way.
	static bool ThroughTheLoadingScreen(string level, int frames)
	{
		bool loadingScreen = false;
		// The iterator part runs Frames(1) after each check. It returns false if the loading
		// screen was never the loaded level, also when the frame limit runs out.
		for (int i = 0; i < frames && Application.loadedLevelName != level; i++, Frames(1))
			loadingScreen |= Application.loadedLevelName == Scenes.LoadingScreen;
		return loadingScreen;
	}

	// Press and release a button.
	static void Press(string button)
	{
		Frames(1, button);
		Frames(1);
	}

	// Puts the boy at x and holds Right until he passes x = to or the finishing screen shows.
	static void WalkRight(float from, float to)
	{
		Boy.transform.position = new Vector3(from, 0f, 0f);
		// At most 500 frames, so a stuck boy ends the loop instead of hanging.
		for (int i = 0; i < 500 && Boy.transform.position.x < to && !God.GOD.FinishingScreenObject.active; i++)
		{
			Frames(1, "Right");
		}
	}

	// What the digit planes of a counter show, read back from their atlas offsets.
	static string Shown(string counter)
	{
		Dictionary<string, string> symbols = new Dictionary<string, string> { { "char_slash", "/" }, { "char_colon", ":" }, { "char_question", "?" }, { "char_plus", "+" } };
		string text = "";
		foreach (Transform plane in GameObject.Find(counter).transform)
		{
			if (!plane.gameObject.active)
				continue;
			Vector2 offset = plane.renderer.material.GetTextureOffset("_MainTex");
			foreach (KeyValuePair<string, UVTextureEntry> entry in GlobalParameters.IngameUIImageMap)
			{
				// Assumes a 1024-pixel atlas both ways. Only "num" images and the four symbols
				// count, and hidden planes were skipped, so hidden leading zeros leave no mark.
				if (Mathf.Abs(entry.Value.position.x / 1024f - offset.x) + Mathf.Abs(entry.Value.position.y / 1024f - offset.y) < 1e-4f && (entry.Key.StartsWith("num") || symbols.ContainsKey(entry.Key)))
				{
					// Prepending makes the first child the rightmost character.
					text = (symbols.ContainsKey(entry.Key) ? symbols[entry.Key] : entry.Key.Substring(3)) + text;
				}
			}
		}
		return text;
	}
}
