/*
 * Drives the boy's legacy Unity Animation component. Awake looks up each clip by its string ID,
 * caches its AnimationState, and sets its wrap mode, layer, spine-only mixing and speed. The
 * player's state machine calls the public On* methods to crossfade to the clip for the current
 * action. Most of them pick the "bg_" variant when PlayerController.HasGirl is true and often pass
 * the event on to the girl's GirlAnimationBlend. Messenger events registered in OnEnable drive
 * catching, releasing, head shaking and dying. Each frame, Update counts down the death and
 * sword-away timers and advances the grab, catch and pick sequences, which share several flags and
 * all finish by invoking "catch girl". LateUpdate then turns the head toward the girl on top of
 * the animated pose.
 */
using UnityEngine;

public class PlayerAnimationBlend : MonoBehaviour
{
	/// <summary>
	/// Crossfade time in factor of one second.
	/// </summary>
	private const float crossFadeFactor = 0.2f;

	/// <summary>
	/// Clip names looked up in the Animation component. ID_sword is only a prefix: OnPlayerAttack
	/// appends the attack id, so id 1 gives "b_sword1", and OnPlayerAttackEnd adds "_ex" for the
	/// matching exit clip.
	/// </summary>
	public const string ID_sword = "b_sword";
	public const string ID_sword0 = "b_sword0";
	public const string ID_sword0_ex = "b_sword0_ex";
	public const string ID_sword1 = "b_sword1";
	public const string ID_sword1_ex = "b_sword1_ex";
	public const string ID_sword2 = "b_sword2";
	public const string ID_sword2_ex = "b_sword2_ex";
	public const string ID_fight_ex = "b_fight_ex";
	public const string ID_injured_front = "b_injured_front";
	public const string ID_injured_below = "b_injured_below";
	public const string ID_bg_injured_girl = "bg_injured_girl";
	public const string ID_jump0_ex = "b_jump0_ex";
	public const string ID_jump0_lp = "b_jump0_lp";
	public const string ID_jump0_mid = "b_jump0_mid";
	public const string ID_jump0fall_lp = "b_jump0fall_lp";
	public const string ID_jump2 = "b_jump2";
	public const string ID_bg_jump0_ex = "bg_jump0_ex";
	public const string ID_bg_jump0_lp = "bg_jump0_lp";
	public const string ID_bg_jump0_mid = "bg_jump0_mid";
	public const string ID_bg_jump0fall_fa_lp = "bg_jump0fall_fa_lp";
	public const string ID_bg_jump0fall_sl_lp = "bg_jump0fall_sl_lp";
	public const string ID_bg_jump1_lp = "bg_jump1_lp";
	public const string ID_run0 = "b_run0";
	public const string ID_bg_run0 = "bg_run0";
	public const string ID_slowdown0 = "b_slowdown0";
	public const string ID_bg_slowdown0 = "bg_slowdown0";
	public const string ID_walk0 = "b_walk0";
	public const string ID_bg_walk0 = "bg_walk0";
	public const string ID_idle0 = "b_idle0";
	public const string ID_idle4 = "b_idle4";
	public const string ID_bg_idle0 = "bg_idle0";
	public const string ID_bg_idle7 = "bg_idle7";
	public const string ID_bg_idle9 = "bg_idle9";
	public const string ID_bg_push = "bg_push";
	public const string ID_bg_pick1_upperbody = "bg_pick1_upperbody";
	public const string ID_bg_grab0 = "bg_grab0";
	public const string ID_catch_en = "b_catch_en";
	public const string ID_catch_lp = "b_catch_lp";
	public const string ID_headshake = "headshake";
	public const string ID_ga_boy_shake = "ga_boy_shake";

	/// <summary>
	/// Used as a margin above walk speed before OnMove switches to the run clip, so small velocity
	/// wobble near walk speed does not flip between walk and run. It is also the crossfade time of
	/// the grab clip.
	/// </summary>
	private const float antiJitterThreshold = 0.1f;

	/// <summary>
	/// Cached in Awake from the IDs above, so the other methods can read length, speed and
	/// normalizedTime without repeated string lookups.
	/// </summary>
	private AnimationState anim_sword0;
	private AnimationState anim_sword0_ex;
	private AnimationState anim_sword1;
	private AnimationState anim_sword1_ex;
	private AnimationState anim_sword2;
	private AnimationState anim_sword2_ex;
	private AnimationState anim_fight_ex;
	private AnimationState anim_injured_front;
	private AnimationState anim_injured_below;
	private AnimationState anim_bg_injured_girl;
	private AnimationState anim_jump0_ex;
	private AnimationState anim_jump0_lp;
	private AnimationState anim_jump0_mid;
	private AnimationState anim_jump0fall_lp;
	private AnimationState anim_jump2;
	private AnimationState anim_bg_jump0_ex;
	private AnimationState anim_bg_jump0_lp;
	private AnimationState anim_bg_jump0_mid;
	private AnimationState anim_bg_jump0fall_fa_lp;
	private AnimationState anim_bg_jump0fall_sl_lp;
	private AnimationState anim_bg_jump1_lp;
	private AnimationState anim_run0;
	private AnimationState anim_slowdown0;
	private AnimationState anim_walk0;
	private AnimationState anim_bg_run0;
	private AnimationState anim_bg_slowdown0;
	private AnimationState anim_bg_walk0;
	private AnimationState anim_idle0;
	private AnimationState anim_idle4;
	private AnimationState anim_bg_idle0;
	private AnimationState anim_bg_idle7;
	private AnimationState anim_bg_idle9;
	private AnimationState anim_bg_push;

	private AnimationState anim_bg_pick1_upperbody;

	private AnimationState anim_bg_grab0;

	private AnimationState anim_catch_en;
	private AnimationState anim_catch_lp;

	private AnimationState anim_headshake;
	private AnimationState anim_ga_boy_shake;

	/// <summary>
	/// The Animation component found among the children; every clip plays through it.
	/// </summary>
	private Animation animation;

	private PlayerController playerController;
	private GirlAnimationBlend girlAnimBlend;

	private PlayerAnimationPickTrigger standTrigger;
	private PlayerAnimationPickTrigger walkTrigger;
	private PlayerAnimationPickTrigger runTrigger;

	public float AnticipationTime = .18f;
	/// <summary>
	/// Seconds left of the death animation. Any positive value means Dying. OnDie or OnDieGirl set
	/// it, Update counts it down, and Reset zeroes it.
	/// </summary>
	private float dieTimer;

	public bool Dying
	{
		get { return dieTimer > 0f; }
	}

	/// <summary>
	/// The head joint's forward direction, saved at the end of every LateUpdate. TurnHead uses it
	/// as the start point for smoothing in the next frame.
	/// </summary>
	private Vector3 lastHeadForward;


	[HideInInspector]
	public DebugAnimation debug;

	/// <summary>
	/// Signed boy-to-girl head angle from TurnHead, compared against the head rotation limits.
	/// </summary>
	private float currentBoyGirlAngle;

	/// <summary>
	/// grabXDistance is the horizontal distance to the girl within which a grab starts. grabbing
	/// stays true while the grab clip runs, and grabTimer measures its elapsed real time.
	/// </summary>
	private float grabXDistance;
	private bool grabbing;
	private float grabTimer;
	private bool isInGrabbingArea;

	/// <summary>
	/// A flag indicating whether GRAB_CATCH mode is enabled. Simple as this.
	/// </summary>
	public bool GrabCatchEnabled { get; set; }
	/// <summary>
	/// catchOuterRadius bounds the area where the catch-enter clip starts. catchXDistance is the
	/// horizontal distance for an immediate catch. catching lasts only from when it is set until
	/// the completion block later in the same UpdateGrabCatchAnimations call.
	/// </summary>
	private float catchOuterRadius;
	private float catchXDistance;
	/// <summary>
	/// Set once the catch-enter clip has started inside the outer radius, so the crossfade is not
	/// restarted every frame. It is cleared when the girl leaves the radius, when a grab completes,
	/// when she clings, or when she sits.
	/// </summary>
	private bool enteredOuterCatchRadius;
	private bool catching;
	private bool isInCatchingArea;

	/// <summary>
	/// picking stays true from OnEnterPick until the pick completes or is aborted. pickTimer
	/// measures elapsed real time of the pick clip.
	/// </summary>
	private bool picking;
	private float pickTimer;

	/// <summary>
	/// Set when the grab/catch code has already played its sound, so OnGirlClings skips a second
	/// sound once and clears the flag.
	/// </summary>
	private bool playedCatchSound;

	void Awake()
	{
		debug = ScriptableObject.CreateInstance<DebugAnimation>();

		playerController = God.GOD.BoyPlayerController;
		girlAnimBlend = God.GOD.GirlBallonController.AnimationBlend;

		// If any trigger object is missing, GameObject.Find returns null and GetComponent throws.
		// Only a warning is logged, and that trigger and any later ones in this block stay null.
		try
		{
			standTrigger = GameObject.Find("PICK_TRIGGER_STAND").GetComponent<PlayerAnimationPickTrigger>();
			walkTrigger = GameObject.Find("PICK_TRIGGER_WALK").GetComponent<PlayerAnimationPickTrigger>();
			runTrigger = GameObject.Find("PICK_TRIGGER_RUN").GetComponent<PlayerAnimationPickTrigger>();
		}
		catch
		{
			Debug.Log("WARNING: PlayerAnimationBlend.Awake(): There was a problem finding boy's pick triggers.");
		}
		
		// Assignment inside the condition; all clip setup below runs only when an Animation
		// component exists.
		if ((animation = GetComponentInChildren<Animation>()) == null)
		{
			Debug.Log("WARNING: PlayerAnimationBlend.Awake(): Found no animation script in child objects.");
		}
		else
		{
			debug.animation = animation;

			anim_sword0				= animation[ID_sword0];
			anim_sword0_ex			= animation[ID_sword0_ex];
			anim_sword1				= animation[ID_sword1];
			anim_sword1_ex			= animation[ID_sword1_ex];
			anim_sword2				= animation[ID_sword2];
			anim_sword2_ex			= animation[ID_sword2_ex];
			anim_fight_ex			= animation[ID_fight_ex];
			anim_injured_front		= animation[ID_injured_front];
			anim_injured_below		= animation[ID_injured_below];
			anim_bg_injured_girl	= animation[ID_bg_injured_girl];
			anim_jump0_ex			= animation[ID_jump0_ex];
			anim_bg_jump0_ex		= animation[ID_bg_jump0_ex];
			anim_jump0_lp			= animation[ID_jump0_lp];
			anim_bg_jump0_lp		= animation[ID_bg_jump0_lp];
			anim_jump0_mid			= animation[ID_jump0_mid];
			anim_bg_jump0_mid		= animation[ID_bg_jump0_mid];
			anim_jump0fall_lp		= animation[ID_jump0fall_lp];
			anim_bg_jump0fall_fa_lp	= animation[ID_bg_jump0fall_fa_lp];
			anim_bg_jump0fall_sl_lp = animation[ID_bg_jump0fall_sl_lp];
			anim_jump2				= animation[ID_jump2];
			anim_bg_jump1_lp		= animation[ID_bg_jump1_lp];
			anim_run0				= animation[ID_run0];
			anim_bg_run0			= animation[ID_bg_run0];
			anim_slowdown0			= animation[ID_slowdown0];
			anim_bg_slowdown0		= animation[ID_bg_slowdown0];
			anim_walk0				= animation[ID_walk0];
			anim_bg_walk0			= animation[ID_bg_walk0];
			anim_idle0				= animation[ID_idle0];
			anim_bg_idle0			= animation[ID_bg_idle0];
			anim_bg_idle7			= animation[ID_bg_idle7];
			anim_bg_idle9			= animation[ID_bg_idle9];
			anim_idle4				= animation[ID_idle4];
			anim_bg_push			= animation[ID_bg_push];

			anim_bg_pick1_upperbody	= animation[ID_bg_pick1_upperbody];

			anim_bg_grab0			= animation[ID_bg_grab0];

			anim_catch_en			= animation[ID_catch_en];
			anim_catch_lp			= animation[ID_catch_lp];

			anim_headshake			= animation[ID_headshake];
			anim_ga_boy_shake		= animation[ID_ga_boy_shake];

			// Loop repeats cyclic motion and Once plays one-shots. ClampForever holds the last
			// frame, so a sword swing keeps its end pose until OnPlayerAttackEnd rewinds it, and
			// an injured pose is held through death.
			anim_jump0_lp			.wrapMode = WrapMode.Loop;
			anim_bg_jump0_lp		.wrapMode = WrapMode.Loop;
			anim_jump0fall_lp		.wrapMode = WrapMode.Loop;
			anim_bg_jump0fall_fa_lp	.wrapMode = WrapMode.Loop;
			anim_bg_jump0fall_sl_lp .wrapMode = WrapMode.Loop;
			anim_jump0_mid			.wrapMode = WrapMode.Once;
			anim_bg_jump0_mid		.wrapMode = WrapMode.Once;
			anim_jump0_ex			.wrapMode = WrapMode.Once;
			anim_bg_jump0_ex		.wrapMode = WrapMode.Once;
			anim_bg_jump1_lp		.wrapMode = WrapMode.Loop;
			anim_jump2				.wrapMode = WrapMode.Once;
			anim_sword0				.wrapMode = WrapMode.ClampForever;
			anim_sword0_ex			.wrapMode = WrapMode.Once;
			anim_sword1				.wrapMode = WrapMode.ClampForever;
			anim_sword1_ex			.wrapMode = WrapMode.Once;
			anim_sword2				.wrapMode = WrapMode.ClampForever;
			anim_sword2_ex			.wrapMode = WrapMode.Once;
			anim_fight_ex			.wrapMode = WrapMode.Once;
			anim_injured_front		.wrapMode = WrapMode.ClampForever;
			anim_injured_below		.wrapMode = WrapMode.ClampForever;

			anim_bg_injured_girl	.wrapMode = WrapMode.ClampForever;
			anim_run0				.wrapMode = WrapMode.Loop;
			anim_bg_run0			.wrapMode = WrapMode.Loop;
			anim_slowdown0			.wrapMode = WrapMode.Once;
			anim_bg_slowdown0		.wrapMode = WrapMode.Once;
			anim_walk0				.wrapMode = WrapMode.Loop;
			anim_bg_walk0			.wrapMode = WrapMode.Loop;
			anim_idle0				.wrapMode = WrapMode.Loop;
			anim_idle4				.wrapMode = WrapMode.Loop;
			anim_bg_idle0			.wrapMode = WrapMode.Loop;
			anim_bg_idle7			.wrapMode = WrapMode.Once;
			anim_bg_idle9			.wrapMode = WrapMode.Once;
			anim_bg_push			.wrapMode = WrapMode.Once;

			anim_bg_pick1_upperbody	.wrapMode = WrapMode.Once;

			anim_bg_grab0			.wrapMode = WrapMode.Once;

			anim_catch_en			.wrapMode = WrapMode.Once;
			anim_catch_lp			.wrapMode = WrapMode.Loop;

			anim_headshake			.wrapMode = WrapMode.Once;
			anim_ga_boy_shake		.wrapMode = WrapMode.Once;

			// In legacy Animation, higher layers take weight before lower ones. Locomotion and
			// idle stay on layer 0, jumps and slowdowns on 1, swords and catch on 2, push and pick
			// on 3, and injuries on 100 override all of them.
			anim_bg_jump0_lp		.layer = 1;
			anim_jump0_lp			.layer = 1;
			anim_bg_jump0_mid		.layer = 1;
			anim_jump0_mid			.layer = 1;
			anim_bg_jump0_ex		.layer = 1;
			anim_jump0_ex			.layer = 1;
			anim_jump2				.layer = 1;
			anim_idle4				.layer = 2;
			anim_bg_idle7			.layer = 1;
			anim_bg_idle9			.layer = 1;
			anim_slowdown0			.layer = 1;
			anim_bg_slowdown0		.layer = 1;
			anim_slowdown0			.layer = 1;
			anim_sword0				.layer = 2;
			anim_sword0_ex			.layer = 2;
			anim_sword1				.layer = 2;
			anim_sword1_ex			.layer = 2;
			anim_sword2				.layer = 2;
			anim_sword2_ex			.layer = 2;
			anim_fight_ex			.layer = 2;

			anim_injured_front		.layer = 100;
			anim_injured_below		.layer = 100;
			anim_bg_injured_girl	.layer = 100;

			anim_bg_push			.layer = 3;
			anim_bg_pick1_upperbody	.layer = 3;

			anim_bg_grab0			.layer = 2;

			anim_catch_en			.layer = 2;
			anim_catch_lp			.layer = 2;

			anim_headshake			.layer = 2;
			anim_ga_boy_shake		.layer = 3;

			// AddMixingTransform limits these clips to the spine joint and its children. The upper
			// body can then pick, catch, grab or shake its head while the legs keep the
			// lower-layer walk, run or idle.
			anim_bg_pick1_upperbody	.AddMixingTransform(playerController.JointSpine);

			anim_catch_en			.AddMixingTransform(playerController.JointSpine);
			anim_catch_lp			.AddMixingTransform(playerController.JointSpine);

			anim_bg_grab0			.AddMixingTransform(playerController.JointSpine);

			anim_bg_idle9			.AddMixingTransform(playerController.JointSpine);

			anim_headshake			.AddMixingTransform(playerController.JointSpine);
			anim_ga_boy_shake		.AddMixingTransform(playerController.JointSpine);

			// Sets the grab clip's playback rate from settings. The grab timer in
			// UpdateGrabCatchAnimations divides length by speed so it waits the matching real
			// time.
			anim_bg_grab0.normalizedSpeed = God.GOD.Settings.settingsBoy.animationSettings.grabAnimationSpeed;

			// Sword clips play at double rate. OnPlayerAttack divides length by speed, so a 0.8 s
			// swing reports 0.4 s.
			anim_sword0.speed = 2f;
			anim_sword0_ex.speed = 2f;
			anim_sword1.speed = 2f;
			anim_sword1_ex.speed = 2f;
			anim_sword2.speed = 2f;
			anim_sword2_ex.speed = 2f;
		}

		// Read from settings whether or not an Animation component was found.
		grabXDistance = God.GOD.Settings.settingsBoy.animationSettings.grabGirlXDistance;
		catchOuterRadius = God.GOD.Settings.settingsBoy.animationSettings.catchGirlOuterRadius;
		catchXDistance = God.GOD.Settings.settingsBoy.animationSettings.catchGirlXDistance;
	}

	/// <summary>
	/// Subscribes to Messenger events. OnDisable removes exactly the same handlers, so a disabled
	/// component no longer reacts to them.
	/// </summary>
	void OnEnable()
	{
		Messenger.AddListener("boy_shake_head", OnShakeHead);
		
		Messenger.AddListener("catch girl", OnGirlClings);
		Messenger.AddListener("release girl", OnReleaseGirl);

		Messenger.AddListener("die, girl! will reset after animation finishes", OnDieGirl);
		Messenger<PlayerController.InjureBodypart>.AddListener("die, player! (prepare player for death)", OnDie);
		Messenger<PlayerController.InjureBodypart>.AddListener("player_attack_hit", OnInjured);
	}

	void OnDisable()
	{
		Messenger.RemoveListener("boy_shake_head", OnShakeHead);
		
		Messenger.RemoveListener("catch girl", OnGirlClings);
		Messenger.RemoveListener("release girl", OnReleaseGirl);
		
		Messenger.RemoveListener("die, girl! will reset after animation finishes", OnDieGirl);
		Messenger<PlayerController.InjureBodypart>.RemoveListener("die, player! (prepare player for death)", OnDie);
		Messenger<PlayerController.InjureBodypart>.RemoveListener("player_attack_hit", OnInjured);
	}

	/// <summary>
	/// Stops every clip, clears the death timer, then lets OnStand pick the plain or carrying idle.
	/// </summary>
	public void Reset()
	{
		animation.Stop();

		dieTimer = 0f;

		OnStand();
	}

	void Update()
	{
		if (Dying)
		{
			dieTimer -= Time.deltaTime;

			// Raises the real-death message when the timer runs out. It is also raised at once,
			// without waiting for the timer, while the player's injure direction is anything other
			// than NONE or FEET. Once the timer reaches zero, Dying turns false and this block
			// stops.
			if (dieTimer <= 0f ||
				(playerController.CurrentInjureDirection != PlayerController.InjureBodypart.NONE &&
				playerController.CurrentInjureDirection != PlayerController.InjureBodypart.FEET))
			{
				Messenger.Invoke("the player is now really dead");
			}
		}

		// The sword-away countdown only advances while the idle4 stance clip plays.
		// OnPlayerAttackEnd queues that clip and starts the timer.
		if(animation.IsPlaying(ID_idle4) && putSwordAwayTimeout > 0f)
		{
			putSwordAwayTimeout-= Time.deltaTime;
			if(putSwordAwayTimeout <= 0f)
			{
				OnPutSwordAway();
			}
		}

		// Grab/catch runs before pick, so a "catch girl" raised by either takes effect in the same
		// frame.
		UpdateGrabCatchAnimations();

		UpdatePickAnimation();
	}

	/// <summary>
	/// Runs after the animation has posed the skeleton, so the head rotation is applied on top of
	/// it. The head is left alone whenever a clip poses the head or upper body, the boy carries the
	/// girl, or he is attacking.
	/// </summary>
	void LateUpdate()
	{
		if (!PlayerController.HasGirl &&
			!animation.IsPlaying(ID_bg_push) &&
			!animation.IsPlaying(ID_catch_lp) &&
			!animation.IsPlaying(ID_catch_en) &&
			!grabbing &&
			!animation.IsPlaying(ID_headshake) &&
			!animation.IsPlaying(ID_injured_below) &&
			!animation.IsPlaying(ID_injured_front) &&
			!animation.IsPlaying(ID_bg_injured_girl) &&
			playerController.FSM.CurrentState != playerController.pStateAttack &&
			!picking )
		{
			TurnHead();
		}

		// Saved every frame even when TurnHead is skipped, so smoothing never starts from a stale
		// direction.
		lastHeadForward = playerController.JointHead.forward;
	}

	/// <summary>
	/// Advances an active pick. The pick completes when the clip's real duration has elapsed or the
	/// stand trigger fires. It aborts if the boy leaves move/stand without holding the girl, hits
	/// the run or walk trigger while not moving, or turns away early in the clip.
	/// </summary>
	private void UpdatePickAnimation()
	{
		if (picking)
		{
			pickTimer += Time.deltaTime;

			// The clip's real duration is length divided by speed; a 1.2 s clip at speed 1
			// completes after 1.2 s of pickTimer.
			if (pickTimer >= (anim_bg_pick1_upperbody.length / anim_bg_pick1_upperbody.speed))
			{
				Messenger.Invoke("catch girl");
				picking = false;
				pickTimer = 0f;
				return;
			}

			// From 30% of the clip on, the girl is parented to the boy so she moves with him.
			if (anim_bg_pick1_upperbody.normalizedTime >= .3f)
			{
				God.GOD.GirlBallonController.transform.parent = playerController.transform;
			}

			if (
				God.GOD.GirlBallonController.transform.parent == null &&
				playerController.FSM.CurrentState != playerController.pStateMove &&
				playerController.FSM.CurrentState != playerController.pStateStand)
			{
				AbortPicking();
			}

			// Reaching the walk or run trigger only keeps the pick going when the boy is in the
			// move state; otherwise the girl is unparented and the pick aborted.
			if (runTrigger.Triggered || walkTrigger.Triggered)
			{
				if (playerController.FSM.CurrentState != playerController.pStateMove)
				{
					God.GOD.GirlBallonController.transform.parent = null;
					AbortPicking();
				}
			}

			
			// The stand trigger completes the pick early and stops the clip at once instead of
			// fading it.
			if (standTrigger.Triggered)
			{
				picking = false;
				pickTimer = 0f;

				animation.Stop(ID_bg_pick1_upperbody);

				Messenger.Invoke("catch girl");
			}
			else if (anim_bg_pick1_upperbody.normalizedTime <= God.GOD.Settings.settingsBoy.animationSettings.pickTurnaroundTimeout &&
				!playerController.IsLookingTowardsGirl())
			{
				// Within the first part of the clip (normalizedTime up to pickTurnaroundTimeout),
				// turning away from the girl drops her and aborts.
				God.GOD.GirlBallonController.transform.parent = null;
				AbortPicking();
			}
		}
	}

	/// <summary>
	/// Clears pick state, fades the pick clip's weight to zero rather than cutting it, and tells
	/// the girl's animation to abort too.
	/// </summary>
	private void AbortPicking()
	{
		picking = false;
		pickTimer = 0f;
		animation.Blend(ID_bg_pick1_upperbody, 0f);

		girlAnimBlend.OnAbortPick();
	}

	/// <summary>
	/// The unbraced chain of ifs acts as one logical AND: the boy has no girl, looks toward her, is
	/// moving, standing or slipping, and she is falling or frozen. Only then is a new grab or catch
	/// considered. The blocks after the chain run every frame and finish whatever was started.
	/// </summary>
	private void UpdateGrabCatchAnimations()
	{
		BalloonController girl = God.GOD.GirlBallonController;

		// !PlayerController.HasGirl
		if (!PlayerController.HasGirl)
		// && playerController.IsLookingTowardsGirl()
		if (playerController.IsLookingTowardsGirl())
		// && (move || stand || slip)
		if (playerController.FSM.CurrentState == playerController.pStateMove ||
			playerController.FSM.CurrentState == playerController.pStateStand ||
			playerController.FSM.CurrentState == playerController.pStateSlip)
		// && (fall || freeze)
		if (girl.CurrentMovementState == girl.bStateFall ||
			girl.CurrentMovementState == girl.bStateFreeze)
		// Start!
		{
			// Checked in priority order against the girl's horizontal offset. With catchXDistance
			// 0.5 and grabXDistance 1.0, an offset of 0.4 catches, 0.8 grabs, and larger offsets
			// within catchOuterRadius start the catch-enter clip.
			if (!grabbing) // Prevent multiple triggers of the grab animation
			{
				// if the girl has just now reached *into for the first time, while already being in the state move or stand!* the first circle with width/2 radius around the boy
				// OR the girl has entered the second circle with catchRadius/2 radius *while already being in the inner circle and stand state*
				if (!catching && // Prevent multiple triggers of the catch animation
					GrabCatchEnabled && // Only catch and grab girl when GRAB_CATCH is enabled
					Mathf.Abs(playerController.directionToGirl.x) <= catchXDistance) // If not grabbing fires in catch distance fire it!
				{
					// No clip is started here; the completion block further down handles this flag
					// in the same call.
					catching = true;
					FabricUtility.PlaySound("SFX_Boy_CatchGirl", gameObject);
					playedCatchSound = true;
				}
				else if (!grabbing && // Prevent multiple triggers of the grab animation
					GrabCatchEnabled && // Only catch and grab girl when GRAB_CATCH is enabled
					Mathf.Abs(playerController.directionToGirl.x) <= grabXDistance) // If not grabbing fires in grab distance fire it!
				{
					grabbing = true;
					FabricUtility.PlaySound("SFX_Boy_GrabGirl", gameObject);
					animation.CrossFade(ID_bg_grab0, antiJitterThreshold);
					playedCatchSound = true;
					girlAnimBlend.OnGrab();
				}
				else if (playerController.sqrDistanceToGirl <= catchOuterRadius * catchOuterRadius) // If far away from girl balloon but within catch radius. CATCH!!!!!
				{
					if (!enteredOuterCatchRadius)
					{
						// Lets the boy's and girl's colliders overlap while the catch-enter and
						// catch-loop clips play. Every path that ends the approach turns collision
						// back on.
						Physics.IgnoreCollision(playerController.collider, girl.gameObject.collider, true);
						animation.CrossFade(ID_catch_en, anim_catch_en.length * crossFadeFactor);
						// The catch loop is queued to start once catch-enter ends.
						animation.CrossFadeQueued(ID_catch_lp, anim_catch_lp.length * crossFadeFactor);
						enteredOuterCatchRadius = true;
					}
				}
				else
				{
					// The girl is outside every range: reset the approach, fade out a running
					// catch loop, and restore collision.
					enteredOuterCatchRadius = false;
					if (animation.IsPlaying(ID_catch_lp))
						animation.Blend(ID_catch_lp, 0f, anim_catch_lp.length * crossFadeFactor);

					Physics.IgnoreCollision(playerController.collider, girl.gameObject.collider, false);
				}
			}
		} // ! end of main if

		if (enteredOuterCatchRadius)
		{
			// Collision is restored as soon as the boy looks away, even though the approach flag
			// stays set.
			if (!playerController.IsLookingTowardsGirl())
			{
				Physics.IgnoreCollision(playerController.collider, girl.gameObject.collider, false);
			}
		}

		if (grabbing || catching) // The girl is still too far away, trigger the grab/catch!
		{
			if (GrabCatchEnabled)
			{
				if (catching)
				{
					// A catch completes immediately: the flag clears, "catch girl" is raised and
					// collision returns.
					catching = false;
					Messenger.Invoke("catch girl");
					Physics.IgnoreCollision(playerController.collider, girl.gameObject.collider, false);
				}
				else if (girl.CurrentMovementState != girl.bStateFreeze)
				{
					// While grabbing, a girl who is not yet frozen is parented to the boy and told
					// to freeze, so she stays put during the grab clip.
					girl.transform.parent = playerController.transform;
					Messenger.Invoke("set girl to freeze state");
				}
			}

			if (grabbing)
			{
				grabTimer += Time.deltaTime;

				// The grab completes after the clip's real duration. Both the grab and approach
				// flags clear before "catch girl" is raised.
				if (grabTimer >= (anim_bg_grab0.length / anim_bg_grab0.speed))
				{
					grabbing = enteredOuterCatchRadius = false;
					grabTimer = 0f;

					Messenger.Invoke("catch girl");
					Physics.IgnoreCollision(playerController.collider, girl.gameObject.collider, false);
				}
			}
		}
		else if (enteredOuterCatchRadius && !GrabCatchEnabled) // The girl became too close to the boy without us noticing by vocal means!
		{
			// Without GrabCatchEnabled, catch-enter plays once the girl has dropped to or below
			// the boy's catch point.
			if (girl.transform.position.y <= playerController.girlCatchPoint.transform.position.y)
			{
				Physics.IgnoreCollision(playerController.collider, girl.gameObject.collider, false);
				animation.CrossFade(ID_catch_en);
			}
		}
	}

	/// <summary>
	/// When the facing has just changed, the head snaps to its parent's forward. Otherwise, if the
	/// girl is on the side the code tests, the head looks at her when the angle is inside the
	/// limits. Either way the result is then lerped from last frame's forward. The rate is
	/// deltaTime times headRotationSmoothing, so smoothing 10 at 60 fps covers about a sixth of the
	/// gap per frame.
	/// </summary>
	private void TurnHead()
	{
		// Allow head to fully catch up with body turning.
		if (playerController.CurrentFacing != playerController.LastFrameFacing)
		{
			playerController.JointHead.forward = playerController.JointHead.parent.forward;
		}
		else
		{
			// If girl is on one side of the boy while facing the other
			if ((playerController.CurrentFacing == PlayerController.MeshFacing.MFACE_LEFT &&
				God.GOD.GirlBallonController.transform.position.x < playerController.transform.position.x) ||
				(playerController.CurrentFacing == PlayerController.MeshFacing.MFACE_RIGHT &&
				God.GOD.GirlBallonController.transform.position.x > playerController.transform.position.x))
			{
				Transform headTrans = playerController.JointHead.parent; // HeadJoint is only a model of head. The logic is in the parent transform.

				// calc angle between balloon position and head direction in order to constrain the angle
				Vector3 dirVector;
				if (playerController.CurrentFacing == PlayerController.MeshFacing.MFACE_RIGHT)
				{
					dirVector = God.GOD.GirlBallonController.transform.position - playerController.transform.position;
				}
				else
				{
					dirVector = God.GOD.GirlBallonController.transform.position - playerController.transform.position;
				}

				// The sign is flipped when facing left, so one set of forwardMin/forwardMax limits
				// serves both facings.
				currentBoyGirlAngle = AngleCalculator.CalculateAngleAtan2(headTrans.forward, dirVector) * (playerController.CurrentFacing == PlayerController.MeshFacing.MFACE_RIGHT ? 1 : -1);

				RotationLimits limits = God.GOD.Settings.settingsBoy.animationSettings.headRotationLimits;

				// if head is in constraints anyway
				if (currentBoyGirlAngle > limits.forwardMin && 
					currentBoyGirlAngle < limits.forwardMax)
				{
					// Both bounds are exclusive; outside them the head keeps its animated
					// direction before smoothing.
					playerController.JointHead.LookAt(God.GOD.GirlBallonController.transform.position);
				}
			}

			// bring head to its original position and rotation
			playerController.JointHead.forward = Vector3.Lerp(lastHeadForward, playerController.JointHead.forward, Time.deltaTime * God.GOD.Settings.settingsBoy.animationSettings.headRotationSmoothing);
		}
	}

	/// <summary>
	/// Picks the idle for carrying or not. With the girl, her animation is also put back into
	/// clinging.
	/// </summary>
	public void OnStand()
	{
		// If Girl is in balloon, again, it is connected to the boyplayer trasform
		if (PlayerController.HasGirl)
		{
			animation.CrossFade(ID_bg_idle0);
			girlAnimBlend.OnEnterCling();
		}
		else
		{
			animation.CrossFade(ID_idle0);
		}
	}

	/// <summary>
	/// Plays the given idle clip, then queues the carrying idle after it, whether or not the boy
	/// has the girl.
	/// </summary>
	public void OnRandomIdle(string animationID)
	{
		animation.CrossFade(animationID);
		animation.CrossFadeQueued(ID_bg_idle0);
	}

	public void OnExitStand()
	{
		animation.Stop(ID_bg_idle7);
	}

	/// <summary>
	/// Ends the sword stance and the put-away clip when the boy starts moving.
	/// </summary>
	public void OnEnterMove()
	{
		animation.Stop(ID_idle4);
		animation.Stop(ID_fight_ex);
	}

	public void OnMove()
	{
		// Runs only above walk speed plus the margin; with a walkSpeed of 3, the run clip starts
		// above 3.1.
		if (Mathf.Abs(playerController.Velocity.x) > God.GOD.Settings.settingsBoy.walkSpeed + antiJitterThreshold)
		{
			if (PlayerController.HasGirl)
			{
				animation.CrossFade(ID_bg_run0);
				girlAnimBlend.OnBoyRun();
			}
			else
			{
				animation.CrossFade(ID_run0);
			}
		}
		else
		{
			// The walk clip's rate follows stick deflection, so a half-tilted stick plays it at
			// half speed.
			float speed = Mathf.Abs(BQInput.CurrentLeftRightValue);

			if (PlayerController.HasGirl)
			{
				anim_bg_walk0.speed = speed;
				animation.CrossFade(ID_bg_walk0);
				girlAnimBlend.OnBoyWalk();
			}
			else
			{
				anim_walk0.speed = speed;
				animation.CrossFade(ID_walk0);
			}
		}
	}

	/// <summary>
	/// Stops locomotion and sword clips so they do not blend under the jump, then starts the rising
	/// loop on layer 1.
	/// </summary>
	public void OnEnterJump()
	{
		// Clean up other animations
		animation.Stop(ID_bg_walk0);
		animation.Stop(ID_bg_run0);
		animation.Stop(ID_walk0);
		animation.Stop(ID_run0);
		
		animation.Stop(ID_idle4);
		animation.Stop(ID_fight_ex);

		if (PlayerController.HasGirl)
		{
			animation.CrossFade(ID_bg_jump0_lp, anim_bg_jump0_lp.length * crossFadeFactor);
			girlAnimBlend.OnBoyEnterJump();
		}
		else
		{
			animation.CrossFade(ID_jump0_lp);
		}

		// A catch approach in progress no longer ignores collision once the boy jumps.
		if (enteredOuterCatchRadius)
		{
			Physics.IgnoreCollision(playerController.collider, God.GOD.GirlBallonController.collider, false);
		}
	}

	public void OnReachedJumpPeak()
	{
		if (PlayerController.HasGirl)
		{
			// Fades the rising loop out over twice the usual crossfade; the carrying fall clip
			// comes from OnFall.
			animation.Blend(ID_bg_jump0_lp, 0f, anim_bg_jump0_lp.length * crossFadeFactor * 2);
			girlAnimBlend.OnBoyReachedJumpPeak();
		}
		else
		{
			// The fall loop starts on layer 0 while the layer-1 rising loop fades out above it,
			// revealing it.
			animation.Play(ID_jump0fall_lp);
			animation.Blend(ID_jump0_lp, 0f, anim_jump0_lp.length * crossFadeFactor * 2);
		}
	}

	public void OnEnterDoubleJump()
	{
		// jump2 plays once, then the fall loop is queued after it.
		animation.CrossFade(ID_jump2, anim_jump2.length * crossFadeFactor);
		animation.CrossFadeQueued(ID_jump0fall_lp, anim_jump0fall_lp.length * crossFadeFactor);

		girlAnimBlend.OnBoyEnterDoubleJump();
	}

	public void OnExitFall()
	{
		// This will result in bug if animation didn't play before and action changes.
		if (!animation.IsPlaying(ID_jump0_ex) && !animation.IsPlaying(ID_bg_jump0_ex))
		{
			if (PlayerController.HasGirl)
			{
				// The landing clip matches whether the boy carries the girl.
				animation.CrossFade(ID_bg_jump0_ex, anim_bg_jump0_ex.length * crossFadeFactor);
			}
			else
			{
				animation.CrossFade(ID_jump0_ex, anim_jump0_ex.length * crossFadeFactor);
			}
		}
	}

	public void OnSlowDown()
	{
		if (PlayerController.HasGirl)
		{
			girlAnimBlend.OnSlowDown();
			animation.CrossFade(ID_bg_slowdown0);
		}
		else
		{
			animation.CrossFade(ID_slowdown0);
		}
	}

	public void OnFall()
	{
		if (PlayerController.HasGirl)
		{
			// Carrying, the fall clip and the girl's reaction depend on whether the boy is
			// slow-falling.
			if (God.GOD.BoyPlayerController.IsSlowFalling)
			{
				animation.CrossFade(ID_bg_jump0fall_sl_lp);
				girlAnimBlend.OnBoyFallingSlow();
			}
			else
			{
				animation.CrossFade(ID_bg_jump0fall_fa_lp);
				girlAnimBlend.OnBoyFallingFast();
			}
		}
		else
		{
			animation.CrossFade(ID_jump0fall_lp);
		}
	}

	public void OnSlip()
	{
	}

	private void OnShakeHead()
	{
		// Head shake is spine-only; the carrying variant is on a higher layer than the plain one.
		if (!PlayerController.HasGirl)
			animation.CrossFade(ID_headshake, anim_headshake.length * crossFadeFactor);
		else
			animation.CrossFade(ID_ga_boy_shake, anim_ga_boy_shake.length * crossFadeFactor);
	}

	public void OnThrowGirl()
	{
		// Push is on layer 3, so when standing, idle0 also starts on layer 0 beneath it and shows
		// through as push ends.
		animation.CrossFade(ID_bg_push);

		if (playerController.FSM.CurrentState == playerController.pStateStand)
		{
			animation.CrossFade(ID_idle0);
		}
	}

	public void OnEnterPick()
	{
		// Guarded so repeated calls during a pick do not restart the sound or clip;
		// UpdatePickAnimation drives the rest.
		if (!picking)
		{
			picking = true;
			FabricUtility.PlaySound("SFX_Boy_GrabGirl", gameObject);
			animation.CrossFade(ID_bg_pick1_upperbody, anim_bg_pick1_upperbody.length * crossFadeFactor);
		}
	}

	private void OnGirlClings()
	{
		// Plays the catch sound unless grab or catch already did; that case just clears the flag
		// for next time.
		if (!playedCatchSound) FabricUtility.PlaySound("SFX_Boy_CatchGirl", gameObject);
		else playedCatchSound = false;

		if (playerController.FSM.CurrentState == playerController.pStateStand)
		{
			animation.CrossFade(ID_bg_idle0);
		}

		// A catch approach in progress ends here: the grab clip is cut and catch-enter plays.
		if (enteredOuterCatchRadius)
		{
			animation.Blend(ID_bg_grab0, 0f);
			animation.CrossFade(ID_catch_en);
			enteredOuterCatchRadius = false;
		}

		// Any pick clip still playing fades out once the girl clings.
		animation.Blend(ID_bg_pick1_upperbody, 0f, anim_bg_pick1_upperbody.length * crossFadeFactor);
	}

	private void OnReleaseGirl()
	{
		// Prevent being stuck in push state
		if (playerController.FSM.CurrentState == playerController.pStateStand)
		{
			animation.CrossFade(ID_idle0);
		}
	}

	public void OnGirlEnterSit()
	{
		// If an approach was in progress, catch-enter finishes it; the grab and approach state are
		// then cleared.
		if (enteredOuterCatchRadius)
		{
			animation.CrossFade(ID_catch_en);
		}

		enteredOuterCatchRadius = grabbing = false;

		// Collision is only restored while the girl's collider is enabled.
		if (God.GOD.GirlBallonController.collider.enabled == true)
			Physics.IgnoreCollision(playerController.collider, God.GOD.GirlBallonController.collider, false);
	}

	/// <summary>
	/// Crossfades to "b_sword" plus the id and returns its real duration (length / speed). The id
	/// must match an existing sword clip, since the lookup result is dereferenced.
	/// </summary>
	public float OnPlayerAttack(int currentAttackId)
	{
		string animName = ID_sword + currentAttackId;

		animation.CrossFade(animName, animation[animName].length * crossFadeFactor);

		return animation[animName].length / animation[animName].speed;
	}

	public void OnPlayerAttackEnd(int currentAttackId)
	{
		// Rewinds the clamped swing pose, plays its "_ex" exit clip, queues the idle4 stance, and
		// starts the put-away countdown Update checks.
		animation.Rewind(ID_sword + currentAttackId);
		animation.Play(ID_sword + currentAttackId + "_ex");
		animation.PlayQueued(ID_idle4);
		putSwordAwayTimeout = God.GOD.Settings.settingsBoy.animationSettings.putSwordAwayTimeout;
	}
	/// <summary>
	/// Seconds of idle4 stance left before the sword is put away; only counted down while idle4
	/// plays.
	/// </summary>
	private float putSwordAwayTimeout = 0f;
	private void OnPutSwordAway()
	{
		// Checked again so the put-away sound and clip play only when the stance is still showing.
		if(animation.IsPlaying(ID_idle4)){
			FabricUtility.PlaySound("SFX_Boy_Attack_Exit", playerController.gameObject);
			animation.CrossFade(ID_fight_ex, anim_fight_ex.length * crossFadeFactor);
		}
	}
	private void OnDie(PlayerController.InjureBodypart dir)
	{
		// Only the first death counts, until Reset clears the timer. FACE and FEET get an injured
		// clip on layer 100; other parts only start the timer.
		if (!Dying)
		{
			dieTimer = God.GOD.Settings.settingsBoy.DieTime;

			switch (dir)
			{
			case PlayerController.InjureBodypart.FACE:
				animation.CrossFade(ID_injured_front, anim_injured_front.length * crossFadeFactor);
				break;
			case PlayerController.InjureBodypart.HEAD:
				break;
			case PlayerController.InjureBodypart.FEET:
				animation.CrossFade(ID_injured_below, anim_injured_below.length * crossFadeFactor);
				break;
			case PlayerController.InjureBodypart.BACK:
				break;
			case PlayerController.InjureBodypart.NONE:
				break;
			}
		}
	}

	private void OnDieGirl()
	{
		// Same first-death guard as OnDie. A HURT_PLAYER death with no direction uses the front
		// injury. Any cause but SAT_TOO_LONG otherwise uses the carrying injury, and SAT_TOO_LONG
		// starts only the timer.
		if (!Dying)
		{
			dieTimer = God.GOD.Settings.settingsBoy.DieTime;

			if (playerController.CurrentInjureCause == PlayerController.InjureCause.HURT_PLAYER &&
				playerController.CurrentInjureDirection == PlayerController.InjureBodypart.NONE)
			{
				animation.CrossFade(ID_injured_front, anim_injured_front.length * crossFadeFactor);
			}
			else if (playerController.CurrentInjureCause != PlayerController.InjureCause.SAT_TOO_LONG)
			{
				animation.CrossFade(ID_bg_injured_girl, anim_bg_injured_girl.length * crossFadeFactor);
			}
		}
	}

	/// <summary>
	/// Subscribed to "player_attack_hit" in OnEnable; its body is empty, so hits change no
	/// animation here.
	/// </summary>
	public void OnInjured(PlayerController.InjureBodypart dir)
	{
	}
}
