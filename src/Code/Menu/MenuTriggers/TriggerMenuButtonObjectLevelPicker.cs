using UnityEngine;
using System;

/// <summary>
/// Additional appearance state for minimap-menu
/// </summary>
public class TriggerMenuButtonObjectLevelPicker: TriggerMenuButtonObject
{
	//Object to enable if pathToNextLevel is unlocked
	public GameObject pathToNextLevelActive;
	//Object to enable if pathToNextLevel is locked
	public GameObject pathToNextLevelInactive;
	
	/// <summary>
	/// Badge objects reflecting the best badge stored for levelToLoad.
	/// </summary>
	public GameObject collectedBatchBronze;
	public GameObject collectedBatchSilver;
	public GameObject collectedBatchGold;
	
	//Level to load
	public string levelToLoad;
	
	/// <summary>
	/// Runs on every state change. Badges change only when a high score exists for levelToLoad, and
	/// otherwise keep their scene state.
	/// </summary>
	protected override void UpdateButtonAppearance()
	{
		//Update to generic Button - Look
		base.UpdateButtonAppearance();
		
		//Disable/Enable badges
		if(GlobalParameters.HighScores.ContainsKey(levelToLoad))
		{
			this.collectedBatchBronze.SetActiveRecursively(
				GlobalParameters.HighScores[levelToLoad].BestBadge==HighScore.Badge.BRONZE);
			this.collectedBatchSilver.SetActiveRecursively(
				GlobalParameters.HighScores[levelToLoad].BestBadge==HighScore.Badge.SILVER);
			this.collectedBatchGold.SetActiveRecursively(
				GlobalParameters.HighScores[levelToLoad].BestBadge==HighScore.Badge.GOLD);
		}
	}
}
