using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// This script calculates the score for the player, collects statistics about what he/she missed, and plays with the moods.
/// </summary>
public class ScoreManager : MonoBehaviour {

	
	public GameObject 	superModeStartingSoundObject;
	public GameObject 	superModeLoopSoundObject;
	

	float 				superModeActivationTimer;

	float 				superModeTimer;
	
	bool 				superModeActivationTimerActive;

	int					superModeActivationScore;
	int					lastSuperModeActivationScore;

	int					superModeMultiplier;

	bool				signalizedBlink;

	Fabric.AudioComponent superModeAudioOneshot;
	Fabric.AudioComponent superModeAudioLoop;

	bool startedOneShot = false;
	bool startedLoop = false;

	
	/// <summary>
	/// Gets the collected items in game.
	/// </summary>
	/// <value>The collected items in game.</value>
	/// <remarks>
	/// 	Should never be null, at least after some no-intro-music-level. 
	/// </remarks>
	public Dictionary<string, ItemCount> CollectedItemsInGame { get; set; }
	
	
	/// <summary>
	/// Gets or sets the current score.
	/// </summary>
	/// <value>The current score.</value>
	/// <remarks>
	/// 	This is our main progress tracker. 
	/// </remarks>
	public int CurrentScore { get; set; }

	/// <summary>
	/// Gets the time bonus score in the end when player finished a level.
	/// </summary>
	/// <value>The time bonus score.</value>
	public int TimeBonusScore {
		// Seconds left times points per second, never negative. E.g. max 300, passed 240, 10
		// points per second gives 600. Overtime gives 0.
		get {return (int) (Mathf.Max(0, God.GOD.Settings.settingsScore.maxTimeForLevel - God.GOD.PassedGameTime) * God.GOD.Settings.settingsScore.pointsForSecondsLeft);}
	}

	/// <summary>
	/// Gets or sets the major coin counts collected, split into supermode and nonsupermode counts.
	/// </summary>
	/// <value>The major count.</value>
	public ItemCount MajorCount { get; set; }
	
	
	/// <summary>
	/// Gets the overall amounts of coins, without the MajorCoins.
	/// </summary>
	/// <value>The overall amount coins.</value>
	public int OverallAmountCoins { get; set; }

	
	/// <summary>
	/// Gets the overall amounts of majors.
	/// </summary>
	/// <value>The overall (amount of) major coins.</value>
	public int OverallAmountMajorCoins { get; set; }

	/// <summary>
	/// Gets a value indicating whether this <see cref="ScoreManager"/> superMode timer is active
	/// </summary>
	/// <value><c>true</c> if superMode timer is active; otherwise, <c>false</c>.</value>
	public bool superModeTimerActive {get; private set;}


	/// <summary>
	/// The moodProgressDown.
	/// </summary>
	private int moodProgressDown = 21;
	
	/// <summary>
	/// The last progress.
	/// </summary>
	private int lastProgressUpdate = 1;

	private Dictionary<string, int> multipliersForTag = new Dictionary<string, int> ();
	
	
	
	private void Awake() {		
		if(CollectedItemsInGame == null) {
			CollectedItemsInGame = new Dictionary<string, ItemCount>();
		}

		superModeActivationTimer = God.GOD.Settings.settingsScore.superModeActivationTime;
		superModeMultiplier = God.GOD.Settings.settingsScore.enthusiasticMultipier;
		
		superModeTimer = 0;
		
		// Cleared first because Dictionary.Add throws on a key that already exists.
		multipliersForTag.Clear ();
		multipliersForTag.Add ("Coin", God.GOD.Settings.settingsScore.coinMultiplier);
		multipliersForTag.Add ("Crawler", God.GOD.Settings.settingsScore.crawlerMultiplier);
		// Enemy shares the crawler multiplier.
		multipliersForTag.Add ("Enemy", God.GOD.Settings.settingsScore.crawlerMultiplier);
		multipliersForTag.Add ("MajorCoin", God.GOD.Settings.settingsScore.majorCoinMultiplier);
		
		OverallAmountCoins = GameObject.FindGameObjectsWithTag("Coin").Length;
		// Becomes 3 if any MajorCoin exists, however many are placed, and 0 otherwise.
		OverallAmountMajorCoins = GameObject.FindGameObjectsWithTag("MajorCoin").Length == 0 ? 0 : 3;
		MajorCount = new ItemCount ();

		if(superModeStartingSoundObject == null) {
			Debug.LogWarning("No super mode starting sound object found!");
		} else {
			superModeAudioOneshot = superModeStartingSoundObject.GetComponent<Fabric.AudioComponent>();
			if(superModeAudioOneshot == null) {
				Debug.LogWarning("No audio component on super mode starting sound object found!");
			}
		}

		if(superModeLoopSoundObject == null) {
			Debug.LogWarning("No super mode loop sound object found!");
		} else {
			superModeAudioLoop = superModeLoopSoundObject.GetComponent<Fabric.AudioComponent>();
			if(superModeAudioLoop == null) {
				Debug.LogWarning("No audio component on super mode loop sound object found!");
			}
		}

	}

	/// <summary>
	/// Every listener here must be removed in OnDisable with the same name and handler. "the player
	/// is now really dead" has two handlers, run in this order.
	/// </summary>
	private void OnEnable() {
		
		Messenger.AddListener("super mode!", OnSuperMode);
		Messenger.AddListener("super mode ended", OnSuperModeEnd);
		Messenger.AddListener("the player is now really dead", OnSuperModeEnd);

		Messenger.AddListener("coin collected", OnCollectedCoin);
		Messenger.AddListener("major coin collected", OnCollectedMajorCoin);
		
		Messenger.AddListener("enemy is dead, long live the enemy!", OnKilledEnemy);
		
		Messenger.AddListener("the player is now really dead", OnPlayerDead);
	}

	
	private void OnDisable() {
		
		Messenger.RemoveListener("super mode!", OnSuperMode);
		Messenger.RemoveListener("super mode ended", OnSuperModeEnd);
		Messenger.RemoveListener("the player is now really dead", OnSuperModeEnd);

		Messenger.RemoveListener("coin collected", OnCollectedCoin);
		Messenger.RemoveListener("major coin collected", OnCollectedMajorCoin);
		
		Messenger.RemoveListener("enemy is dead, long live the enemy!", OnKilledEnemy);

		Messenger.RemoveListener("the player is now really dead", OnPlayerDead);
	}
	
	// Use this for initialization
	void Start () {

		// Replaces the dictionary and drops anything counted before Start when
		// GlobalParameters.ItemBoard is null.
		if(GlobalParameters.ItemBoard == null) {
			CollectedItemsInGame = new Dictionary<string, ItemCount>();
		}

		CurrentScore = 0;
		superModeTimerActive = false;

		// Lets the UI show the reset score of 0.
		Messenger.Invoke ("update ingame score ui");
	}

	// Update is called once per frame
	void Update () {
		if(superModeActivationTimerActive) {
			
			superModeActivationTimer -= Time.deltaTime;
			
			if(superModeActivationTimer <= 0) {
				ResetSuperModeActivationTimer();
				superModeTimer = 0;
			} else {
				// OnSuperMode runs synchronously and clears the activation counters and flag, so
				// this fires once per threshold crossing.
				if(superModeActivationScore >= God.GOD.Settings.settingsScore.superModeActivationScore) {
					Messenger.Invoke("super mode!");
				}
			}
			
			
			if(superModeActivationScore != lastSuperModeActivationScore) {

				// Integer progress out of 10. E.g. 3 items of a threshold of 5 gives 6.
				int progress = (superModeActivationScore * 10) / God.GOD.Settings.settingsScore.superModeActivationScore;
				Messenger<int>.Invoke("update super mode up ui", progress);
				lastSuperModeActivationScore = superModeActivationScore;
			}

			// The blink message is a toggle. It is sent once when the timer drops to the threshold
			// and again when a new item pushes it back above.
			if(superModeActivationTimer <= God.GOD.Settings.settingsIngameUI.startingBlinkProgress && !signalizedBlink) {
				Messenger.Invoke("blink! (player is invincible)");
				signalizedBlink = true;
			}

			if(signalizedBlink && superModeActivationTimer > God.GOD.Settings.settingsIngameUI.startingBlinkProgress) {
				Messenger.Invoke("blink! (player is invincible)");
				signalizedBlink = false;
			}

		} 
		
		if(superModeTimerActive) {
			// When the timer reaches zero, "super mode ended" clears superModeTimerActive
			// synchronously, and the ratio below becomes 0.
			superModeTimer -= Time.deltaTime;
			
			if(superModeTimer <= 0) {
				Messenger.Invoke("super mode ended");
			}
			
			// Progress out of 21, truncated. E.g. 5 s of 10 s gives 10. It can exceed 21 when
			// gains push the timer past the maximum.
			moodProgressDown = (int) ((superModeTimer / God.GOD.Settings.settingsScore.maxSuperModeDuration) * 21f);
			if(moodProgressDown != lastProgressUpdate) {
				Messenger<int>.Invoke("update super mode down ui", moodProgressDown);
				lastProgressUpdate = moodProgressDown;
			}
		}
		
	}

	private void OnCollectedCoin() {
		IncreaseAmount("Coin");
	}
	
	/// <summary>
	/// Major coins skip IncreaseAmount. They neither feed the super mode counter nor get the super
	/// mode multiplier.
	/// </summary>
	private void OnCollectedMajorCoin() {
		if(superModeTimerActive) {
			MajorCount.SuperModeCount++;
		} else {
			MajorCount.NormalCount++;
		}

		FabricUtility.StopSound("SFX_General_MajorCoinAppear", gameObject);
		FabricUtility.PlaySound("SFX_General_MajorCoinCollect", God.GOD.BoyPlayerController.gameObject);

		// Dialogue plays only for the first three major coins. Later ones play none.
		switch (MajorCount.NormalCount + MajorCount.SuperModeCount) {
			case 1:
				God.GOD.DialogueManager.PlayDialogueScene(new DialoguePair("dialogue_g_feat_018", 0f));
				break;
			case 2:
				God.GOD.DialogueManager.PlayDialogueScene(new DialoguePair("dialogue_g_feat_019", 0f));
				break;
			case 3:
				God.GOD.DialogueManager.PlayDialogueScene(new DialoguePair("dialogue_g_feat_009", 0f));
				break;
		}

		CurrentScore += God.GOD.Settings.settingsScore.majorCoinMultiplier;
		Messenger.Invoke ("update ingame score ui");
	}
	
	private void OnKilledEnemy() {
		IncreaseAmount ("Crawler");
	}
	
	/// <summary>
	/// Each item either starts the activation window or restarts it at full length. During super
	/// mode, it extends the running timer instead.
	/// </summary>
	private void IncreaseAmount(string itemName) {

		if(!superModeTimerActive) {
			if(! superModeActivationTimerActive) {
				superModeActivationTimerActive = true;
			} else {
				superModeActivationTimer = God.GOD.Settings.settingsScore.superModeActivationTime;
			}
		}
		if(superModeTimerActive) {
			// The gain is checked before it is added, so the timer can overshoot. E.g. max 10,
			// timer 9.5, gain 1 gives 10.5.
			if(superModeTimer < God.GOD.Settings.settingsScore.maxSuperModeDuration) {
				superModeTimer += God.GOD.Settings.settingsScore.superModeTimeGain;
			}
		} else {
			superModeTimer += God.GOD.Settings.settingsScore.timeGain;
			superModeActivationScore += 1;
		}

		ItemCount itemCount;
		if(CollectedItemsInGame.ContainsKey(itemName)) {
			itemCount = CollectedItemsInGame[itemName];
			if(superModeTimerActive) {
				itemCount.SuperModeCount += 1;
			} else {
				itemCount.NormalCount += 1;
			}
			// Written back so the updated count is kept even if ItemCount is a value type.
			CollectedItemsInGame[itemName] = itemCount;
		} else {
			itemCount = new ItemCount();
			if(superModeTimerActive) {
				itemCount.SuperModeCount = 1;
			} else {
				itemCount.NormalCount = 1;
			}
			CollectedItemsInGame.Add(itemName, itemCount);
		}

		if (multipliersForTag.ContainsKey(itemName)) {
			// Tags without a multiplier are counted but score nothing. In super mode the score is
			// scaled, e.g. coin 10 times multiplier 3 gives 30.
			CurrentScore += multipliersForTag [itemName] * (superModeTimerActive ? superModeMultiplier : 1);
		}
		Messenger.Invoke ("update ingame score ui");
	
	}
	
	
	
	/// <summary>
	/// Resetting lastSuperModeActivationScore to 0 makes the next nonzero score send fresh
	/// progress.
	/// </summary>
	private void ResetSuperModeActivationTimer() {
		
		Messenger<int>.Invoke("update super mode up ui", 0);
		superModeActivationTimer = God.GOD.Settings.settingsScore.superModeActivationTime;
		superModeActivationTimerActive = false;
		superModeActivationScore = 0;
		lastSuperModeActivationScore = 0;
	}
	
	
	/// <summary>
	/// Raises the super mode event.
	/// </summary>
	/// <remarks>
	/// 	Switch your animations and effects here, etc.
	/// </remarks>
	private void OnSuperMode() {
		// The activation reset comes after these lines, which also stops the activation window
		// during super mode.
		superModeTimer = God.GOD.Settings.settingsScore.startingSuperModeDuration;
		superModeTimerActive = true;
		ResetSuperModeActivationTimer();

		FabricUtility.PlaySound ("Theme_Enthusiastic_OneShot");
	}
	
	
	
	/// <summary>
	/// Runs both when super mode ends and when the player dies.
	/// </summary>
	private void OnSuperModeEnd() {
		
		superModeTimer = 0;
		superModeTimerActive = false;
		moodProgressDown = 0;
		Messenger<int>.Invoke("update super mode up ui", 0);
		lastProgressUpdate = 0;

	}
	
	/// <summary>
	/// Gets the game count of the item.
	/// </summary>
	/// <returns>Count of this item in this level</returns>
	/// <param name="itemName">Item name.</param>
	public int GetGameCount(string itemName) {
		
		return CollectedItemsInGame.ContainsKey(itemName) ? CollectedItemsInGame[itemName].NormalCount + CollectedItemsInGame[itemName].SuperModeCount : 0;
		
	}

	private void StopSuperModeSound() {

		float volume = superModeAudioLoop.Volume;

		AudioClip clip = superModeAudioLoop._audioClip;
		superModeAudioLoop.Volume = 0;

		superModeAudioLoop.SetAudioClip(null, null);

		FabricUtility.StopSound("Theme_Enthusiastic_Loop");

		superModeAudioLoop.SetAudioClip(clip, null);
		superModeAudioLoop.Volume = volume;

	}

	private void OnPlayerDead() {
		ResetSuperModeActivationTimer ();
	}
	
}
