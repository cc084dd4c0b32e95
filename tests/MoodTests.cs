using System.IO;
using UnityEngine;
using Xunit;

public class MoodTests : GirlPlay
{
	static IngameUIManager UI { get { return God.GOD.GetComponent<IngameUIManager>(); } }

	static ScoreManager Score { get { return God.GOD.LevelScoreManager; } }

	static bool Shows(GameObject plane, string image)
	{
		Material material = plane.renderer.material;
		Vector2 position = GlobalParameters.IngameUIImageMap[image].position;
		Vector2 offset = material.GetTextureOffset("_MainTex");
		// The offset must match the atlas pixel divided by the texture size, within 1e-5.
		return Mathf.Abs(offset.x - position.x / material.mainTexture.width) < 1e-5f
			&& Mathf.Abs(offset.y - position.y / material.mainTexture.height) < 1e-5f;
	}

	// w2_level1's ten coins in a row, from x 4 to 13.
	static void CollectTenCoins()
	{
		Start(Scenes.Level2);
		// Capped at 200 frames (4 s) of walking right.
		for (int i = 0; i < 200 && !(Girl.CurrentJoyState is StateBalloonMoodEnthusiastic); i++)
			Frames(1, "Right");
		Frames(1);
	}

	// Ten coins collected fast make her enthusiastic: double points, the HUD, until the timer runs out.
	[Fact]
	public void TenCoinsCollectedFastStartTheSuperModeUntilItsTimeRunsOut()
	{
		CollectTenCoins();
		Assert.True(Score.superModeTimerActive);
		Assert.Equal(100, Score.CurrentScore);
		Assert.True(Shows(UI.moodPlane, "state3"));
		Assert.True(Shows(UI.superModePlane, "progDown_14"));
		Assert.True(Boy.particleTrailEnthusiastic.active);
		Assert.True(Posted("Theme_Enthusiastic_OneShot"));

		Frames(40, "Right");
		// 60 more points in 40 frames of super mode.
		Assert.Equal(160, Score.CurrentScore);

		// 400 frames is 8 s with no coins.
		Frames(400);
		Assert.IsType<StateBalloonMoodMotivated>(Girl.CurrentJoyState);
		Assert.False(Score.superModeTimerActive);
		Assert.True(Shows(UI.moodPlane, "state2"));
		Assert.Empty(Host.Exceptions);
	}

	// The count towards super mode shows on the HUD and is lost when no coin comes for 5 s.
	[Fact]
	public void CollectingTooSlowlyLosesTheSuperModeProgress()
	{
		Start();
		Frames(55, "Right");
		Assert.True(Shows(UI.superModePlane, "progUp_3"));

		// 300 idle frames (6 s) go past the 5 s limit.
		Frames(300);
		Assert.True(Shows(UI.superModePlane, "progUp_0"));

		Frames(32, "Right");
		Assert.True(Shows(UI.superModePlane, "progUp_1"));
		Assert.Empty(Host.Exceptions);
	}

	// Hurt while enthusiastic (her fall) ends the super mode: she is motivated, not grumpy.
	[Fact]
	public void HurtInSuperModeSheEndsItMotivated()
	{
		CollectTenCoins();
		DropHer("Left");
		Assert.IsType<StateBalloonSit>(Girl.CurrentMovementState);
		Assert.IsType<StateBalloonMoodMotivated>(Girl.CurrentJoyState);
		Assert.False(Score.superModeTimerActive);
		Assert.True(Shows(UI.superModePlane, "progUp_0"));
		Assert.Empty(Host.Exceptions);
	}

	// Grumpy after a fall, she is motivated again regainMoodTime (10 s) later.
	[Fact]
	public void GrumpyAfterAFallSheRegainsHerMoodAfterAWhile()
	{
		Start();
		DropHer("Right");
		Assert.IsType<StateBalloonMoodGrumpy>(Girl.CurrentJoyState);
		Assert.True(Shows(UI.moodPlane, "state1"));

		Frames(60, "Left");
		Frames(380);
		// After 440 frames (8.8 s) she is still grumpy; 60 more frames take her past 10 s.
		Assert.IsType<StateBalloonMoodGrumpy>(Girl.CurrentJoyState);
		Frames(60);
		Assert.IsType<StateBalloonMoodMotivated>(Girl.CurrentJoyState);
		Assert.True(Shows(UI.moodPlane, "state2"));
		Assert.Empty(Host.Exceptions);
	}

	// Hurt again while grumpy she stops playing: the level restarts, her fall saved as seen.
	[Fact]
	public void FallingAgainWhileGrumpySheStopsPlaying()
	{
		Start();
		DropHer("Right");
		Frames(60, "Left");
		DropHer("Right");
		Assert.True(Posted("SFX_Boy_Death"));
		Assert.Contains("GirlDiedOnceFall=\"1\"", File.ReadAllText(SavePath("levelSettings.xml")));

		// 150 frames (3 s) cover the death and the respawn at the first checkpoint.
		Frames(150);
		Assert.IsType<StateBalloonCling>(Girl.CurrentMovementState);
		Assert.IsType<StateBalloonMoodMotivated>(Girl.CurrentJoyState);
		Assert.Equal(Scenes.Checkpoint0Position.x, Boy.transform.position.x, 2);
		Assert.Empty(Host.Exceptions);
	}
}
