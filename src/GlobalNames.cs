/*
 * Holds the game's shared strings: resource group and scene names, object names, tags, layers,
 * event keys, XML file, tag and attribute names, ground materials, audio clip names, UI ids and
 * hint ids. Each member is a public const string, so uses compile to literals and can serve as
 * switch case labels, as in XMLParser's element switches. Matching is by exact, case-sensitive
 * text. The XML names must therefore equal the spelling in the data files character for character.
 */
using UnityEngine;


/*------------------------------------------------------------------------
 * Class       : GlobalNames
 --------------------------------------------------------------------------
 * Description :
 * Contains strings frequently used in the game. Changing a string value
 * here changes it at all places the variable is used at. This prevents
 * typos and makes it necessary to touch only one place when changing a 
 * name.
 ------------------------------------------------------------------------*/
public static class GlobalNames
{
	#region	constants

	// Resource groups
	public const string RESOURCE_INACTIVE_GROUP = "INACTIVE_GRP";
	public const string RESOURCE_LOADER_GROUP = "LOADER_GRP_0";
	
	
	// Scene file names
	public const string SCENE_INGAME_MENU = "ingameMenu";
	/// <summary>
	/// Values carry no path or extension, so each must equal a scene's name exactly, including
	/// case.
	/// </summary>
	public const string SCENE_LOADING_SCREEN = "loadingScreen";
	public const string SCENE_LEVEL_W1_LEVEL1 = "w1_level1";
	public const string SCENE_LEVEL_W2_LEVEL1 = "w2_level1";
	public const string SCENE_LEVEL_DEMO_END = "demoEnd";
	
	
	// Prefab names
	public const string NAME_TRAMPOLINE_COLLIDER = "TRAMP_COLLIDER";
	public const string NAME_KILL_TRIGGER = "TRIGGER_KILL";
	public const string NAME_PICK_STAND_TRIGGER = "PICK_TRIGGER_STAND";
	public const string NAME_PICK_WALK_TRIGGER = "PICK_TRIGGER_WALK";
	public const string NAME_PICK_RUN_TRIGGER = "PICK_TRIGGER_RUN";
	public const string NAME_CATCH_TRIGGER = "CATCH_TRIGGER";
	public const string NAME_GIRL_VISIBLE_TRIGGER = "GIRL_VISIBLE_TRIGGER";
	public const string NAME_ZIPPER_STANDARD = "skin_0_0";
	public const string NAME_ZIPPER_W1_1 = "skin_2_1";
	
	// start up object (needs to be loaded BEFORE the main menu, in order to have all singletons ready)
	public const string NAME_MAINMENU_STARTUP_OBJECT = "MainMenu";
	

	// TAGS
	public const string TAG_MAINCAMERA = "MainCamera";
	/// <summary>
	/// Unity raises an error for a tag that is not defined in the project's tag list. Each TAG_
	/// value here must exist there under exactly this spelling.
	/// </summary>
	public const string TAG_GUI = "GUI";
	public const string TAG_PLAYER = "Player";
	/// <summary>
	/// TAG_GIRL and LAYER_GIRL share the text "Girl", as TAG_FLOOR and LAYER_FLOOR share "Floor".
	/// Tags and layers are separate lists in Unity, so the repeat is allowed.
	/// </summary>
	public const string TAG_GIRL = "Girl";
	public const string TAG_ENEMYMANAGER = "EnemyManager";
	public const string TAG_ENEMY = "Enemy";			// every enemy has this tag, crawlers also have specific tag
	public const string TAG_DEATHZONE = "DeathZone";	// triggers instant death
	public const string TAG_COIN = "Coin";
	public const string TAG_CRAWLER = "Crawler";
	public const string TAG_EGG = "Egg";
	public const string TAG_MAJOR_COIN = "MajorCoin";
	public const string TAG_TRAMPOLINE = "Trampoline";
	public const string TAG_FLOOR = "Floor";
	public const string TAG_CHECKPOINT = "Checkpoint";
	public const string TAG_GOD = "GOD";
	public const string TAG_SWORD_COLLIDER = "SwordCollider";
	public const string TAG_GIRL_LAYER_CAM = "GirlLayerCam";
	public const string TAG_GIRL_SLIDING = "GirlSlidingSurface";
	public const string TAG_GIRL_BALLOON_MESH = "GirlBalloonMesh";
	public const string TAG_CAMERA_BOUNDARY = "CameraBoundary";
	public const string TAG_LOADER_GROUP = "LoaderGroup";
	public const string TAG_SPIDER = "Spider";
	public const string TAG_SPIDERWOMAN = "SpiderWoman";
	
	// menu tags
	public const string TAG_MENU_GROUP = "MenuGroup";
	public const string TAG_INGAME_MENU = "IngameMenuGroup";
	public const string TAG_FINISH_SCREEN = "FinishScreen";
	
	// audio tags
	public const string TAG_AUDIO_ENVIRONMENT = "AudioEnvironment";
	public const string TAG_AUDIO_MUSIC = "AudioMusic";
	public const string TAG_AUDIO_SFX = "AudioSFX";
	public const string TAG_AUDIO_VOICE = "AudioVoice";
	
	// special objects:
	public const string ENV_SOUNDFADER = "EnvFader";
	public const string THEME_SOUNDFADER = "ThemeFader";
	
	
	// LAYERS
	public const string LAYER_PLAY = "depth_Play";
	/// <summary>
	/// A layer name missing from the project resolves to -1 through LayerMask.NameToLayer.
	/// </summary>
	public const string LAYER_FLOOR = "Floor";
	public const string LAYER_GIRL = "Girl";
	public const string LAYER_GIRLVISIBLETRIGGER = "GirlVisibleTrigger";
	public const string LAYER_IGNORERAYCAST = "IgnoreRaycast";
	
	
	// EVENTS
	
	// PLAYER EVENTS
	public const string EVENT_PLAYER_DEAD = "the player is now really dead";
	/// <summary>
	/// Event keys are compared as plain text, so two equal values could not be told apart. Every
	/// EVENT_ value in this class differs from all the others.
	/// </summary>
	public const string EVENT_CHANGED_FACING = "player changed his looking direction";
	public const string EVENT_ENTHUSIASTIC_TIMEOUT = "enthusiastic timeout";
	
	// GIRL EVENTS
	public const string EVENT_CLING_GIRL = "catch girl";
	public const string EVENT_RELEASE_GIRL = "release girl";
	public const string EVENT_DROP_GIRL = "drop girl";
	
	public const string EVENT_GIRL_CRASH = "girl's balloon is popped";
	public const string EVENT_GIRL_HIT_FLOOR = "girl floor";
	public const string EVENT_FREEZE_GIRL = "set girl to freeze state";
	
	
	// ENTITY EVENTS
	public const string EVENT_COIN_COLLECTED = "coin collected";
	public const string EVENT_MAJORCOIN_COLLECTED = "major coin collected";
	
	public const string EVENT_KILLED_ENEMY = "enemy is dead, long live the enemy!";
	
	
	// LOCAL EVENTS
	public const string EVENT_CAMERA_ZONE_ENTER = "camera zone enter";
	public const string EVENT_CAMERA_ZONE_EXIT = "camera zone exit";
	public const string EVENT_SECRET_FOUND = "secret found";
	public const string EVENT_SECRET_HIDE = "hide secret";
	public const string EVENT_CUTSCENE_ACTIVE = "a cutscene is active";
	public const string EVENT_CUTSCENE_INACTIVE = "a cutscene is inactive";
	public const string EVENT_DIE_PLAYER = "die, player! (prepare player for death)";
	public const string EVENT_DIE_GIRL = "die, girl! will reset after animation finishes";
	/// <summary>
	/// From this group on, values mix sentence-style text with underscore-joined words. Only the
	/// exact text matters, not its wording.
	/// </summary>
	public const string EVENT_CAUSED_INJURY = "there has been an injury of player or girl";
	public const string EVENT_PLAYER_DECREASE_MOOD = "decrease mood";
	public const string EVENT_PLAYER_INCREASE_MOOD = "increase mood";
	public const string EVENT_PLAYER_SUPER_MODE = "super mode!";
	public const string EVENT_PLAYER_SUPER_MODE_END = "super mode ended";
	public const string EVENT_PLAYER_ACTIVATE_MOODTIMER = "activate regain mood timer";
	public const string EVENT_PLAYER_DEACTIVATE_MOODTIMER = "deactivate regain mood timer";
	public const string EVENT_UPDATE_FIXED_ASPECT_RATIO = "update fixed aspect ratio";
	public const string EVENT_UPDATE_INGAME_MOOD_UI = "update ingame mood ui";
	public const string EVENT_UPDATE_INGAME_SUPERMODEUP_UI = "update super mode up ui";
	public const string EVENT_UPDATE_INGAME_SUPERMODEDOWN_UI = "update super mode down ui";
	public const string EVENT_UPDATE_INGAME_SCORE_UI = "update ingame score ui";
	public const string EVENT_INGAME_UI_BLINK = "blink! (player is invincible)";
	public const string EVENT_PLAYER_ATTEMPT_DAMAGE = "enemy tries to attack the player";
	public const string EVENT_GIRL_ATTEMPT_DAMAGE = "enemy tries to attack girl";
	/// <summary>
	/// The constant names and values differ in style here, for example EVENT_PLAYER_INJURED holds
	/// "player_attack_hit". Comparisons go by the value.
	/// </summary>
	public const string EVENT_PLAYER_INJURED = "player_attack_hit";
	public const string EVENT_PLAYER_ATTACK_START = "player_start_attack";
	public const string EVENT_PLAYER_ATTACK_END = "player_attack_end";
	public const string EVENT_PLAYER_ATTACK_PUTSWORDBACK = "player puts sword back to side";
	public const string EVENT_ANIMATION_bg_push_en_FINISHED = "bg_push_en finished";
	public const string EVENT_FIGHT_LOOP_STARTED = "event_play_swoosh1";
	public const string EVENT_SHAKE_HEAD = "boy_shake_head";
	public const string EVENT_GIRL_VISIBLE = "girl became visible";
	public const string EVENT_GIRL_INVISIBLE = "girl became invisible";
	public const string EVENT_ADD_SCORE = "add score";
	
	
	
	// XML file names (without extension)
	public const string XML_LEVELSETTINGS_FILENAME = "levelSettings";
	/// <summary>
	/// XMLParser reads both settings files from Application.dataPath/Data/&lt;name&gt;.xml, for
	/// example gameSettings.xml. The name must match the file name, including case on
	/// case-sensitive file systems.
	/// </summary>
	public const string XML_GAMESETTINGS_FILENAME = "gameSettings";
	public const string XML_DIALOGUE_FILENAME = "dialogueMap";
	public const string XML_INGAME_UI_MAP_FILENAME = "ingameGUIMap";
	public const string XML_MENU_MAP_FILENAME = "menuAtlas";
	public const string XML_GIRLFACE_MAP_FILENAME = "girlFaces";
	
	// second level tags
	public const string XML_GAMESETTINGS_TAG_GAMEDATA = "GameData";
	
	// third level tags
	public const string XML_GAMESETTINGS_TAG_GRAPHICS = "Graphics";
	/// <summary>
	/// ParseGameData switches on Graphics, Sound and HighScores. GameData has no case there, so the
	/// reader passes over it into its children.
	/// </summary>
	public const string XML_GAMESETTINGS_TAG_SOUND = "Sound";
	/// <summary>
	/// Also marks the end of the high score loop, which stops at the closing tag with this name.
	/// </summary>
	public const string XML_GAMESETTINGS_TAG_HIGHSCORES = "HighScores";
	/// <summary>
	/// Shares the text "Score" with the high score attribute below. In XML an element name and an
	/// attribute name do not collide.
	/// </summary>
	public const string XML_GAMESETTINGS_TAG_SCORE = "Score";
	
	// attributes
	public const string XML_GAMESETTINGS_ATTRIBUTE_GRAPHICS_QUALITYSETTINGS = "Quality";
	/// <summary>
	/// Quality is parsed as a case-insensitive QualityLevel name. Fullscreen is lowercased before
	/// boolean parsing.
	/// </summary>
	public const string XML_GAMESETTINGS_ATTRIBUTE_GRAPHICS_FULLSCREEN = "Fullscreen";
	/// <summary>
	/// Both volumes must be plain integer text.
	/// </summary>
	public const string XML_GAMESETTINGS_ATTRIBUTE_SOUND_MUSICVOLUME = "MusicVolume";
	public const string XML_GAMESETTINGS_ATTRIBUTE_SOUND_SOUNDEFFECTSVOLUME = "SoundEffectsVolume";
	/// <summary>
	/// Level becomes the high score dictionary key, so each Level value may appear only once per
	/// file.
	/// </summary>
	public const string XML_GAMESETTINGS_ATTRIBUTE_HIGHSCORES_LEVEL = "Level";
	public const string XML_GAMESETTINGS_ATTRIBUTE_HIGHSCORES_TIME = "Time";
	public const string XML_GAMESETTINGS_ATTRIBUTE_HIGHSCORES_SCORE = "Score";
	/// <summary>
	/// Badge is an integer that is cast to HighScore.Badge.
	/// </summary>
	public const string XML_GAMESETTINGS_ATTRIBUTE_HIGHSCORES_BADGE = "Badge";
	/// <summary>
	/// This flag is parsed without lowercasing, so only lowercase true/false or 1/0 are accepted.
	/// </summary>
	public const string XML_GAMESETTINGS_ATTRIBUTE_HIGHSCORES_ALL_MAJOR_COLLECTIBLES = "CollectedAllMajorCollectibles";
	
	
	// second level tags
	public const string XML_LEVELSETTINGS_TAG_LEVELDATA = "LevelData";
	
	// third level tags
	public const string XML_LEVELSETTINGS_TAG_GLOBAL = "Global";
	/// <summary>
	/// Same text as the game settings Sound tag. That is harmless, because each parser reads a
	/// different file.
	/// </summary>
	public const string XML_LEVELSETTINGS_TAG_SOUND = "Sound";
	/// <summary>
	/// Every child element's name under Items becomes an item board key.
	/// </summary>
	public const string XML_LEVELSETTINGS_TAG_ITEMS = "Items";
	
	// attributes
	public const string XML_LEVELSETTINGS_ATTRIBUTE_GLOBAL_CURRENTSCORE = "CurrentScore";
	/// <summary>
	/// CurrentLevel stays a string, while the checkpoint and HighestLevel values are parsed as
	/// integers.
	/// </summary>
	public const string XML_LEVELSETTINGS_ATTRIBUTE_GLOBAL_CURRENTLEVEL = "CurrentLevel";
	/// <summary>
	/// This attribute fills GlobalParameters.CurrentSpawnpoint.
	/// </summary>
	public const string XML_LEVELSETTINGS_ATTRIBUTE_GLOBAL_CURRENTCHECKPOINT = "CurrentCheckpoint";
	public const string XML_LEVELSETTINGS_ATTRIBUTE_GLOBAL_HIGHESTLEVEL = "HighestLevel";
	
	/// <summary>
	/// These flags, and the three GirlDiedOnce flags below, are parsed as booleans without
	/// lowercasing, so the file must hold lowercase true/false or 1/0.
	/// </summary>
	public const string XML_LEVELSETTINGS_ATTRIBUTE_GLOBAL_WAS_GIRL_AWAY_FROM_BOY = "WasGirlAwayFromBoy";
	public const string XML_LEVELSETTINGS_ATTRIBUTE_GLOBAL_DID_GIRL_FLY_THROUGH_PLATFORM = "DidGirlFlyThroughPlatform";
	
	public const string XML_LEVELSETTINGS_ATTRIBUTE_GLOBAL_GIRL_DIED_ONCE_ALONE = "GirlDiedOnceAlone";
	public const string XML_LEVELSETTINGS_ATTRIBUTE_GLOBAL_GIRL_DIED_ONCE_AWAY = "GirlDiedOnceAway";
	public const string XML_LEVELSETTINGS_ATTRIBUTE_GLOBAL_GIRL_DIED_ONCE_FALL = "GirlDiedOnceFall";
	
	/// <summary>
	/// Both values are also copied into the currently playing environment and theme when loaded.
	/// </summary>
	public const string XML_LEVELSETTINGS_ATTRIBUTE_SOUND_LASTENVIRONMENT = "LastEnvironment";
	public const string XML_LEVELSETTINGS_ATTRIBUTE_SOUND_LASTTHEME = "LastTheme";
	
	/// <summary>
	/// Normal and Super are read as integers and passed to ItemCount in that order.
	/// </summary>
	public const string XML_LEVELSETTINGS_ATTRIBUTE_ITEM_NORMAL = "Normal";
	public const string XML_LEVELSETTINGS_ATTRIBUTE_ITEM_SUPER = "Super";
	
	
	// UV xml stuff
	public const string XML_UV_TAG_ENTRY = "entry";
	/// <summary>
	/// The name attribute is the dictionary key in ParseUVEntries. Duplicates are logged and the
	/// first one is kept.
	/// </summary>
	public const string XML_UV_ATTRIBUTE_ENTRYNAME = "name";
	public const string XML_UV_ATTRIBUTE_POSITION_X = "x";
	/// <summary>
	/// ParseUVEntries stores y as 1 minus this value, and x unchanged.
	/// </summary>
	public const string XML_UV_ATTRIBUTE_POSITION_Y = "y";
	/// <summary>
	/// Width and height are stored as written.
	/// </summary>
	public const string XML_UV_ATTRIBUTE_WIDTH = "width";
	public const string XML_UV_ATTRIBUTE_HEIGHT = "height";
	
	
	
	// Local definitions
	public const string GROUND_MATERIAL_DEFAULT = "Ground_Default";
	/// <summary>
	/// The seven ground material names share their suffixes with the seven AUDIO_SFX_BOY_FOOTSTEPS_
	/// names: Default, Grass, Wood, Metal, Stone, Mushroom and Cloth.
	/// </summary>
	public const string GROUND_MATERIAL_GRASS = "Ground_Grass";
	public const string GROUND_MATERIAL_WOOD = "Ground_Wood";
	public const string GROUND_MATERIAL_METAL = "Ground_Metal";
	public const string GROUND_MATERIAL_STONE = "Ground_Stone";
	public const string GROUND_MATERIAL_MUSHROOM = "Ground_Mushroom";
	public const string GROUND_MATERIAL_CLOTH = "Ground_Cloth";
	
	
	// Audio names
	public const string AUDIO_THEME_CHANGE = "theme sound changed";
	/// <summary>
	/// These two are sentence-style like the event keys, unlike the clip names that follow.
	/// </summary>
	public const string AUDIO_ENV_CHANGE = "environment sound changed";
	
	public const string AUDIO_VOICE = "Voice";
	
	public const string AUDIO_THEME_HAPPY = "Theme_Happy";
	public const string AUDIO_THEME_NEUTRAL = "Theme_Neutral";
	public const string AUDIO_THEME_ENTHUSIASTIC_ONESHOT = "Theme_Enthusiastic_OneShot";
	public const string AUDIO_THEME_ENTHUSIASTIC_LOOP = "Theme_Enthusiastic_Loop";
	public const string AUDIO_ENVIRONMENT_1 = "Environment_1";
	public const string AUDIO_ENVIRONMENT_2 = "Environment_2";
	
	public const string AUDIO_SFX_BOY_JUMP = "SFX_Boy_Jump";
	public const string AUDIO_SFX_BOY_JUMP2 = "SFX_Boy_Jump2";
	public const string AUDIO_SFX_BOY_JUMPLAND = "SFX_Boy_JumpLand";
	public const string AUDIO_SFX_BOY_THROWGIRL = "SFX_Boy_ThrowGirl";
	/// <summary>
	/// Ends in an underscore. Its whole text is also the start of AUDIO_SFX_BOY_ATTACK_EXIT's
	/// value.
	/// </summary>
	public const string AUDIO_SFX_BOY_ATTACK = "SFX_Boy_Attack_";
	public const string AUDIO_SFX_BOY_ATTACK_EXIT = "SFX_Boy_Attack_Exit";
	public const string AUDIO_SFX_BOY_DEATH = "SFX_Boy_Death";
	public const string AUDIO_SFX_BOY_BRAKE = "SFX_Boy_Brake";
	public const string AUDIO_SFX_BOY_CATCHGIRL = "SFX_Boy_CatchGirl";
	public const string AUDIO_SFX_BOY_GRABGIRL = "SFX_Boy_GrabGirl";
	/// <summary>
	/// Holds the same text as AUDIO_SFX_BOY_GRABGIRL, so both constants name one clip.
	/// </summary>
	public const string AUDIO_SFX_BOX_PICKUPGIRL = "SFX_Boy_GrabGirl";
	public const string AUDIO_SFX_BOY_FOOTSTEPS_GRASS = "SFX_Boy_FootSteps_Grass";
	public const string AUDIO_SFX_BOY_FOOTSTEPS_WOOD = "SFX_Boy_FootSteps_Wood";
	public const string AUDIO_SFX_BOY_FOOTSTEPS_METAL = "SFX_Boy_FootSteps_Metal";
	public const string AUDIO_SFX_BOY_FOOTSTEPS_STONE = "SFX_Boy_FootSteps_Stone";
	public const string AUDIO_SFX_BOY_FOOTSTEPS_MUSHROOM = "SFX_Boy_FootSteps_Mushroom";
	public const string AUDIO_SFX_BOY_FOOTSTEPS_CLOTH = "SFX_Boy_FootSteps_Cloth";
	public const string AUDIO_SFX_BOY_FOOTSTEPS_DEFAULT = "SFX_Boy_FootSteps_Default";
	
	public const string AUDIO_SFX_GIRL_BALLOONBURST = "SFX_Girl_BalloonBurst";
	public const string AUDIO_SFX_GIRL_FLY = "SFX_Girl_Fly";
	public const string AUDIO_SFX_GIRL_GROUND = "SFX_Girl_Ground";
	public const string AUDIO_SFX_GIRL_HITWALL = "SFX_Girl_HitWall";
	public const string AUDIO_SFX_GIRL_CRASH = "SFX_Girl_Crash";
	public const string AUDIO_SFX_GIRL_SLIDING = "SFX_Girl_SlideWall";
	public const string AUDIO_SFX_GIRL_ALONE = "SFX_Girl_Alone";
	public const string AUDIO_SFX_GIRL_DEATH = "SFX_Girl_Death";
	public const string AUDIO_SFX_GIRL_BOYDEATH = "SFX_Girl_BoyDeath";
	
	public const string AUDIO_SFX_BOY_HITLEAVES = "SFX_Boy_HitLeaves";
	
	public const string AUDIO_SFX_GENERAL_COINCOLLECT_1 = "SFX_General_Coin_1";
	public const string AUDIO_SFX_GENERAL_COINCOLLECT_2 = "SFX_General_Coin_2";
	public const string AUDIO_SFX_GENERAL_MAJORCOIN_IDLE = "SFX_General_MajorCoinAppear";
	public const string AUDIO_SFX_GENERAL_MAJORCOIN_COLLECT = "SFX_General_MajorCoinCollect";
	public const string AUDIO_SFX_GENERAL_TRAMPOLINE = "SFX_General_Trampoline";
	public const string AUDIO_SFX_GENERAL_CHECKPOINT = "SFX_General_Checkpoint";
	public const string AUDIO_SFX_GENERAL_SLIDE = "SFX_General_Slide";
	
	public const string AUDIO_SFX_ENEMY_DOOR_SHAKE_0 = "SFX_Enemy_Door_Shake0";
	public const string AUDIO_SFX_ENEMY_DOOR_SHAKE_1 = "SFX_Enemy_Door_Shake1";
	public const string AUDIO_SFX_ENEMY_DOORKEEPTER_IDLE = "SFX_Enemy_Doorkeeper_Idle";
	public const string AUDIO_SFX_ENEMY_DOORKEEPTER_HURT = "SFX_Enemy_Doorkeeper_Hurt";
	public const string AUDIO_SFX_ENEMY_DOORKEEPTER_AGGRO = "SFX_Enemy_Doorkeeper_Aggro";
	public const string AUDIO_SFX_ENEMY_DOORKEEPTER_TRANSFORM = "SFX_Enemy_Doorkeeper_Transform";
	public const string AUDIO_SFX_ENEMY_DOORKEEPTER_DEATH = "SFX_Enemy_Doorkeeper_Death";
	
	public const string AUDIO_SFX_ENEMY_SPIDER_AGGRO = "SFX_Enemy_Spider_Aggro";
	public const string AUDIO_SFX_ENEMY_SPIDER_ATTACK = "SFX_Enemy_Spider_Attack";
	public const string AUDIO_SFX_ENEMY_SPIDER_IDLE = "SFX_Enemy_Spider_Idle";
	public const string AUDIO_SFX_ENEMY_SPIDER_NOTICE = "SFX_Enemy_Spider_Notice";
	public const string AUDIO_SFX_ENEMY_SPIDER_DEAD = "SFX_Enemy_Spider_Dead";
	public const string AUDIO_SFX_ENEMY_SPIDER_DEATH = "SFX_Enemy_Spider_Death";
	public const string AUDIO_SFX_ENEMY_SPIDER_HIT = "SFX_Enemy_Spider_Hit";
	public const string AUDIO_SFX_ENEMY_SPIDERWEB_1 = "SFX_Enemy_SpiderWeb_1";
	public const string AUDIO_SFX_ENEMY_SPIDERWEB_2 = "SFX_Enemy_SpiderWeb_2";
	public const string AUDIO_SFX_ENEMY_SPIDERWEB_3 = "SFX_Enemy_SpiderWeb_3";
	
	public const string AUDIO_SFX_ENEMY_OWL_IDLE = "SFX_Enemy_Owl_Idle";
	public const string AUDIO_SFX_ENEMY_OWL_FLY = "SFX_Enemy_Owl_Fly";
	public const string AUDIO_SFX_ENEMY_OWL_EGG = "SFX_Enemy_Owl_Egg";
	public const string AUDIO_SFX_ENEMY_OWL_EGGCRACK = "SFX_Enemy_Owl_EggCrack";
	
	public const string AUDIO_SFX_ENEMY_ROOTY_ATTACK = "SFX_Enemy_Rootcrawler_Attack";
	public const string AUDIO_SFX_ENEMY_ROOTY_DEATH = "SFX_Enemy_Rootcrawler_Death";
	
	public const string AUDIO_SFX_UI_FINISHSCREEN = "SFX_UI_FinishScreen";
	public const string AUDIO_SFX_UI_CLICK_POSITIVE = "SFX_UI_Click_Positive";
	public const string AUDIO_SFX_UI_CLICK_BACK = "SFX_UI_Click_Back";
	public const string AUDIO_SFX_UI_CLICK_NEGATIVE = "SFX_UI_Click_Negative";

	/// <summary>
	/// Same text as AUDIO_VOICE_GIRL_FIRSTDEATH_FALL below, so both refer to one voice line.
	/// </summary>
	public const string AUDIO_VOICE_GIRL_DEATH = "dialogue_g_feat_0";
	public const string AUDIO_VOICE_GIRL_TOOHIGH = "dialogue_g_th_00";
	/// <summary>
	/// This value is the start of AUDIO_VOICE_GIRL_FIRSTDEATH_ALONE's value.
	/// </summary>
	public const string AUDIO_VOICE_GIRL_ALONE = "dialogue_g_aw_00";
	public const string AUDIO_VOICE_NEGATIVE_FEEDBACK = "dialogue_g_nf_00";
	public const string AUDIO_VOICE_MAJORCOLLECT_1 = "dialogue_g_feat_018";
	public const string AUDIO_VOICE_MAJORCOLLECT_2 = "dialogue_g_feat_019";
	public const string AUDIO_VOICE_MAJORCOLLECT_3 = "dialogue_g_feat_009";
	
	public const string AUDIO_VOICE_GIRL_FIRSTDEATH_FALL = "dialogue_g_feat_0";
	public const string AUDIO_VOICE_GIRL_FIRSTDEATH_ALONE = "dialogue_g_aw_001";
	
	// IngameUI names
	public const string UI_INGAME_NUMBER_ID = "num";
	public const string UI_INGAME_CHAR_PLUS = "char_plus";
	public const string UI_INGAME_CHAR_SLASH = "char_slash";
	public const string UI_INGAME_CHAR_COLON = "char_colon";
	public const string UI_INGAME_CHAR_QUESTION = "char_question";
	public const string UI_INGAME_MINOR_NUT = "minor_nut";
	public const string UI_INGAME_MINOR_CANDY = "minor_candy";
	/// <summary>
	/// The four major ids differ only in their first digit, 0 to 3.
	/// </summary>
	public const string UI_INGAME_MAJOR_ID_0 = "major0_3";
	public const string UI_INGAME_MAJOR_ID_1 = "major1_3";
	public const string UI_INGAME_MAJOR_ID_2 = "major2_3";
	public const string UI_INGAME_MAJOR_ID_3 = "major3_3";
	public const string UI_INGAME_MOOD_ID = "state";
	/// <summary>
	/// This and the next three ids end in an underscore, and each is stored exactly as written.
	/// </summary>
	public const string UI_INGAME_SUPERGROW_ID = "progUp_";
	public const string UI_INGAME_SUPERDOWN_ID = "progDown_";
	public const string UI_INGAME_FINISH_TITLE = "fin_title_";
	public const string UI_INGAME_FINISH_COLLECTIBLES = "fin_coll_";
	public const string UI_INGAME_ARROW = "arrow";
	
	// hints
	public const string DIALOGUE_HINT_FALL_THROUGH = "dialogue_hint_006";
	/// <summary>
	/// Hint ids follow one pattern, and only their last digit differs across the four.
	/// </summary>
	public const string DIALOGUE_HINT_GIRL_AWAY = "dialogue_hint_007";
	public const string DIALOGUE_HINT_WEB_HIT = "dialogue_hint_008";
	public const string DIALOGUE_HINT_RELEASE_GIRL = "dialogue_hint_009";
	
	public const string ANIMATION_TRAIL_BOY_FADE = "clip_trail_boy_fade";
	#endregion
}
