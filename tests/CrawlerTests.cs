using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CrawlerTests : Fight
{
	// The crawler patrols between its walkpoints frame after frame, follows the boy it sees and hurts him.
	[Fact]
	public void PatrolsFollowsTheBoyAndHurtsHim()
	{
		Begin();
		// One frame's walk, plus 0.001 for float rounding.
		float step = crawler.walkSpeed * Time.fixedDeltaTime + 0.001f;
		float last = crawler.transform.position.x;
		Assert.True(crawler.transform.forward.x < -0.9f);
		// The patrol turns at x 12 and x 18. One more frame lets it face the other way.
		FramesUntil(() => Walked(ref last, step) && last <= 12.001f);
		Frames(1);
		Assert.True(crawler.transform.forward.x > 0.9f);
		FramesUntil(() => Walked(ref last, step) && last >= 17.999f);
		Frames(1);
		Assert.True(crawler.transform.forward.x < -0.9f);

		FramesUntil(() => Boy.transform.position.x >= 8f, "Right");
		FramesUntil(() => crawler.CurrentState is StateCrawlerFollow);
		float seen = crawler.transform.position.x;
		Frames(10);
		// Ten frames of following cover more than ten walking steps, so it moves toward the boy
		// faster than walkSpeed.
		Assert.True(seen - crawler.transform.position.x > 10 * step);

		FramesUntil(() => Boy.IsPushedFromEnemy || crawler.CurrentState is StateCrawlerDie);
		Assert.IsNotType<StateCrawlerDie>(crawler.CurrentState);
		// The hit comes while the boy is on the ground, not from a jump.
		Assert.Equal(0f, Boy.transform.position.y, 1);
		Assert.True(Boy.IsPushedFromEnemy);
		Assert.IsType<StateBalloonMoodGrumpy>(Mood);
		Assert.Empty(Host.Exceptions);
	}

	// A crawler that followed the boy walks on from where it stopped, it does not jump back to its old path.
	[Fact]
	public void AfterFollowingItWalksOnFromWhereItStopped()
	{
		Begin();
		// Waits until the crawler is at its right end, so following the boy takes it far along its
		// path.
		FramesUntil(() => crawler.transform.position.x >= 17.999f);
		FramesUntil(() => Boy.transform.position.x >= 8f, "Right");
		FramesUntil(() => crawler.CurrentState is StateCrawlerFollow);
		// Walking away left for 60 frames loses the boy, and it goes back to walking.
		Frames(60, "Left");
		FramesUntil(() => crawler.CurrentState is StateCrawlerWalk);

		float last = crawler.transform.position.x;
		for (int i = 0; i < 20; i++)
		{
			Frames(1);
			// Walked asserts that every frame moves at most one step, so a jump back to the old
			// path fails here.
			Walked(ref last, crawler.walkSpeed * Time.fixedDeltaTime + 0.001f);
		}
		Assert.Empty(Host.Exceptions);
	}

	// The boy landing on a crawler kills it, rebounds off it and scores for it.
	[Fact]
	public void StompedCrawlerDiesAndTheBoyRebounds()
	{
		Begin();
		FramesUntil(() => crawler.transform.position.x - Boy.transform.position.x < 3.5f, "Right");
		int score = Score;
		FramesUntil(() => crawler.CurrentState is StateCrawlerDie, "Right", "Jump");
		Assert.IsType<StateAdaptedJump>(Boy.FSM.CurrentState);
		Assert.True(Score > score);
		Assert.IsType<StateBalloonMoodMotivated>(Mood);
		Frames(60);
		Assert.True(crawler == null);
		Assert.Empty(Host.Exceptions);
	}

	// The thrown girl kills the crawler in her way (w2_level1's, on the pedestal at the height of her flight).
	[Fact]
	public void ThrownGirlKillsTheCrawler()
	{
		Start(Scenes.Level2);
		PlaceBoy(66f);
		CrawlerController crawler = GameObject.Find("Crawler_02").GetComponent<CrawlerController>();
		Frames(20, "Right");

		Frames(1, "Right", "ThrowGirl");
		FramesUntil(() => crawler.CurrentState is StateCrawlerDie);
		Assert.IsType<StateBalloonThrow>(Girl.CurrentMovementState);
		Assert.IsType<StateBalloonMoodMotivated>(Mood);
		Assert.Empty(Host.Exceptions);
	}

	// The enemy manager switches a crawler off while the boy is far and on again when he comes back.
	[Fact]
	public void FarCrawlerIsSwitchedOffUntilTheBoyComesBack()
	{
		Begin();
		float far = God.GOD.Settings.settingsEnemies.DisableAtDistance;
		FramesUntil(() => !crawler.gameObject.active, "Left");
		Assert.True(Vector3.Distance(Boy.transform.position, crawler.transform.position) > far);
		float x = crawler.transform.position.x;
		Frames(30, "Left");
		// Switched off, it does not move at all.
		Assert.Equal(x, crawler.transform.position.x);

		FramesUntil(() => crawler.gameObject.active, "Right");
		Assert.True(Vector3.Distance(Boy.transform.position, crawler.transform.position) <= far);
		Frames(10);
		Assert.NotEqual(x, crawler.transform.position.x);
		Assert.Empty(Host.Exceptions);
	}

	// A crawler that starts before the enemy manager (switched on a frame later here) is still watched by it.
	[Fact]
	public void CrawlerStartedBeforeTheManagerIsStillSwitchedOffWhenFar()
	{
		Application.LoadLevel(Scenes.Level1);
		// With the manager off for the first frame, the crawler's Start runs before the manager's.
		God.GOD.EnemyManager.enabled = false;
		Host.Frame();
		God.GOD.EnemyManager.enabled = true;
		crawler = GameObject.Find("Crawler_01").GetComponent<CrawlerController>();
		// The crawler must be switched off at once, though it registered before the manager
		// started.
		PlaceBoy(50f);
		Assert.False(crawler.gameObject.active);
		Assert.Empty(Host.Exceptions);
	}

	// A dead crawler leaves the enemy manager, which still switches the others off when far and on when near.
	[Fact]
	public void DeadCrawlerLeavesTheManagerWhichStillSwitchesTheOthers()
	{
		Begin();
		// A second crawler at x 60, far from the start, so the manager keeps it off until the boy
		// comes near.
		CrawlerController other = ((GameObject)Object.Instantiate(crawler.gameObject, new Vector3(60f, 0f, 0f), crawler.transform.rotation)).GetComponent<CrawlerController>();
		FramesUntil(() => crawler.transform.position.x - Boy.transform.position.x < 3.5f, "Right");
		FramesUntil(() => crawler.CurrentState is StateCrawlerDie, "Right", "Jump");
		FramesUntil(() => crawler == null);
		// Reads the manager's private field by name, so renaming "enemies" breaks this test.
		List<IEnemy> watched = (List<IEnemy>)typeof(EnemyManager).GetField("enemies", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(God.GOD.EnemyManager);
		// Assert.Single returns the only element, so the dead crawler is gone and the clone
		// remains.
		Assert.Same(other, Assert.Single(watched));
		Assert.False(other.gameObject.active);
		PlaceBoy(50f);
		Assert.True(other.gameObject.active);
		Assert.Same(other, Assert.Single(watched));
		Assert.Empty(Host.Exceptions);
	}

	// A crawler's collider is switched off when the boy starts to die (here in thorns like the level's).
	[Fact]
	public void CrawlerColliderIsOffWhenTheBoyStartsToDie()
	{
		Begin();
		AddThorns(5f);
		Assert.True(crawler.collider.enabled);

		FramesUntil(() => Posted(GlobalNames.AUDIO_SFX_BOY_DEATH), "Right");
		Assert.False(crawler.collider.enabled);
		FramesUntil(() => Boy.transform.position.x < 1f);
		// IsDying is static, and it must be cleared after the respawn.
		Assert.False(PlayerController.IsDying);
		Assert.Empty(Host.Exceptions);
	}

	// The global state executes before the current one; ChangeState to the current state does nothing unless forced.
	[Fact]
	public void StateMachineRunsGlobalFirstAndReentersOnlyWhenForced()
	{
		List<string> log = new List<string>();
		Step walk = Step.Named("walk"), global = Step.Named("global");
		FiniteStateMachine<List<string>> fsm = new FiniteStateMachine<List<string>>();
		fsm.Configure(log, walk, global);
		fsm.Update();
		// The first Update enters the global state, then the current one, then executes global
		// before current.
		Assert.Equal(new[] { "global enter", "walk enter", "global", "walk" }, log);

		log.Clear();
		Assert.False(fsm.ChangeState(walk));
		// A null target is refused even when forced.
		Assert.False(fsm.ChangeState(null, true));
		Assert.Empty(log);
		Assert.True(fsm.ChangeState(walk, true));
		Assert.Equal(new[] { "walk exit", "walk enter" }, log);
		// A forced re-entry records the state itself as the previous one.
		Assert.Same(walk, fsm.PreviousState);
	}

	class Step : FSMState<List<string>>
	{
		string label;

		public static Step Named(string label)
		{
			// CreateInstance is needed because FSMState is a ScriptableObject.
			Step step = ScriptableObject.CreateInstance<Step>();
			step.label = label;
			return step;
		}

		public override void Enter(List<string> log)
		{
			log.Add(label + " enter");
		}

		public override void Execute(List<string> log)
		{
			log.Add(label);
		}

		public override void Exit(List<string> log)
		{
			log.Add(label + " exit");
		}
	}

	/// <summary>
	/// Updates last even when the step is too long. The assert names the position it jumped to.
	/// </summary>
	bool Walked(ref float last, float step)
	{
		float x = crawler.transform.position.x;
		bool ok = Mathf.Abs(x - last) <= step;
		last = x;
		Assert.True(ok, "the crawler jumped to " + x);
		return ok;
	}
}
