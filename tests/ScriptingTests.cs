using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ScriptingTests : Play
{
	// Job 13: a TriggerZone starts its switchables on entry, exits them on leaving, again on re-entry (triggerOnce: not).
	[Fact]
	public void ZoneShowsAndHidesThingsAsTheBoyWalksIn()
	{
		Start();
		TriggerZone zone = Zone<TriggerZone>(-3f);
		TriggerZone once = Zone<TriggerZone>(-3f);
		once.triggerOnce = true;
		GameObject prefabs = Thing("Prefabs", 0f);
		GameObject crate = Thing("Crate", 0f, prefabs);
		crate.tag = "Crate";
		GameObject rubble = Thing("Rubble", 0f, prefabs);
		GameObject bridge = Thing("Bridge", -6f), rock = Thing("Rock", -7f), statue = Thing("Statue", -8f);
		GameObject ghost = Thing("Ghost", -9f), wall = Thing("Wall", -10f);
		wall.AddComponent<MeshFilter>().mesh = new Mesh();
		Add<SwitchableSpawn>(zone, zone.gameObject).objectToSpawn = crate;
		zone.GetComponent<SwitchableSpawn>().spawnPosition = bridge.transform;
		Add<SwitchableSpawn>(once, once.gameObject).objectToSpawn = crate;
		once.GetComponent<SwitchableSpawn>().spawnPosition = rock.transform;
		Add<SwitchableEnableDisableObjects>(zone, zone.gameObject).objects.Add(bridge);
		Add<SwitchableDestory>(zone, zone.gameObject).objectsToDestroy.Add(rock);
		Add<SwitchableReplaceObject>(zone, statue).replacementObject = rubble;
		statue.GetComponent<SwitchableReplaceObject>().usePositionOrientation = true;
		Add<SwitchableFadeInOut>(zone, ghost);
		SwitchableMeshReplace mesh = Add<SwitchableMeshReplace>(zone, wall);
		mesh.replacementMesh = new Mesh();
		mesh.replacementMaterial = new Material();
		Wake(zone, once, prefabs, crate, rubble, bridge, rock, statue, ghost, wall);
		prefabs.SetActive(false);

		Frames(40, "Left");
		Assert.True(ghost.renderer.material.GetFloat("_Alpha") < 0.5f);
		Frames(50, "Right");
		Assert.Equal(1f, ghost.renderer.material.GetFloat("_Alpha"), 2);
		Frames(40, "Left");
		Frames(30);

		Assert.False(bridge.active);
		Assert.True(rock == null && statue == null);
		Assert.Equal(-8f, GameObject.Find("Rubble").transform.position.x, 2);
		Assert.Equal(new[] { -7f, -6f, -6f }, Crates());
		Assert.Equal(0f, ghost.renderer.material.GetFloat("_Alpha"), 2);
		Assert.Empty(Host.Exceptions);
		Assert.Same(mesh.replacementMesh, wall.GetComponent<MeshFilter>().mesh);
		Assert.Same(mesh.replacementMaterial, wall.renderer.sharedMaterial);
	}

	// Job 13: TriggerOnCollision runs the movers while the boy pushes it (move, then lever on finish, rotator, translate).
	[Fact]
	public void BlockTheBoyPushesMovesThings()
	{
		Start();
		TriggerOnCollision block = Zone<TriggerOnCollision>(-2.5f);
		block.collider.isTrigger = false;
		GameObject platform = Thing("Platform", -6f), lever = Thing("Lever", -7f), fan = Thing("Fan", -9f), lift = Thing("Lift", -10f);
		GameObject target = Thing("Target", -8f);
		target.transform.position = new Vector3(-8f, 3f, 0f);
		SwitchableMoveGameObject move = Add<SwitchableMoveGameObject>(block, platform);
		move.objectToMove = platform;
		move.targetPosition = target.transform;
		move.moveDuration = 0.4f;
		move.SwitchablesOnFinish.Add(lever.AddComponent<SwitchableLever>());
		Add<SwitchableRotator>(block, fan).axis = new Vector3(0f, 0f, 5f);
		SwitchablePlatformTranslate up = Add<SwitchablePlatformTranslate>(block, lift);
		up.y = up.positiveDirection = true;
		up.speed = 1f;
		up.maxMovement = 0.3f;
		Wake(block, platform, target, lever, fan, lift);

		Frames(60, "Left");
		Assert.Equal(target.transform.position, platform.transform.position);
		Assert.Equal(180f, lever.transform.eulerAngles.y, 1);
		Assert.Equal(1.3f, lift.transform.position.y, 1);
		Frames(30, "Right");
		float turned = fan.transform.eulerAngles.z;
		Frames(20);

		Assert.NotEqual(0f, turned);
		Assert.Equal(turned, fan.transform.eulerAngles.z, 2);
		Assert.Empty(Host.Exceptions);
	}

	// Job 13: TriggerDoorAnimation: Enter plays the door's additive animation, Exit starts its SwitchablesOnFinish.
	[Fact]
	public void DoorTriggerPlaysTheDoorsAnimations()
	{
		Start();
		TriggerDoorAnimation trigger = Zone<TriggerDoorAnimation>(-2f);
		trigger.rigidbody.isKinematic = true;
		GameObject door = Thing("Door", -4f), gate = Thing("Gate", -6f);
		GameObject hinge = Thing("Hinge", -4f, door);
		Animation doorAnimation = Clips(door, "door_open");
		Animation gateAnimation = Clips(gate, "gate_up", "gate_idle");
		SwitchableAdditiveAnimations open = door.AddComponent<SwitchableAdditiveAnimations>();
		open.animationsToTrigger.Add(doorAnimation["door_open"].clip);
		open.jointsToAddAnimationsTo.Add(hinge.transform);
		SwitchableAnimations up = gate.AddComponent<SwitchableAnimations>();
		up.playAllAutomatically = true;
		up.animationsToTrigger.AddRange(new[] { gateAnimation["gate_up"].clip, gateAnimation["gate_idle"].clip });
		open.SwitchablesOnFinish.Add(up);
		trigger.door = door;
		trigger.animationName = "door_open";
		Wake(trigger, door, hinge, gate);

		Frames(20, "Left");
		Assert.True(doorAnimation.IsPlaying("door_open"));
		Assert.False(gateAnimation.isPlaying);
		Frames(20, "Right");
		Assert.True(gateAnimation.IsPlaying("gate_up"));
		Frames(30);
		Assert.True(gateAnimation.IsPlaying("gate_idle"));
		Assert.Empty(Host.Exceptions);
	}

	// Job 13: SwitchableWaitForInput waits for a jump, then starts its SwitchablesOnFinish: fire the GlobalNames events.
	[Fact]
	public void ZoneWaitsForAJumpThenFiresItsEvents()
	{
		Start();
		TriggerZone zone = Zone<TriggerZone>(-2f);
		SwitchableWaitForInput wait = Add<SwitchableWaitForInput>(zone, zone.gameObject);
		wait.controlsToWait.Add(BQInput.Controls.Jump);
		SwitchableFireEvent fire = zone.gameObject.AddComponent<SwitchableFireEvent>();
		fire.eventNames.AddRange(new[] { "no such event", GlobalNames.EVENT_CUTSCENE_ACTIVE });
		wait.SwitchablesOnFinish.Add(fire);
		Wake(zone);

		Frames(15, "Left");
		Frames(20);
		Assert.False(God.GOD.CutsceneActive);
		Frames(1, "Jump");

		Assert.True(God.GOD.CutsceneActive);
		Assert.Empty(Host.Exceptions);
	}

	// Job 13: a zone triggered by the girl starts when she is let go inside it (here a wind zone standing on the floor).
	[Fact]
	public void WindZoneBlowsTheGirlLetGoInIt()
	{
		Start();
		TriggerZone zone = Zone<TriggerZone>(0f);
		zone.triggeredByBoy = false;
		zone.triggeredByGirl = true;
		zone.GetComponent<BoxCollider>().center = new Vector3(0f, 4.5f, 0f);
		zone.GetComponent<BoxCollider>().size = new Vector3(4f, 10f, 4f);
		Add<SwitchableWind>(zone, zone.gameObject).windForce = new Vector3(-20f, 0f, 0f);
		zone.GetComponent<SwitchableWind>().dampOnEnter = 1f;
		Wake(zone);

		Frames(10);
		Assert.Equal(-0.6f, Girl.transform.position.x, 2);
		Frames(1, "GirlInteraction");
		Frames(20);

		Assert.True(Girl.transform.position.x < -1.5f);
		Assert.Empty(Host.Exceptions);
	}

	// Job 13: TriggerSwitch starts its switchables once per swing of the boy standing in it; triggerOnce only once.
	[Fact]
	public void SwitchTriggersOncePerSwing()
	{
		Start();
		TriggerSwitch lever = Zone<TriggerSwitch>(0f), once = Zone<TriggerSwitch>(0f);
		once.triggerOnce = true;
		Add<SwitchableSound>(lever, lever.gameObject).soundNames.AddRange(new[] { "A", "B", "C" });
		Add<SwitchableSound>(once, once.gameObject).soundNames.AddRange(new[] { "D", "E" });
		Wake(lever, once);

		Frames(10, "Attack");
		Assert.True(Posted("A") && !Posted("B"));
		Frames(30);
		Frames(1, "Attack");
		Frames(30);

		Assert.True(Posted("B") && !Posted("C"));
		Assert.True(Posted("D") && !Posted("E"));
		Assert.Empty(Host.Exceptions);
	}

	// Job 13: TriggerOnFinishLevel with no level set loads the one after this in build order (FinishTests: the girl rule).
	[Fact]
	public void FinishLevelLoadsTheNextInBuildOrder()
	{
		Start();
		Wake(Zone<TriggerOnFinishLevel>(-2f));

		Frames(20, "Left");

		Assert.Equal(3, Application.loadedLevel);
		Assert.Empty(Host.Exceptions);
	}

	// Job 13: TriggerFinish loads its level when something walks in.
	[Fact]
	public void FinishTriggerLoadsItsLevel()
	{
		Start();
		TriggerFinish finish = Zone<TriggerFinish>(-2f);
		finish.levelToLoad = Scenes.MainMenu;
		Wake(finish);

		Frames(30, "Left");

		Assert.Equal(Scenes.MainMenu, Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}

	// Job 13: TriggerDamageZone lowers the mood once per visit of the boy and pops the balloon of the girl let go.
	[Fact]
	public void DamageZonesLowerTheMoodAndPopTheBalloon()
	{
		Start();
		TriggerDamageZone mood = Zone<TriggerDamageZone>(-2f), pop = Zone<TriggerDamageZone>(-1.5f);
		mood.damageType = TriggerDamageZone.DamageType.TYPE_MOOD_DECREASE;
		mood.effects = TriggerDamageZone.Effects.EFFECTS_BOY;
		pop.transform.position = new Vector3(-1.5f, 4f, 0f);
		pop.damageType = TriggerDamageZone.DamageType.TYPE_POP;
		pop.effects = TriggerDamageZone.Effects.EFFECTS_GIRL;
		Wake(mood, pop);

		Frames(25, "Left");
		Frames(30);
		Assert.True(Girl.CurrentJoyState is StateBalloonMoodGrumpy);
		Frames(1, "GirlInteraction");
		Frames(40);

		Assert.True(Girl.AnimationBlend.popParticleSystem.active);
		Assert.True(Girl.CurrentJoyState is StateBalloonMoodGrumpy);
		Assert.Empty(Host.Exceptions);
	}

	// Job 13: TriggerParticlesOnPosition starts its particles where the boy entered it.
	[Fact]
	public void ParticlesStartWhereTheBoyEnters()
	{
		Start();
		TriggerParticlesOnPosition sparks = Zone<TriggerParticlesOnPosition>(-2f);
		sparks.triggeredByBoy = true;
		sparks.particleSystem = Thing("Sparks", 10f);
		sparks.particleSystem.AddComponent<ParticleSystem>();
		Wake(sparks);

		Frames(25, "Left");

		Assert.True(sparks.particleSystem.active);
		Assert.Equal(-1f, sparks.particleSystem.transform.position.x, 0);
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

	static Animation Clips(GameObject go, params string[] names)
	{
		Animation animation = go.AddComponent<Animation>();
		foreach (string name in names)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			clip.length = 0.5f;
			animation.AddClip(clip, name);
		}
		return animation;
	}

	static GameObject Thing(string name, float x, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = new Vector3(x, 1f, 0f);
		go.transform.parent = parent ? parent.transform : null;
		go.AddComponent<MeshRenderer>().material = new Material();
		return go;
	}

	static T Zone<T>(float x) where T : Component
	{
		GameObject go = Box(typeof(T).Name, new Vector3(x, 0f, 0f), new Vector3(0f, 1.1f, 0f), new Vector3(1f, 2f, 4f), true);
		go.SetActive(false);
		T trigger = go.AddComponent<T>();
		if (trigger is TriggerZone)
			(trigger as TriggerZone).triggeredByBoy = true;
		return trigger;
	}

	static S Add<S>(Trigger trigger, GameObject on) where S : Switchable
	{
		S switchable = on.AddComponent<S>();
		trigger.triggerObjects.Add(switchable);
		return switchable;
	}

	static void Wake(params Object[] objects)
	{
		foreach (Object o in objects)
			(o is Component ? (o as Component).gameObject : o as GameObject).SetActive(true);
	}
}
