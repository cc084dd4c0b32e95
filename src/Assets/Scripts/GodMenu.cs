/*
 * Sets up the main menu. Awake sets the static GodMenu.GOD, parses game and level data and marks
 * which level buttons are selectable from GlobalParameters.HighestLevel. Start places the menu
 * camera on the initial screen object, shows only the MenuGroup screen with that name and applies
 * the stored audio volumes. Update polls BQInput only while no God instance exists, so input is
 * read once per frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// God menu.
/// 
/// Provides access to important game objects in main menu, init everything when scene is loaded.
/// </summary>
public class GodMenu : MonoBehaviour {

    public static GodMenu GOD;

    public List<TriggerMenuButton> levelButtons;
    public Camera menuCamera;

	private void Awake()
	{
	    GOD = this;

        // load game-level-related data
        XMLParser.ParseGameData();
        // Level data is parsed here, before the button loop, which reads
        // GlobalParameters.HighestLevel.
        XMLParser.ParseLevelData();

	    if (menuCamera == null)
	    {
	        Debug.LogWarning("GodMenu::Awake: menuCamera is null!");
	    }

        if (levelButtons.Count < GlobalParameters.HighestLevel)
        {
            Debug.LogWarning("GodMenu::Awake: levelButtons must include at least " + GlobalParameters.HighestLevel + " elements!");
        }
        
	    for (int i = 0; i < levelButtons.Count; i++)
	    {
	        // Button 0 is always selectable; any other index needs i < HighestLevel - 1. For
	        // example, HighestLevel 3 makes buttons 0 and 1 selectable and button 2 not;
	        // HighestLevel 1 leaves only button 0.
	        levelButtons[i].selectable = (i == 0) || (i < GlobalParameters.HighestLevel - 1);
	    }
	}

    private void Start()
    {
        // get cam pos of init screen
        GameObject initialScreen = GameObject.Find(GlobalParameters.InitalMenuScreen);
        if (initialScreen == null)
        {
            Debug.LogWarning("GodMenu::Awake: unable to setup initial menu screen, can not find " + GlobalParameters.InitalMenuScreen + " in scene!");
        }
        else
        {
            // The camera copies both the position and the rotation of the screen object named by
            // InitalMenuScreen.
            menuCamera.transform.position = initialScreen.transform.position;
            menuCamera.transform.rotation = initialScreen.transform.rotation;

            // show initial screen
            GameObject[] screens = GameObject.FindGameObjectsWithTag("MenuGroup");
            // All screens are switched off first and then every one whose name matches is switched
            // on, so the order in which they are found does not matter.
            foreach (GameObject go in screens)
            {
                go.active = false;
            }
            foreach (GameObject go in screens)
            {
                if (go.name == GlobalParameters.InitalMenuScreen)
                    go.active = true;
            }
        }

        AdjustSoundVolumes();
    }

    private void Update()
    {
        // Unity's overloaded == also treats a destroyed God as null, so menu polling resumes once
        // a level's God is gone.
        if (God.GOD == null)
        {
            BQInput.UpdateInput();
        }
    }

    /// <summary>
    /// Same volume rule as God.AdjustSoundVolumes: music volume divided by 3 for the environment
    /// and music groups, sound-effects volume divided by 3 for the SFX group and voice component.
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
}
