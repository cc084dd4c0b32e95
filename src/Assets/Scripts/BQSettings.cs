using UnityEngine;

/// <summary>
/// All tuning of the game, on the GOD object; every script reads it through God.GOD.Settings.
/// The default values live in the settings classes (SettingsManager.cs).
/// </summary>
public class BQSettings : MonoBehaviour
{
	public SettingsBoy settingsBoy;
	public SettingsGirl settingsGirl;
	public SettingsEnemies settingsEnemies;
	public SettingsBQCamera settingsBQCamera;
	public SettingsDialogue settingsDialogue;
	public SettingsIngameUI settingsIngameUI;
	public SettingsScore settingsScore;
	public SettingsCoin settingsCoin;
}
