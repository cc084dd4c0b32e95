/*
 * Fight holds the setup and the frame helpers that the combat, boss and crawler tests share. Begin
 * starts the level and keeps Crawler_01, FramesUntil runs frames until a condition holds, and
 * AddThorns builds a deadly trigger box. CombatTests uses these to check sword swings, crawler
 * hits and invincibility, saves at checkpoints, and what a death brings back from the loader
 * groups.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public abstract class Fight : Play
{
	/// <summary>
	/// Set by Begin. After the crawler is destroyed it compares equal to null through Unity's
	/// overloaded ==.
	/// </summary>
	protected CrawlerController crawler;

	protected void Begin()
	{
		Start();
		crawler = GameObject.Find("Crawler_01").GetComponent<CrawlerController>();
	}

	protected static void FramesUntil(Func<bool> done, params string[] held)
	{
		// The condition is tested before each frame, so no frame runs if it already holds. After
		// 600 frames the assert fails, and that assert calls done once more.
		for (int i = 0; i < 600 && !done(); i++)
			Frames(1, held);
		Assert.True(done());
	}

	protected static void AddThorns(float x)
	{
		// A 2 by 0.5 by 4 box at x on the ground, named DeathZone_Added so a test can find it and
		// remove it.
		GameObject thorns = Box("DeathZone_Added", new Vector3(x, 0f, 0f), new Vector3(0f, 0.25f, 0f), new Vector3(2f, 0.5f, 4f), true);
		thorns.tag = GlobalNames.TAG_DEATHZONE;
		TriggerDamageZone zone = thorns.AddComponent<TriggerDamageZone>();
		zone.damageType = TriggerDamageZone.DamageType.TYPE_DEATH;
		zone.effects = TriggerDamageZone.Effects.EFFECTS_BOTH;
	}

	protected static int Score { get { return God.GOD.LevelScoreManager.CurrentScore; } }

	protected static FSMState<BalloonController> Mood { get { return Girl.CurrentJoyState; } }
}

public class CombatTests : Fight
{
	// Attack swings with the sword collider on, kills the crawler it reaches and raises "player_attack_end" after.
	[Fact]
	public void SwingKillsTheCrawlerInFront()
	{
		Begin();
		int ends = 0;
		Messenger.AddListener("player_attack_end", () => ends++);
		// Within 2.2 units of the crawler the swing reaches it.
		FramesUntil(() => crawler.transform.position.x - Boy.transform.position.x < 2.2f, "Right");
		int score = Score;

		Frames(1, "Attack");
		Assert.IsType<StateAttack>(Boy.FSM.CurrentState);
		Assert.True(Boy.SwordCollider.active);
		Assert.True(Boy.SwordTrail.Emit);
		Frames(2);
		Assert.IsType<StateCrawlerDie>(crawler.CurrentState);
		Assert.True(Posted(GlobalNames.AUDIO_SFX_ENEMY_ROOTY_DEATH));
		// The end message is not raised in the frame of the hit; it comes only when the attack
		// state is left (791).
		Assert.Equal(0, ends);

		FramesUntil(() => !(Boy.FSM.CurrentState is StateAttack));
		Assert.Equal(1, ends);
		Assert.False(Boy.SwordCollider.active);
		Assert.IsType<StateStand>(Boy.FSM.CurrentState);
		Assert.True(Score > score);
		Frames(60);
		Assert.True(crawler == null);
		Assert.Empty(Host.Exceptions);
	}

	// The doorkeeper's CollisionObserver set triggeredBySword tells it of the sword, not of the boy.
	[Fact]
	public void DoorkeeperHearsTheSwordThroughItsObserver()
	{
		Begin();
		PlaceBoy(56.9f);
		Frames(1);
		Frames(10);
		// Eleven frames of the boy just standing beside the Doorkeeper post no hurt sound; only
		// the swing does.
		Assert.False(Posted("SFX_Enemy_Doorkeeper_Hurt"));

		Frames(1, "Attack");
		Frames(30);
		Assert.True(Posted("SFX_Enemy_Doorkeeper_Hurt"));
		Assert.IsType<StateBalloonMoodMotivated>(Mood);
		Assert.Empty(Host.Exceptions);
	}

	// A crawler's hit throws him back, costs a mood step, he blinks unhurtable for a while, then a hit kills.
	[Fact]
	public void CrawlerHitCostsAMoodStepAndTheNextOneAfterTheBlinkingKills()
	{
		Begin();
		Renderer mesh = Boy.GetComponentInChildren<SkinnedMeshRenderer>();
		FramesUntil(() => Boy.IsPushedFromEnemy, "Right");
		int hitFrame = Host.FrameCount;
		float hitX = Boy.transform.position.x;
		Assert.IsType<StateBalloonMoodGrumpy>(Mood);
		Assert.True(Posted(GlobalNames.AUDIO_SFX_ENEMY_ROOTY_ATTACK));
		Frames(5);
		Assert.True(Boy.transform.position.x < hitX && Boy.transform.position.y > 0.5f);
		bool blinked = false;
		// blinked remembers whether the mesh was ever hidden while he was pushed back, so the wait
		// ends only when the blinking has happened and the push is over.
		FramesUntil(() => (blinked |= !mesh.enabled) && !Boy.IsPushedFromEnemy);
		Assert.IsType<StateStand>(Boy.FSM.CurrentState);

		FramesUntil(() => Boy.IsPushedFromEnemy, "Right");
		Assert.IsType<StateBalloonMoodGrumpy>(Mood);
		// The unhurtable time in frames. For example, 2 s at a fixed step of 0.02 s rounds to 100
		// frames.
		int invincibleFrames = (int)Math.Round(God.GOD.Settings.settingsBoy.maxInvincibleTime / Time.fixedDeltaTime);
		Assert.True(Host.FrameCount - hitFrame < invincibleFrames);
		// Runs until 5 frames past the end of that time, measured from the first hit.
		Frames(hitFrame + invincibleFrames + 5 - Host.FrameCount);
		Assert.True(mesh.enabled);

		// This touch kills the boy instead of the crawler, and 3 frames later he is at checkpoint
		// 0 with his mood reset to motivated.
		FramesUntil(() => Posted(GlobalNames.AUDIO_SFX_BOY_DEATH) || crawler.CurrentState is StateCrawlerDie, "Right");
		Assert.IsNotType<StateCrawlerDie>(crawler.CurrentState);
		Frames(3);
		Assert.IsType<StateBalloonMoodNotPlaying>(Girl.PreviousJoyState);
		Assert.IsType<StateBalloonMoodMotivated>(Mood);
		Assert.Equal(Scenes.Checkpoint0Position.x, Boy.transform.position.x, 1);
		Assert.Empty(Host.Exceptions);
	}

	// The boy reaching checkpoint 1 and dying in the thorns respawns there with the score he had there.
	[Fact]
	public void DeathRespawnsAtCheckpoint1WithTheScoreSavedThere()
	{
		Begin();
		// A coin added past checkpoint 1, so there is something to score after the save.
		GameObject coin = new GameObject("Coin_AfterCheckpoint");
		coin.tag = GlobalNames.TAG_COIN;
		coin.transform.position = new Vector3(35f, 1f, 0f);
		coin.AddComponent<SphereCollider>().isTrigger = true;
		coin.AddComponent<MeshRenderer>();
		coin.AddComponent<Coin>();
		RunRightTo(31f);
		int saved = Score;
		Assert.Equal(1, GlobalParameters.CurrentSpawnpoint);
		Assert.True(Posted(GlobalNames.AUDIO_SFX_GENERAL_CHECKPOINT));
		Assert.Contains("CurrentCheckpoint=\"1\"", File.ReadAllText(SavePath("levelSettings.xml")));

		// He picks up the added coin and runs on until a death puts him back behind x 31.
		FramesUntil(() => Score > saved, "Right");
		FramesUntil(() => Boy.transform.position.x < 31f, "Right");
		Assert.True(Posted(GlobalNames.AUDIO_SFX_BOY_DEATH));
		Assert.Equal(Scenes.Checkpoint1Position.x, Boy.transform.position.x, 1);
		Assert.Equal(saved, Score);
		Assert.Empty(Host.Exceptions);
	}

	// Dying before checkpoint 1 brings back from the Resources folder the crawler killed and the coins taken.
	[Fact]
	public void DeathBeforeCheckpoint1BringsBackItsCoinsAndCrawler()
	{
		Begin();
		// Thorns past the crawler, so the boy kills it and collects coins before he dies.
		AddThorns(18.5f);
		FramesUntil(() => crawler.transform.position.x - Boy.transform.position.x < 2.2f, "Right");
		Frames(1, "Attack");
		FramesUntil(() => crawler == null);
		Assert.True(Score > 0 && GameObject.Find("Coin_05") == null);

		FramesUntil(() => Posted(GlobalNames.AUDIO_SFX_BOY_DEATH), "Right");
		FramesUntil(() => Boy.transform.position.x < 1f);
		Frames(2);
		Assert.Equal(0, Score);
		for (int i = 1; i <= 5; i++)
			Assert.NotNull(GameObject.Find("Coin_0" + i));
		// The crawler comes back under the name of loader group 0.
		Assert.NotNull(GameObject.Find(GlobalNames.RESOURCE_LOADER_GROUP + "0/Crawler_01"));
		Assert.Empty(Host.Exceptions);
	}

	// A loader group with nothing to hide (no INACTIVE_GRP) is brought back as the others, and the respawn goes on.
	[Fact]
	public void DeathBringsBackALoaderGroupWithoutAnInactiveGroup()
	{
		// Registered before the level starts, this group is an empty GameObject with no children
		// at all.
		Host.RegisterResource("Level/" + Scenes.Level1 + "/loader/" + GlobalNames.RESOURCE_LOADER_GROUP + 1, () => new GameObject(GlobalNames.RESOURCE_LOADER_GROUP + 1));
		Begin();
		AddThorns(8f);
		FramesUntil(() => Posted(GlobalNames.AUDIO_SFX_BOY_DEATH), "Right");
		FramesUntil(() => Boy.transform.position.x < 1f);
		Frames(2);
		Assert.Equal(0, Score);
		Assert.NotNull(GameObject.Find("LoaderGroup/" + GlobalNames.RESOURCE_LOADER_GROUP + 1));
		Assert.Empty(Host.Exceptions);
	}

	void RunRightTo(float x)
	{
		for (int i = 0; i < 600 && Boy.transform.position.x < x; i++)
		{
			float ahead = crawler ? crawler.transform.position.x - Boy.transform.position.x : 99f;
			// He jumps when the crawler is less than 3.5 ahead, and every tenth frame while his
			// speed is under 0.5. A destroyed crawler counts as 99 ahead.
			bool jump = (ahead > 0f && ahead < 3.5f) || (i % 10 == 0 && Boy.Velocity.x < 0.5f);
			Frames(1, jump ? new[] { "Right", "Jump" } : new[] { "Right" });
		}
		Assert.True(Boy.transform.position.x >= x);
	}
}
