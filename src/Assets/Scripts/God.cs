/*
 * Runs a game level. Awake sets the static GOD to this instance, which IngameUIManager and this
 * class read. Awake also collects managers, starts an additive load of the ingame menu scene,
 * fills BQInput's flag arrays, maps checkpoint IDs to spawn positions and parses game data. Start
 * then calls OnPlayerRespawn; its first call only stops tracks, reloads level data, places the
 * player and restarts saved tracks. Later respawns come through the Messenger and also rebuild
 * loader resources, reset player and camera and restore the score. Update polls input, toggles the
 * ingame menu and counts level time.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// God webplayer navigation.
/// </summary>
[RequireComponent(typeof(BQSettings))]
public class God : MonoBehaviour
{
    // static access to this gameobject
    public static God GOD;

    // initialization
    public PlayerController BoyPlayerController;
    public CharacterController BoyCharacterController;
    public BalloonController GirlBallonController;
    public BQCamera BQCam;
    public EnemyManager EnemyManager;
    public BQSettings Settings;
    public ScoreManager LevelScoreManager { get; private set; }
    public DialogueManager DialogueManager;

    // in-game ui object management
    public GameObject IngameMenuObject { get; set; }
    public GameObject FinishingScreenObject { get; private set; }

    // insert info if there is a joystick connected or not
    public bool JoystickConnected {
        // Computed again on every read from the connected joystick names; the empty setter
        // discards any value, so nothing is stored.
        get { return Input.GetJoystickNames().Length > 0; }
        private set { }
    }

    public bool CutsceneActive { get; private set; }

    public float PassedGameTime { get; private set; }

    // ressource respawn management
    private GameObject levelRessourceGroup;
    /// <summary>
    /// Prefabs loaded from the level's "loader" resources folder on every respawn;
    /// RespawnRessources indexes this array by checkpoint ID.
    /// </summary>
    private UnityEngine.Object[] levelRessourceObjects;
    /// <summary>
    /// Checkpoint ID to world spawn position (checkpoint position plus its spawnPositionOffset),
    /// filled once in Awake and read on every respawn.
    /// </summary>
    private Dictionary<int, Vector3> positionIDMap = new Dictionary<int, Vector3>();
    /// <summary>
    /// True until the first OnPlayerRespawn call (from Start), which clears it and skips resource
    /// respawn, player and camera reset and score restore.
    /// </summary>
    private bool initializingStep = true;
    /// <summary>
    /// Flips on each collected coin so the two coin sounds alternate.
    /// </summary>
    private bool coinCollected;


    #region Initialization

	private void Awake()
	{
	    // Set before anything else so that code running later in this frame can reach the instance
	    // through God.GOD; if a second God wakes, it replaces this reference.
	    GOD = this;
        
		// load ingamemenu additive
		StartCoroutine(LoadIngameMenu());

        // assign managers
        if ((Settings = GetComponent<BQSettings>()) == null) Debug.LogWarning("God::Awake:"+gameObject.name+": Did not find BQSettings");
        // LevelScoreManager has a private setter, so this lookup is its only assignment;
        // OnPlayerRespawn writes to it on every respawn after the first.
        if ((LevelScoreManager = GetComponent<ScoreManager>()) == null) Debug.LogWarning("God::Awake:"+gameObject.name+": Did not find score manager");
        if ((DialogueManager = GetComponent<DialogueManager>()) == null) Debug.LogWarning("God::Awake:"+gameObject.name+": Did not find dialogue manager");

        // assign scripts with helper function
        if (BoyPlayerController == null) BoyPlayerController = gameObject.AutomatedSearchByTag<PlayerController>("Player");
        if (BoyCharacterController == null) BoyCharacterController = gameObject.AutomatedSearchByTag<CharacterController>("Player");
        if (GirlBallonController == null) GirlBallonController = gameObject.AutomatedSearchByTag<BalloonController>("Girl");
        if (BQCam == null) BQCam = gameObject.AutomatedSearchByTag<BQCamera>("MainCamera");
        if (EnemyManager == null) EnemyManager = gameObject.AutomatedSearchByTag<EnemyManager>("EnemyManager");

        // assign loader group gameobject for respawn functionality
        if ((levelRessourceGroup = GameObject.FindGameObjectWithTag("LoaderGroup")) == null)
        {
            Debug.LogWarning("God::Awake:" + gameObject.name + ": No loader Group defined in Scene!");
        }

        // lock all inputs at start
        for (int i = 0; i < BQInput.maxFlagsSet; i++)
            BQInput.Input_AllLocked[i] = true;

        // Input_AllLocked is filled with true and Input_NoneLocked with false, one entry for each
        // of the maxFlagsSet flags.
        for (int i = 0; i < BQInput.maxFlagsSet; i++)
            BQInput.Input_NoneLocked[i] = false;

        // Must run in Awake, before Start's OnPlayerRespawn reads positionIDMap to place the
        // player.
        GetCheckpointsFromScene();

        // initial parsing to get all data needed in the level
        XMLParser.ParseGameData();

        PassedGameTime = 0;
	}

    IEnumerator LoadIngameMenu()
    {
        // The menu scene loads in the background. Until it finishes, IngameMenuObject and
        // FinishingScreenObject stay unassigned.
        AsyncOperation async = Application.LoadLevelAdditiveAsync("ingameMenu");
        // Yielding null resumes once per frame, so the tag searches below run only after the
        // additive scene's objects exist.
        while (!async.isDone)
        {
            yield return null;
        }

        IngameMenuObject = GameObject.FindGameObjectWithTag("IngameMenuGroup");
        if (IngameMenuObject == null)
        {
            Debug.LogWarning("God::Start: IngameMenuObject is null!");
        }
        else
        {
            // SetActiveRecursively hides the menu together with all its children; Update toggles
            // it back on the same way.
            IngameMenuObject.gameObject.SetActiveRecursively(false);
        }

        FinishingScreenObject = GameObject.FindGameObjectWithTag("FinishScreen");
        if (FinishingScreenObject == null)
        {
            Debug.LogWarning("God::Start: FinishingScreenObject is null!");
        }
        else
        {
            // Only the root's active flag is cleared here, unlike the recursive call used for the
            // menu.
            FinishingScreenObject.gameObject.active = false;
        }
    }

    void Start()
    {
        // This first call consumes initializingStep, so level start only positions the player and
        // sets up audio.
        OnPlayerRespawn();
        AdjustSoundVolumes();
    }

    #endregion  

    #region Messages

    void OnEnable()
    {
        // Each subscription is removed in OnDisable, so a disabled God receives no events. The
        // event strings must match the senders' strings exactly.
        Messenger.AddListener("coin collected", OnCoinCollected);
        Messenger.AddListener("the player is now really dead", OnPlayerRespawn);
        Messenger<string>.AddListener("theme sound changed", OnThemeChange);
        Messenger<string>.AddListener("environment sound changed", OnEnvChange);
        Messenger.AddListener("a cutscene is active", OnActivateCutscene);
        Messenger.AddListener("a cutscene is inactive", OnDeactivateCutscene);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("coin collected", OnCoinCollected);
        Messenger.RemoveListener("the player is now really dead", OnPlayerRespawn);
        Messenger<string>.RemoveListener("theme sound changed", OnThemeChange);
        Messenger<string>.RemoveListener("environment sound changed", OnEnvChange);
        Messenger.RemoveListener("a cutscene is active", OnActivateCutscene);
        Messenger.RemoveListener("a cutscene is inactive", OnDeactivateCutscene);
    }

	void Update()
	{
        // Input is refreshed before MenuShowPressed is read, so the press seen is this frame's.
        BQInput.UpdateInput();

        // Each press flips the menu's active state; at the end of a demo level the press is
        // ignored.
        if (BQInput.MenuShowPressed && !GlobalParameters.IsEndOfDemoLevel)
        {
            IngameMenuObject.gameObject.SetActiveRecursively(!IngameMenuObject.gameObject.active);
        }

        // The time stops growing once it reaches maxTimeForLevel, but it can pass it by one frame:
        // with a maximum of 300 and a value of 299.99, a 0.02 delta gives 300.01, and no more is
        // added.
        if (PassedGameTime < Settings.settingsScore.maxTimeForLevel)
            PassedGameTime += Time.deltaTime;
	}

    #endregion
    

    #region Public Core-Game Interface

    /// <summary>
    /// Handles both level start and each death. It stops the playing tracks, re-parses and writes
    /// level data, reloads loader prefabs and moves the player to the current spawnpoint. On every
    /// call but the first, it also rebuilds resources, resets player and camera and restores the
    /// score. It ends by replaying the saved tracks.
    /// </summary>
    public void OnPlayerRespawn()
    {
        // stop the tracks that play now
        if (GlobalParameters.CurrentPlayingTheme != null)
        {
            FabricUtility.StopSound(GlobalParameters.CurrentPlayingTheme);
        }

        if (GlobalParameters.CurrentPlayingEnv != null)
        {
            FabricUtility.StopSound(GlobalParameters.CurrentPlayingEnv);
        }

        // update parameters after each death/respawn
        XMLParser.ParseLevelData();
        // Level data is written right after it is parsed, with true as the argument;
        // CheckForGirlAwayMessage passes false.
        XMLFileWriter.WriteLevelData(true);
        
        // setup the object respawn by loading original checkpoint-associated game objects
        string path = "Level/" + GlobalParameters.CurrentLevel + "/loader";
        // Only loads the prefab assets. RespawnRessources instantiates them, so this array must be
        // set before that call.
        levelRessourceObjects = Resources.LoadAll(path, typeof(GameObject));
        if (levelRessourceObjects.Length <= 0)
            Debug.LogWarning("God::OnPlayerRespawn:" + gameObject.name + ": No resources defined to respawn at path: " + path);

        // adjust to spawnpoint position
        if (positionIDMap.Count > 0)
        {
            // An unknown spawnpoint ID leaves the player where it is and only logs a warning.
            if (!positionIDMap.ContainsKey(GlobalParameters.CurrentSpawnpoint))
            {
                Debug.LogWarning("God::OnPlayerRespawn: Spawnpoint " + GlobalParameters.CurrentSpawnpoint + " not found in list.");
            }
            else
            {
                BoyPlayerController.transform.position = positionIDMap[GlobalParameters.CurrentSpawnpoint];
            }
        }


        // respawn all levelrelated game logic
        if (!initializingStep)
        {
            // Resources are rebuilt before the player and camera reset, using the
            // levelRessourceObjects loaded just above.
            RespawnRessources();

            // update player model parameters
            BoyPlayerController.Reset();

            // reset cam
            if (BQCam != null)
                BQCam.Reset();

            // update the inputs pressed score outputs
            LevelScoreManager.CurrentScore = GlobalParameters.CurrentScore;
            // The score is taken from GlobalParameters rather than kept, so points earned since
            // the last save are dropped on respawn.
            LevelScoreManager.CollectedItemsInGame = GlobalParameters.ItemBoard;

            // Each collected major coin adds the multiplier again. For example, a saved score of
            // 100, 2 major coins (normal plus super mode) and a multiplier of 50 give 100 + 2 * 50
            // = 200.
            LevelScoreManager.CurrentScore += (LevelScoreManager.MajorCount.NormalCount + LevelScoreManager.MajorCount.SuperModeCount) * GOD.Settings.settingsScore.majorCoinMultiplier;
            // Tells IngameUIManager to redraw its score and coin digits from the values just set.
            Messenger.Invoke("update ingame score ui");

        }
        else
        {
            initializingStep = false;
        }

        // restart last track
        if (GlobalParameters.SavedTheme != null)
        {
            FabricUtility.PlaySound(GlobalParameters.SavedTheme);
        }

        if (GlobalParameters.SavedEnvironment != null)
        {
            FabricUtility.PlaySound(GlobalParameters.SavedEnvironment);
        }

    }

    /// <summary>
    /// Respawns all loader ressources at current spawnpoint.
    /// 
    /// IMPORTANT: All loader ressource assets must follow a sequential numbering scheme starting from 0.
    /// This numbering scheme must match the checkpoint IDs.
    /// </summary>
    public void RespawnRessources()
    {
        // Only groups from the current checkpoint onward are rebuilt. With spawnpoint 2 and 5
        // loaded prefabs, groups 2, 3 and 4 are replaced and groups 0 and 1 keep their current
        // state.
        for (int i = GlobalParameters.CurrentSpawnpoint; i < levelRessourceObjects.Length; i++)
        {
            // The scene group to replace is found by name, prefix plus index, e.g. i = 3 gives
            // "LOADER_GRP_03". Unity's Destroy takes effect at the end of the frame.
            Destroy(GameObject.Find("LOADER_GRP_0" + i));
            GameObject respawnElement = Instantiate(levelRessourceObjects[i]) as GameObject;
            // A child named "INACTIVE_GRP" is deactivated with all its descendants right after it
            // is spawned.
            Transform hidden = respawnElement.transform.FindRecursiveTransformByName("INACTIVE_GRP");
            if (hidden)
            {
                hidden.gameObject.SetActiveRecursively(false);
            }
            // The name is reset to the prefab's because Instantiate appends "(Clone)"; the name
            // lookup on the next respawn depends on it.
            respawnElement.name = (levelRessourceObjects[i] as GameObject).name;
            // New groups are parented under the "LoaderGroup" object that Awake found.
            respawnElement.transform.parent = levelRessourceGroup.transform;
        }
    }

    /// <summary>
    /// Shows the girl-away hint only once. The first call plays the dialogue, sets the persisted
    /// flag, writes level data and returns true; every later call returns false and does nothing.
    /// </summary>
    public bool CheckForGirlAwayMessage()
    {
        if (!GlobalParameters.WasGirlAwayFromBoy)
        {
            GOD.DialogueManager.PlayDialogueSceneContinous(new DialoguePair("dialogue_hint_007", GOD.Settings.settingsIngameUI.girlAwayExplanationTime));
            GlobalParameters.WasGirlAwayFromBoy = true;

            XMLFileWriter.WriteLevelData(false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Environment and music groups take CurrentMusicVolume, while the SFX group and the voice
    /// AudioComponent take CurrentSoundEffectsVolume, each divided by 3; for example, a stored 1.5
    /// becomes 0.5. An absent tagged object is skipped silently; a missing component logs a
    /// warning.
    /// </summary>
    public void AdjustSoundVolumes()
    {
        // update volume of groups
        GameObject environmentAudioMaster = GameObject.FindGameObjectWithTag("AudioEnvironment");
        if (environmentAudioMaster)
        {
            Fabric.GroupComponent envGroup;
            envGroup = environmentAudioMaster.GetComponent<Fabric.GroupComponent>();
            if (envGroup)
            {
                envGroup.Volume = GlobalParameters.CurrentMusicVolume / 3f;
            }
            else
            {
                Debug.LogWarning("God::Start: " + environmentAudioMaster + " has no GroupComponent!");
            }
        }

        GameObject musicAudioMaster = GameObject.FindGameObjectWithTag("AudioMusic");
        if (musicAudioMaster)
        {
            Fabric.GroupComponent musicGroup;
            musicGroup = musicAudioMaster.GetComponent<Fabric.GroupComponent>();
            if (musicGroup)
            {
                musicGroup.Volume = GlobalParameters.CurrentMusicVolume / 3f;
            }
            else
            {
                Debug.LogWarning("God::Start: " + musicAudioMaster + " has no GroupComponent!");
            }
        }

        GameObject sfxAudioMaster = GameObject.FindGameObjectWithTag("AudioSFX");
        if (sfxAudioMaster)
        {
            Fabric.GroupComponent sfxGroup;
            sfxGroup = sfxAudioMaster.GetComponent<Fabric.GroupComponent>();
            if (sfxGroup)
            {
                sfxGroup.Volume = GlobalParameters.CurrentSoundEffectsVolume / 3f;
            }
            else
            {
                Debug.LogWarning("God::Start: " + sfxAudioMaster + " has no GroupComponent!");
            }
        }

        GameObject voiceAudioMaster = GameObject.FindGameObjectWithTag("AudioVoice");
        if (voiceAudioMaster)
        {
            Fabric.AudioComponent voiceGroup;
            voiceGroup = voiceAudioMaster.GetComponent<Fabric.AudioComponent>();
            if (voiceGroup)
            {
                voiceGroup.Volume = GlobalParameters.CurrentSoundEffectsVolume / 3f;
            }
            else
            {
                Debug.LogWarning("God::Start: " + voiceAudioMaster + " has no GroupComponent!");
            }
        }
    }

    #endregion

    #region Private Game Logic

    /// <summary>
    /// Builds positionIDMap from every object tagged "Checkpoint". Objects without a Checkpoint
    /// component are skipped with a warning, and duplicate IDs keep the last position found.
    /// </summary>
    private void GetCheckpointsFromScene()
    {
        GameObject[] checkpoints = GameObject.FindGameObjectsWithTag("Checkpoint");
        if (checkpoints.Length <= 0)
        {
            Debug.LogWarning("God::GetCheckpointsFromScene:" + gameObject.name + ":No level Checkpoints setup in scene");
            return;
        }

        foreach (GameObject go in checkpoints)
        {
            Checkpoint cp = go.GetComponent<Checkpoint>();
            if (cp == null)
            {
                Debug.LogWarning("God::GetCheckpointsFromScene:" + gameObject.name + ":no checkpoint script found on: " + go.name);
                continue;
            }

            positionIDMap[cp.ID] = go.transform.position + cp.spawnPositionOffset;
        }

        // Compares the entry count with the spawnpoint ID. For example, 2 checkpoints and
        // spawnpoint 3 warn here; a spawnpoint ID still missing from the map is reported later by
        // OnPlayerRespawn.
        if (positionIDMap.Count < GlobalParameters.CurrentSpawnpoint)
        {
            Debug.LogWarning("God::GetCheckpointsFromScene:" + gameObject.name + ":Checkpoint to load not setup in scene - try with checking the checkpoints IDs");
        }

        return;
    }

    private void OnThemeChange(string theme)
    {
        // Recorded so the next OnPlayerRespawn can stop this track before the saved one is
        // replayed.
        GlobalParameters.CurrentPlayingTheme = theme;
    }

    private void OnEnvChange(string env)
    {
        GlobalParameters.CurrentPlayingEnv = env;
    }

    private void OnActivateCutscene()
    {
        CutsceneActive = true;
    }

    private void OnDeactivateCutscene()
    {
        CutsceneActive = false;
    }

    #region Coin

    /// <summary>
    /// The first coin plays "SFX_General_Coin_1" and the next plays "_2", alternating from there,
    /// with the sound placed at the boy player.
    /// </summary>
    private void OnCoinCollected()
    {
        if (coinCollected)
        {
            FabricUtility.PlaySound("SFX_General_Coin_2", BoyPlayerController.gameObject);
            coinCollected = false;
        }
        else
        {
            FabricUtility.PlaySound("SFX_General_Coin_1", BoyPlayerController.gameObject);
            coinCollected = true;
        }
    }

    #endregion

    #endregion

}
