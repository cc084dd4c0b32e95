// The host's part of the scenes: each level built as the editor's scene file would hold it (objects, tags,
// layers, components and the values set in the inspector), registered with the engine stand-in so that the
// game's own Application.LoadLevel calls load them. Art is not here: meshes are bare renderers, textures are
// blank atlases of a size, animation clips are blank clips named after the ids the scripts play.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Creation order matters throughout this class. The Build methods rely on objects and components
/// made earlier waking earlier, as the comments in BuildLevelBase note.
/// </summary>
public static class Scenes
{
	// The level list in build order (Application.loadedLevel is the index):
	// 0 the main menu, 1 the loading screen, 2 the first level, 3 the second level, 4 the end of the demo,
	// 5 the in-game menu that God loads additively.
	// GodMenu unlocks level button i once HighestLevel (the highest loadedLevel played) is above i + 1, so the
	// first level has index 2 and the second index 3; demoEnd's TriggerOnFinishLevel goes back to index 0.
	public const string MainMenu = "mainMenu";
	public const string LoadingScreen = GlobalNames.SCENE_LOADING_SCREEN;
	public const string Level1 = GlobalNames.SCENE_LEVEL_W1_LEVEL1;
	public const string Level2 = GlobalNames.SCENE_LEVEL_W2_LEVEL1;
	public const string DemoEnd = GlobalNames.SCENE_LEVEL_DEMO_END;
	public const string IngameMenu = GlobalNames.SCENE_INGAME_MENU;

	// Where the boy stands at the start of the first level (checkpoint 0) and where checkpoint 1 is.
	public static readonly Vector3 Checkpoint0Position = new Vector3(0f, 0f, 0f);
	/// <summary>
	/// Level 1's loader groups split here. Group 0's contents lie below x 30 (its last coin is at
	/// 28), and group 1's lie above (35 and 66).
	/// </summary>
	public static readonly Vector3 Checkpoint1Position = new Vector3(30f, 0f, 0f);

	/// <summary>
	/// These numbers must be the project's layers with the names noted. Obj copies a parent's layer
	/// to each child it makes.
	/// </summary>
	const int LayerPlay = 8;	// "depth_Play"
	const int LayerFloor = 9;	// "Floor"

	public static void RegisterAll()
	{
		Host.RegisterLevel(MainMenu, BuildMainMenu);
		Host.RegisterLevel(LoadingScreen, BuildLoadingScreen);
		Host.RegisterLevel(Level1, BuildLevel1);
		Host.RegisterLevel(Level2, BuildLevel2);
		Host.RegisterLevel(DemoEnd, BuildDemoEnd);
		Host.RegisterLevel(IngameMenu, BuildIngameMenu);
		// Only the levels with loader groups get these resources. The scene copy and the resource
		// come from the same array, so they match.
		RegisterLoaderGroups(Level1, Level1Groups);
		RegisterLoaderGroups(Level2, Level2Groups);
		RegisterLoaderGroups(DemoEnd, DemoEndGroups);
	}

	#region Clip ids (the names the scripts play)

	static readonly string[] BoyClips =
	{
		"b_sword0", "b_sword0_ex", "b_sword1", "b_sword1_ex", "b_sword2", "b_sword2_ex", "b_fight_ex",
		"b_injured_front", "b_injured_below", "bg_injured_girl",
		"b_jump0_ex", "b_jump0_lp", "b_jump0_mid", "b_jump0fall_lp", "b_jump2",
		"bg_jump0_ex", "bg_jump0_lp", "bg_jump0_mid", "bg_jump0fall_fa_lp", "bg_jump0fall_sl_lp", "bg_jump1_lp",
		"b_run0", "bg_run0", "b_slowdown0", "bg_slowdown0", "b_walk0", "bg_walk0",
		"b_idle0", "b_idle4", "bg_idle0", "bg_idle7", "bg_idle9",
		"bg_push", "bg_pick1_upperbody", "bg_grab0", "b_catch_en", "b_catch_lp", "headshake", "ga_boy_shake"
	};

	static readonly string[] GirlClips =
	{
		"bg_idle0", "g_idle0", "bg_idle7", "bg_idle9",
		"bg_jump0_en", "bg_jump0_ex", "bg_jump0_lp", "bg_jump0_mid", "bg_jump0fall_fa_lp", "bg_jump0fall_sl_lp", "bg_jump1_lp",
		"bg_run0", "bg_walk0", "bg_slowdown0", "bg_slowdown0_reversed",
		"g_fly_en", "g_fly_lp", "g_park", "g_fall0", "g_balloon", "g_ground0_en", "g_ground0_lp",
		"bg_push_en", "bg_push_mid", "bg_push_lp", "bg_push_ex", "bg_pick1", "bg_grab0", "g_crash",
		"bg_injured_girl", "g_injured_boy0", "g_alone", "g_death",
		"cr_g_idle0", "cr_g_idle1", "cr_g_idle2", "cr_g_idle3", "cr_g_idle4",
		"cr_g_talk0", "cr_g_talk1", "cr_g_talk2", "cr_g_talk3", "ga_girl_talk"
	};

	// Clips that last longer than the usual second: the death and sitting ones (GirlAnimationBlend.DieTime).
	static readonly string[] LongClips = { "g_alone", "g_death", "g_injured_boy0", "bg_injured_girl", "b_injured_front", "b_injured_below" };

	// Clips that are short: the sword swings and quick reactions.
	static readonly string[] ShortClips =
	{
		"b_sword0", "b_sword0_ex", "b_sword1", "b_sword1_ex", "b_sword2", "b_sword2_ex", "b_fight_ex",
		"bg_push", "bg_push_mid", "bg_push_ex", "b_catch_en", "g_balloon", "g_crash", "headshake", "ga_boy_shake"
	};

	// The girl's push start: the throw starts at its middle (GirlAnimationBlend.Update), which must come within the
	// 0.2 s her walk and run cross-fades, asked for each frame the boy moves, take to fade it out.
	static readonly string[] QuickClips = { "bg_push_en" };

	static readonly string[] CrawlerClips = { "e_rootcrawler_walk0", "e_rootcrawler_die", "e_rootcrawler_irritated" };
	static readonly string[] DoorkeeperClips = { "e_doorkeeper_aggro", "e_doorkeeper_hurt", "e_doorkeeper_idle", "e_doorkeeper_death" };
	static readonly string[] PuppetClips = { "e_puppet_idle", "e_puppet_aggro", "e_puppet_attack", "e_puppet_notice", "e_puppet_death" };
	static readonly string[] SpiderClips = { "e_spider_idle", "e_spider_aggro", "e_spider_attack", "e_spider_notice", "e_spider_death", "e_spider_dead" };
	/// <summary>
	/// This order is the order in which the webs are made under the arena.
	/// </summary>
	static readonly string[] WebNames = { SpiderController.NAME_WEB_A, SpiderController.NAME_WEB_B, SpiderController.NAME_WEB_C, SpiderController.NAME_WEB_D };

	#endregion

	#region w1_level1

	static void BuildLevel1()
	{
		// BuildLevelBase comes first in every level. The parts built after it look up GOD or the
		// boy by tag, and the base's own order decides which objects wake first.
		Dictionary<string, GameObject> sounds = BuildLevelBase(Level1Groups);
		BuildGeometry();
		BuildCheckpoint("Checkpoint_0", 0, Checkpoint0Position);
		BuildCheckpoint("Checkpoint_1", 1, Checkpoint1Position);
		BuildLevelScripting(sounds);
		BuildDoorkeeper();
		BuildSpiderArena(sounds);
		BuildFinish(null, 100f, Level2);
	}

	// The level's resources, one loader group per checkpoint: the coins and enemies from that checkpoint to the
	// next (God respawns the groups from the current checkpoint on, from Resources/Level/<level>/loader).
	static readonly Action<GameObject>[] Level1Groups = { Level1Group0, Level1Group1 };

	static void Level1Group0(GameObject group)
	{
		BuildCoin("Coin_01", group, new Vector3(3f, 1f, 0f));
		BuildCoin("Coin_02", group, new Vector3(4f, 1f, 0f));
		BuildCoin("Coin_03", group, new Vector3(5f, 1f, 0f));
		BuildCoin("Coin_04", group, new Vector3(9f, 1f, 0f));
		BuildCoin("Coin_05", group, new Vector3(10f, 1f, 0f));
		// Major coin ids 0, 1 and 2 run across both loader groups, with no id used twice.
		BuildMajorCoin("MajorCoin_0", group, new Vector3(7f, 3.2f, 0f), 0);
		BuildCrawler("Crawler_01", group, new Vector3(15f, 0f, 0f), 12f, 18f);
		BuildCoin("Coin_06", group, new Vector3(26f, 1f, 0f));
		BuildCoin("Coin_07", group, new Vector3(27f, 1f, 0f));
		BuildCoin("Coin_08", group, new Vector3(28f, 1f, 0f));
	}

	static void Level1Group1(GameObject group)
	{
		BuildMajorCoin("MajorCoin_1", group, new Vector3(35f, 5f, 0f), 1);
		BuildMajorCoin("MajorCoin_2", group, new Vector3(66f, 1f, 0f), 2);
	}

	// The parts every level shares: GOD (settings, score, UI, dialogues), the sound and the voices, the enemy
	// manager, the loader groups, the camera with the in-game UI, the girl, and the boy at checkpoint 0.
	// Returns the sounds by event name.
	static Dictionary<string, GameObject> BuildLevelBase(Action<GameObject>[] groups)
	{
		Texture2D uiAtlas = new Texture2D(1024, 1024);
		uiAtlas.name = "tex_ingameGUI";

		// Prefabs the inspector points at (particle effects the scripts instantiate): kept under an inactive
		// holder, so only their clones are in the game.
		GameObject prefabs = Obj("Prefabs", null, Vector3.zero);
		GameObject coinParticles = Particles("fx_coin_collect", prefabs, Vector3.zero);
		GameObject majorCoinParticles = Particles("fx_majorcoin_collect", prefabs, Vector3.zero);
		GameObject crawlerDieParticles = Particles("fx_crawler_die", prefabs, Vector3.zero);
		// Both doorkeeper effects share the doorkeeper's x of 60.
		GameObject doorkeeperTransformParticles = Particles("fx_doorkeeper_transform", prefabs, new Vector3(60f, 2f, 0f));
		GameObject doorkeeperDieParticles = Particles("fx_doorkeeper_die", prefabs, new Vector3(60f, 2f, 0f));
		// The holder is switched off after its children are made. Each child keeps its own active
		// flag, so a clone of one made outside the holder is active, while the template itself
		// stays out of the game.
		prefabs.SetActive(false);

		// GOD: God first, so that it wakes first (its Awake finds the boy, the girl, the camera and the enemy
		// manager by tag; the others read God.GOD in their Awake).
		GameObject god = Obj("GOD", null, Vector3.zero);
		god.tag = GlobalNames.TAG_GOD;
		god.AddComponent<God>();
		// God is the only component added to GOD before this line, and settings is used right
		// away. So GOD must carry a BQSettings once God is on it; otherwise GetComponent gives
		// null and the next line fails.
		BQSettings settings = god.GetComponent<BQSettings>();
		settings.settingsCoin.collectParticleSystem = coinParticles;
		settings.settingsCoin.collectMajorParticleSystem = majorCoinParticles;
		settings.settingsEnemies.settingsRootCrawler.dieParticleSystem = crawlerDieParticles;
		settings.settingsEnemies.settingsDoorkeeper.transformParticles = doorkeeperTransformParticles;
		settings.settingsEnemies.settingsDoorkeeper.dieParticleSystem = doorkeeperDieParticles;
		RotationLimits headLimits = settings.settingsBoy.animationSettings.headRotationLimits;
		headLimits.forwardMin = -45f;
		headLimits.forwardMax = 45f;
		// The UI before the score manager: ScoreManager.Start asks the UI to show the score.
		IngameUIManager ingameUI = god.AddComponent<IngameUIManager>();
		ScoreManager scoreManager = god.AddComponent<ScoreManager>();
		DialogueManager dialogueManager = god.AddComponent<DialogueManager>();

		// The sound groups and their events (Fabric's hierarchy), and the voices.
		Dictionary<string, GameObject> sounds = BuildAudio();
		// The dictionary indexer throws KeyNotFoundException for a missing key, so every name read
		// here must be one that BuildAudio adds. These two come from its music list, and the voice
		// from its last step.
		scoreManager.superModeStartingSoundObject = sounds[GlobalNames.AUDIO_THEME_ENTHUSIASTIC_ONESHOT];
		scoreManager.superModeLoopSoundObject = sounds[GlobalNames.AUDIO_THEME_ENTHUSIASTIC_LOOP];
		dialogueManager.voiceObject = sounds[GlobalNames.AUDIO_VOICE];
		BuildVoices();

		// The enemy manager before the enemies: they add themselves to it in their Start.
		GameObject enemyManager = Obj("EnemyManager", null, Vector3.zero);
		enemyManager.tag = GlobalNames.TAG_ENEMYMANAGER;
		enemyManager.AddComponent<EnemyManager>();

		GameObject loaderGroup = Obj("LoaderGroup", null, Vector3.zero);
		loaderGroup.tag = GlobalNames.TAG_LOADER_GROUP;
		// The scene's groups are built from the same array that RegisterLoaderGroups uses, so the
		// scene copy and the resources match in count and content.
		for (int i = 0; i < groups.Length; i++)
		{
			LoaderGroup(i, loaderGroup, groups[i]);
		}

		// The camera with the in-game UI in front of it.
		GameObject camera = Obj("Main Camera", null, new Vector3(0f, 2f, -20f));
		camera.tag = GlobalNames.TAG_MAINCAMERA;
		camera.AddComponent<Camera>();
		camera.AddComponent<BQCamera>();
		camera.AddComponent<GrayscaleEffect>().textureRamp = new Texture2D(256, 1);
		RenderSettingsCamera fog = camera.AddComponent<RenderSettingsCamera>();
		fog.EnableFog = true;
		// The camera sits at z -20, so the play plane at z 0 is 20 away. Fog therefore starts
		// about at the plane and is full 60 behind it.
		fog.FogStartDistance = 20f;
		fog.FogEndDistance = 80f;
		BuildIngameUI(camera, ingameUI, dialogueManager, uiAtlas);

		// The girl before the boy: the boy's animation script reads her GirlAnimationBlend in its Awake.
		GameObject girlCenter;
		BalloonController girl = BuildGirl(out girlCenter);
		BuildBoy(girl, girlCenter);
		return sounds;
	}

	// Loader group i (LOADER_GRP_0<i>), with the INACTIVE_GRP child that God hides on respawn, filled with its
	// coins and enemies: the same in the scene and in the Resources folder.
	static GameObject LoaderGroup(int i, GameObject parent, Action<GameObject> fill)
	{
		GameObject group = Obj(GlobalNames.RESOURCE_LOADER_GROUP + i, parent, Vector3.zero);
		Obj(GlobalNames.RESOURCE_INACTIVE_GROUP, group, Vector3.zero);
		fill(group);
		return group;
	}

	// The loader groups as prefabs of the Resources folder, at Resources/Level/<level>/loader/LOADER_GRP_0<i>.
	static void RegisterLoaderGroups(string level, Action<GameObject>[] groups)
	{
		for (int i = 0; i < groups.Length; i++)
		{
			// The index is copied into a fresh local for each lambda. A C# for loop shares one i
			// across all its iterations, so a lambda that captured i would see groups.Length by
			// the time the host runs it, and it would index past the end of the array.
			int index = i;
			// Each call of the lambda builds a new root group (parent null) from the same fill as
			// the scene's copy, so the resource and the scene group hold the same children under
			// the same names.
			Host.RegisterResource("Level/" + level + "/loader/" + GlobalNames.RESOURCE_LOADER_GROUP + i, () => LoaderGroup(index, null, groups[index]));
		}
	}

	// The floor the level runs on, the walls at its ends, a one-way platform, a slope and a ceiling.
	static void BuildGeometry()
	{
		GameObject level = Obj("Level", null, Vector3.zero);

		Floor(level, -25f, 115f);

		Wall("Wall_Start", level, -12f);
		Wall("Wall_End", level, 110f);

		GameObject platform = Obj("Platform_DropThrough", level, new Vector3(35f, 3f, 0f));
		platform.layer = LayerFloor;
		BoxCollider platformBox = platform.AddComponent<BoxCollider>();
		// A centre of -0.25 with height 0.5 puts the platform's top at the object's y of 3.
		platformBox.center = new Vector3(0f, -0.25f, 0f);
		platformBox.size = new Vector3(4f, 0.5f, 4f);
		platform.AddComponent<MeshRenderer>().material = Mat("mat_Wood", null);
		platform.AddComponent<GroundMaterial>().isWood = true;
		platform.AddComponent<PlatformDropThrough>();

		// A slope the boy slips down (its box stays axis-aligned; its top reports the tilt as its normal).
		GameObject slope = Obj("SlidingPlatform", level, new Vector3(22f, 1.5f, 0f));
		slope.layer = LayerFloor;
		slope.transform.eulerAngles = new Vector3(0f, 0f, -20f);	// down to the right
		BoxCollider slopeBox = slope.AddComponent<BoxCollider>();
		slopeBox.size = new Vector3(4f, 1f, 4f);	// top at y = 2, x from 20 to 24
		slope.AddComponent<MeshRenderer>().material = Mat("mat_Mud", null);
		slope.AddComponent<SlidingPlatform>();

		// A slanted ceiling the floating girl slides along.
		GameObject ceiling = Obj("GirlSlidingSurface", level, new Vector3(38f, 10f, 0f));
		ceiling.layer = LayerFloor;
		ceiling.tag = GlobalNames.TAG_GIRL_SLIDING;
		ceiling.transform.eulerAngles = new Vector3(0f, 0f, 15f);
		BoxCollider ceilingBox = ceiling.AddComponent<BoxCollider>();
		ceilingBox.size = new Vector3(8f, 0.5f, 4f);
		ceiling.AddComponent<MeshRenderer>().material = Mat("mat_Rock", null);
		ceiling.AddComponent<GirlSlidingSurface>();
	}

	static void Wall(string name, GameObject parent, float x)
	{
		GameObject wall = Obj(name, parent, new Vector3(x, 0f, 0f));
		wall.layer = LayerFloor;
		BoxCollider box = wall.AddComponent<BoxCollider>();
		// The wall's box spans y 0 to 20.
		box.center = new Vector3(0f, 10f, 0f);
		box.size = new Vector3(1f, 20f, 10f);
		wall.AddComponent<MeshRenderer>().material = Mat("mat_Rock", null);
	}

	static void BuildCheckpoint(string name, int id, Vector3 position)
	{
		GameObject go = Obj(name, null, position);
		go.tag = GlobalNames.TAG_CHECKPOINT;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = new Vector3(0f, 2f, 0f);
		box.size = new Vector3(1f, 4f, 4f);
		Checkpoint checkpoint = go.AddComponent<Checkpoint>();
		checkpoint.ID = id;
		// A zero offset respawns the boy at the checkpoint's own position. For checkpoint 0 that
		// is where BuildBoy puts him at the start.
		checkpoint.spawnPositionOffset = Vector3.zero;
	}

	static void BuildCoin(string name, GameObject parent, Vector3 position)
	{
		GameObject coin = Obj(name, parent, position);
		coin.tag = GlobalNames.TAG_COIN;
		coin.AddComponent<SphereCollider>().isTrigger = true;
		coin.AddComponent<MeshRenderer>().material = Mat("mat_Coin", null);
		coin.AddComponent<Coin>();
	}

	static void BuildMajorCoin(string name, GameObject parent, Vector3 position, int id)
	{
		GameObject coin = Obj(name, parent, position);
		coin.tag = GlobalNames.TAG_MAJOR_COIN;
		coin.AddComponent<SphereCollider>().isTrigger = true;
		coin.AddComponent<MeshRenderer>().material = Mat("mat_MajorCoin", null);
		Coin script = coin.AddComponent<Coin>();
		script.MajorCoinID = id;
		script.particlesCatch = Particles("CatchParticles", coin, Vector3.zero);
	}

	// A root crawler walking between its walkpoints (children named "...walkpoint"), facing along x.
	static void BuildCrawler(string name, GameObject parent, Vector3 position, float leftX, float rightX)
	{
		GameObject crawler = Obj(name, parent, position);
		crawler.tag = GlobalNames.TAG_CRAWLER;
		crawler.transform.eulerAngles = new Vector3(0f, 90f, 0f);	// forward is +x
		BoxCollider box = crawler.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, 0.5f, 0f);
		box.size = new Vector3(1.2f, 1f, 1f);
		crawler.AddComponent<Rigidbody>();
		CrawlerController controller = crawler.AddComponent<CrawlerController>();
		controller.followBoyOnDistance = 4f;
		controller.attackSound = GlobalNames.AUDIO_SFX_ENEMY_ROOTY_ATTACK;
		controller.deathSound = GlobalNames.AUDIO_SFX_ENEMY_ROOTY_DEATH;

		GameObject model = Obj("rootcrawler", crawler, Vector3.zero);
		model.AddComponent<MeshRenderer>().material = Mat("mat_Rootcrawler", null);
		Clips(model.AddComponent<Animation>(), 0.8f, CrawlerClips);

		GameObject left = Obj("A_walkpoint", crawler, Vector3.zero);
		// The walkpoints are children but are placed by world position. The crawler is turned 90°
		// about y, so a local x offset would land along z, off the play line. With leftX 12 and
		// rightX 18, the points sit at world x 12 and 18, at the crawler's own height and depth.
		left.transform.position = new Vector3(leftX, position.y, position.z);
		left.AddComponent<WaypointDrawer>();
		GameObject right = Obj("B_walkpoint", crawler, Vector3.zero);
		right.transform.position = new Vector3(rightX, position.y, position.z);
		right.AddComponent<WaypointDrawer>();
	}

	static BalloonController BuildGirl(out GameObject center)
	{
		// Saved as she is while the boy holds her: kinematic, her collider a trigger.
		GameObject girl = Obj("Girl", null, new Vector3(-0.6f, 1.6f, 0f));
		girl.tag = GlobalNames.TAG_GIRL;
		// The layer is set before any child is made, so Obj copies it to children that set none of
		// their own, such as TrailThrow and GirlCenterPoint.
		girl.layer = LayerPlay;
		SphereCollider body = girl.AddComponent<SphereCollider>();
		body.radius = 0.4f;
		body.isTrigger = true;
		Rigidbody rigidbody = girl.AddComponent<Rigidbody>();
		rigidbody.isKinematic = true;
		girl.AddComponent<ConstantForce>();
		BalloonController controller = girl.AddComponent<BalloonController>();
		girl.AddComponent<InvincibleTimer>();

		GameObject model = Obj("girl", girl, Vector3.zero);
		model.layer = LayerPlay;
		Animation animation = model.AddComponent<Animation>();
		AddCharacterClips(animation, GirlClips);
		GirlAnimationBlend blend = model.AddComponent<GirlAnimationBlend>();
		GameObject pop = Particles("BalloonPopParticles", model, new Vector3(0f, 1.3f, 0f));
		pop.SetActive(false);
		blend.popParticleSystem = pop;

		GameObject mesh = Obj("girl_mesh", model, Vector3.zero);
		mesh.layer = LayerPlay;
		Texture2D faces = new Texture2D(1024, 256);
		faces.name = "tex_GirlFaces";
		SkinnedMeshRenderer meshRenderer = mesh.AddComponent<SkinnedMeshRenderer>();
		meshRenderer.materials = new Material[] { Mat("mat_Girl", null), Mat("mat_GirlFace", faces) };
		mesh.AddComponent<GirlFacialAnimation>();

		GameObject balloon = Obj("Balloon", girl, new Vector3(0f, 1.3f, 0f));
		balloon.tag = GlobalNames.TAG_GIRL_BALLOON_MESH;
		balloon.layer = LayerPlay;
		balloon.AddComponent<MeshRenderer>().material = Mat("mat_Balloon", null);
		controller.BalloonMesh = balloon.transform;

		GameObject balloonCollider = Obj("BalloonCollider", girl, new Vector3(0f, 1.3f, 0f));
		balloonCollider.layer = LayerPlay;
		SphereCollider balloonSphere = balloonCollider.AddComponent<SphereCollider>();
		balloonSphere.radius = 0.5f;
		controller.BalloonCollider = balloonSphere;

		GameObject trail = Obj("TrailThrow", girl, Vector3.zero);
		trail.AddComponent<TrailRenderer>().material = Mat("mat_Trail", null);
		controller.trailObjectThrow = trail;

		center = Obj("GirlCenterPoint", girl, Vector3.zero);
		return controller;
	}

	static void BuildBoy(BalloonController girl, GameObject girlCenter)
	{
		GameObject boy = Obj("Boy", null, Checkpoint0Position);
		boy.tag = GlobalNames.TAG_PLAYER;
		boy.layer = LayerPlay;
		boy.transform.eulerAngles = new Vector3(0f, 90f, 0f);	// facing right: GirlRotationAxes.x
		CharacterController characterController = boy.AddComponent<CharacterController>();
		// A centre of 1 with height 2 spans y 0 to 2, so the boy's feet are at his transform's
		// origin, on the floor's top.
		characterController.center = new Vector3(0f, 1f, 0f);
		characterController.radius = 0.5f;
		characterController.height = 2f;
		// PlayerController wakes before the scripts that read what its Awake finds (joints, AnimationBlend).
		PlayerController controller = boy.AddComponent<PlayerController>();
		controller.GirlRotationAxes = new Vector3(90f, 0f, 270f);
		controller.CurrentFacing = PlayerController.MeshFacing.MFACE_RIGHT;
		controller.CurrentInjureDirection = PlayerController.InjureBodypart.NONE;	// not injured yet
		controller.girlCenterPoint = girlCenter.transform;
		boy.AddComponent<PlayerAnimationBlend>();
		boy.AddComponent<InvincibleTimer>();
		boy.AddComponent<PlayerSoundManager>();

		// The model and its rig: PlayerController finds the joints by the paths in settingsBoy.
		GameObject model = Obj("boy", boy, Vector3.zero);
		model.layer = LayerPlay;
		AddCharacterClips(model.AddComponent<Animation>(), BoyClips);
		GameObject mesh = Obj("boy_mesh", model, Vector3.zero);
		mesh.layer = LayerPlay;
		mesh.AddComponent<SkinnedMeshRenderer>().material = Mat("mat_Boy", null);

		GameObject root = Obj("Boy_RIG:RootBD_jnt", model, new Vector3(0f, 1f, 0f));
		GameObject hip = Obj("Boy_RIG:RootHippBD_jnt", root, Vector3.zero);
		Obj("Boy_RIG:LegBD_L_jnt", hip, new Vector3(-0.15f, -0.1f, 0f));
		Obj("Boy_RIG:LegBD_R_jnt", hip, new Vector3(0.15f, -0.1f, 0f));
		GameObject spine = Obj("Boy_RIG:SpineBD_01_jnt", root, new Vector3(0f, 0.1f, 0f));
		spine = Obj("Boy_RIG:SpineBD_02_jnt", spine, new Vector3(0f, 0.15f, 0f));
		spine = Obj("Boy_RIG:SpineBD_03_jnt", spine, new Vector3(0f, 0.15f, 0f));
		spine = Obj("Boy_RIG:SpineBD_04_jnt", spine, new Vector3(0f, 0.15f, 0f));
		Obj("Boy_RIG:ArmBD_L_jnt", spine, new Vector3(-0.25f, 0f, 0f));
		Obj("Boy_RIG:ArmBD_R_jnt", spine, new Vector3(0.25f, 0f, 0f));
		// The head joint ends up 1.75 above the boy's feet: 1 for the root, plus 0.1, three times
		// 0.15, and 0.2.
		GameObject head = Obj("Boy_RIG:HeadBD_jnt", spine, new Vector3(0f, 0.2f, 0f));
		Obj("Boy_RIG:FaceBD_root_jnt", head, new Vector3(0f, 0.1f, 0.1f));

		// The sword: its collider (found by tag, active only during a swing) and its trail.
		GameObject swordJoint = Obj("Boy_RIG:Sword__BD_Joint", root, new Vector3(0f, 0f, 0.3f));
		// The offsets 0.3 and 0.7 put the box centre 1 in front of the root joint, which is world
		// x +1 from the boy while he faces right.
		GameObject sword = Obj("SwordCollider", swordJoint, new Vector3(0f, 0f, 0.7f));
		sword.tag = GlobalNames.TAG_SWORD_COLLIDER;
		BoxCollider swordBox = sword.AddComponent<BoxCollider>();
		swordBox.isTrigger = true;
		swordBox.size = new Vector3(1.4f, 1.6f, 2f);
		// The sword's trigger box moves with its joint. Trigger contacts need a rigidbody on one
		// side, and kinematic keeps physics from moving it.
		sword.AddComponent<Rigidbody>().isKinematic = true;
		GameObject swordTrail = Obj("SwordTrail", swordJoint, new Vector3(0f, 0f, 0.7f));
		controller.SwordTrail = swordTrail.AddComponent<MeleeWeaponTrail>();

		// The zipper skins: ZipperSkin shows the child of the chosen skin's name.
		GameObject zipper = Obj("Zipper", model, new Vector3(0f, 1.3f, -0.2f));
		zipper.AddComponent<ZipperSkin>();
		Obj(GlobalNames.NAME_ZIPPER_STANDARD, zipper, Vector3.zero).AddComponent<MeshRenderer>().material = Mat("mat_Zipper_0_0", null);
		Obj(GlobalNames.NAME_ZIPPER_W1_1, zipper, Vector3.zero).AddComponent<MeshRenderer>().material = Mat("mat_Zipper_2_1", null);

		// Where the girl hangs while he holds her (behind him, at his hand) and above which he catches her.
		controller.girlClingPoint = Obj("GirlClingPoint", boy, new Vector3(0f, 1.6f, -0.6f)).transform;
		// The catch point is 1 above the cling point, at the same distance behind him.
		controller.girlCatchPoint = Obj("GirlCatchPoint", boy, new Vector3(0f, 2.6f, -0.6f)).transform;

		// The animation triggers: pick the girl up standing, walking or running; catch her in the air.
		GameObject triggers = Obj("Triggers", boy, Vector3.zero);
		// Local z is the boy's forward, so the stand, walk and run triggers lie 0, 1.5 and 3 ahead
		// of him. The run trigger gets the larger radius, 1.
		PickTrigger(GlobalNames.NAME_PICK_STAND_TRIGGER, triggers, new Vector3(0f, 1f, 0f), 0.8f).StandTrigger = true;
		PickTrigger(GlobalNames.NAME_PICK_WALK_TRIGGER, triggers, new Vector3(0f, 1f, 1.5f), 0.8f).WalkTrigger = true;
		PickTrigger(GlobalNames.NAME_PICK_RUN_TRIGGER, triggers, new Vector3(0f, 1f, 3f), 1f).RunTrigger = true;
		GameObject catchTrigger = Obj(GlobalNames.NAME_CATCH_TRIGGER, triggers, new Vector3(0f, 1.5f, 0f));
		SphereCollider catchSphere = catchTrigger.AddComponent<SphereCollider>();
		catchSphere.isTrigger = true;
		catchSphere.radius = 3f;
		catchTrigger.AddComponent<PlayerAnimationCatchTrigger>();

		// The super mode effects (switched off by PlayerController.Start).
		GameObject trail = Obj("ParticleTrailEnthusiastic", boy, new Vector3(0f, 1f, 0f));
		trail.AddComponent<TrailRenderer>().material = Mat("mat_TrailEnthusiastic", null);
		Clips(trail.AddComponent<Animation>(), 1f, GlobalNames.ANIMATION_TRAIL_BOY_FADE);
		Particles("TrailParticles", trail, Vector3.zero);
		controller.particleTrailEnthusiastic = trail;
		controller.singleParticlesEnthusiastic = Particles("SingleParticlesEnthusiastic", boy, new Vector3(0f, 1f, 0f));

		// The arrow pointing at the girl when she is far.
		GameObject arrow = Obj("GirlArrow", boy, new Vector3(0f, 1f, 0f));
		arrow.AddComponent<MeshRenderer>().material = Mat("mat_GirlArrow", null);
		arrow.AddComponent<GirlArrow>();
	}

	static PlayerAnimationPickTrigger PickTrigger(string name, GameObject parent, Vector3 localPosition, float radius)
	{
		GameObject go = Obj(name, parent, localPosition);
		SphereCollider sphere = go.AddComponent<SphereCollider>();
		sphere.isTrigger = true;
		sphere.radius = radius;
		return go.AddComponent<PlayerAnimationPickTrigger>();
	}

	// The HUD planes of IngameUIManager and the dialogue plane, in front of the camera.
	static void BuildIngameUI(GameObject camera, IngameUIManager ui, DialogueManager dialogue, Texture2D atlas)
	{
		// The HUD's parent camera sits at z -20, so the HUD is at world z -18.
		GameObject hud = Obj("IngameUI", camera, new Vector3(0f, 0f, 2f));

		AnimationClip motivated = Clip("ui_mood_motivated", 0.5f);
		AnimationClip enthusiastic = Clip("ui_mood_enthusiastic", 0.5f);
		AnimationClip grumpy = Clip("ui_mood_grumpy", 0.5f);
		AnimationClip death = Clip("ui_mood_death", 0.5f);
		AnimationClip major = Clip("ui_major_collect", 0.5f);
		AnimationClip majorFinish = Clip("ui_major_finish", 1f);
		ui.moodMotivatedAnimationClip = motivated;
		ui.moodEnthusiasticAnimationClip = enthusiastic;
		ui.moodGrumpyAnimationClip = grumpy;
		ui.moodDeathAnimationClip = death;
		ui.majorSymbolAnimationClip = major;
		ui.majorSymbolFinishAnimationClip = majorFinish;

		ui.moodPlane = UIPlane("MoodPlane", hud, new Vector3(-0.8f, 0.45f, 0f), atlas);
		AddClips(ui.moodPlane.AddComponent<Animation>(), motivated, enthusiastic, grumpy, death);
		ui.superModePlane = UIPlane("SuperModePlane", hud, new Vector3(-0.6f, 0.45f, 0f), atlas);
		// The super mode plane gets the same four clip objects as the mood plane, not copies.
		AddClips(ui.superModePlane.AddComponent<Animation>(), motivated, enthusiastic, grumpy, death);
		ui.majorSymbolPlane = UIPlane("MajorSymbolPlane", hud, new Vector3(0.8f, 0.45f, 0f), atlas);
		AddClips(ui.majorSymbolPlane.AddComponent<Animation>(), major, majorFinish);
		ui.minorSymbolPlane = UIPlane("MinorSymbolPlane", hud, new Vector3(0.5f, 0.45f, 0f), atlas);
		ui.girlArrowPlane = UIPlane("GirlArrowPlane", hud, new Vector3(0f, 0.45f, 0f), atlas);
		// The arrow texture field points at the very same object as girlArrowPlane.
		ui.arrowTexture = ui.girlArrowPlane;
		ui.minorCountDigits = Digits("MinorDigit", hud, new Vector3(0.4f, 0.45f, 0f), 3, atlas);
		ui.scoreDigits = Digits("ScoreDigit", hud, new Vector3(0.2f, 0.45f, 0f), 6, atlas);

		Texture2D keyboard = new Texture2D(1024, 1024);
		keyboard.name = "tex_dialogue_keyboard";
		Texture2D joystick = new Texture2D(1024, 1024);
		joystick.name = "tex_dialogue_joystick";
		dialogue.dialogueTexKeyboard = keyboard;
		dialogue.dialogueTexJoystick = joystick;
		// The dialogue plane starts with the keyboard texture; the joystick texture is handed to
		// the manager as well.
		dialogue.dialoguePlane = UIPlane("DialoguePlane", hud, new Vector3(0f, -0.35f, 0f), keyboard);
	}

	// Level scripting samples: a death zone, a wind zone for the girl, a sword lever, a camera adjustment and
	// the camera's locks at the level's ends.
	static void BuildLevelScripting(Dictionary<string, GameObject> sounds)
	{
		GameObject scripting = Obj("Scripting", null, Vector3.zero);

		GameObject deathZone = Obj("DeathZone_Thorns", scripting, new Vector3(42f, 0f, 0f));
		deathZone.tag = GlobalNames.TAG_DEATHZONE;
		BoxCollider deathBox = deathZone.AddComponent<BoxCollider>();
		deathBox.isTrigger = true;
		deathBox.center = new Vector3(0f, 0.25f, 0f);
		deathBox.size = new Vector3(2f, 0.5f, 4f);
		TriggerDamageZone damage = deathZone.AddComponent<TriggerDamageZone>();
		damage.damageType = TriggerDamageZone.DamageType.TYPE_DEATH;
		damage.effects = TriggerDamageZone.Effects.EFFECTS_BOTH;

		GameObject wind = Obj("WindZone", scripting, new Vector3(48f, 2f, 0f));
		BoxCollider windBox = wind.AddComponent<BoxCollider>();
		windBox.isTrigger = true;
		// The object is at y 2, so a centre of 5 with height 10 makes the box span y 2 to 12.
		windBox.center = new Vector3(0f, 5f, 0f);
		windBox.size = new Vector3(4f, 10f, 4f);
		TriggerZone windZone = wind.AddComponent<TriggerZone>();
		windZone.triggeredByGirl = true;
		SwitchableWind windForce = wind.AddComponent<SwitchableWind>();
		windForce.windForce = new Vector3(0f, 4f, 0f);
		windForce.dampOnEnter = 2f;
		windForce.dampOnExit = 0.5f;
		windZone.triggerObjects.Add(windForce);

		GameObject lever = Obj("LeverSwitch", scripting, new Vector3(52f, 0f, 0f));
		BoxCollider leverBox = lever.AddComponent<BoxCollider>();
		leverBox.isTrigger = true;
		leverBox.center = new Vector3(0f, 1.5f, 0f);
		leverBox.size = new Vector3(2f, 3f, 4f);
		TriggerSwitch leverSwitch = lever.AddComponent<TriggerSwitch>();
		GameObject handle = Obj("Lever", lever, new Vector3(0f, 1f, 0f));
		handle.AddComponent<MeshRenderer>().material = Mat("mat_Lever", null);
		leverSwitch.triggerObjects.Add(handle.AddComponent<SwitchableLever>());
		SwitchableSound leverSound = handle.AddComponent<SwitchableSound>();
		leverSound.soundNames.Add(GlobalNames.AUDIO_SFX_BOY_HITLEAVES);
		leverSound.allowMultipleTriggering = true;
		leverSwitch.triggerObjects.Add(leverSound);

		GameObject adjustment = Obj("CameraAdjustment", scripting, new Vector3(55f, 0f, 0f));
		BoxCollider adjustmentBox = adjustment.AddComponent<BoxCollider>();
		adjustmentBox.isTrigger = true;
		adjustmentBox.center = new Vector3(0f, 2f, 0f);
		adjustmentBox.size = new Vector3(2f, 4f, 4f);
		adjustment.AddComponent<TriggerCameraAdjustment>().adjustmenDirection = new Vector3(0f, 1f, 0f);

		CameraLock("CameraLock_Left", scripting, -4f, TriggerCameraLock.LockDirection.LOCK_LEFT);
		CameraLock("CameraLock_Right", scripting, 104f, TriggerCameraLock.LockDirection.LOCK_RIGHT);
	}

	static void CameraLock(string name, GameObject parent, float x, TriggerCameraLock.LockDirection direction)
	{
		GameObject go = Zone(name, parent, x, new Vector3(1f, 10f, 4f));
		go.tag = GlobalNames.TAG_CAMERA_BOUNDARY;
		go.AddComponent<TriggerCameraLock>().lockDirection = direction;
	}

	// The doorkeeper guarding the door (coll_door): aggressive when the boy comes near, hurt by the sword.
	static void BuildDoorkeeper()
	{
		GameObject doorkeeper = Obj("Doorkeeper", null, new Vector3(60f, 0f, 0f));
		doorkeeper.AddComponent<MeshRenderer>().material = Mat("mat_Doorkeeper", null);
		Clips(doorkeeper.AddComponent<Animation>(), 1f, DoorkeeperClips);
		doorkeeper.AddComponent<Doorkeeper>();

		// TRIGGER_AGRESSIVE sits at world (56, 2) with size 10 by 4, so it spans x 51 to 61 and y
		// 0 to 4. TRIGGER_ATTACK spans x 58.5 to 60.5 and y 0 to 3, and is also set off by the
		// sword.
		Observer("TRIGGER_AGRESSIVE", doorkeeper, new Vector3(-4f, 2f, 0f), new Vector3(10f, 4f, 4f), true, false, false);
		Observer("TRIGGER_ATTACK", doorkeeper, new Vector3(-0.5f, 1.5f, 0f), new Vector3(2f, 3f, 4f), true, false, true);

		// The door is on the floor's layer, so it blocks the way like a wall. At 61.5 it is just
		// past the doorkeeper at 60, and it is 10 high.
		GameObject door = Obj("coll_door", null, new Vector3(61.5f, 0f, 0f));
		door.layer = LayerFloor;
		BoxCollider doorBox = door.AddComponent<BoxCollider>();
		doorBox.center = new Vector3(0f, 5f, 0f);
		doorBox.size = new Vector3(1f, 10f, 10f);
		door.AddComponent<MeshRenderer>().material = Mat("mat_Door", null);
	}

	static CollisionObserver Observer(string name, GameObject parent, Vector3 localPosition, Vector3 size, bool byBoy, bool byGirl, bool bySword)
	{
		GameObject go = Obj(name, parent, localPosition);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = size;
		// The kinematic rigidbody is here for the same reason as the sword's: it lets this trigger
		// box report contacts without physics moving it.
		go.AddComponent<Rigidbody>().isKinematic = true;
		CollisionObserver observer = go.AddComponent<CollisionObserver>();
		observer.triggeredByBoy = byBoy;
		observer.triggeredByGirl = byGirl;
		observer.triggeredBySword = bySword;
		return observer;
	}

	// The spider woman's fight: her puppet (SpiderController, moved through its parent), the spider woman above,
	// the four webs in front cut one after the other by the sword, the win talk and the music fade.
	// The fight starts when SpiderController.ChangeStateByName("StateSpiderGlobal", true) is called.
	static void BuildSpiderArena(Dictionary<string, GameObject> sounds)
	{
		GameObject arena = Obj("SpiderArena", null, new Vector3(85f, 0f, 0f));

		GameObject spiderWoman = Obj("SpiderWoman", arena, new Vector3(0f, 10f, 0f));
		spiderWoman.tag = GlobalNames.TAG_SPIDERWOMAN;
		spiderWoman.AddComponent<MeshRenderer>().material = Mat("mat_SpiderWoman", null);
		Clips(spiderWoman.AddComponent<Animation>(), 1f, SpiderClips);

		foreach (string webName in WebNames)
		{
			// All four webs share one spot, 4 left of the arena's origin (world x 81).
			GameObject web = Obj(webName, arena, new Vector3(-4f, 0f, 0f));
			web.AddComponent<MeshRenderer>().material = Mat("mat_Web", null);
			Clips(web.AddComponent<Animation>(), 0.5f, webName + "_shake");
			Observer(webName + "_collider", web, new Vector3(0f, 2f, 0f), new Vector3(1f, 4f, 4f), false, false, true);
		}

		GameObject anchor = Obj("SpiderAnchor", arena, new Vector3(0f, 6f, 0f));
		GameObject spider = Obj("Spider", anchor, Vector3.zero);
		spider.tag = GlobalNames.TAG_SPIDER;
		BoxCollider spiderBox = spider.AddComponent<BoxCollider>();
		spiderBox.size = new Vector3(1.5f, 1.5f, 1f);
		spider.AddComponent<MeshRenderer>().material = Mat("mat_Puppet", null);
		Clips(spider.AddComponent<Animation>(), 1f, PuppetClips);
		SpiderController controller = spider.AddComponent<SpiderController>();
		controller.minHeight = 2f;
		controller.maxHeight = 8f;
		controller.distanceAggro = 10f;
		controller.distanceAttack = 4f;
		controller.boyPushbackForce = new Vector2(6f, 2f);
		controller.girlPushbackForce = new Vector2(4f, 4f);
		controller.ParticleCollider = Observer("SpiderParticleCollider", spider, Vector3.zero, new Vector3(2f, 2f, 2f), false, false, true).gameObject;
		controller.webCollisionParticles = Particles("WebCollisionParticles", spider, Vector3.zero);
		controller.spiderCollisionParticles = Particles("SpiderCollisionParticles", spider, Vector3.zero);

		GameObject winTalk = Obj("SpiderWinTalk", arena, Vector3.zero);
		SwitchableDialogue talk = winTalk.AddComponent<SwitchableDialogue>();
		// One wait time goes with each dialogue name; the two lists line up by index.
		talk.dialogueNames.Add(GlobalNames.AUDIO_VOICE_MAJORCOLLECT_3);
		talk.waitTimesAfterDialogue.Add(1f);
		controller.winTalkAndText = talk;

		GameObject musicFade = Obj("SpiderMusicFade", arena, Vector3.zero);
		musicFade.tag = GlobalNames.THEME_SOUNDFADER;
		SwitchableSoundfade fade = musicFade.AddComponent<SwitchableSoundfade>();
		// Both themes are keys from the music group that BuildAudio fills; any other name throws
		// here.
		fade.oldSound.soundObject = sounds[GlobalNames.AUDIO_THEME_HAPPY];
		fade.newSound.soundObject = sounds[GlobalNames.AUDIO_THEME_NEUTRAL];
		controller.musicFade = fade;
	}

	// The end of a level: the finishing screen, then on to the next level through the loading screen.
	static void BuildFinish(GameObject parent, float x, string nextLevel)
	{
		TriggerZone zone = BoyZone("FinishTrigger", parent, x, new Vector3(2f, 4f, 4f));
		GameObject finish = zone.gameObject;
		// The level load is not in the zone's list. It sits in the finishing screen's
		// SwitchablesOnFinish, so the next level loads only after that screen, not as soon as the
		// boy walks in.
		zone.triggerOnce = true;
		zone.executeTriggerExit = false;
		SwitchableLoadFinishingScreen finishingScreen = finish.AddComponent<SwitchableLoadFinishingScreen>();
		SwitchableLoadLevel next = finish.AddComponent<SwitchableLoadLevel>();
		next.levelToLoad = nextLevel;
		finishingScreen.SwitchablesOnFinish.Add(next);
		zone.triggerObjects.Add(finishingScreen);
	}

	// Fabric's hierarchy: the music, environment and effects groups (tagged for the volume options) with one
	// event listener and audio component per sound the game posts, and the voice. Returns them by event name.
	static Dictionary<string, GameObject> BuildAudio()
	{
		Dictionary<string, GameObject> sounds = new Dictionary<string, GameObject>();
		GameObject audio = Obj("Audio", null, Vector3.zero);

		GameObject music = Obj("Music", audio, Vector3.zero);
		music.tag = GlobalNames.TAG_AUDIO_MUSIC;
		music.AddComponent<Fabric.GroupComponent>();
		foreach (string name in new string[] { GlobalNames.AUDIO_THEME_HAPPY, GlobalNames.AUDIO_THEME_NEUTRAL,
			GlobalNames.AUDIO_THEME_ENTHUSIASTIC_ONESHOT, GlobalNames.AUDIO_THEME_ENTHUSIASTIC_LOOP })
		{
			sounds[name] = Sound(name, music);
		}

		GameObject environment = Obj("Environment", audio, Vector3.zero);
		environment.tag = GlobalNames.TAG_AUDIO_ENVIRONMENT;
		environment.AddComponent<Fabric.GroupComponent>();
		foreach (string name in new string[] { GlobalNames.AUDIO_ENVIRONMENT_1, GlobalNames.AUDIO_ENVIRONMENT_2 })
		{
			sounds[name] = Sound(name, environment);
		}

		// Every sound effect named in GlobalNames (the ones ending in "_" are prefixes).
		GameObject effects = Obj("SFX", audio, Vector3.zero);
		effects.tag = GlobalNames.TAG_AUDIO_SFX;
		effects.AddComponent<Fabric.GroupComponent>();
		// Only public static fields are walked. IsLiteral keeps the consts, so a static readonly
		// string is skipped even if its name starts with AUDIO_SFX_.
		foreach (FieldInfo field in typeof(GlobalNames).GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			// A const that is not a string gives null here, which the test below then drops.
			string name = field.IsLiteral ? field.GetRawConstantValue() as string : null;
			// ContainsKey keeps one object per event name. Two constants with the same value, or a
			// value already added as music or environment, give a single sound object.
			if (field.Name.StartsWith("AUDIO_SFX_") && name != null && !name.EndsWith("_") && !sounds.ContainsKey(name))
			{
				sounds[name] = Sound(name, effects);
			}
		}

		// The voice hangs directly under Audio, outside the three tagged groups, and carries its
		// own tag.
		GameObject voice = Sound(GlobalNames.AUDIO_VOICE, audio);
		voice.tag = GlobalNames.TAG_AUDIO_VOICE;
		sounds[GlobalNames.AUDIO_VOICE] = voice;
		return sounds;
	}

	static GameObject Sound(string eventName, GameObject parent)
	{
		GameObject go = Obj(eventName, parent, Vector3.zero);
		go.AddComponent<Fabric.AudioComponent>();
		go.AddComponent<Fabric.EventListener>()._eventName = eventName;
		return go;
	}

	// The girl's voice clips (tag "Voice"), one per dialogue of hers in the dialogue map.
	static void BuildVoices()
	{
		GameObject voices = Obj("Voices", null, Vector3.zero);
		voices.tag = "Voice";
		List<AudioClip> clips = new List<AudioClip>();
		foreach (string id in new string[] {
			"g_feat_003", "g_feat_004", "g_feat_005", "g_feat_006", "g_feat_007", "g_feat_009",
			"g_feat_013", "g_feat_014", "g_feat_015", "g_feat_016", "g_feat_017", "g_feat_018", "g_feat_019",
			"g_th_001", "g_th_002", "g_th_003", "g_th_004", "g_th_005",
			"g_aw_001", "g_aw_003", "g_aw_004", "g_aw_005", "g_nf_003", "g_nf_004", "g_nf_005" })
		{
			AudioClip clip = new AudioClip();
			clip.name = id;
			clip.length = 1.5f;
			clips.Add(clip);
		}
		voices.AddComponent<VoiceContainer>().voiceList = clips.ToArray();
	}

	#endregion

	#region w2_level1

	// The second level: along one route from its start, one use of each level part that the first level has
	// not (the x of each is in the comments), ten coins in a row for the super mode, a crawler at the height of
	// the thrown girl, the trampoline, and at its end the way on to the next level in build order (demoEnd).
	static readonly Vector3 Level2Checkpoint1Position = new Vector3(104f, 0f, 0f);

	static void BuildLevel2()
	{
		Dictionary<string, GameObject> sounds = BuildLevelBase(Level2Groups);
		// The crawler that DisableOnOutScreen switches is seen further away than the enemy manager's distance.
		GameObject.FindGameObjectWithTag(GlobalNames.TAG_GOD).GetComponent<BQSettings>().settingsEnemies.DisableAtDistance = 40f;
		GameObject level = Obj("Level", null, Vector3.zero);
		Floor(level, -20f, 96f);
		Floor(level, 99f, 200f);	// the trampoline between, at the floor's height
		Wall("Wall_Start", level, -15f);
		Wall("Wall_End", level, 195f);
		CameraLock("CameraLock_Left", level, -8f, TriggerCameraLock.LockDirection.LOCK_LEFT);
		CameraLock("CameraLock_Right", level, 188f, TriggerCameraLock.LockDirection.LOCK_RIGHT);
		BuildCheckpoint("Checkpoint_0", 0, Checkpoint0Position);
		// Checkpoint 1 is past the trampoline, and group 1's coins at 108 and 109 lie beyond it.
		BuildCheckpoint("Checkpoint_1", 1, Level2Checkpoint1Position);

		BuildFollowers();
		BuildShowHideZone(level, 18f);
		BuildPushBlock(level, 30f);
		BuildDoor(level, 40f);
		BuildTutorialZone(level, 46f);
		BuildLockZone(level, 52f);
		BuildCameraZone(level, 56f);
		BuildEnvironmentFader(level, sounds, 60f);
		BuildSparks(level, 64f);
		// 70: the pedestal of Crawler_02 (loader group 0), 76: a fast moving platform.
		Pedestal(level, 70f);
		// not on the floor's layer: the girl in its trigger would push the boy as a wall does
		GameObject platform = Obj("FastMovingPlatform", level, new Vector3(76f, 1f, 0f));
		BoxCollider stand = platform.AddComponent<BoxCollider>();
		stand.isTrigger = true;
		stand.center = new Vector3(0f, 1f, 0f);
		stand.size = new Vector3(3f, 2f, 4f);
		BoxCollider floor = platform.AddComponent<BoxCollider>();
		floor.center = new Vector3(0f, -0.25f, 0f);
		floor.size = new Vector3(3f, 0.5f, 4f);
		platform.AddComponent<MeshRenderer>().material = Mat("mat_Wood", null);
		platform.AddComponent<FastMovingPlatform>();
		// the boy on it starts it: it goes 6 to the right and back, for ever
		TriggerZone start = platform.AddComponent<TriggerZone>();
		start.triggeredByBoy = true;
		start.executeTriggerExit = false;
		// Add puts the switchable on the platform itself and also adds it to the zone's list.
		SwitchablePlatformTranslate move = Add<SwitchablePlatformTranslate>(start, platform);
		move.moveAlways = true;
		move.x = true;
		move.positiveDirection = true;
		move.speed = 8f;
		move.maxMovement = 6f;
		BuildDamageZones(level, 84f, 97.5f);
		BuildTrampoline(level, 97.5f);

		// 120: the end: the finishing screen, then on to demoEnd.
		BuildFinish(level, 120f, DemoEnd);
	}

	static readonly Action<GameObject>[] Level2Groups = { Level2Group0, Level2Group1 };

	static void Level2Group0(GameObject group)
	{
		// 4 to 13: ten coins in a row (settingsScore.superModeActivationScore): the super mode starts, and the
		// three after them count twice.
		for (int i = 1; i <= 13; i++)
		{
			// i runs from 1 to 13, giving Coin_01 to Coin_13 at x 4 to 16, one apart.
			BuildCoin("Coin_" + i.ToString("00"), group, new Vector3(3f + i, 1f, 0f));
		}
		// -11 to -7: a crawler seen at the start, switched off by DisableOnOutScreen once the camera leaves it.
		BuildCrawler("Crawler_01", group, new Vector3(-9f, 0f, 0f), -11f, -7f);
		// BuildCrawler returns nothing, so the crawler is found again by the name just passed in.
		// Transform.Find searches the group's direct children, which is where Obj put it.
		GameObject crawler = group.transform.Find("Crawler_01").gameObject;
		crawler.AddComponent<MeshRenderer>().material = Mat("mat_Rootcrawler", null);
		crawler.AddComponent<DisableOnOutScreen>();
		// 70: on the pedestal, at the height of the thrown girl; it stays on its walkpoints.
		BuildCrawler("Crawler_02", group, new Vector3(70f, PedestalHeight, 0f), 69.5f, 70.5f);
		group.transform.Find("Crawler_02").GetComponent<CrawlerController>().followBoyOnDistance = 0f;
	}

	static void Level2Group1(GameObject group)
	{
		BuildCoin("Coin_14", group, new Vector3(108f, 1f, 0f));
		BuildCoin("Coin_15", group, new Vector3(109f, 1f, 0f));
	}

	/// <summary>
	/// This one value sizes the pedestal box and sets Crawler_02's height, so the two stay level.
	/// </summary>
	const float PedestalHeight = 2.3f;

	static void Pedestal(GameObject level, float x)
	{
		GameObject pedestal = Obj("Pedestal", level, new Vector3(x, 0f, 0f));
		pedestal.layer = LayerFloor;
		BoxCollider box = pedestal.AddComponent<BoxCollider>();
		// Half the height as the centre keeps the box's bottom at y 0.
		box.center = new Vector3(0f, PedestalHeight / 2f, 0f);
		box.size = new Vector3(3f, PedestalHeight, 4f);
		pedestal.AddComponent<MeshRenderer>().material = Mat("mat_Rock", null);
	}

	static void Floor(GameObject level, float from, float to)
	{
		// The floor is centred between its ends, so -20 to 96 gives centre 38 and width 116. A box
		// centre of -0.5 with height 1 puts its top at y 0, where the boy's feet are.
		GameObject floor = Obj("Floor", level, new Vector3((from + to) / 2f, 0f, 0f));
		floor.tag = GlobalNames.TAG_FLOOR;
		floor.layer = LayerFloor;
		BoxCollider floorBox = floor.AddComponent<BoxCollider>();
		floorBox.center = new Vector3(0f, -0.5f, 0f);
		floorBox.size = new Vector3(to - from, 1f, 10f);
		floor.AddComponent<MeshRenderer>().material = Mat("mat_Ground", null);
		floor.AddComponent<GroundMaterial>();
	}

	// A trigger box standing on the floor at x.
	static GameObject Zone(string name, GameObject parent, float x, Vector3 size)
	{
		GameObject go = Obj(name, parent, new Vector3(x, 0f, 0f));
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// Half the height as the centre keeps the box's bottom at the object's y. For example,
		// size y 4 gives centre 2 and a box from 0 to 4.
		box.center = new Vector3(0f, size.y / 2f, 0f);
		box.size = size;
		return go;
	}

	static TriggerZone BoyZone(string name, GameObject parent, float x, Vector3 size)
	{
		TriggerZone zone = Zone(name, parent, x, size).AddComponent<TriggerZone>();
		zone.triggeredByBoy = true;
		return zone;
	}

	// A piece of scenery drawn by a renderer.
	static GameObject Thing(string name, GameObject parent, Vector3 position)
	{
		GameObject go = Obj(name, parent, Vector3.zero);
		go.transform.position = position;
		go.AddComponent<MeshRenderer>().material = Mat("mat_" + name, null);
		return go;
	}

	static S Add<S>(Trigger trigger, GameObject on) where S : Switchable
	{
		S switchable = on.AddComponent<S>();
		trigger.triggerObjects.Add(switchable);
		return switchable;
	}

	// Thought bubbles above the boy and the girl, a light that follows the boy, a sign placed where he starts,
	// and the clouds that move along with him on x.
	static void BuildFollowers()
	{
		GameObject followers = Obj("Followers", null, Vector3.zero);
		Thing("BoyBubble", followers, Vector3.zero).AddComponent<BubbleFollower>();
		BubbleFollower girlBubble = Thing("GirlBubble", followers, Vector3.zero).AddComponent<BubbleFollower>();
		girlBubble.followPlayer = false;
		girlBubble.followGirl = true;
		// The boy is looked up by tag, so BuildFollowers has to run after BuildLevelBase has built
		// him.
		GameObject boy = GameObject.FindGameObjectWithTag(GlobalNames.TAG_PLAYER);
		ObjectFollower light = Thing("BoyLight", followers, Vector3.zero).AddComponent<ObjectFollower>();
		light.objectToFollow = boy;
		light.followMovement = true;
		Thing("StartSign", followers, Vector3.zero).AddComponent<ObjectFollower>().objectToFollow = boy;
		MoveWithMe clouds = Thing("Clouds", followers, new Vector3(0f, 12f, 10f)).AddComponent<MoveWithMe>();
		clouds.moveInAxis = new Vector3(1f, 0f, 0f);
		clouds.offset = new Vector3(2f, 0f, 0f);
	}

	// 18: walking in builds a bridge (shown, and a crate spawned on it), takes a rock away, turns a statue into
	// rubble, fades a ghost out, and gives a wall its broken mesh; walking out again fades the ghost back in.
	// A second, once-only spawn puts a crate where the rock was.
	static void BuildShowHideZone(GameObject level, float x)
	{
		GameObject prefabs = Obj("ShowHidePrefabs", level, Vector3.zero);
		GameObject crate = Thing("Crate", prefabs, Vector3.zero);
		crate.tag = "Crate";
		GameObject rubble = Thing("Rubble", prefabs, Vector3.zero);
		// The same holder pattern: the crate and the rubble are templates for the spawns and the
		// replacement, and they stay hidden here.
		prefabs.SetActive(false);
		GameObject bridge = Thing("Bridge", level, new Vector3(x + 2f, 1f, 0f));
		// The bridge stays hidden until the zone's SwitchableEnableDisableObjects enables it; the
		// first crate spawns at its transform.
		bridge.SetActive(false);
		GameObject rock = Thing("Rock", level, new Vector3(x + 3f, 1f, 0f));
		GameObject statue = Thing("Statue", level, new Vector3(x + 4f, 1f, 0f));
		GameObject ghost = Thing("Ghost", level, new Vector3(x + 5f, 1f, 0f));
		GameObject wall = Thing("BrokenWall", level, new Vector3(x + 6f, 1f, 0f));
		wall.AddComponent<MeshFilter>().mesh = new Mesh();

		TriggerZone zone = BoyZone("ShowHideZone", level, x, new Vector3(1f, 2.2f, 4f));
		SwitchableSpawn spawn = Add<SwitchableSpawn>(zone, zone.gameObject);
		spawn.objectToSpawn = crate;
		spawn.spawnPosition = bridge.transform;
		SwitchableEnableDisableObjects show = Add<SwitchableEnableDisableObjects>(zone, zone.gameObject);
		show.objects.Add(bridge);
		show.enable = true;
		Add<SwitchableDestroy>(zone, zone.gameObject).objectsToDestroy.Add(rock);
		// This switchable sits on the statue itself rather than on the zone. Nothing else names
		// the statue, so the object it is on is the only link; the fade on the ghost and the mesh
		// swap on the wall work the same way.
		SwitchableReplaceObject replace = Add<SwitchableReplaceObject>(zone, statue);
		replace.replacementObject = rubble;
		replace.usePositionOrientation = true;
		Add<SwitchableFadeInOut>(zone, ghost);
		SwitchableMeshReplace broken = Add<SwitchableMeshReplace>(zone, wall);
		broken.replacementMesh = new Mesh();
		broken.replacementMaterial = Mat("mat_BrokenWall", null);

		// This zone has the same place and size as ShowHideZone, so one entry sets off both. The
		// crate spawn at the rock's place happens only on the first entry; the one on the bridge
		// happens every time.
		TriggerZone once = BoyZone("ShowHideZoneOnce", level, x, new Vector3(1f, 2.2f, 4f));
		once.triggerOnce = true;
		SwitchableSpawn spawnOnce = Add<SwitchableSpawn>(once, once.gameObject);
		spawnOnce.objectToSpawn = crate;
		spawnOnce.spawnPosition = rock.transform;
	}

	// 30: a block the boy pushes against (then jumps over): it moves a platform up to its target, then flips a
	// lever; while he pushes, a fan turns and a lift rises.
	static void BuildPushBlock(GameObject level, float x)
	{
		GameObject block = Obj("PushBlock", level, new Vector3(x, 0f, 0f));
		block.layer = LayerFloor;
		BoxCollider box = block.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, 0.5f, 0f);
		box.size = new Vector3(1f, 1f, 4f);
		block.AddComponent<MeshRenderer>().material = Mat("mat_Crate", null);
		TriggerOnCollision trigger = block.AddComponent<TriggerOnCollision>();

		GameObject platform = Thing("MovingPlatform", level, new Vector3(x + 2f, 1f, 2f));
		GameObject target = Obj("MovingPlatformTarget", level, Vector3.zero);
		target.transform.position = new Vector3(x + 2f, 4f, 2f);
		SwitchableMoveGameObject move = Add<SwitchableMoveGameObject>(trigger, platform);
		move.objectToMove = platform;
		move.targetPosition = target.transform;
		move.moveDuration = 0.4f;
		// The lever flips after the move, which raises the platform from y 1 to 4 in 0.4 s.
		move.SwitchablesOnFinish.Add(Thing("PushLever", level, new Vector3(x + 3f, 1f, 2f)).AddComponent<SwitchableLever>());
		Add<SwitchableRotator>(trigger, Thing("Fan", level, new Vector3(x + 4f, 3f, 2f))).axis = new Vector3(0f, 0f, 300f);
		SwitchablePlatformTranslate lift = Add<SwitchablePlatformTranslate>(trigger, Thing("Lift", level, new Vector3(x + 5f, 1f, 2f)));
		lift.y = true;
		lift.positiveDirection = true;
		lift.speed = 1f;
		lift.maxMovement = 0.3f;
	}

	// 40: a door trigger: going in plays the door's opening on its hinge; going out raises the gate after it.
	static void BuildDoor(GameObject level, float x)
	{
		GameObject trigger = Zone("DoorTrigger", level, x, new Vector3(1f, 2.2f, 4f));
		// A kinematic rigidbody again, so this trigger reports contacts while staying where it is
		// placed.
		trigger.AddComponent<Rigidbody>().isKinematic = true;
		TriggerDoorAnimation doorTrigger = trigger.AddComponent<TriggerDoorAnimation>();
		GameObject door = Thing("Door", level, new Vector3(x + 1f, 1f, 2f));
		GameObject hinge = Obj("Hinge", door, Vector3.zero);
		GameObject gate = Thing("Gate", level, new Vector3(x + 2f, 1f, 2f));
		Clips(door.AddComponent<Animation>(), 0.5f, "door_open");
		Clips(gate.AddComponent<Animation>(), 0.5f, "gate_up", "gate_idle");
		SwitchableAdditiveAnimations open = door.AddComponent<SwitchableAdditiveAnimations>();
		// Indexing by "door_open" needs the clip already added under that name, so the Clips call
		// above must run first.
		open.animationsToTrigger.Add(door.animation["door_open"].clip);
		open.jointsToAddAnimationsTo.Add(hinge.transform);
		SwitchableAnimations up = gate.AddComponent<SwitchableAnimations>();
		up.playAllAutomatically = true;
		up.animationsToTrigger.Add(gate.animation["gate_up"].clip);
		up.animationsToTrigger.Add(gate.animation["gate_idle"].clip);
		// The gate's animations are in the door's SwitchablesOnFinish, so the gate goes up after
		// the door has opened.
		open.SwitchablesOnFinish.Add(up);
		doorTrigger.door = door;
		doorTrigger.animationName = "door_open";
	}

	// 46: a cutscene that waits for a jump: going in starts it, a jump inside ends it.
	static void BuildTutorialZone(GameObject level, float x)
	{
		TriggerZone zone = BoyZone("JumpTutorial", level, x, new Vector3(3f, 10f, 4f));
		zone.triggerOnce = true;
		Add<SwitchableFireEvent>(zone, zone.gameObject).eventNames.Add(GlobalNames.EVENT_CUTSCENE_ACTIVE);
		SwitchableWaitForInput wait = Add<SwitchableWaitForInput>(zone, zone.gameObject);
		wait.controlsToWait.Add(BQInput.Controls.Jump);
		GameObject end = Obj("CutsceneEnd", zone.gameObject, Vector3.zero);
		SwitchableFireEvent fire = end.AddComponent<SwitchableFireEvent>();
		fire.eventNames.Add(GlobalNames.EVENT_CUTSCENE_INACTIVE);
		// The inactive event hangs off the wait's SwitchablesOnFinish, so the cutscene ends with
		// the jump, not when the boy leaves the zone.
		wait.SwitchablesOnFinish.Add(fire);
	}

	// 52: Right and the double jump are locked for a second: he stops in the zone, then walks on.
	static void BuildLockZone(GameObject level, float x)
	{
		TriggerZone zone = BoyZone("LockZone", level, x, new Vector3(1f, 10f, 4f));
		zone.triggerOnce = true;
		SwitchableLockInput lockInput = Add<SwitchableLockInput>(zone, zone.gameObject);
		lockInput.controlsToLock.Add(BQInput.Controls.Right);
		lockInput.controlsToLock.Add(BQInput.Controls.DoubleJump);
		lockInput.lockInput = true;
		lockInput.lockDuration = 1f;
	}

	// 56: a camera zone: the camera shows the trampoline ahead for a second, then comes back to the boy (leaving
	// the zone does not stop it).
	static void BuildCameraZone(GameObject level, float x)
	{
		TriggerZone zone = BoyZone("CameraZone", level, x, new Vector3(2f, 4f, 4f));
		zone.triggerOnce = true;
		zone.executeTriggerExit = false;
		SwitchableCameraMove move = Add<SwitchableCameraMove>(zone, zone.gameObject);
		move.areaToVisit = Obj("TrampolineView", level, Vector3.zero).transform;
		// The view point is above the trampoline, at x 97.5 and y 6.
		move.areaToVisit.position = new Vector3(97.5f, 6f, 0f);
		move.finishTime = 1f;
	}

	// 60: the environment fader: the first environment sound fades out, the second in, and God tracks it.
	static void BuildEnvironmentFader(GameObject level, Dictionary<string, GameObject> sounds, float x)
	{
		TriggerZone zone = BoyZone("EnvironmentZone", level, x, new Vector3(2f, 4f, 4f));
		zone.triggerOnce = true;
		zone.gameObject.tag = GlobalNames.ENV_SOUNDFADER;
		SwitchableSoundfade fade = Add<SwitchableSoundfade>(zone, zone.gameObject);
		fade.changeTheme = false;
		fade.changeEnv = true;
		fade.fadingResolution = 0.2f;
		// Both environment sounds are keys that BuildAudio adds in its environment group.
		fade.oldSound.soundObject = sounds[GlobalNames.AUDIO_ENVIRONMENT_1];
		fade.oldSound.fadeOutValue = 2f;
		fade.newSound.soundObject = sounds[GlobalNames.AUDIO_ENVIRONMENT_2];
		fade.newSound.fadeInValue = 2f;
	}

	// 64: sparks where the boy walks in.
	static void BuildSparks(GameObject level, float x)
	{
		TriggerParticlesOnPosition sparks = Zone("SparksZone", level, x, new Vector3(1f, 2.2f, 4f)).AddComponent<TriggerParticlesOnPosition>();
		sparks.triggeredByBoy = true;
		// The particle template waits inactive at y 20, out of the play area.
		sparks.particleSystem = Particles("Sparks", level, new Vector3(x, 20f, 0f));
		sparks.particleSystem.SetActive(false);
	}

	// 84: thorns that cost the boy a mood step; 97.5: high up over the trampoline, thorns that pop the balloon of
	// the girl let go below them.
	static void BuildDamageZones(GameObject level, float moodX, float popX)
	{
		TriggerDamageZone mood = Zone("MoodThorns", level, moodX, new Vector3(1f, 0.5f, 4f)).AddComponent<TriggerDamageZone>();
		mood.damageType = TriggerDamageZone.DamageType.TYPE_MOOD_DECREASE;
		mood.effects = TriggerDamageZone.Effects.EFFECTS_BOY;
		GameObject high = Zone("PopThorns", level, popX, new Vector3(4f, 1f, 4f));
		// Zone stands the box on the floor. Moving the object up to y 5 lifts the box to span y 5
		// to 6, over the trampoline at the same x.
		high.transform.position = new Vector3(popX, 5f, 0f);
		TriggerDamageZone pop = high.AddComponent<TriggerDamageZone>();
		pop.damageType = TriggerDamageZone.DamageType.TYPE_POP;
		pop.effects = TriggerDamageZone.Effects.EFFECTS_GIRL;
	}

	// 97.5: the trampoline: the girl falling onto it bounces up (the boy lets her go at 94.5, she drifts onto it).
	static void BuildTrampoline(GameObject level, float x)
	{
		// The trampoline is 3 wide around 97.5, so it spans x 96 to 99: exactly the gap
		// BuildLevel2 leaves between its two floors. Its centre at -0.5 with height 1 puts its top
		// at y 0, level with the floors.
		GameObject trampoline = Obj(GlobalNames.NAME_TRAMPOLINE_COLLIDER, level, new Vector3(x, 0f, 0f));
		trampoline.tag = GlobalNames.TAG_TRAMPOLINE;
		trampoline.layer = LayerFloor;
		BoxCollider box = trampoline.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, -0.5f, 0f);
		box.size = new Vector3(3f, 1f, 10f);
		trampoline.AddComponent<MeshRenderer>().material = Mat("mat_Trampoline", null);
		trampoline.AddComponent<Trampoline>().impact = new Vector3(0f, 400f, 0f);
	}

	#endregion

	#region demoEnd

	// The end of the demo: the shared parts and one crawler, and the way back to the main menu: with the girl at
	// x 25, without her at x 32 (TriggerFinish takes any collider of the boy: the trigger he picks her up with is
	// there first).
	static void BuildDemoEnd()
	{
		// The returned sounds are left unused; nothing built after this in the level takes a sound
		// object.
		BuildLevelBase(DemoEndGroups);
		GameObject level = Obj("Level", null, Vector3.zero);
		Floor(level, -20f, 40f);
		Wall("Wall_Start", level, -15f);
		Wall("Wall_End", level, 35f);
		BuildCheckpoint("Checkpoint_0", 0, Checkpoint0Position);
		// nextLevel is a build index: 0 is the main menu in the list at the top of this class.
		// FinishLevel at 25 comes before FinishTrigger at 32 as the boy heads right.
		Zone("FinishLevel", level, 25f, new Vector3(2f, 4f, 4f)).AddComponent<TriggerOnFinishLevel>().nextLevel = 0;
		// TriggerFinish loads by scene name rather than by index.
		Zone("FinishTrigger", level, 32f, new Vector3(2f, 4f, 4f)).AddComponent<TriggerFinish>().levelToLoad = MainMenu;
	}

	static readonly Action<GameObject>[] DemoEndGroups = { DemoEndGroup0 };

	static void DemoEndGroup0(GameObject group)
	{
		BuildCrawler("Crawler_01", group, new Vector3(10f, 0f, 0f), 8f, 12f);
	}

	#endregion

	#region ingameMenu (loaded additively by God)

	static void BuildIngameMenu()
	{
		Texture2D uiAtlas = new Texture2D(1024, 1024);
		uiAtlas.name = "tex_ingameGUI";
		Texture2D menuAtlas = new Texture2D(1024, 1024);
		menuAtlas.name = "tex_menuAtlas";

		// The pause menu: resume, restart the level, back to the main menu; seen (and clicked) through its own
		// camera, over the level's.
		GameObject pause = Obj("IngameMenu", null, new Vector3(0f, 0f, -15f));
		pause.tag = GlobalNames.TAG_INGAME_MENU;
		// The pause root is at z -15, so this camera sits at world z -20. Depth 1 draws it after a
		// camera at the default depth of 0, so the menu appears over the level's view.
		Obj("IngameMenuCamera", pause, new Vector3(0f, 0f, -5f)).AddComponent<Camera>().depth = 1f;
		TriggerMenuButton resume = Button("Button_Resume", pause, new Vector3(0f, 1f, 0f));
		TriggerMenuButton restart = Button("Button_Restart", pause, new Vector3(0f, 0f, 0f));
		SwitchableLoadLevel reload = restart.gameObject.AddComponent<SwitchableLoadLevel>();
		reload.levelToLoad = Level1;
		reload.reloadCurrentLevel = true;
		restart.triggerObjects.Add(reload);
		TriggerMenuButton quit = Button("Button_MainMenu", pause, new Vector3(0f, -1f, 0f));
		quit.soundType = TriggerMenuButton.ButtonSoundType.BACK;
		SwitchableLoadMainMenu toMenu = quit.gameObject.AddComponent<SwitchableLoadMainMenu>();
		toMenu.mainMenuScene = MainMenu;
		// This string must equal the name of the main menu's first screen object, which
		// BuildMainMenu creates as "MainMenu".
		toMenu.mainMenuScreen = "MainMenu";
		quit.triggerObjects.Add(toMenu);
		ButtonManager pauseManager = pause.AddComponent<ButtonManager>();
		pauseManager.pauseGameOnActivate = true;
		pauseManager.menuButtons.AddRange(new TriggerMenuButton[] { resume, restart, quit });

		// The finishing screen: score, time bonus, collectibles, time and badge.
		GameObject finish = Obj("FinishScreen", null, new Vector3(0f, 0f, -15f));
		finish.tag = GlobalNames.TAG_FINISH_SCREEN;
		// The three score counters start after 0, 2 and 2 seconds, and each counts for the 2 s
		// that ScoreCounter sets.
		SwitchableScoreCounter points = ScoreCounter("PointsWithoutTimeBonus", finish, new Vector3(0f, 1f, 0f), uiAtlas, 0f, false);
		SwitchableScoreCounter timeBonus = ScoreCounter("TimeBonusPoints", finish, new Vector3(0f, 0.5f, 0f), uiAtlas, 2f, true);
		SwitchableScoreCounter total = ScoreCounter("PointsWithTimeBonus", finish, new Vector3(0f, 0f, 0f), uiAtlas, 2f, false);
		// The counters get 5, 7 and 5 digits.
		ProgressCounter majors = Counter("MajorCollectibles", finish, new Vector3(0.5f, -0.5f, 0f), 5, uiAtlas, ProgressCounter.CounterType.PROGRESS);
		ProgressCounter minors = Counter("MinorCollectibles", finish, new Vector3(0.5f, -1f, 0f), 7, uiAtlas, ProgressCounter.CounterType.PROGRESS);
		ProgressCounter time = Counter("FinishTime", finish, new Vector3(0.5f, -1.5f, 0f), 5, uiAtlas, ProgressCounter.CounterType.TIME);
		TriggerMenuLabel title = Label("Title", finish, new Vector3(0f, 2f, 0f), "fin_title_" + Level1, menuAtlas);
		TriggerMenuLabel minorLabel = Label("MinorLabel", finish, new Vector3(-0.5f, -1f, 0f), "fin_coll_" + Level1, menuAtlas);
		TriggerMenuLabel majorLabel = Label("MajorLabel", finish, new Vector3(-0.5f, -0.5f, 0f), "gen_3", menuAtlas);
		// The labels start switched off and are listed in labelsToEnable, so the manager is the
		// one that brings them up.
		foreach (TriggerMenuLabel label in new TriggerMenuLabel[] { title, minorLabel, majorLabel })
		{
			label.gameObject.SetActive(false);
		}
		// The three badges share one position and all start off, since Badge switches each one
		// off; the manager is given all three.
		GameObject gold = Badge("BadgeGold", finish, new Vector3(1.5f, 1f, 0f));
		GameObject silver = Badge("BadgeSilver", finish, new Vector3(1.5f, 1f, 0f));
		GameObject bronze = Badge("BadgeBronze", finish, new Vector3(1.5f, 1f, 0f));
		FinishingScreenManager manager = finish.AddComponent<FinishingScreenManager>();
		manager.gamePointsWithoutTimeBonus = points;
		manager.gamePointsWithTimeBonus = total;
		manager.timeBonusPoints = timeBonus;
		manager.amountMajorCollectibles = majors;
		manager.amountMinorCollectibles = minors;
		manager.amountFinishTime = time;
		manager.interfaceFinishTitle = title;
		manager.interfaceFinishMinor = minorLabel;
		manager.interfaceFinishMajor = majorLabel;
		manager.labelsToEnable.AddRange(new TriggerMenuLabel[] { title, minorLabel, majorLabel });
		manager.badgeGold = gold;
		manager.badgeSilver = silver;
		manager.badgeBronze = bronze;
		manager.showBadgesAfter = 3f;
		manager.displayTime = 8f;
		manager.triggerObjects.AddRange(new Switchable[] { points, timeBonus, total });
	}

	static SwitchableScoreCounter ScoreCounter(string name, GameObject parent, Vector3 localPosition, Texture atlas, float after, bool plus)
	{
		GameObject go = Obj(name, parent, localPosition);
		List<GameObject> digits = Digits(name + "_Digit", go, Vector3.zero, 6, atlas);
		SwitchableScoreCounter counter = go.AddComponent<SwitchableScoreCounter>();
		counter.scoreDigits = digits;
		counter.timeToCount = 2f;
		counter.triggerAfter = after;
		counter.displayPlus = plus;
		return counter;
	}

	static ProgressCounter Counter(string name, GameObject parent, Vector3 localPosition, int digits, Texture atlas, ProgressCounter.CounterType type)
	{
		GameObject go = Obj(name, parent, localPosition);
		ProgressCounter counter = go.AddComponent<ProgressCounter>();
		counter.type = type;
		counter.digitPlanes = Digits(name + "_Digit", go, Vector3.zero, digits, atlas);
		return counter;
	}

	static TriggerMenuLabel Label(string name, GameObject parent, Vector3 localPosition, string uvName, Texture atlas)
	{
		GameObject go = Obj(name, parent, localPosition);
		go.AddComponent<MeshRenderer>().material = Mat("mat_" + name, atlas);
		TriggerMenuLabel label = go.AddComponent<TriggerMenuLabel>();
		label.uvName = uvName;
		return label;
	}

	static GameObject Badge(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject go = Obj(name, parent, localPosition);
		go.AddComponent<MeshRenderer>().material = Mat("mat_" + name, null);
		go.SetActive(false);
		return go;
	}

	#endregion

	#region mainMenu

	static void BuildMainMenu()
	{
		Texture2D uiAtlas = new Texture2D(1024, 1024);
		uiAtlas.name = "tex_ingameGUI";
		Texture2D menuAtlas = new Texture2D(1024, 1024);
		menuAtlas.name = "tex_menuAtlas";

		// GodMenu first: its Awake decides which level buttons are selectable before the buttons wake.
		GameObject godMenu = Obj("GodMenu", null, Vector3.zero);
		GodMenu menu = godMenu.AddComponent<GodMenu>();
		// The menu gets its own sound hierarchy. The returned dictionary is not kept, since
		// nothing here takes a sound object.
		BuildAudio();

		GameObject cameraObject = Obj("MenuCamera", null, Vector3.zero);
		cameraObject.tag = GlobalNames.TAG_MAINCAMERA;
		Camera camera = cameraObject.AddComponent<Camera>();
		menu.menuCamera = camera;

		// The screens (tag "MenuGroup"); the camera moves to the one shown. Each screen's buttons are its
		// children, 5 in front of the camera (z = 5) for the mouse's ray to hit them; the manager is added after
		// them so that they are awake when it selects the first one.
		GameObject mainScreen = Obj("MainMenu", null, new Vector3(0f, 0f, 0f));
		GameObject pickerScreen = Obj("LevelPicker", null, new Vector3(30f, 0f, 0f));
		GameObject optionsScreen = Obj("Options", null, new Vector3(60f, 0f, 0f));
		GameObject zipperScreen = Obj("ZipperMenu", null, new Vector3(90f, 0f, 0f));
		GameObject quitScreen = Obj("QuitQuestion", null, new Vector3(120f, 0f, 0f));

		// Main menu: play (level picker), options, zipper, quit (asks first).
		TriggerMenuButton play = Button("Button_Play", mainScreen, new Vector3(0f, 1.5f, 5f));
		GoTo(play, pickerScreen, camera);
		TriggerMenuButton options = Button("Button_Options", mainScreen, new Vector3(0f, 0.5f, 5f));
		GoTo(options, optionsScreen, camera);
		TriggerMenuButton zipper = Button("Button_Zipper", mainScreen, new Vector3(0f, -0.5f, 5f));
		GoTo(zipper, zipperScreen, camera);
		TriggerMenuButton quit = Button("Button_Quit", mainScreen, new Vector3(0f, -1.5f, 5f));
		quit.soundType = TriggerMenuButton.ButtonSoundType.BACK;
		SwitchableDisplayYesNoMessage question = quit.gameObject.AddComponent<SwitchableDisplayYesNoMessage>();
		quit.triggerObjects.Add(question);
		GoTo(quit, quitScreen, camera);
		Screen<ButtonManager>(mainScreen, play, options, zipper, quit);

		// Level picker: one button per level (paths and badges), the chosen level's best time and score.
		TriggerMenuLabel levelName = Label("LevelName", pickerScreen, new Vector3(0f, 2f, 0f), "fin_title_" + Level1, menuAtlas);
		ProgressCounter levelTime = Counter("LevelTime", pickerScreen, new Vector3(0f, -2f, 0f), 5, uiAtlas, ProgressCounter.CounterType.UNDEFINED);
		ProgressCounter levelScore = Counter("LevelScore", pickerScreen, new Vector3(0f, -2.5f, 0f), 6, uiAtlas, ProgressCounter.CounterType.UNDEFINED);
		TriggerMenuButtonObjectLevelPicker level1 = LevelButton(Level1, pickerScreen, new Vector3(-2f, 0f, 5f), levelName, levelTime, levelScore);
		TriggerMenuButtonObjectLevelPicker level2 = LevelButton(GlobalNames.SCENE_LEVEL_W2_LEVEL1, pickerScreen, new Vector3(2f, 0f, 5f), levelName, levelTime, levelScore);
		TriggerMenuButton pickerBack = Button("Button_Back", pickerScreen, new Vector3(0f, -1f, 5f));
		pickerBack.soundType = TriggerMenuButton.ButtonSoundType.BACK;
		GoTo(pickerBack, mainScreen, camera);
		Screen<MinimapButtonManager>(pickerScreen, level1, level2, pickerBack);
		// The order of levelButtons is the i in GodMenu's unlock rule: button 0 (the first level)
		// needs HighestLevel above 1, and button 1 needs it above 2.
		menu.levelButtons.Add(level1);
		menu.levelButtons.Add(level2);

		// Options: quality, full screen, music and effects volume; the screen stays while they are used.
		TriggerMenuLabel qualityLabel = Label("QualityLabel", optionsScreen, new Vector3(1f, 1.5f, 0f), "gen_0", menuAtlas);
		TriggerMenuLabel musicLabel = Label("MusicVolumeLabel", optionsScreen, new Vector3(1f, 0f, 0f), "gen_3", menuAtlas);
		TriggerMenuLabel effectsLabel = Label("EffectsVolumeLabel", optionsScreen, new Vector3(1f, -1f, 0f), "gen_3", menuAtlas);
		TriggerMenuButton qualityDown = Button("Button_QualityDown", optionsScreen, new Vector3(-1f, 1.5f, 5f));
		qualityDown.triggerObjects.Add(qualityDown.gameObject.AddComponent<SwitchableIncreaseDecreaseGraphicOptions>());
		((SwitchableIncreaseDecreaseGraphicOptions)qualityDown.triggerObjects[0]).increase = false;
		TriggerMenuButton qualityUp = Button("Button_QualityUp", optionsScreen, new Vector3(0f, 1.5f, 5f));
		qualityUp.triggerObjects.Add(qualityUp.gameObject.AddComponent<SwitchableIncreaseDecreaseGraphicOptions>());
		TriggerMenuButtonPlane fullScreen = PlaneButton("Button_FullScreen", optionsScreen, new Vector3(0f, 0.5f, 5f), "gen_on", menuAtlas);
		fullScreen.triggerObjects.Add(fullScreen.gameObject.AddComponent<SwitchableToggleFullscreen>());
		TriggerMenuButton musicDown = VolumeButton("Button_MusicDown", optionsScreen, new Vector3(-1f, 0f, 5f), false, false);
		TriggerMenuButton musicUp = VolumeButton("Button_MusicUp", optionsScreen, new Vector3(0f, 0f, 5f), true, false);
		TriggerMenuButton effectsDown = VolumeButton("Button_EffectsDown", optionsScreen, new Vector3(-1f, -1f, 5f), false, true);
		TriggerMenuButton effectsUp = VolumeButton("Button_EffectsUp", optionsScreen, new Vector3(0f, -1f, 5f), true, true);
		TriggerMenuButton optionsBack = Button("Button_Back", optionsScreen, new Vector3(0f, -2f, 5f));
		optionsBack.soundType = TriggerMenuButton.ButtonSoundType.BACK;
		// The options screen's manager does not hide the screen on a button action, so the back
		// button switches it off here before the camera moves back.
		SwitchableEnableDisableObjects closeOptions = optionsBack.gameObject.AddComponent<SwitchableEnableDisableObjects>();
		closeOptions.objects.Add(optionsScreen);
		closeOptions.enable = false;
		optionsBack.triggerObjects.Add(closeOptions);
		GoTo(optionsBack, mainScreen, camera);
		OptionsManager optionsManager = optionsScreen.AddComponent<OptionsManager>();
		optionsManager.qualitySettingsLabel = qualityLabel;
		// One UV name is added per QualityLevel name, in the enum's order and lower-cased. For
		// example, Fastest gives "gen_quality_fastest".
		foreach (string quality in Enum.GetNames(typeof(QualityLevel)))
		{
			optionsManager.qualitySettingsUVNames.Add("gen_quality_" + quality.ToLowerInvariant());
		}
		optionsManager.fullScreenButton = fullScreen;
		optionsManager.musicVolumeLabel = musicLabel;
		optionsManager.soundEffectsVolumeLabel = effectsLabel;
		Screen<ButtonManager>(optionsScreen, qualityDown, qualityUp, fullScreen, musicDown, musicUp, effectsDown, effectsUp, optionsBack)
			.disableMenuOnButtonAction = false;

		// Zipper choice: the standard one, and the one won by collecting every major collectible of level 1.
		TriggerMenuButton zipperStandard = Button("Button_Zipper_0_0", zipperScreen, new Vector3(-1f, 0f, 5f));
		zipperStandard.triggerObjects.Add(Zipper(zipperStandard, ZipperSkin.ZipperType.W0_0));
		GoTo(zipperStandard, mainScreen, camera);
		TriggerMenuButton zipperWon = Button("Button_Zipper_2_1", zipperScreen, new Vector3(1f, 0f, 5f));
		zipperWon.triggerObjects.Add(Zipper(zipperWon, ZipperSkin.ZipperType.W2_1));
		GoTo(zipperWon, mainScreen, camera);
		ZipperButtonManager zipperManager = Screen<ZipperButtonManager>(zipperScreen, zipperStandard, zipperWon);
		// levelNames gets one entry per button, in the order the buttons were given to Screen; the
		// won zipper's entry names the first level.
		zipperManager.levelNames.Add("");
		zipperManager.levelNames.Add(Level1);

		// Quit question: yes quits, no goes back (the main menu's quit button hands these to the buttons).
		TriggerMenuButton yes = Button("Button_Yes", quitScreen, new Vector3(-1f, 0f, 5f));
		TriggerMenuButton no = Button("Button_No", quitScreen, new Vector3(1f, 0f, 5f));
		no.soundType = TriggerMenuButton.ButtonSoundType.BACK;
		ButtonManager yesNo = Screen<ButtonManager>(quitScreen, yes, no);
		GameObject answers = Obj("Answers", quitScreen, Vector3.zero);
		question.yesNoGroup = yesNo;
		question.switchablesOnYes.Add(answers.AddComponent<SwitchableApplicationQuit>());
		SwitchableEnableDisableObjects showMain = answers.AddComponent<SwitchableEnableDisableObjects>();
		showMain.objects.Add(mainScreen);
		showMain.enable = true;
		SwitchableMoveGameObject moveBack = answers.AddComponent<SwitchableMoveGameObject>();
		moveBack.objectToMove = cameraObject;
		moveBack.targetPosition = mainScreen.transform;
		question.switchablesOnNo.Add(showMain);
		question.switchablesOnNo.Add(moveBack);
	}

	// A level's button on the picker: loads the level through the loading screen, shows its best score.
	static TriggerMenuButtonObjectLevelPicker LevelButton(string level, GameObject screen, Vector3 localPosition,
		TriggerMenuLabel levelName, ProgressCounter levelTime, ProgressCounter levelScore)
	{
		GameObject go = Obj("Button_" + level, screen, localPosition);
		go.AddComponent<BoxCollider>();
		Appearances(go, out GameObject active, out GameObject inactive, out GameObject selected);
		GameObject pathActive = Badge("PathToNextLevelActive", go, new Vector3(2f, 0f, 0f));
		GameObject pathInactive = Badge("PathToNextLevelInactive", go, new Vector3(2f, 0f, 0f));
		GameObject bronze = Badge("BadgeBronze", go, new Vector3(0f, 0.6f, 0f));
		GameObject silver = Badge("BadgeSilver", go, new Vector3(0f, 0.6f, 0f));
		GameObject gold = Badge("BadgeGold", go, new Vector3(0f, 0.6f, 0f));

		SwitchableLoadLevel load = go.AddComponent<SwitchableLoadLevel>();
		load.levelToLoad = level;
		SwitchableShowSelectedLevelScore show = go.AddComponent<SwitchableShowSelectedLevelScore>();
		show.levelName = level;
		show.levelNameDisplay = levelName;
		show.levelTimeDisplay = levelTime;
		show.levelScoreDisplay = levelScore;

		TriggerMenuButtonObjectLevelPicker button = go.AddComponent<TriggerMenuButtonObjectLevelPicker>();
		button.appearanceActive = active;
		button.appearanceInactive = inactive;
		button.appearanceSelected = selected;
		button.pathToNextLevelActive = pathActive;
		button.pathToNextLevelInactive = pathInactive;
		button.collectedBatchBronze = bronze;
		button.collectedBatchSilver = silver;
		button.collectedBatchGold = gold;
		// The button also holds the level's name itself, besides the SwitchableLoadLevel beside
		// it.
		button.levelToLoad = level;
		button.triggerObjects.Add(load);
		// The score display is in the hover list and the load is in the trigger list, so merely
		// hovering over a button does not load the level.
		button.switchablesOnButtonHover.Add(show);
		return button;
	}

	static TriggerMenuButton VolumeButton(string name, GameObject screen, Vector3 localPosition, bool increase, bool effects)
	{
		TriggerMenuButton button = Button(name, screen, localPosition);
		SwitchableIncreaseDecreaseMusicVolume volume = button.gameObject.AddComponent<SwitchableIncreaseDecreaseMusicVolume>();
		volume.increase = increase;
		volume.alterSoundEffects = effects;
		button.triggerObjects.Add(volume);
		return button;
	}

	static SwitchableSelectZipper Zipper(TriggerMenuButton button, ZipperSkin.ZipperType type)
	{
		SwitchableSelectZipper select = button.gameObject.AddComponent<SwitchableSelectZipper>();
		select.zipperType = type;
		return select;
	}

	// The button shows another screen: that screen is enabled and the camera moves to it (the button's own
	// screen is hidden by its ButtonManager).
	static void GoTo(TriggerMenuButton button, GameObject screen, Camera camera)
	{
		SwitchableEnableDisableObjects show = button.gameObject.AddComponent<SwitchableEnableDisableObjects>();
		show.objects.Add(screen);
		show.enable = true;
		SwitchableMoveGameObject move = button.gameObject.AddComponent<SwitchableMoveGameObject>();
		move.objectToMove = camera.gameObject;
		move.targetPosition = screen.transform;
		button.triggerObjects.Add(show);
		button.triggerObjects.Add(move);
	}

	static T Screen<T>(GameObject screen, params TriggerMenuButton[] buttons) where T : ButtonManager
	{
		screen.tag = GlobalNames.TAG_MENU_GROUP;
		T manager = screen.AddComponent<T>();
		manager.menuButtons.AddRange(buttons);
		return manager;
	}

	#endregion

	#region loadingScreen

	static void BuildLoadingScreen()
	{
		Texture2D uiAtlas = new Texture2D(1024, 1024);
		uiAtlas.name = "tex_ingameGUI";
		GameObject cameraObject = Obj("LoadingCamera", null, new Vector3(0f, 0f, -10f));
		cameraObject.tag = GlobalNames.TAG_MAINCAMERA;
		cameraObject.AddComponent<Camera>();
		GameObject loading = Obj("LoadingScreen", null, Vector3.zero);
		List<GameObject> digits = Digits("PercentDigit", loading, Vector3.zero, 3, uiAtlas);
		// Three digits are enough for a percentage up to 100.
		loading.AddComponent<LoadingScreen>().percentDigit = digits;
	}

	#endregion

	#region Building blocks

	// A GameObject under parent at a local position (a root at that position when parent is null).
	static GameObject Obj(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			// A child takes its parent's layer only at creation. A layer set on the parent later
			// does not reach children already made.
			go.layer = parent.layer;
		}
		// The position is set after parenting, so it is relative to the parent, or to the world
		// for a root.
		go.transform.localPosition = localPosition;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	static Material Mat(string name, Texture texture)
	{
		Material material = new Material();
		material.name = name;
		if (texture != null)
		{
			material.mainTexture = texture;
		}
		return material;
	}

	// A quad drawn from a texture atlas (TextureAtlas moves its texture offset).
	static GameObject UIPlane(string name, GameObject parent, Vector3 localPosition, Texture atlas)
	{
		GameObject go = Obj(name, parent, localPosition);
		go.AddComponent<MeshRenderer>().material = Mat("mat_" + name, atlas);
		return go;
	}

	// Digit planes, the rightmost (the ones) first, as the game's counters read them.
	static List<GameObject> Digits(string name, GameObject parent, Vector3 localPosition, int count, Texture atlas)
	{
		List<GameObject> digits = new List<GameObject>();
		for (int i = 0; i < count; i++)
		{
			// Each digit goes 0.1 further left, ones first. For example, 3 digits from x 0.4 lie
			// at 0.4, 0.3 and 0.2.
			digits.Add(UIPlane(name + i, parent, localPosition + new Vector3(-0.1f * i, 0f, 0f), atlas));
		}
		return digits;
	}

	static GameObject Particles(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject go = Obj(name, parent, localPosition);
		go.AddComponent<ParticleSystem>();
		return go;
	}

	static AnimationClip Clip(string name, float length)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		return clip;
	}

	static void Clips(Animation animation, float length, params string[] names)
	{
		foreach (string name in names)
		{
			// The clip is added under its own name, so animation["name"] finds it, as BuildDoor
			// relies on.
			animation.AddClip(Clip(name, length), name);
		}
	}

	static void AddClips(Animation animation, params AnimationClip[] clips)
	{
		foreach (AnimationClip clip in clips)
		{
			animation.AddClip(clip, clip.name);
		}
	}

	// A character's clips: a second each, the death ones two, the swings and quick reactions half a second, the
	// push start 0.3 s.
	static void AddCharacterClips(Animation animation, string[] names)
	{
		foreach (string name in names)
		{
			// The lists are checked in this order, so a name in more than one list takes the first
			// length found. For example, "g_death" gets 2 s, "b_sword0" 0.5 s, "bg_push_en" 0.3 s
			// and "b_run0" 1 s. The push start's 0.3 s puts its middle at 0.15 s, inside the 0.2 s
			// walk and run cross-fade that QuickClips has to fit.
			float length = Array.IndexOf(LongClips, name) >= 0 ? 2f : Array.IndexOf(ShortClips, name) >= 0 ? 0.5f :
				Array.IndexOf(QuickClips, name) >= 0 ? 0.3f : 1f;
			animation.AddClip(Clip(name, length), name);
		}
	}

	// A menu button drawn by three child objects (unselected, inactive, selected).
	static TriggerMenuButton Button(string name, GameObject screen, Vector3 localPosition)
	{
		GameObject go = Obj(name, screen, localPosition);
		// The box collider gives the mouse's ray something to hit on the button.
		go.AddComponent<BoxCollider>();
		Appearances(go, out GameObject active, out GameObject inactive, out GameObject selected);
		TriggerMenuButtonObject button = go.AddComponent<TriggerMenuButtonObject>();
		button.appearanceActive = active;
		button.appearanceInactive = inactive;
		button.appearanceSelected = selected;
		return button;
	}

	// A menu button drawn from the menu atlas (TriggerMenuButtonPlane colours it by its state).
	static TriggerMenuButtonPlane PlaneButton(string name, GameObject screen, Vector3 localPosition, string uvName, Texture atlas)
	{
		GameObject go = Obj(name, screen, localPosition);
		go.AddComponent<BoxCollider>();
		go.AddComponent<MeshRenderer>().material = Mat("mat_" + name, atlas);
		TriggerMenuButtonPlane button = go.AddComponent<TriggerMenuButtonPlane>();
		button.uvName = uvName;
		return button;
	}

	static void Appearances(GameObject button, out GameObject active, out GameObject inactive, out GameObject selected)
	{
		active = Obj("Active", button, Vector3.zero);
		active.AddComponent<MeshRenderer>().material = Mat("mat_ButtonActive", null);
		inactive = Obj("Inactive", button, Vector3.zero);
		inactive.AddComponent<MeshRenderer>().material = Mat("mat_ButtonInactive", null);
		selected = Obj("Selected", button, Vector3.zero);
		selected.AddComponent<MeshRenderer>().material = Mat("mat_ButtonSelected", null);
	}

	#endregion
}
