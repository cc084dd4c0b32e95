using System.IO;
using UnityEngine;
using Xunit;

public abstract class GirlPlay : Play
{
	protected static void DropHer(string away)
	{
		// The first press lets her go and 40 frames take him away. The second press pops her
		// balloon, and 60 frames let her land.
		Frames(1, "GirlInteraction");
		Frames(40, away);
		Frames(1, "GirlInteraction");
		Frames(60);
	}

	protected static void StartAtCheckpoint1()
	{
		Directory.CreateDirectory(Path.GetDirectoryName(SavePath("levelSettings.xml")));
		// A save at checkpoint 1 with every girl hint flag at 0, so Start spawns there with no
		// hint marked seen.
		File.WriteAllText(SavePath("levelSettings.xml"), "<LevelData><Global CurrentScore=\"0\" CurrentLevel=\"" + Scenes.Level1
			+ "\" CurrentCheckpoint=\"1\" HighestLevel=\"2\" WasGirlAwayFromBoy=\"0\" DidGirlFlyThroughPlatform=\"0\""
			+ " GirlDiedOnceAlone=\"0\" GirlDiedOnceAway=\"0\" GirlDiedOnceFall=\"0\"/><Items></Items></LevelData>");
		Start();
	}
}

public class GirlTests : GirlPlay
{
	static void LetHerGoOnThePlatform()
	{
		StartAtCheckpoint1();
		Frames(22, "Right");
		Frames(30, "Right", "Jump");
		Frames(20);
		Frames(1, "GirlInteraction");
	}

	// Carried, let go to float, her balloon popped she falls and sits where she was, picked up again.
	[Fact]
	public void CarriedLetGoDroppedSitsOnTheFloorAndIsPickedUpAgain()
	{
		Start();
		// Three frames for her to cling to him.
		Frames(3);
		float clingX = Boy.girlClingPoint.position.x;
		Assert.True(PlayerController.HasGirl);
		Assert.Same(Boy.transform, Girl.transform.parent);
		Assert.Equal(clingX, Girl.transform.position.x, 2);

		DropHer("Right");
		Assert.IsType<StateBalloonSit>(Girl.CurrentMovementState);
		Assert.False(PlayerController.HasGirl);
		// She falls straight down, landing within 0.1 of where she was let go.
		Assert.Equal(clingX, Girl.transform.position.x, 1);
		Assert.InRange(Girl.transform.position.y, 0f, 0.5f);
		// He is more than 3.5 away, so she is not picked up at once.
		Assert.True(Boy.transform.position.x > 3.5f);
		Assert.True(Posted("SFX_Girl_Fly") && Posted("SFX_Girl_BalloonBurst") && Posted("SFX_Girl_Ground"));

		Frames(60, "Left");
		Assert.IsType<StateBalloonCling>(Girl.CurrentMovementState);
		Assert.True(PlayerController.HasGirl);
		Assert.Same(Boy.transform, Girl.transform.parent);
		Assert.Empty(Host.Exceptions);
	}

	// Her balloon popped, she falls no faster than maxFallVelocity.
	[Fact]
	public void DroppedSheFallsNoFasterThanTheMaximumFallVelocity()
	{
		Start();
		Frames(1, "GirlInteraction");
		Frames(40, "Right");
		Frames(1, "GirlInteraction");
		float fastest = 0f;
		for (int i = 0; i < 60; i++)
		{
			Frames(1);
			// Negated, so a downward speed counts as positive.
			fastest = Mathf.Max(fastest, -Girl.rigidbody.velocity.y);
		}
		Assert.IsType<StateBalloonSit>(Girl.CurrentMovementState);
		// At least 2 shows she really fell.
		Assert.InRange(fastest, 2f, God.GOD.Settings.settingsGirl.maxFallVelocity);
		Assert.Empty(Host.Exceptions);
	}

	// Thrown, she flies the way he faces for the throw width, then brakes and floats.
	[Fact]
	public void ThrownSheFliesAheadOfTheBoyThenFloats()
	{
		Start();
		Frames(3);
		float from = Girl.transform.position.x;
		Frames(1, "ThrowGirl");
		Frames(30);
		Assert.IsType<StateBalloonThrow>(Girl.CurrentMovementState);
		Assert.True(Girl.rigidbody.velocity.x > 0f);
		Assert.True(Posted("SFX_Boy_ThrowGirl"));

		Frames(100);
		Assert.IsType<StateBalloonFloat>(Girl.CurrentMovementState);
		Assert.True(Girl.transform.position.x >= from + God.GOD.Settings.settingsGirl.ThrowBehaviour.throwWidthWalk);
		Assert.Empty(Host.Exceptions);
	}

	// Thrown while he walks or runs (his pace cross-fades her clips each frame, fading out her push start,
	// whose middle starts the throw), she flies ahead the walk or run throw width.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ThrownWhileHeWalksOrRunsSheFliesAhead(bool run)
	{
		Start();
		string pace = run ? "Sprint" : "Right";
		Frames(20, "Right", pace);
		Frames(1, "Right", pace, "ThrowGirl");
		// The throw starts in the middle of her push start clip, up to 20 frames after the press.
		for (int i = 0; i < 20 && !(Girl.CurrentMovementState is StateBalloonThrow); i++)
			Frames(1, "Right", pace);
		Assert.IsType<StateBalloonThrow>(Girl.CurrentMovementState);
		// Measured from where the throw begins, not where the button was pressed.
		float from = Girl.transform.position.x;

		Frames(110);
		SettingsGirlThrow settings = God.GOD.Settings.settingsGirl.ThrowBehaviour;
		Assert.True(Girl.transform.position.x >= from + (run ? settings.throwWidthRun : settings.throwWidthWalk));
		Assert.True(Girl.transform.position.x > Boy.transform.position.x + 1f);
		Assert.Empty(Host.Exceptions);
	}

	// Thrown the way he faces, then he walks back and turns to her: once she is less than 45 degrees above
	// his head's forward (the head's limits), he turns his head up to her, whichever way he faces.
	[Theory]
	[InlineData("Right", "Left")]
	[InlineData("Left", "Right")]
	public void ThrownAheadHeLooksUpAtHerWithinHisHeadsLimits(string ahead, string back)
	{
		Start();
		// Face ahead, throw, walk back 30 frames, then one frame ahead to turn toward her.
		Frames(1, ahead);
		Frames(1, "ThrowGirl");
		Frames(30, back);
		Frames(1, ahead);
		Frames(20);
		Vector3 toGirl = Girl.transform.position - Boy.transform.position;
		Assert.IsType<StateBalloonThrow>(Girl.CurrentMovementState);
		// Her angle above his horizontal. The absolute x makes it the same whichever way he faces.
		Assert.InRange(Mathf.Atan2(toGirl.y, Mathf.Abs(toGirl.x)) * Mathf.Rad2Deg, 30f, 45f);
		Assert.True(Boy.JointHead.forward.y > 0.01f);
		Assert.Empty(Host.Exceptions);
	}

	// Let go beside him she is not taken back at once; popped above him he catches her, mood kept.
	[Fact]
	public void LetGoSheIsNotTakenBackAtOnceButFallingOnTheBoySheIsCaught()
	{
		Start();
		Frames(3);
		Frames(1, "GirlInteraction");
		// Twenty frames after being let go she floats beside him and has not been taken back.
		Frames(20);
		Assert.IsType<StateBalloonFloat>(Girl.CurrentMovementState);

		// The second press pops her balloon above him, and 5 frames bring her down into his arms.
		Frames(1, "GirlInteraction");
		Frames(5);
		Assert.IsType<StateBalloonCling>(Girl.CurrentMovementState);
		Assert.True(Posted("SFX_Boy_CatchGirl"));
		Assert.IsType<StateBalloonMoodMotivated>(Girl.CurrentJoyState);
		Assert.Empty(Host.Exceptions);
	}

	// Left sitting longer than allowedTimeSitting she gives up; the level restarts at the checkpoint.
	[Fact]
	public void LeftSittingTooLongSheGivesUpAndTheLevelRestarts()
	{
		Start();
		DropHer("Right");
		Frames(200);
		// After 200 frames allowedTimeSitting has not run out. By 400 frames it has.
		Assert.False(Posted("SFX_Girl_Alone"));

		Frames(200);
		Assert.True(Posted("SFX_Girl_Alone"));
		Assert.IsType<StateBalloonCling>(Girl.CurrentMovementState);
		Assert.Equal(Scenes.Checkpoint0Position.x, Boy.transform.position.x, 2);
		Assert.Contains("GirlDiedOnceAlone=\"1\"", File.ReadAllText(SavePath("levelSettings.xml")));
		Assert.Empty(Host.Exceptions);
	}

	// Floated out of reach the screen grays, and after allowedTimeOutOfDistance the level restarts.
	[Fact]
	public void FloatingTooFarTooLongGraysTheScreenThenTheLevelRestarts()
	{
		Start();
		Frames(3);
		Frames(1, "GirlInteraction");
		Frames(300);
		Assert.IsType<StateBalloonFloat>(Girl.CurrentMovementState);
		// After 300 frames out of reach the screen is partly gray, not fully.
		Assert.InRange(Camera.main.GetComponent<GrayscaleEffect>().effectAmount, 0.3f, 0.99f);

		Frames(100);
		Assert.IsType<StateBalloonCling>(Girl.CurrentMovementState);
		// After the restart she clings at his height, between 1 and 2.
		Assert.InRange(Girl.transform.position.y, 1f, 2f);
		Assert.Empty(Host.Exceptions);
	}

	// Let go in the wind zone (x 46 to 50) she rises faster than her balloon alone lifts her.
	[Fact]
	public void InTheWindZoneSheRisesFasterThanHerBalloonLiftsHer()
	{
		StartAtCheckpoint1();
		Frames(93, "Right");
		Frames(40, "Right", "Jump");
		Frames(30, "Right");
		Frames(1, "GirlInteraction");
		Frames(50);
		Assert.InRange(Girl.transform.position.x, 46f, 50f);
		// The margin of 2 over FlyForce's lift shows the wind pushing her up too.
		Assert.True(Girl.rigidbody.velocity.y > Girl.FlyForce.force.y + 2f);
		Assert.Empty(Host.Exceptions);
	}

	// Popped above the one-way platform she falls through it to the floor; the hint is saved as seen.
	[Fact]
	public void PoppedAboveTheOneWayPlatformSheFallsThroughToTheFloor()
	{
		LetHerGoOnThePlatform();
		Frames(30, "Right");
		Frames(20);
		Frames(1, "GirlInteraction");
		Frames(110);
		Assert.IsType<StateBalloonSit>(Girl.CurrentMovementState);
		// She fell straight through the platform to the floor below, at x 35.
		Assert.Equal(35f, Girl.transform.position.x, 1);
		Assert.InRange(Girl.transform.position.y, 0f, 0.5f);
		Assert.Contains("DidGirlFlyThroughPlatform=\"1\"", File.ReadAllText(SavePath("levelSettings.xml")));
		Assert.Empty(Host.Exceptions);
	}

	// Floating up against the slanted ceiling (GirlSlidingSurface) she slides along it to its high end.
	[Fact]
	public void FloatingUpUnderTheSlantedCeilingSheSlidesAlongIt()
	{
		LetHerGoOnThePlatform();
		Frames(200);
		Assert.True(Posted("SFX_Girl_SlideWall"));
		Assert.True(Girl.transform.position.x > 36.5f);
		Assert.Empty(Host.Exceptions);
	}
}
