using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills the counters and labels from the finished level, saves the high score, shows a badge after
/// showBadgesAfter and hides itself after displayTime seconds.
/// </summary>
public class FinishingScreenManager : Trigger
{
	//Game point sum without timebonus
	public SwitchableScoreCounter gamePointsWithoutTimeBonus;
	//Game Point Sum with time bonus
	public SwitchableScoreCounter gamePointsWithTimeBonus;
	public SwitchableScoreCounter timeBonusPoints;
	//Amount of major collectibles collected at end of level
	public ProgressCounter amountMajorCollectibles;
	//Amount of minor collectibles collected at end of level
	public ProgressCounter amountMinorCollectibles;
	//Amount of time spent at end of level
	public ProgressCounter amountFinishTime;
	
	//The Title-Text at FinishingScreen (name of level)
	public TriggerMenuLabel interfaceFinishTitle;
	//The Minor collectibles Leveldescription - text
	public TriggerMenuLabel interfaceFinishMinor;
	//The Major collectibles Leveldescription - text
	public TriggerMenuLabel interfaceFinishMajor;
	//The labels to enable
	public List<TriggerMenuLabel> labelsToEnable;
	
	public GameObject badgeGold;
	public GameObject badgeSilver;
	public GameObject badgeBronze;
	public float showBadgesAfter;
	
	private float currentDisplayTime;
	
	public bool lockInput=true;
	public float displayTime=15.0f;
	private bool[] lastLocked= new bool[BQInput.maxFlagsSet];
	
	//Placeholder for current entry in highscoreTable
	private HighScore currentHighScore = new HighScore();
	
	//Prevents message-initialization at startup of game
	private bool initialEnabled=true;
	
	void OnEnable()
	{
		// The first enable and disable at startup are skipped. OnDisable clears this flag on that
		// first disable, so every later enable runs the setup.
		if(initialEnabled)
		{
			//Nothing need for startup-initialization done
			return;
		}
		
		if(gamePointsWithoutTimeBonus==null)
			Debug.LogWarning("FinishingScreenManager::Awake: gamePointsWithoutTimeBonus is null!");
		else if(God.GOD!=null)
		{
			
			gamePointsWithoutTimeBonus.startScore=0;
			gamePointsWithoutTimeBonus.finalScore=God.GOD.LevelScoreManager.CurrentScore;
		}
		
		if(gamePointsWithTimeBonus==null)
			Debug.LogWarning("FinishingScreenManager::Awake: gamePointsWithTimeBonus is null!");
		else if(God.GOD!=null)
		{
			
			// Counts from the level score up to score plus time bonus, and that total is saved as
			// the high score. Example: 1200 + 300 shows 1200 to 1500.
			gamePointsWithTimeBonus.startScore=God.GOD.LevelScoreManager.CurrentScore;
			gamePointsWithTimeBonus.finalScore=
				God.GOD.LevelScoreManager.CurrentScore+God.GOD.LevelScoreManager.TimeBonusScore;
			currentHighScore.HighestScore= gamePointsWithTimeBonus.finalScore; 
		}
		
		//Set timebonus points
		if(timeBonusPoints==null)
			Debug.LogWarning("FinishingScreenManager::Awake: timeBonusPoints is null!");
		else if(God.GOD!=null)
		{
			// The bonus counts down to zero while the total above counts up.
			timeBonusPoints.startScore=God.GOD.LevelScoreManager.TimeBonusScore;
			timeBonusPoints.finalScore=0;
		}
		
		//Set AmountMajorCollectibles
		if(amountMajorCollectibles==null)
			Debug.LogWarning("FinishingScreenManager::Awake: amountMajorCollectibles is null!");
		else if(God.GOD!=null)
		{
			// With no major coins in the level, the label is hidden and removed from
			// labelsToEnable so the loops below leave it alone. The removal also holds for later
			// showings.
			if(God.GOD.LevelScoreManager.OverallAmountMajorCoins>0)
			{
				amountMajorCollectibles.firstDigits=
					God.GOD.LevelScoreManager.MajorCount.NormalCount+
						God.GOD.LevelScoreManager.MajorCount.SuperModeCount;
				amountMajorCollectibles.secondDigits=
					God.GOD.LevelScoreManager.OverallAmountMajorCoins;
				amountMajorCollectibles.SetTextures();
				//Save highscorevalues
				currentHighScore.SelectedAllMajorCollectibles=amountMajorCollectibles.firstDigits==
							amountMajorCollectibles.secondDigits;
			}
			else //Disable that text-label
			{
				interfaceFinishMajor.gameObject.SetActiveRecursively(false);
				labelsToEnable.Remove(interfaceFinishMajor);	
			}	
		}
		
		//Set AmountMinorCollectibles
		if(amountMinorCollectibles==null)
			Debug.LogWarning("FinishingScreenManager::Awake: amountMinorCollectibles is null!");
		else if(God.GOD!=null)
		{
			amountMinorCollectibles.firstDigits=
				God.GOD.LevelScoreManager.GetGameCount("Coin");
			amountMinorCollectibles.secondDigits=
				God.GOD.LevelScoreManager.OverallAmountCoins;
			amountMinorCollectibles.SetTextures();
		}
		
		//Set AmountFinishTime
		if(amountFinishTime==null)
			Debug.LogWarning("FinishingScreenManager::Awake: amountFinishTime is null!");
		else if(God.GOD!=null)
		{
			// Example: 754.8 s shows 12 and 34. From 1800 s on the display stops at 30:00, but the
			// high score keeps the real whole seconds.
			if(God.GOD.PassedGameTime<30*60)
			{
				amountFinishTime.firstDigits=(int)(God.GOD.PassedGameTime/60);
				amountFinishTime.secondDigits=(int)(God.GOD.PassedGameTime%60);	
			}
			else
			{
				amountFinishTime.firstDigits=30;
				amountFinishTime.secondDigits=00;
			}
			
			//Save Highscorevalues
			currentHighScore.FastestTime=(int)God.GOD.PassedGameTime;
			amountFinishTime.SetTextures();
		}
		
		//Set TitelLabel
		if(interfaceFinishTitle==null)
			Debug.LogWarning("FinishingScreenManager::Awake: interfaceFinishTitle is null!");
		else{
			interfaceFinishTitle.UVName=
				"fin_title_"+GlobalParameters.CurrentLevel;
		}
		
		//Set label prefix
		if(interfaceFinishMinor==null)
			Debug.LogWarning("FinishingScreenManager::Awake: interfaceFinishMinor is null!");
		else{
			interfaceFinishMinor.UVName=
				"fin_coll_"+GlobalParameters.CurrentLevel;
		}
		
		//Activate Switchables
		TriggerAllSwitchables(true);
		
		//Lock Input
		if(lockInput)
		{
			// Saved before locking so OnDisable can restore it.
			lastLocked =BQInput.Locked;
			BQInput.Locked=BQInput.Input_AllLocked;
		}
		
		//Initialize Time left of displayed Screen
		currentDisplayTime=0.0f;
		
		//Activate all remaining LabelsToEnable
		foreach(TriggerMenuLabel triggerLabel in labelsToEnable)
		{
			if(triggerLabel==null)
				Debug.LogWarning("FinishingScreenManager::OnEnable: entry in labelsToEnable is null!");
			else	
				triggerLabel.gameObject.active=true;	
		}
		
		//Determine badge
		if(badgeBronze!=null&&badgeSilver!=null&&badgeGold!=null)
		{
			// Thresholds are strict, so a score equal to the gold threshold gets silver.
			if(currentHighScore.HighestScore>God.GOD.Settings.settingsScore.pointsForGoldBadge)
   				currentHighScore.BestBadge = HighScore.Badge.GOLD;
   			else if(currentHighScore.HighestScore>God.GOD.Settings.settingsScore.pointsForSilverBadge)
   				currentHighScore.BestBadge = HighScore.Badge.SILVER;
   			else
   				currentHighScore.BestBadge = HighScore.Badge.BRONZE;
			
		}
		else
			Debug.LogWarning("FinishingScreenManager::OnEnable: At least one of the badge object is null!");
			
		//Save Highscorevalues
		GlobalParameters.SaveHighScore(ref currentHighScore);
		
		//Play sound
		FabricUtility.PlaySound("SFX_UI_FinishScreen");
	}
	
	/// <summary>
	/// Time.deltaTime is used, so this timer stops while timeScale is 0. Deactivating the object
	/// runs OnDisable. Badges are switched on once, while all three are still inactive.
	/// </summary>
	void Update()
	{
		//MyMenu is only active for a limited Time
		if((currentDisplayTime+= Time.deltaTime)>displayTime)
		{
			//Shutdown FinishingScreen
			this.gameObject.SetActiveRecursively(false);
		}
		else if(!badgeBronze.active&&!badgeGold.active&&!badgeSilver.active
				&&currentDisplayTime>showBadgesAfter)
		{
			//Display Badges
			badgeGold.
				SetActiveRecursively(
					currentHighScore.BestBadge==HighScore.Badge.GOLD);	
			badgeSilver.
				SetActiveRecursively(
					currentHighScore.BestBadge==HighScore.Badge.SILVER);
			badgeBronze.
				SetActiveRecursively(
					currentHighScore.BestBadge==HighScore.Badge.BRONZE);	
			
		}
	}
	
	void OnDisable()
	{
		//Skip the initial disable at startup
		if(initialEnabled)
		{
			initialEnabled=false;
			return;
		}
					
		//Desactivate Switchables
		TriggerAllSwitchables(false);
		
		//Unlock input
		if(lockInput)
		{
			BQInput.Locked=lastLocked;
		}
		
		//Desactivate all remaining LabelsToEnable
		foreach(TriggerMenuLabel triggerLabel in labelsToEnable)
		{
			if(triggerLabel==null)
				Debug.LogWarning("FinishingScreenManager::OnDisable: entry in labelsToEnable is null!");
			else	
				triggerLabel.gameObject.active=false;	
		}
	}
}
