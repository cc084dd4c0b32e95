/*
 * Score tests: minor coins, major coins and killed enemies go into the level score and the HUD, a
 * respawn restores the checkpoint's score, and the finishing counters fill in at the end. The HUD
 * is read back through Shown, which turns a plane's texture offset into a key of the UI image map.
 * Digits then joins those keys across a counter's planes into one string.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CollectTests : Play
{
	// Walking and jumping through coins and a major coin: score, coin count, major symbol, sounds.
	[Fact]
	public void CoinsAndAMajorCoinGoIntoTheScoreAndTheHud()
	{
		Start();
		GameObject firstCoin = GameObject.Find("Coin_01");
		Frames(30, "Right");
		// Touching Coin_01 switches its renderer off at once; the object itself is gone only later
		// (615).
		Assert.False(firstCoin.renderer.enabled);
		Frames(30, "Right", "Jump");
		Frames(18, "Right");

		// Four coins at 10 and one major coin at 500 make 540.
		Assert.Equal(4 * 10 + 500, God.GOD.LevelScoreManager.CurrentScore);
		Assert.Equal("000540", Digits(Hud.scoreDigits));
		Assert.Equal("004", Digits(Hud.minorCountDigits));
		Assert.Equal("major1_3", Shown(Hud.majorSymbolPlane));
		Assert.True(firstCoin == null);
		Assert.True(GameObject.Find("MajorCoin_0") == null);
		Assert.NotNull(GameObject.Find("Coin_03"));
		Assert.NotNull(GameObject.Find("fx_coin_collect(Clone)"));
		Assert.True(Posted("SFX_General_Coin_1"));
		Assert.True(Posted("SFX_General_Coin_2"));
		Assert.True(Posted("SFX_General_MajorCoinCollect"));
		Assert.True(God.GOD.DialogueManager.dialoguePlane.active);
		Assert.Empty(Host.Exceptions);
	}

	// Each major coin fills the symbol by a third; the last one plays the finish animation.
	[Fact]
	public void EachMajorCoinFillsTheSymbolAndTheLastPlaysTheFinish()
	{
		Start();
		Animation symbol = Hud.majorSymbolPlane.animation;
		PlaceBoy(7f, 2.2f);
		Assert.Equal("major1_3", Shown(Hud.majorSymbolPlane));
		Assert.True(symbol.IsPlaying("ui_major_collect"));
		PlaceBoy(35f, 3f);
		Assert.Equal("major2_3", Shown(Hud.majorSymbolPlane));
		Assert.True(symbol.IsPlaying("ui_major_collect"));
		// The third major coin plays ui_major_finish instead of ui_major_collect, and its 1500 is
		// 3 × 500, with no minor coins on this path.
		PlaceBoy(66f, 0f);

		Assert.Equal("major3_3", Shown(Hud.majorSymbolPlane));
		Assert.True(symbol.IsPlaying("ui_major_finish"));
		Assert.Equal(1500, God.GOD.LevelScoreManager.CurrentScore);
		Assert.Equal("001500", Digits(Hud.scoreDigits));
		Assert.Empty(Host.Exceptions);
	}

	// An enemy killed by the sword scores 50 and is not counted as a coin.
	[Fact]
	public void AKilledCrawlerScoresButIsNoCoin()
	{
		Start();
		PlaceBoy(10f, 0f);
		Frames(60);
		Frames(1, "Attack");
		Frames(80);

		Assert.True(GameObject.Find("Crawler_01") == null);
		// Two coins at 10 and the killed crawler at 50 make 70, but the minor count stays at 2.
		Assert.Equal(2 * 10 + 50, God.GOD.LevelScoreManager.CurrentScore);
		Assert.Equal("000070", Digits(Hud.scoreDigits));
		Assert.Equal("002", Digits(Hud.minorCountDigits));
		Assert.Empty(Host.Exceptions);
	}

	// Dying gives back the score saved at the checkpoint plus the major coins; later coins are lost.
	[Fact]
	public void DyingKeepsTheCheckpointScoreAndTheMajorCoins()
	{
		Start();
		PlaceBoy(10f, 0f);
		PlaceBoy(Scenes.Checkpoint1Position.x, 0f);
		PlaceBoy(35f, 3f);
		// Two coins (20) are saved at checkpoint 1, then the major coin adds 500 and a coin after
		// the checkpoint adds 10, making 530.
		PlaceBoy(26f, 0f);
		Assert.Equal(530, God.GOD.LevelScoreManager.CurrentScore);
		// After he dies and respawns, 678 expects 20 + 500: the major coin is kept and the 10 is
		// lost.
		PlaceBoy(41.5f, 0f);
		Frames(150);

		Assert.Equal(Scenes.Checkpoint1Position.x, Boy.transform.position.x, 1);
		Assert.Equal(520, God.GOD.LevelScoreManager.CurrentScore);
		Assert.Equal("000520", Digits(Hud.scoreDigits));
		Assert.Equal("002", Digits(Hud.minorCountDigits));
		Assert.Equal("major1_3", Shown(Hud.majorSymbolPlane));
		Assert.Empty(Host.Exceptions);
	}

	// SwitchableScoreCounter: counters without leading zeros, the time bonus with a plus.
	[Fact]
	public void TheFinishingCountersHideLeadingZerosAndShowThePlus()
	{
		Start();
		PlaceBoy(10f, 0f);
		PlaceBoy(99f, 0f);
		FinishingScreenManager finish = God.GOD.FinishingScreenObject.GetComponent<FinishingScreenManager>();
		// The bonus is read before the 250 frames let the counters run.
		int bonus = finish.timeBonusPoints.startScore;
		Frames(250);

		Assert.True(bonus > 5000);
		Assert.Equal(20 + bonus, finish.gamePointsWithTimeBonus.finalScore);
		Assert.Equal("____20", Digits(finish.gamePointsWithoutTimeBonus.scoreDigits));
		// Once the count is done, the bonus counter is down to +0 and the whole bonus is in the
		// total.
		Assert.Equal("____+0", Digits(finish.timeBonusPoints.scoreDigits));
		Assert.Equal("__" + (20 + bonus), Digits(finish.gamePointsWithTimeBonus.scoreDigits));
		Assert.Empty(Host.Exceptions);
	}

	static IngameUIManager Hud { get { return God.GOD.GetComponent<IngameUIManager>(); } }

	static string Shown(GameObject plane)
	{
		// The material getter gives this renderer's own instance.
		Material material = plane.renderer.material;
		Vector2 offset = material.GetTextureOffset("_MainTex");
		foreach (KeyValuePair<string, UVTextureEntry> entry in GlobalParameters.IngameUIImageMap)
		{
			// An entry matches when its pixel position over the texture size equals the offset to
			// within 0.0001. For example, x 256 on a 1024-wide texture matches offset 0.25. When
			// no entry matches, the result is "?".
			if (Mathf.Abs(entry.Value.position.x / material.mainTexture.width - offset.x) < 0.0001f &&
				Mathf.Abs(entry.Value.position.y / material.mainTexture.height - offset.y) < 0.0001f)
			{
				return entry.Key;
			}
		}
		return "?";
	}

	static string Digits(List<GameObject> planes)
	{
		string shown = "";
		foreach (GameObject plane in planes)
		{
			string image = Shown(plane);
			// Each plane goes in front of the ones before it, so the first plane is the rightmost
			// character. A hidden plane shows "_", char_plus shows "+", and numN shows N. For
			// example, planes num0, num4, num5, num0, num0, num0 give "000540".
			shown = (!plane.active ? "_" : image == "char_plus" ? "+" : image.Replace("num", "")) + shown;
		}
		return shown;
	}
}
