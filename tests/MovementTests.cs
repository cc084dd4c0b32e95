/*
 * Checks the boy's movement in the MovementPlay scene: walking, running, idling, jumping and
 * double jumping, falling, slow falling, hitting a ceiling, bouncing off a crawler and sliding
 * down a sliding platform. Each test settles the scene, holds buttons for counted frames, and
 * compares positions, velocities and states with the values in the boy's settings. Distances
 * assume 0.02 s per frame. Peak, as used here, gives the highest y reached, and Until gives how
 * many frames pass before a condition holds. FallSpeed adds the lowest vertical speed, and Floor
 * adds solid boxes on the Floor layer.
 */
using UnityEngine;
using Xunit;

public class MovementTests : MovementPlay
{
	// He walks, runs with Sprint, stands still without falling, and turns to face the way he walks.
	[Fact]
	public void WalksRunsStandsAndTurnsToFaceTheWayHeWalks()
	{
		int turns = 0;
		// Counting the event checks that it fires once per change of facing: once to the left,
		// then once back to the right.
		Callback turned = () => turns++;
		Messenger.AddListener("player changed his looking direction", turned);
		Settle();

		float x = Boy.transform.position.x;
		Frames(25, "Left");
		Assert.Same(Boy.pStateMove, Boy.FSM.CurrentState);
		// Distance is frames × 0.02 s × speed, so with a walkSpeed of 4, 25 frames move him 2
		// units left.
		Assert.Equal(x - 25 * 0.02f * Boy.Settings.walkSpeed, Boy.transform.position.x, 2);
		Assert.Equal(PlayerController.MeshFacing.MFACE_LEFT, Boy.CurrentFacing);
		Assert.Equal(Boy.GirlRotationAxes.z, Boy.transform.eulerAngles.y, 1);
		Assert.Equal(1, turns);

		x = Boy.transform.position.x;
		Frames(25, "Left", "Sprint");
		Assert.Equal(x - 25 * 0.02f * Boy.Settings.runSpeed, Boy.transform.position.x, 2);

		x = Boy.transform.position.x;
		// A result of 50 means he stayed in StateStand for all 50 frames with nothing held, and x
		// must not drift meanwhile.
		Assert.True(Until(50, () => Boy.FSM.CurrentState != Boy.pStateStand) == 50, "he left StateStand on the floor");
		Assert.Equal(x, Boy.transform.position.x, 3);

		Frames(5, "Right");
		Assert.True(Boy.transform.position.x > x);
		Assert.Equal(PlayerController.MeshFacing.MFACE_RIGHT, Boy.CurrentFacing);
		Assert.Equal(2, turns);
		Messenger.RemoveListener("player changed his looking direction", turned);
		Assert.Empty(Host.Exceptions);
	}

	// Standing with the girl long enough plays a random idle (facing left, always bg_idle7).
	[Fact]
	public void StandingWithTheGirlPlaysARandomIdle()
	{
		Settle();
		// A timeout of one sixtieth of a second lets the idle start within the frames below.
		Boy.Settings.animationSettings.randomIdleTimeout = 1f / 60f;
		Frames(3, "Left");
		Frames(40);
		Assert.False(Boy.GetComponentInChildren<Animation>().IsPlaying("bg_idle7"));
		Frames(25);
		Assert.True(Boy.GetComponentInChildren<Animation>().IsPlaying("bg_idle7"));
		Assert.True(Girl.GetComponentInChildren<Animation>().IsPlaying("bg_idle7"));
	}

	// He jumps jumpHeightWithGirl with the girl, a second press double-jumps jumpHeightAlone and releases her, alone he jumps jumpHeightAlone.
	[Fact]
	public void JumpsDoubleJumpsWithTheGirlAndJumpsAloneAfterwards()
	{
		Settle();
		Assert.Equal(Boy.Settings.jumpHeightWithGirl, Peak(60, "Jump"), 1);
		Assert.Same(Boy.pStateStand, Boy.FSM.CurrentState);
		Assert.True(Posted("SFX_Boy_Jump2"));

		// One released frame, ten frames with Jump held and three released frames put him in the
		// air, so the next fresh press is the double jump.
		Frames(1);
		Frames(10, "Jump");
		Frames(3);
		float start = 0f;
		// The listener records his height when the girl is released, and the solo jump height is
		// measured from there.
		Messenger.AddListener("release girl", () => start = Boy.transform.position.y);
		Frames(1, "Jump");
		Assert.Same(Boy.pStateDoubleJump, Boy.FSM.CurrentState);
		Frames(2, "Jump");
		Assert.False(PlayerController.HasGirl);
		Assert.NotSame(Girl.bStateCling, Girl.CurrentMovementState);
		Assert.Equal(start + Boy.Settings.jumpHeightAlone, Peak(70), 1);
		Assert.Same(Boy.pStateStand, Boy.FSM.CurrentState);

		Assert.Equal(Boy.Settings.jumpHeightAlone, Peak(60, "Jump"), 1);
		Assert.Same(Boy.pStateStand, Boy.FSM.CurrentState);
		Assert.Empty(Host.Exceptions);
	}

	// Walking off a ledge falls and lands.
	[Fact]
	public void WalkingOffALedgeFallsAndLands()
	{
		Settle();
		// The ledge spans x -8 to -2 with its top at y 1, so jumping left lands him walking on it
		// until he walks off its left end.
		Floor("Ledge", new Vector3(-5f, 0.5f, 0f), new Vector3(6f, 1f, 4f));
		Frames(60, "Left", "Jump");
		Assert.Equal(1f, Boy.transform.position.y, 2);
		Assert.Same(Boy.pStateMove, Boy.FSM.CurrentState);

		Assert.True(Until(60, () => Boy.FSM.CurrentState == Boy.pStateFall, "Left") < 60);
		Assert.True(Until(60, () => Boy.FSM.CurrentState != Boy.pStateFall, "Left") < 60);
		Assert.Equal(0f, Boy.transform.position.y, 2);
		Assert.Same(Boy.pStateMove, Boy.FSM.CurrentState);
	}

	// SlowFall holds the fall at fallSpeedWithGirl while he has the girl, not once he is alone.
	[Fact]
	public void SlowFallOnlyWithTheGirl()
	{
		Settle();
		Frames(20, "Jump");
		Assert.Equal(-Boy.Settings.fallSpeedWithGirl, FallSpeed(40, "SlowFall"), 1);

		Frames(10, "Jump");
		Frames(3);
		Frames(3, "Jump");
		Assert.False(PlayerController.HasGirl);
		Assert.Equal(-Boy.Settings.fallSpeedAlone, FallSpeed(60, "SlowFall"), 1);
	}

	// His head hitting a ceiling ends the jump at once.
	[Fact]
	public void HeadBumpEndsTheJump()
	{
		Settle();
		Floor("Ceiling", new Vector3(0f, 4f, 0f), new Vector3(4f, 1f, 4f));
		float peak = Peak(10, "Jump");
		// The ceiling's underside is at y 3.5, so a peak of 1.5 means his head reaches it 2 units
		// above his position.
		Assert.Equal(1.5f, peak, 1);
		Assert.Same(Boy.pStateFall, Boy.FSM.CurrentState);
		Frames(40);
		Assert.Same(Boy.pStateStand, Boy.FSM.CurrentState);
	}

	// Landing on a crawler bounces him up by RebounceHeightKillJump and kills it.
	[Fact]
	public void ReboundsOffACrawlerHeLandsOn()
	{
		Settle();
		CrawlerController crawler = GameObject.Find("Crawler_01").GetComponent<CrawlerController>();
		Frames(96, "Right");
		Assert.True(Until(60, () => Boy.FSM.CurrentState == Boy.pStateAdaptedJump, "Right", "Jump") < 60);
		float bounceY = Boy.transform.position.y;
		Assert.Equal(bounceY + God.GOD.Settings.settingsEnemies.settingsRootCrawler.RebounceHeightKillJump, Peak(25, "Right"), 1);
		// A destroyed Unity object compares equal to null, so both a destroyed crawler and a dying
		// one pass.
		Assert.True(crawler == null || crawler.CurrentState == crawler.cStateDie);
	}

	// He slips with Left/Right locked, jumps off by the platform's jumpHeightWithGirl, slides off its end slowed, lands and walks.
	[Fact]
	public void SlipsDownTheSlidingPlatformAndJumpsOffIt()
	{
		Settle();
		SlidingPlatform slope = GameObject.Find("SlidingPlatform").GetComponent<SlidingPlatform>();
		// Fixing the jump height makes the expected peak 2 + 3 = 5.
		slope.jumpHeightWithGirl = 3f;
		Frames(96, "Right");
		Assert.True(Until(150, () => Boy.IsSlipping, "Right", "Jump") < 150);
		Frames(5, "Left");
		Assert.True(Boy.IsSlipping);
		// Slipping locks out Left, so BQInput.Left stays false while it is held.
		Assert.False(BQInput.Left);
		float slideSpeed = Boy.Velocity.x;
		Assert.True(slideSpeed > 1f);
		Assert.Equal(2f, Boy.transform.position.y, 1);
		Assert.True(Posted("SFX_General_Slide"));

		Frames(1, "Jump");
		Assert.Same(Boy.pStateAdaptedJump, Boy.FSM.CurrentState);
		Assert.Equal(2f + slope.jumpHeightWithGirl, Peak(40), 1);

		Assert.True(Until(150, () => Boy.FSM.CurrentState == Boy.pStateFall && Boy.transform.position.x > 24f) < 150);
		Frames(2);
		// Two frames after he falls past x 24, his horizontal speed is the slide speed times
		// decelerationAfterSlidingFall; for example, 3 × 0.5 gives 1.5.
		Assert.Equal(slideSpeed * slope.decelerationAfterSlidingFall, Boy.Velocity.x, 1);
		Assert.True(Until(60, () => Boy.FSM.CurrentState != Boy.pStateFall) < 60);
		Assert.Equal(0f, Boy.transform.position.y, 2);
		Assert.True(Posted("SFX_General_Slide", Fabric.EventAction.StopSound));
		float x = Boy.transform.position.x;
		Frames(10, "Left");
		Assert.True(BQInput.Left);
		Assert.Equal(x - 10 * 0.02f * Boy.Settings.walkSpeed, Boy.transform.position.x, 1);
		Assert.Empty(Host.Exceptions);
	}

	static float FallSpeed(int n, params string[] held)
	{
		float speed = 0f;
		// The condition keeps the lowest vertical velocity seen and is never true, because speed
		// starts at 0 and a minimum never rises above it, so Until runs all n frames.
		Until(n, () => (speed = Mathf.Min(speed, Boy.Velocity.y)) > 0f, held);
		return speed;
	}

	static void Floor(string name, Vector3 position, Vector3 size)
	{
		// A solid box with no center offset, placed on the Floor layer so that it serves as ground
		// or ceiling like the level's own floors.
		Box(name, position, Vector3.zero, size, false).layer = LayerMask.NameToLayer("Floor");
	}

}
