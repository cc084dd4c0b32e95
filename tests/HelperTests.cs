using System.IO;
using UnityEngine;
using Xunit;

public class HelperTests : Play
{
	static readonly Vector2 Hidden = new Vector2(-1f, -1f);

	// The dialogue shown: its x and y in the dialogue map (the plane's offset on its 1024 atlas), or Hidden.
	static Vector2 ShownDialogue()
	{
		GameObject plane = Camera.main.transform.Find("IngameUI/DialoguePlane").gameObject;
		// Scaling by 1024 turns the UV offset into atlas pixels, e.g. an offset of 0.5 becomes
		// 512.
		Vector3 offset = (Vector3)plane.renderer.material.GetTextureOffset("_MainTex") * 1024f;
		// An inactive plane reports Hidden, whatever offset its material still holds.
		return plane.active ? new Vector2(offset.x, 1f - offset.y) : Hidden;
	}

	// A trigger box on the floor at x that the boy starts, with a SwitchableDialogue filled before it wakes.
	static void DialogueZone(float x, bool continous, float wait, params string[] names)
	{
		GameObject go = Box("DialogueZone", new Vector3(x, 0f, 0f), new Vector3(0f, 2f, 0f), new Vector3(1f, 4f, 4f), true);
		// The components are added while the object is inactive, so they do not wake until it is
		// switched on below, after their lists are filled.
		go.SetActive(false);
		TriggerZone zone = go.AddComponent<TriggerZone>();
		zone.triggeredByBoy = true;
		SwitchableDialogue dialogue = go.AddComponent<SwitchableDialogue>();
		dialogue.continousPlaying = continous;
		dialogue.dialogueNames.AddRange(names);
		// One wait per name keeps waitTimesAfterDialogue as long as dialogueNames, with every line
		// sharing the same wait.
		foreach (string name in names)
			dialogue.waitTimesAfterDialogue.Add(wait);
		zone.triggerObjects.Add(dialogue);
		go.SetActive(true);
	}

	// Releases the girl, walks 8 m away and drops her: she falls and sits on the floor.
	static void LeaveTheGirlSitting()
	{
		Frames(1, "GirlInteraction");
		// 80 frames at 0.02 s is 1.6 s of walking; the 115 frames after the drop (2.3 s) cover her
		// fall.
		Frames(80, "Left");
		Frames(1, "GirlInteraction");
		Frames(115);
		Assert.IsType<StateBalloonSit>(Girl.CurrentMovementState);
	}

	// Until she sat too long and the boy respawned with her (no grumpy girl is left to the next test).
	static void SitTooLong()
	{
		// The 400-frame cap (8 s) lets a girl who never leaves sitting fail the assert below
		// instead of looping forever.
		for (int i = 0; i < 400 && Girl.CurrentMovementState is StateBalloonSit; i++)
			Frames(1);
		// One more frame after she stops sitting, so that the respawn has put her back in cling.
		Frames(1);
		Assert.IsType<StateBalloonCling>(Girl.CurrentMovementState);
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// The tolerance is 0.01 units; the message carries both vectors.
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
	}

	// A SwitchableDialogue shows and voices its next line as a cutscene each time the boy walks in.
	[Fact]
	public void DialogueZoneShowsAndSpeaksItsLinesInTurn()
	{
		Start();
		DialogueZone(2f, false, 1f, "dialogue_g_feat_003", "dialogue_g_feat_004");

		Frames(20, "Right");
		Assert.Equal(new Vector2(0f, 128f), ShownDialogue());
		Assert.True(Posted(GlobalNames.AUDIO_VOICE));
		Assert.True(God.GOD.CutsceneActive);
		// After 100 frames (2 s) the plane is down, but the cutscene still holds for the 1 s wait
		// given to the zone; the 50 frames after that end it.
		Frames(100);
		Assert.Equal(Hidden, ShownDialogue());
		Assert.True(God.GOD.CutsceneActive);
		Frames(50);
		Assert.False(God.GOD.CutsceneActive);

		// Walking out and back in triggers the zone again, and it now shows the second line at x
		// 512.
		Frames(30, "Left");
		Frames(30, "Right");
		Assert.Equal(new Vector2(512f, 128f), ShownDialogue());
		Assert.Empty(Host.Exceptions);
	}

	// A continuous dialogue shows its lines in one go, stopping each voice; an unknown line shows nothing.
	[Fact]
	public void ContinuousDialogueKeepsItsPlaneUpAndUnknownLinesShowNothing()
	{
		Start();
		DialogueZone(1.5f, false, 0f, "dialogue_unknown");
		DialogueZone(4f, true, 0f, "dialogue_g_feat_003", "dialogue_g_feat_004");

		Frames(15, "Right");
		Assert.True(God.GOD.CutsceneActive);
		// The unknown name starts the cutscene but never raises the plane.
		Assert.Equal(Hidden, ShownDialogue());
		Frames(20, "Right");
		Assert.Equal(new Vector2(0f, 128f), ShownDialogue());
		Frames(100);
		Assert.Equal(new Vector2(512f, 128f), ShownDialogue());
		// Moving on to the next line stops the voice of the one before.
		Assert.True(Posted(GlobalNames.AUDIO_VOICE, Fabric.EventAction.StopSound));
		Frames(100);
		Assert.Equal(Hidden, ShownDialogue());
		Assert.False(God.GOD.CutsceneActive);
		Assert.Empty(Host.Exceptions);
	}

	// The game's own lines: the grumpy girl left sitting complains; the respawn explains it (hint_007, saved).
	[Fact]
	public void HintsPlayWhenTheGirlIsLeftSitting()
	{
		Start();
		LeaveTheGirlSitting();
		// Only the row of the line is checked, not which line in it.
		Assert.InRange(ShownDialogue().y, 832f, 896f);
		SitTooLong();
		Assert.Equal(new Vector2(512f, 0f), ShownDialogue());
		Assert.Contains("WasGirlAwayFromBoy=\"1\"", File.ReadAllText(SavePath("levelSettings.xml")));
		Assert.Empty(Host.Exceptions);
	}

	// The girl arrow points at her from minRadius while she is away, and is hidden while he holds her.
	[Fact]
	public void GirlArrowPointsAtTheGirlWhileSheIsAway()
	{
		Start();
		Renderer arrow = GameObject.Find("GirlArrow").renderer;
		Assert.False(arrow.enabled);
		LeaveTheGirlSitting();
		Assert.True(arrow.enabled);
		// The arrow sits 2 units from the boy towards her, e.g. a girl straight to his left gives
		// (-2, 0, 0).
		Near((Girl.transform.position - Boy.transform.position).normalized * 2f, arrow.transform.localPosition);
		SitTooLong();
		Assert.False(arrow.enabled);
	}

	// The girl's face blends to her mood's face: grumpy after her fall, motivated again after the respawn.
	[Fact]
	public void GirlFaceBlendsToHerMood()
	{
		Start();
		Material face = GameObject.Find("girl_mesh").renderer.materials[1];
		LeaveTheGirlSitting();
		// Mid-blend: the blend texture already shows the grumpy face at 0.5 while the main texture
		// is still at 0.
		Assert.Equal(0.5f, face.GetTextureOffset("_BlendTex").x);
		Assert.Equal(0f, face.GetTextureOffset("_MainTex").x);
		Assert.InRange(face.GetFloat("_BlendWeight"), 0.01f, 1f);
		// 60 frames (1.2 s) finish the blend: the main texture takes the new face and the weight
		// drops back to 0.
		Frames(60);
		Assert.Equal(0.5f, face.GetTextureOffset("_MainTex").x);
		Assert.Equal(0f, face.GetFloat("_BlendWeight"));
		SitTooLong();
		Frames(60);
		Assert.Equal(0f, face.GetTextureOffset("_MainTex").x);
	}

	// Bubbles above the boy and the girl, ObjectFollower with and without followMovement, MoveWithMe on x only.
	[Fact]
	public void FollowersKeepUpWithWhatTheyFollow()
	{
		Start(Scenes.Level2);
		Frames(40, "Right");

		Vector3 boy = Boy.transform.position;
		Assert.True(Girl.transform.eulerAngles.y < 180f);
		BubbleFollower boyBubble = GameObject.Find("BoyBubble").GetComponent<BubbleFollower>();
		BubbleFollower girlBubble = GameObject.Find("GirlBubble").GetComponent<BubbleFollower>();
		Near(boy + boyBubble.boyOffset, boyBubble.transform.position);
		Near(Girl.transform.position + girlBubble.girlOffset, girlBubble.transform.position);
		Near(boy, GameObject.Find("BoyLight").transform.position);
		Near(Scenes.Checkpoint0Position, GameObject.Find("StartSign").transform.position);
		// The clouds follow only x, 2 ahead of the boy; y and z stay fixed.
		Near(new Vector3(boy.x + 2f, 12f, 10f), GameObject.Find("Clouds").transform.position);
		Assert.Empty(Host.Exceptions);
	}

	// DisableOnOutScreen switches w2_level1's first crawler's scripts off once the camera leaves it, on again when it is back.
	[Fact]
	public void OutOfScreenCrawlerIsSwitchedOff()
	{
		Start(Scenes.Level2);
		GameObject crawler = GameObject.Find("Crawler_01");
		CrawlerController controller = crawler.GetComponent<CrawlerController>();
		Frames(1);
		PlaceBoy(28f);
		// These 5 frames let the camera move before the crawler's position is taken.
		Frames(5);
		Vector3 at = crawler.transform.position;
		Frames(20);
		Assert.False(controller.enabled);
		// Only its scripts are off; the object itself stays active and in place.
		Assert.True(crawler.active);
		Near(at, crawler.transform.position);
		PlaceBoy(0f);
		Frames(20);
		Assert.True(controller.enabled);
		Assert.True(Vector3.Distance(at, crawler.transform.position) > 0.5f);
		Assert.Empty(Host.Exceptions);
	}

	// The zipper chosen in the menu is the one the boy wears.
	[Fact]
	public void BoyWearsTheChosenZipper()
	{
		// Set before Start so that the scene is built with this zipper.
		GlobalParameters.CurrentZipperType = ZipperSkin.ZipperType.W2_1;
		Start();
		Assert.NotNull(GameObject.Find("Zipper/" + GlobalNames.NAME_ZIPPER_W1_1));
		Assert.Null(GameObject.Find("Zipper/" + GlobalNames.NAME_ZIPPER_STANDARD));
	}

	// The fast platform, started by the boy who steps on it, takes him along (he becomes its
	// child and keeps his place on it), and lets go when he leaves.
	[Fact]
	public void FastMovingPlatformTakesTheBoyAlong()
	{
		Start(Scenes.Level2);
		PlaceBoy(75.5f, 1f);
		Transform platform = GameObject.Find("FastMovingPlatform").transform;
		Frames(5);
		Assert.Same(platform, Boy.transform.parent);
		Vector3 onIt = Boy.transform.position - platform.position;
		float x = platform.position.x;
		Frames(20);
		// The platform must have moved by at least a tenth of a unit, while his place on it holds
		// to three decimals.
		Assert.NotEqual(x, platform.position.x, 1);
		Assert.Equal(onIt.x, (Boy.transform.position - platform.position).x, 3);
		Assert.Equal(onIt.y, (Boy.transform.position - platform.position).y, 3);
		Frames(80, "Right");
		Assert.Null(Boy.transform.parent);
	}

	// The step foley ("SFX_Boy_JumpLand") plays the footsteps of the ground he stands on: grass, then wood (Platform_DropThrough).
	[Fact]
	public void FootstepsSoundByGroundMaterial()
	{
		Start();
		Frames(5);
		Messenger.Invoke("SFX_Boy_JumpLand");
		Assert.True(Posted(GlobalNames.AUDIO_SFX_BOY_FOOTSTEPS_GRASS));
		Assert.False(Posted(GlobalNames.AUDIO_SFX_BOY_FOOTSTEPS_WOOD));
		PlaceBoy(35f, 3f);
		Frames(10);
		// He must be standing at height 3 on the wooden platform before the foley is fired.
		Assert.Equal(3f, Boy.transform.position.y, 1);
		Messenger.Invoke("SFX_Boy_JumpLand");
		Assert.True(Posted(GlobalNames.AUDIO_SFX_BOY_FOOTSTEPS_WOOD));
	}
}
