/*
 * Refreshes the options menu labels so their UV names show the current quality level, full screen
 * flag and music and effect volumes. Awake publishes the instance in the static MANAGER field and
 * warns about unset references. Start then sets every label once, and the public Update methods
 * can be called again through MANAGER after a setting changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class OptionsManager : MonoBehaviour {

	public static OptionsManager MANAGER;

	public TriggerMenuLabel qualitySettingsLabel;
	public List<string> qualitySettingsUVNames;

	public TriggerMenuButtonPlane fullScreenButton;

	public TriggerMenuLabel musicVolumeLabel;

	public TriggerMenuLabel soundEffectsVolumeLabel;

	void Awake() {

		MANAGER = this;

		if (qualitySettingsLabel == null) {
			Debug.LogWarning("OptionsManager::Awake: qualitySettingsButton is null!");
		}

		if (musicVolumeLabel == null) {
			Debug.LogWarning("OptionsManager::Awake: musicVolumeButton is null!");
		}

		if (soundEffectsVolumeLabel == null) {
			Debug.LogWarning("OptionsManager::Awake: soundEffectsVolumeButton is null!");
		}

		if (fullScreenButton == null) {
			Debug.LogWarning("OptionsManager::Awake: fullScreenButton is null!");
		}

		// This is only a warning: a list shorter than the enum count makes
		// UpdateQualityLevelButton index past its end for the higher levels.
		if (qualitySettingsUVNames.Count != Enum.GetValues(typeof(QualityLevel)).Length) {
			Debug.LogWarning("OptionsManager::Awake: Size of qualitySettingsUVNames must be " + Enum.GetValues(typeof(QualityLevel)).Length + "!");
		}

	}

	void Start() {
		UpdateQualityLevelButton();
		UpdateFullScreenButton();
		UpdateMusicVolumeButton();
		UpdateSoundEffectsVolumeButton();
	}

	public void UpdateQualityLevelButton() {
		qualitySettingsLabel.UVName = qualitySettingsUVNames[QualitySettings.GetQualityLevel()]; 
	}

	public void UpdateMusicVolumeButton() {
		// A volume of 3 gives "gen_3"; zero or less gives "gen_off".
		musicVolumeLabel.UVName = GlobalParameters.CurrentMusicVolume > 0 ? "gen_" + GlobalParameters.CurrentMusicVolume : "gen_off";
	}

	public void UpdateSoundEffectsVolumeButton() {
		soundEffectsVolumeLabel.UVName = GlobalParameters.CurrentSoundEffectsVolume > 0 ? "gen_" + GlobalParameters.CurrentSoundEffectsVolume : "gen_off";
	}

	public void UpdateFullScreenButton() {
		fullScreenButton.UVName = GlobalParameters.CurrentFullScreen ? "gen_off" : "gen_on";
		
	}

}
