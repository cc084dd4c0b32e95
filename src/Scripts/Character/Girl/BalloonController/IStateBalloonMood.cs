/*
 * Mood states for the balloon's state machine, which share the static Happiness value that each
 * Enter sets from balloon settings. Each state subscribes to Messenger events in Enter and removes
 * the same handlers in Exit, so only the current mood reacts. "decrease mood" steps down from
 * enthusiastic to motivated to grumpy to not-playing, and "super mode!" jumps to enthusiastic.
 * Grumpy also runs a countdown that returns it to motivated.
 */
using UnityEngine;

public abstract class IStateBalloonMood : FSMState<BalloonController>
{

	// fading between boy states with different mood states, so mood transition will path as follows:
	// a) <agile state> -> <emotional state> -> <agile state>
	// b) <emotional state> -> <agile state> -> <emotional state>
	
	protected static float happiness;
	/// <summary>
	/// The key the facial animation uses to look up this mood's face in its UV entries.
	/// </summary>
	public string FacialAnimationID;

	/// <summary>
	/// The states read and write this property, not the happiness field.
	/// </summary>
	public static float Happiness
	{
		get; 
		protected set;
	}

	
	// must ensure fading between those states before leaving or entering
}


/// <summary>
/// Exit plays a fade clip on the trail; Enter stops that clip and restores the trail time captured
/// in OnEnable.
/// </summary>
public sealed class StateBalloonMoodEnthusiastic : IStateBalloonMood
{
	
	private TrailRenderer particleTrailRenderer;
	private float trailStartTime;
	
	private void OnEnable()
	{
		particleTrailRenderer = God.GOD.BoyPlayerController.particleTrailEnthusiastic.GetComponent<TrailRenderer>();
		
		if(particleTrailRenderer == null)
		{
			Debug.LogWarning("StateBalloonMoodEnthusiastic::Start: particleTrailRenderer is null!");
			return;
		}
		
		trailStartTime = particleTrailRenderer.time;
	}
	
	public override void Enter(BalloonController balloonController)
	{
		Messenger.Invoke("update ingame mood ui");
		
		IStateBalloonMood.Happiness = balloonController.Settings.Behaviour.enthusiasticHappiness;
		
		Messenger.AddListener("decrease mood", OnDecreaseMood);
		Messenger.AddListener("super mode ended", OnSuperEnd);
		
		God.GOD.BoyPlayerController.ParticleSystemEnthusiastic.loop = true;
		God.GOD.BoyPlayerController.particleTrailEnthusiastic.SetActiveRecursively(true);
		God.GOD.BoyPlayerController.singleParticlesEnthusiastic.SetActiveRecursively(true);
		
		God.GOD.BoyPlayerController.particleTrailEnthusiastic.animation.Stop();
		particleTrailRenderer.time = trailStartTime;
	}
	
	public override void Execute(BalloonController balloonController)
	{
	}
	
	public override void Exit(BalloonController balloonController)
	{
		Messenger.RemoveListener("decrease mood", OnDecreaseMood);
		Messenger.RemoveListener("super mode ended", OnSuperEnd);
		
		God.GOD.BoyPlayerController.ParticleSystemEnthusiastic.loop = false;
		God.GOD.BoyPlayerController.particleTrailEnthusiastic.animation.Play("clip_trail_boy_fade");
	}
	
	/// <summary>
	/// The super-mode-ended message is handled by this state's own OnSuperEnd, so both messages
	/// lead to motivated.
	/// </summary>
	private void OnDecreaseMood()
	{
		Messenger.Invoke("super mode ended");
	}
	
	private void OnSuperEnd()
	{
		God.GOD.GirlBallonController.ChangeMoodState(God.GOD.GirlBallonController.bMStateMotivated);
	}
}

public sealed class StateBalloonMoodGrumpy : IStateBalloonMood
{
	
	private bool isRegainMoodActive;
	private float regainMoodTime;
	
	public override void Enter(BalloonController balloonController)
	{
		Messenger.Invoke("update ingame mood ui");
		
		isRegainMoodActive = false;
		
		IStateBalloonMood.Happiness = balloonController.Settings.Behaviour.grumpyHappiness;
		
		Messenger.AddListener("decrease mood", OnDecreaseMood);
		Messenger.AddListener("activate regain mood timer", OnActivateMoodTimer);
		Messenger.AddListener("deactivate regain mood timer", OnDeactivateMoodTimer);
		Messenger.AddListener("super mode!", OnSuperMode);

		// Entering grumpy starts the countdown at once.
		OnActivateMoodTimer();	// increase mood over time, except when sprinting
		
	}
	
	public override void Execute(BalloonController balloonController)
	{
		// Happiness falls by one per second from grumpyHappiness; for example, 10 becomes 7 after
		// 3 s.
		IStateBalloonMood.Happiness -= Time.deltaTime;
		
		// regain mood
		if(isRegainMoodActive)
		{
			regainMoodTime -= Time.deltaTime;
			
			// Changing state runs Exit, which unsubscribes these listeners.
			if(regainMoodTime <= 0.0f)
			{
				Messenger.Invoke("increase mood");
				balloonController.ChangeMoodState(balloonController.bMStateMotivated);
			}
		}
		
	}
	
	public override void Exit(BalloonController balloonController)
	{
		Messenger.RemoveListener("decrease mood", OnDecreaseMood);
		Messenger.RemoveListener("activate regain mood timer", OnActivateMoodTimer);
		Messenger.RemoveListener("deactivate regain mood timer", OnDeactivateMoodTimer);
		Messenger.RemoveListener("super mode!", OnSuperMode);
	}
	
	private void OnDecreaseMood()
	{
		God.GOD.GirlBallonController.ChangeMoodState(God.GOD.GirlBallonController.bMStateNotPlaying);
	}
	
	private void OnActivateMoodTimer()
	{
		// A repeated activate message does not restart a running countdown; after a deactivate
		// message, the next one starts from the full time.
		if(!isRegainMoodActive)
		{
			regainMoodTime = God.GOD.Settings.settingsBoy.regainMoodTime;
			isRegainMoodActive = true;
		}
	}
	
	private void OnDeactivateMoodTimer()
	{
		isRegainMoodActive = false;
	}
	
	private void OnSuperMode()
	{
		God.GOD.GirlBallonController.ChangeMoodState(God.GOD.GirlBallonController.bMStateEnthusiastic);
	}
}

public sealed class StateBalloonMoodMotivated : IStateBalloonMood
{

	public override void Enter(BalloonController balloonController)
	{
		Messenger.Invoke("update ingame mood ui");
		
		IStateBalloonMood.Happiness = balloonController.Settings.Behaviour.motivatedHappiness;
		
		Messenger.AddListener("decrease mood", OnDecreaseMood);
		Messenger.AddListener("super mode!", OnSuperMode);
	}

	public override void Execute(BalloonController balloonController)
	{
	}
	
	public override void Exit(BalloonController balloonController)
	{
		Messenger.RemoveListener("decrease mood", OnDecreaseMood);
		Messenger.RemoveListener("super mode!", OnSuperMode);
	}
	
	private void OnDecreaseMood()
	{
		God.GOD.GirlBallonController.ChangeMoodState(God.GOD.GirlBallonController.bMStateGrumpy);	
	}
	
	private void OnSuperMode()
	{
		God.GOD.GirlBallonController.ChangeMoodState(God.GOD.GirlBallonController.bMStateEnthusiastic);
	}
}
