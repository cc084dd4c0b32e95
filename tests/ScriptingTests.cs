using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ScriptingTests : Play
{
	// A TriggerZone starts its switchables on entry, exits them on leaving, again on re-entry (triggerOnce: not).
	[Fact]
	public void ZoneShowsAndHidesThingsAsTheBoyWalksIn()
	{
		Start(Scenes.Level2);
		GameObject zone = GameObject.Find("ShowHideZone"), rock = GameObject.Find("Rock"), statue = GameObject.Find("Statue");
		GameObject bridge = zone.GetComponent<SwitchableEnableDisableObjects>().objects[0];
		GameObject ghost = GameObject.Find("Ghost"), wall = GameObject.Find("BrokenWall");
		SwitchableMeshReplace mesh = wall.GetComponent<SwitchableMeshReplace>();
		PlaceBoy(16f);

		Frames(20, "Right");
		// The idle frames give the fade time to work before alpha is read.
		Frames(20);
		Assert.True(ghost.renderer.material.GetFloat("_Alpha") < 0.5f);
		Frames(50, "Left");
		Assert.Equal(1f, ghost.renderer.material.GetFloat("_Alpha"), 2);
		Frames(45, "Right");
		Frames(30);

		Assert.True(bridge.active);
		// Under Unity's == destroyed objects equal null, so both must have been destroyed.
		Assert.True(rock == null && statue == null);
		Assert.Equal(22f, GameObject.Find("Rubble").transform.position.x, 2);
		// Crates rounds the x positions to whole units, so two crates can end on the same value.
		Assert.Equal(new[] { 20f, 20f, 21f }, Crates());
		Assert.Equal(0f, ghost.renderer.material.GetFloat("_Alpha"), 2);
		Assert.Empty(Host.Exceptions);
		Assert.Same(mesh.replacementMesh, wall.GetComponent<MeshFilter>().mesh);
		Assert.Same(mesh.replacementMaterial, wall.renderer.sharedMaterial);
	}

	// TriggerOnCollision runs the movers while the boy pushes it (move, then lever on finish, rotator, translate).
	[Fact]
	public void BlockTheBoyPushesMovesThings()
	{
		Start(Scenes.Level2);
		GameObject platform = GameObject.Find("MovingPlatform"), lever = GameObject.Find("PushLever"), fan = GameObject.Find("Fan");
		PlaceBoy(27.5f);

		Frames(60, "Right");
		Assert.Equal(GameObject.Find("MovingPlatformTarget").transform.position, platform.transform.position);
		Assert.Equal(180f, lever.transform.eulerAngles.y, 1);
		Assert.Equal(1.3f, GameObject.Find("Lift").transform.position.y, 1);
		Frames(30, "Left");
		float turned = fan.transform.eulerAngles.z;
		// Twenty idle frames with no change show that the fan stops once he stops pushing.
		Frames(20);

		Assert.NotEqual(0f, turned);
		Assert.Equal(turned, fan.transform.eulerAngles.z, 2);
		Assert.Empty(Host.Exceptions);
	}

	// TriggerDoorAnimation: Enter plays the door's additive animation, Exit starts its SwitchablesOnFinish.
	[Fact]
	public void DoorTriggerPlaysTheDoorsAnimations()
	{
		Start(Scenes.Level2);
		Animation doorAnimation = GameObject.Find("Door").animation, gateAnimation = GameObject.Find("Gate").animation;
		PlaceBoy(38f);

		Frames(20, "Right");
		Assert.True(doorAnimation.IsPlaying("door_open"));
		Assert.False(gateAnimation.isPlaying);
		Frames(20, "Left");
		Assert.True(gateAnimation.IsPlaying("gate_up"));
		Frames(30);
		Assert.True(gateAnimation.IsPlaying("gate_idle"));
		Assert.Empty(Host.Exceptions);
	}

	// SwitchableAnimations enters its finish switchables once its last clip has played, and blends the clip
	// out after it when the boy leaves (pauseOnTriggerExit), also with allowMultipleTriggering.
	[Fact]
	public void AnimationsFinishAfterTheirLastClipAndPauseOnExit()
	{
		Start();
		GameObject box = Box("AnimationZone", new Vector3(-3f, 0f, 0f), new Vector3(0f, 1.1f, 0f), new Vector3(2f, 2f, 4f), true);
		// The box is kept inactive while its components are filled in. Unity calls Awake on them
		// only when it is activated, so they start with the final settings.
		box.SetActive(false);
		TriggerZone zone = box.AddComponent<TriggerZone>();
		zone.triggeredByBoy = true;
		AnimationClip clip = new AnimationClip();
		clip.name = "rise";
		// The clip is half a second and holds its last frame. Five frames (0.1 s) are too few to
		// finish it, and 30 (0.6 s) are enough.
		clip.length = 0.5f;
		clip.wrapMode = WrapMode.ClampForever;
		box.AddComponent<Animation>().AddClip(clip, clip.name);
		SwitchableAnimations rise = box.AddComponent<SwitchableAnimations>();
		rise.animationsToTrigger.Add(clip);
		rise.allowMultipleTriggering = rise.pauseOnTriggerExit = true;
		zone.triggerObjects.Add(rise);
		GameObject shown = new GameObject("Shown");
		shown.SetActive(false);
		SwitchableEnableDisableObjects show = box.AddComponent<SwitchableEnableDisableObjects>();
		show.objects.Add(shown);
		show.enable = true;
		rise.SwitchablesOnFinish.Add(show);
		box.SetActive(true);

		PlaceBoy(-3f);
		Frames(5);
		Assert.False(shown.active);
		PlaceBoy(3f);
		Frames(40);
		// Leaving pauses the clip, and 40 frames later it must be fully blended out.
		Assert.Equal(0f, box.animation["rise"].weight);
		// Re-entry triggers again only because allowMultipleTriggering is set.
		PlaceBoy(-3f);
		Frames(30);
		Assert.True(shown.active);
		// Leaving after the clip has finished must not throw, as the exception check below
		// requires.
		PlaceBoy(3f);

		Assert.Empty(Host.Exceptions);
	}

	// SwitchableFireEvent starts a cutscene, SwitchableWaitForInput waits for a jump, its SwitchablesOnFinish end it.
	[Fact]
	public void ZoneWaitsForAJumpThenFiresItsEvents()
	{
		Start(Scenes.Level2);
		PlaceBoy(43f);

		Frames(15, "Right");
		Frames(20);
		Assert.True(God.GOD.CutsceneActive);
		Frames(1, "Jump");

		Assert.False(God.GOD.CutsceneActive);
		Assert.Empty(Host.Exceptions);
	}

	// A zone triggered by the girl starts when she is let go inside it (here the wind zone of w1_level1 lifts her).
	[Fact]
	public void WindZoneBlowsTheGirlLetGoInIt()
	{
		Start();
		PlaceBoy(48f);

		Frames(10);
		// She floats at 1.6 until let go, and the wind must lift her above 3.3.
		Assert.Equal(1.6f, Girl.transform.position.y, 1);
		Frames(1, "GirlInteraction");
		Frames(40);

		Assert.True(Girl.transform.position.y > 3.3f);
		Assert.Empty(Host.Exceptions);
	}

	// TriggerSwitch starts its switchables once per swing of the boy standing in it.
	[Fact]
	public void SwitchTriggersOncePerSwing()
	{
		Start();
		Transform lever = GameObject.Find("LeverSwitch/Lever").transform;
		PlaceBoy(52f);

		// Attack held for 10 frames is one swing. The one-frame press after 30 idle frames is the
		// second swing, which turns the lever back to 0.
		Frames(10, "Attack");
		Assert.Equal(180f, lever.eulerAngles.y, 1);
		Assert.True(Posted(GlobalNames.AUDIO_SFX_BOY_HITLEAVES));
		Frames(30);
		Frames(1, "Attack");
		Frames(30);

		Assert.Equal(0f, lever.eulerAngles.y, 1);
		Assert.Empty(Host.Exceptions);
	}

	// At the demo's end there is no pause menu, the crawler hurts nobody, the boy with the girl
	// goes back to the main menu by TriggerOnFinishLevel (x 25), and HighestLevel is not raised.
	[Fact]
	public void DemoEndHasNoMenuNoHarmAndLeadsBackToTheMainMenu()
	{
		// Set before the start, so a raise would show both in memory and in levelSettings.xml.
		GlobalParameters.HighestLevel = 3;
		Start(Scenes.DemoEnd);
		Frames(1, "MenuShow");
		Assert.False(God.GOD.IngameMenuObject.active);
		float x = WalkToTheMainMenu();

		// His last x before the menu loads lies just short of the trigger at x 25.
		Assert.InRange(x, 23f, 25f);
		Assert.Equal(3, GlobalParameters.HighestLevel);
		Assert.Contains("HighestLevel=\"3\"", System.IO.File.ReadAllText(SavePath("levelSettings.xml")));
		Assert.Empty(Host.Exceptions);
	}

	// Without the girl TriggerOnFinishLevel lets the boy by, and TriggerFinish (x 32) loads the main menu.
	[Fact]
	public void DemoEndWithoutTheGirlEndsAtTheTriggerFinish()
	{
		Start(Scenes.DemoEnd);
		// The girl is let go at the start, so he walks on alone.
		Frames(1, "GirlInteraction");
		Assert.InRange(WalkToTheMainMenu(), 26f, 28f);
	}

	// Holds Right in demoEnd (checking that nothing hurts) until the main menu is loaded; returns his last x there.
	static float WalkToTheMainMenu()
	{
		float x = 0f;
		// The loop is capped at 400 frames. If the level never changes, the assertion after it
		// fails.
		for (int i = 0; i < 400 && Application.loadedLevelName == Scenes.DemoEnd; i++)
		{
			Assert.False(Boy.IsPushedFromEnemy);
			// The girl's mood is checked on every frame and must never leave motivated.
			Assert.IsType<StateBalloonMoodMotivated>(Girl.CurrentJoyState);
			x = Boy.transform.position.x;
			Frames(1, "Right");
		}
		Assert.Equal(Scenes.MainMenu, Application.loadedLevelName);
		return x;
	}

	// TriggerDamageZone lowers the mood once per visit of the boy and pops the balloon of the girl let go (over the trampoline).
	[Fact]
	public void DamageZonesLowerTheMoodAndPopTheBalloonOverTheTrampoline()
	{
		Start(Scenes.Level2);
		PlaceBoy(82f);

		Frames(25, "Right");
		Frames(30);
		Assert.True(Girl.CurrentJoyState is StateBalloonMoodGrumpy);
		PlaceBoy(90f);
		Frames(46, "Right");
		Frames(1, "GirlInteraction");
		// Waits up to 150 frames for her to reach the trampoline, and the checks below fail if she
		// never does.
		for (int i = 0; i < 150 && !(Girl.CurrentMovementState is StateBalloonTrampoline); i++)
			Frames(1);

		Assert.True(Girl.AnimationBlend.popParticleSystem.active);
		Assert.True(Girl.CurrentJoyState is StateBalloonMoodGrumpy);
		// She falls onto the trampoline and bounces up, then falls again, unhurt.
		Assert.IsType<StateBalloonTrampoline>(Girl.CurrentMovementState);
		Assert.True(Posted(GlobalNames.AUDIO_SFX_GENERAL_TRAMPOLINE));
		float low = Girl.transform.position.y;
		Frames(20);
		Assert.True(Girl.transform.position.y > low + 1f);
		Frames(30);
		Assert.IsType<StateBalloonFall>(Girl.CurrentMovementState);
		Assert.IsType<StateBalloonTrampoline>(Girl.PreviousMovementState);
		Assert.Empty(Host.Exceptions);
	}

	// TriggerParticlesOnPosition starts its particles where the boy entered it.
	[Fact]
	public void ParticlesStartWhereTheBoyEnters()
	{
		Start(Scenes.Level2);
		PlaceBoy(62f);

		Frames(25, "Right");

		GameObject sparks = GameObject.Find("Sparks");
		Assert.NotNull(sparks);
		// Precision 0 compares whole units, so any x that rounds to 63 passes.
		Assert.Equal(63f, sparks.transform.position.x, 0);
		Assert.Empty(Host.Exceptions);
	}

	static float[] Crates()
	{
		List<float> xs = new List<float>();
		foreach (GameObject crate in GameObject.FindGameObjectsWithTag("Crate"))
			xs.Add((float)System.Math.Round(crate.transform.position.x));
		xs.Sort();
		return xs.ToArray();
	}
}
