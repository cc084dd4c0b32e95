/*
 * Drives the boy each frame. Update reads BQInput for left/right, jump and attack, adds a short
 * wall push, and picks the next state on the FiniteStateMachine while grounded. It then runs that
 * state and moves the shared CharacterController by MovingDirection * Speed + Movement, deriving
 * Velocity from the actual displacement. Awake gathers references and only logs a warning when one
 * is missing; Start creates the state instances and configures the FSM, so FSM and the pState
 * fields are usable only after Start. OnControllerColliderHit sorts what was touched into sliding
 * slope, flat ground, head hit, spider, girl or crawler, and Messenger listeners feed injury and
 * death messages into the state machine.
 */
using UnityEngine;
using System.Collections.Generic;

// :: ----------------------------------------------------------------
// :: PlayerController
// :: ----------------------------------------------------------------

public class PlayerController : MonoBehaviour
{
	// :: ----------------------------------------------------------------
	// :: Constants
	// :: ----------------------------------------------------------------
	
	private float	minTimeInWall						= 0.2f;

	// :: ----------------------------------------------------------------
	// :: Types
	// :: ----------------------------------------------------------------

	public enum InjureBodypart
	{
		FACE, FEET, BACK, HEAD, NONE
	};
	
	public enum MeshFacing
	{
		MFACE_LEFT = 1, MFACE_RIGHT = 0
	};

	public enum InjureCause
	{
		ENEMY_HIT_BOY, ENEMY_HIT_GIRL, 
		/// <summary>
		/// SAT_TOO_LONG is the cause Reset reacts to, by asking God to check for the girl-away
		/// message.
		/// </summary>
		SPIDER_HIT_BOY, FELL_TO_FLOOR ,SAT_TOO_LONG, DEATH_ZONE, HURT_PLAYER, STRANGLED_BY_CAGE
	};
	
	// :: ----------------------------------------------------------------
	// :: Inspector Settings
	// :: ----------------------------------------------------------------
	
	public Transform				girlClingPoint;
	public Transform				girlCatchPoint;
	/// <summary>
	/// FixedUpdate measures directionToGirl from this point every physics step, so it must be
	/// assigned; Awake only warns when it is null.
	/// </summary>
	public Transform				girlCenterPoint;	

	// Contains all game objects that can be animated by the other joints that are 
	// indicated to be animated in the animation script for move and attack
	// for example: e.g. the shoulder will be animated, but the complete arm will
	// be animated depending on the animation anyway, because it is connected to
	// shoulder after all.
	// -----------------------------------------------------------------------------
	public List<Transform>			JointsAnimatedMoveAttack = new List<Transform>();
	
	// These joints participate in the blending in the animation. Simply because, the were
	// indicated for animation in the proper fields.
	// -------------------------------------------------------------------------------------
	public Transform				JointRoot;
	/// <summary>
	/// Awake overwrites these joints, and JointRoot above, by looking up the Settings joint paths
	/// under the animation blend's transform, so values set in the inspector do not survive.
	/// </summary>
	public Transform				JointHip;
	public Transform				JointSpine;
	public Transform				JointHead;
	
	// Facing rotation coordinates, for example 90, 0, 270
	public Vector3					GirlRotationAxes;
	
	// Currently facing direction
	public PlayerController.MeshFacing 
									CurrentFacing;

	public GameObject				particleTrailEnthusiastic;
	public GameObject				singleParticlesEnthusiastic;
	/// <summary>
	/// Awake replaces any inspector value with the scene object tagged "SwordCollider" and makes it
	/// inactive.
	/// </summary>
	public GameObject				SwordCollider;
	
	public float					attackVelocityCurve;

	// ----------- public status flags ------------------------------
	public PlayerController.InjureBodypart 
									CurrentInjureDirection;
	/// <summary>
	/// Written by OnInjureCause from the injury message, and read by Reset.
	/// </summary>
	public PlayerController.InjureCause
									CurrentInjureCause;
	// --------------------------------------------------------------

	// :: ----------------------------------------------------------------
	// :: Constants
	// :: ----------------------------------------------------------------
	private Vector3					activeLocalPlatformPoint				= Vector3.zero;
	/// <summary>
	/// Snapshots taken at the end of Update, in world space and in the platform's local space; on
	/// the next frame the platform's movement is the difference between the re-projected local
	/// point and this global point.
	/// </summary>
	private Vector3					activeGlobalPlatformPoint				= Vector3.zero;
	
	// :: ----------------------------------------------------------------
	// :: Properties
	// :: ----------------------------------------------------------------

	public Vector3					MovingDirection							{ get; set; }
	/// <summary>
	/// Measured from the real displacement made by CharacterController.Move, so blocked movement
	/// shows up as a smaller value; platform carry is excluded because the start position is taken
	/// after UpdateMovingPlatformPosition.
	/// </summary>
	public Vector3					Velocity								{ get; private set; }
	public Vector3					LastVelocity							{ get; set; }
	
	/// <summary>
	/// Per-frame change in velocity, not divided by deltaTime, with its sign flipped to the moving
	/// direction. Example: Velocity.x 5, LastVelocity.x 3, moving left gives (2) * -1 = -2. A
	/// MovingDirection.x of exactly 0 also uses -1.
	/// </summary>
	public Vector3					Acceleration							{ get { return ((Velocity - LastVelocity) * (MovingDirection.x > 0 ? 1 : -1) ); } }
	public bool						DidRun									{ get; set; }
	
	public PlayerAnimationBlend		AnimationBlend							{ get; private set; }
	public Vector3					Movement								{ get; set; }
	public float					Speed									{ get; set; }

	public InvincibleTimer			BoyInvincibleTimer						{ get; set; }
	public PlayerController.MeshFacing
									LastFrameFacing							{ get; set; }

	public MeleeWeaponTrail			SwordTrail;

	/// <summary>
	/// The three state predicates test the type of the current FSM state, so subclasses of these
	/// states count too.
	/// </summary>
	public bool						IsJumping 								{ get { return this.FSM.CurrentState is IStateBaseJump; } }
	
	public bool						IsSlipping								{ get { return (this.FSM.CurrentState is StateSlip); } }
	public bool						IsPushedFromEnemy						{ get { return (this.FSM.CurrentState is StateDamagePushBack); } }
	
	/// <summary>
	/// pushForce is reset to 0 in Update whenever no wall push is active, so this is true only
	/// during a push.
	/// </summary>
	public bool						IsPushed								{ get { return this.pushForce != 0.0f; } }
	public bool						IsMoving								{ get; private set; }
	
	/// <summary>
	/// Static, so every instance and other scripts share one value; the pick trigger reads IsDying
	/// before starting a pick animation.
	/// </summary>
	public static bool				HasGirl									{ get; set; }
	public static bool				IsDying									{ get; set; }
	
	public bool						OnFloor									{ get; private set; }
	public bool						OnSlidingPlatform						{ get; private set; }
	/// <summary>
	/// Starts at 0 in Awake and is copied from each sliding platform the boy slides on.
	/// </summary>
	public float					DecelerationAfterSlidingFall			{ get; private set; }
	
	/// <summary>
	/// Set by ground hits in OnControllerColliderHit and cleared in UpdateMovingPlatformPosition
	/// each Update. The boy keeps following a platform only while Move keeps hitting it every
	/// frame.
	/// </summary>
	public Transform				activePlatform;
	Quaternion						activeLocalPlatformRotation;
	Quaternion						activeGlobalPlatformRotation;
	
	public PlayerAnimationPickTrigger 
									WalkTrigger;
	public PlayerAnimationPickTrigger 
									StandTrigger;
	
	public PlayerAnimationCatchTrigger 
									CatchTrigger;

	public ParticleSystem 			ParticleSystemEnthusiastic 				{ get; set; }
	public ZipperSkin 				ZipperSkin 								{ get; set; }
	
	/// <summary>
	/// True only while moving downwards, not slipping, carrying the girl and holding the slow-fall
	/// input.
	/// </summary>
	public bool						IsSlowFalling							{ get { return this.Movement.y < 0.0f && !this.IsSlipping && PlayerController.HasGirl && BQInput.SlowFall; } }
	
	// this counts the time since the player touched a wall the last time.
	// ---------------------------------------------------------------------------
	private float					stayInWallCount;
	
	// ---------------------------------------------------------------------------
	// Enemy pushing behavior.
	// ---------------------------------------------------------------------------
	private float					pushForce;
	/// <summary>
	/// While true, Update steers pushForce toward the facing side; PushFromWall sets it and it ends
	/// after minTimeInWall seconds, on ResetPushFromWall, or when the boy moves without the girl.
	/// </summary>
	private bool					pushing;
	
	/// <summary>
	/// Holds one of the "Ground_*" names chosen in OnControllerColliderHit; the sound manager
	/// switches on these exact strings for footsteps.
	/// </summary>
	public string					currentGround							{ get; private set; }
	
	public GroundMaterial			ground;

	// :: ----------------------------------------------------------------
	// :: Input setttings
	// :: ----------------------------------------------------------------
	public FiniteStateMachine<PlayerController> 
									FSM										{ get; private set; }
	
	public SettingsBoy				Settings								{ get; private set; }
	/// <summary>
	/// Update clears this after each grounded evaluation, so setting it skips the grounded state
	/// choice for one frame only.
	/// </summary>
	public bool						IgnoreGrounded							{ get; set; }

	[HideInInspector] public StateAdaptedJump	pStateAdaptedJump;				// gets active when a player jumps from a slope.
	[HideInInspector] public StateBaseMove		pStateBaseMove;					// does nothing. Maps to basic do nothing state.
	[HideInInspector] public StateDoubleJump	pStateDoubleJump;				// state in which player double jumps
	[HideInInspector] public StateJump			pStateJump;						// state in which player jumps upwards
	[HideInInspector] public StateMove			pStateMove;						// state that is active while player is moving
	[HideInInspector] public StateStand			pStateStand;					// standing still
	[HideInInspector] public StateSlip			pStateSlip;						// sliding down a slope
	[HideInInspector] public StateFall			pStateFall;						// being stunned / falling down
	[HideInInspector] public StateDying			pStateDying;					// dying state
	[HideInInspector] public StateDamagePushBack
												pStateDamagePushBack;			// pushed from an impact with the enemy
	[HideInInspector] public StateAttack		pStateAttack;					// attacking an enemy

	// :: ----------------------------------------------------------------
	// :: Public Member Data
	// :: ----------------------------------------------------------------
	[HideInInspector] public float				sqrDistanceToGirl;
	/// <summary>
	/// Updated in FixedUpdate; its x sign is what IsLookingTowardsGirl compares with CurrentFacing.
	/// </summary>
	[HideInInspector] public Vector3			directionToGirl;

	// :: ----------------------------------------------------------------
	// :: Methods
	// :: ----------------------------------------------------------------
	private void Awake()
	{
		// Assigned first because the joint lookups below read joint paths from Settings.
		Settings = God.GOD.Settings.settingsBoy;

		this.DecelerationAfterSlidingFall = 0.0f;
		if (this.girlClingPoint == null)
		{
			Debug.LogWarning("PlayerController::Awake:" + gameObject.name + ": No clingpoint referenced in editor");
		}

		if (this.girlCatchPoint == null)
		{
			Debug.LogWarning("PlayerController::Awake:" + gameObject.name + ": No catchpoingt referenced in editor");
		}
		
		if (this.girlCenterPoint == null)
		{
			Debug.LogWarning("PlayerController::Awake:" + gameObject.name + ": No girl center position referenced in editer");
		}

		// :: <Particle TRAIL SETUP>
		if (this.particleTrailEnthusiastic == null)
		{
			Debug.LogWarning("PlayerController::Awake:" + gameObject.name + ": No particleSystemEnthusiastic referenced in editor");
		}
		else
		{
			// Searches the trail object and its children, so the particle system may sit below the
			// referenced object.
			ParticleSystemEnthusiastic = this.particleTrailEnthusiastic.GetComponentInChildren<ParticleSystem>();
			if (ParticleSystemEnthusiastic == null)
			{
				Debug.LogWarning("PlayerController::Awake:" + gameObject.name + ": No particle system found in particleTrailEnthusiastic");
			}
		}
		// :: </Particle TRAIL SETUP>
		
		var inTmr = this.gameObject.GetComponent<InvincibleTimer>();
		if (inTmr == null)
		{
			Debug.LogWarning("PlayerController::Awake:" + gameObject.name + ": No InvincibleTimer found");
		}

		// ----------------------- ANIMATION SETUP ---------------------------------
		// -------------------------------------------------------------------------
		this.AnimationBlend = gameObject.GetComponentInChildren<PlayerAnimationBlend>();
		if (AnimationBlend == null)
		{
			Debug.LogWarning("PlayerController::Awake:" + gameObject.name + ": No PlayerAnimationBlend found on boy");
		}

		// Joint paths are resolved relative to the animation blend's transform, so they must match
		// that hierarchy.
		JointRoot = AnimationBlend.transform.Find(Settings.PathToRootJoint);
		if (JointRoot)
		{
			// Starting at the root joint, the transforms are collected into the
			// JointsAnimatedMoveAttack list of the boy controller held by God, using the ignore
			// setting from the boy settings.
			ExtensionMethods.RecursiveAddTransforms
				(
					JointRoot, 
					God.GOD.Settings.settingsBoy.JointNameIgnoreMoveAttack, 
					ref God.GOD.BoyPlayerController.JointsAnimatedMoveAttack
				);
		}
		else
		{
			Debug.Log("WARNING: PlayerController::Awake:" + gameObject.name + ": No Joint-Root found");
		}
		
		JointSpine										
			= AnimationBlend.transform.Find	(Settings.PathToSpineJoint);
			
		if (!JointSpine)
		{
			Debug.LogWarning("PlayerController::Awake:" + gameObject.name + ": No Hip Joint found");
		}
		
		JointHead										
			= AnimationBlend.transform.Find	(Settings.PathToHeadJoint);
			
		if (!JointHead)
		{
			Debug.LogWarning("PlayerController::Awake:" + gameObject.name + ": No Face Joint found");
		}
		
		JointHip										
			= AnimationBlend.transform.Find	(Settings.PathToHipJoint);
			
		if (!JointHip)
		{
			Debug.LogWarning("PlayerController::Awake:" + gameObject.name + ": No Hip Joint found");
		}
		// ------------------------------- ANIMATION SETUP END ---------------------------------
		// ------------------------------------------------------------------------------------
	
		
		this.BoyInvincibleTimer = this.GetComponent<InvincibleTimer>();
		if (this.BoyInvincibleTimer == null)
		{
			Debug.LogWarning("PlayerController::Awake: No InvincibleTimer found!");
		}
		
		// Searched scene-wide by tag and kept inactive from the start.
		this.SwordCollider = GameObject.FindGameObjectWithTag("SwordCollider");
		if (SwordCollider == null)
		{
			Debug.LogWarning("PlayerController::Awake: No SwordCollider found!");
		}
		else
		{
			this.SwordCollider.active = false;
		}
		
		// Get animation trigger scripts
		// -----------------------------
		try
		{
			// Any exception in the lookup chain is caught and logged, so a missing child leaves
			// the trigger field null and Awake goes on with the next lookup.
			this.WalkTrigger	= base.transform.FindRecursiveTransformByName("PICK_TRIGGER_WALK").gameObject.GetComponent<PlayerAnimationPickTrigger>();
		}
		catch 
		{
			Debug.LogWarning("PlayerController::Awake:" + gameObject.name + "There was a problem finding the PICK_TRIGGER_WALK.");
		}
		try
		{
			this.StandTrigger	= base.transform.FindRecursiveTransformByName("PICK_TRIGGER_STAND").gameObject.GetComponent<PlayerAnimationPickTrigger>();
		}
		catch 
		{
			Debug.LogWarning("PlayerController::Awake:" + gameObject.name + "There was a problem finding the PICK_TRIGGER_STAND.");
		}
		try
		{
			this.CatchTrigger	= base.transform.FindRecursiveTransformByName("CATCH_TRIGGER").gameObject.GetComponent<PlayerAnimationCatchTrigger>();
		}
		catch 
		{
			Debug.LogWarning("PlayerController::Awake:" + gameObject.name + "There was a problem finding the CATCH_TRIGGER.");
		}
		
		this.ZipperSkin	= gameObject.GetComponentInChildren<ZipperSkin>();
		if (this.ZipperSkin == null)
		{
			Debug.LogWarning("PlayerController::Awake:" + gameObject.name + "Could not find zipper skin script.");
		}
	}

	void Start()
	{
		 // The states are ScriptableObject instances created at runtime, one set per controller.
		 pStateAdaptedJump		= ScriptableObject.CreateInstance<StateAdaptedJump>();
		 pStateBaseMove			= ScriptableObject.CreateInstance<StateBaseMove>();
		 pStateDoubleJump		= ScriptableObject.CreateInstance<StateDoubleJump>();
		 pStateJump				= ScriptableObject.CreateInstance<StateJump>();
		 pStateMove				= ScriptableObject.CreateInstance<StateMove>();
		 pStateStand			= ScriptableObject.CreateInstance<StateStand>();
		 pStateSlip				= ScriptableObject.CreateInstance<StateSlip>();
		 pStateFall				= ScriptableObject.CreateInstance<StateFall>();
		 pStateDying			= ScriptableObject.CreateInstance<StateDying>();
		 pStateDamagePushBack	= ScriptableObject.CreateInstance<StateDamagePushBack>();
		 pStateAttack			= ScriptableObject.CreateInstance<StateAttack>();

		// Created here rather than in Awake, so Update, which calls FSM.Update and reads
		// FSM.CurrentState, depends on Start having run.
		FSM = new FiniteStateMachine<PlayerController>();
		FSM.Configure(this, this.pStateStand, this.pStateBaseMove);

		this.AnimationBlend.Reset();
		// Start also unlocks input, marks the girl as carried, hides both enthusiastic particle
		// objects and applies the zipper skin from GlobalParameters.
		BQInput.Locked = BQInput.Input_NoneLocked;
		PlayerController.HasGirl = true;
		this.particleTrailEnthusiastic.SetActiveRecursively(false);
		this.singleParticlesEnthusiastic.SetActiveRecursively(false);
		this.ZipperSkin.Select(GlobalParameters.CurrentZipperType);
	}

	private void OnEnable()
	{
		// Each listener here has a matching RemoveListener in OnDisable with the same message
		// string and handler. The two OnDie overloads let one death handler serve a message with a
		// body part and one without.
		Messenger<PlayerController.InjureBodypart>.AddListener
			(
				"player_attack_hit", OnInjureDirection
			);
	
		
		Messenger<PlayerController.InjureBodypart>.AddListener
		(
			"die, player! (prepare player for death)", OnDie
		);
	
		Messenger.AddListener
			(
				"die, girl! will reset after animation finishes",
				OnDie
			);

		Messenger<PlayerController.InjureCause>.AddListener
		(
			"there has been an injury of player or girl", OnInjureCause
		);
	}

	private void OnDisable()
	{
		Messenger<PlayerController.InjureBodypart>.RemoveListener
			(
				"player_attack_hit", OnInjureDirection
			);
		
		Messenger<PlayerController.InjureBodypart>.RemoveListener
			(
				"die, player! (prepare player for death)", OnDie
			);
		
		Messenger.RemoveListener
			(
				"die, girl! will reset after animation finishes",
				OnDie
			);

		Messenger<PlayerController.InjureCause>.RemoveListener
		(
			"there has been an injury of player or girl", OnInjureCause
		);
	}
	
	// :: ----------------------------------------------------------------
	// :: fsm callback
	// :: ----------------------------------------------------------------
	
	// set only from states
	// --------------------
	public bool ChangeState(FSMState<PlayerController> state)
	{
		// Returns whatever the FSM reports for the transition.
		return this.FSM.ChangeState(state);
	}
	
	// :: ----------------------------------------------------------------
	// :: Public script interface
	// :: ----------------------------------------------------------------
	
	// make ready for game, revert to initial state.
	// ---------------------------------------------
	public void Reset()
	{
		this.AnimationBlend.Reset();
		// Gives Movement a one-frame slice of gravity downwards; for example gravity 20 at a
		// deltaTime of 0.02 gives Movement.y = -0.4.
		this.Movement	= new Vector3(0, -Settings.gravity * Time.deltaTime); // starting with a little gravity downwards.
		this.ChangeState(this.pStateStand);
		
		// Re-enables the girl's collider and restores collisions between her and both the boy's
		// collider and the catch trigger, undoing any earlier ignore set on those pairs.
		God.GOD.GirlBallonController.collider.enabled = true;
		Physics.IgnoreCollision(base.collider, God.GOD.GirlBallonController.collider, false);
		Physics.IgnoreCollision(CatchTrigger.collider, God.GOD.GirlBallonController.collider, false);
		
		PlayerController.IsDying = false;
		
		if(CurrentInjureCause == InjureCause.SAT_TOO_LONG)
		{
			God.GOD.CheckForGirlAwayMessage();
		}
	}
	
	private void Update()
	{
		// Don't update this script if time scale is zero.
		// -----------------------------------------------
		if (Time.timeScale <= 0.0f) 
			return;

		// With all input locked the boy is treated as idle with no direction, which steers the
		// grounded evaluation below toward standing.
		if (BQInput.Locked == BQInput.Input_AllLocked)
		{	
			// moving stuff to zero
			IsMoving = false;
			MovingDirection = Vector3.zero;
		}
		else
		{
			// If not all input is locked, check for the current left right
			// direction. Also check whether the boy is pushed, and allow for
			// pushing minTimeInWall seconds after pushing was applied.
			// -------------------------------------------------
			float leftRight = BQInput.CurrentLeftRightValue;
			// Stick values within 0.01 of zero count as no input.
			IsMoving = (Mathf.Abs(leftRight) > 0.01f);
			
			// Pushed z.B. by walls or other enemies
			// -------------------------------------
			if (pushing)
			{
				// Player stayed too long in wall
				// ------------------------------
				if ( (stayInWallCount += Time.deltaTime) >= minTimeInWall)
				{
					pushing = false;
				}
				else
				{
					if (CurrentFacing == PlayerController.MeshFacing.MFACE_LEFT)
						pushForce = Mathf.Lerp(pushForce, -1.0f, Time.deltaTime * Settings.pushBackSmoothing);
					else
						pushForce = Mathf.Lerp(pushForce, 1.0f, Time.deltaTime * Settings.pushBackSmoothing);
				}
					
			}
			else
			{
				pushForce = 0.0f;
			}
			
			// The push replaces the input only when the player gives none, so real input always
			// wins over a wall push.
			if (IsPushed && !IsMoving)
			{
				leftRight = this.pushForce;
				IsMoving = true;
			}
	
			if (IsMoving)
			{
				// Without input MovingDirection keeps its last value; only the all-locked branch
				// zeroes it. Moving while not carrying the girl ends any wall push.
				MovingDirection = Vector3.right * leftRight;
				if (!PlayerController.HasGirl)
					pushing = false;
			}
		}
		// .. Evaluate states: sets the pStateX.
		// .. Case of transition to stand
		if (God.GOD.BoyCharacterController.isGrounded)
		{
			// .. if no jump, no ignored grounded and no dying
			if (
				this.Movement.y <= 0.0f 
				&& !this.IgnoreGrounded 
				&& this.FSM.CurrentState != this.pStateDying)
			{
				// On the ground, a jump press while slipping uses the current slide platform's
				// heights through ApplyJump instead of the normal jump state.
				if (BQInput.JumpPressed)
				{
					if (this.IsSlipping)
						ApplyJump
						(
							(PlayerController.HasGirl) ?
								this.pStateSlip.JumpHeightWithGirl : this.pStateSlip.JumpHeight 
						);
					else
						// .. state jump
						this.FSM.ChangeState(this.pStateJump);
				}
				else if(BQInput.AttackPressed)
				{
					// Attack takes effect only if jump was not pressed in the same frame.
					this.FSM.ChangeState(this.pStateAttack);
				}
				else
				{
					// .. not slipping and not attacking -> move or stand
					if (!this.IsSlipping && !(this.FSM.CurrentState is StateAttack))
					{
						// ... running / standing
						if (IsMoving)
							this.FSM.ChangeState(this.pStateMove);
						else
							this.FSM.ChangeState(this.pStateStand);
					}
				}
			}
		}
		
		// Cleared after the grounded evaluation, so IgnoreGrounded affects exactly one evaluation.
		this.IgnoreGrounded = false; // after first evaluation, always evaluate grounded.

		// The state update runs first because it sets Speed and Movement. Platform carry is
		// applied next, then the frame's own move. Example: MovingDirection (1,0,0), Speed 4,
		// Movement (0,-2,0) and deltaTime 0.02 give a move of (0.08,-0.04,0).
		FSM.Update();
		UpdateMovingPlatformPosition();
		Vector3 lastPos	= transform.position;
		Vector3 tempMovement = MovingDirection * Speed + Movement;  
		tempMovement *= Time.deltaTime;
		God.GOD.BoyCharacterController.Move(tempMovement);
		
		LastVelocity = this.Velocity;
		// Guards the division; a zero deltaTime yields zero velocity.
		if (Time.deltaTime > 0f)
		{
			Velocity = (transform.position - lastPos) / Time.deltaTime;
		}
		else
		{
			Velocity = Vector3.zero;
		}

		// Move may have called OnControllerColliderHit and set activePlatform again, so the
		// snapshot here stores the boy's pose relative to the platform touched this frame.
		if (activePlatform != null) {
			activeGlobalPlatformPoint = transform.position;
			activeLocalPlatformPoint = activePlatform.InverseTransformPoint(transform.position);

			activeGlobalPlatformRotation = transform.rotation;
			activeLocalPlatformRotation = Quaternion.Inverse(activePlatform.rotation) * transform.rotation;
		}
	}

	void FixedUpdate()
	{
		// sqrDistanceToGirl is measured from girlCenterPoint while the girl is not carried, and
		// from the balloon controller's position while she is.
		this.directionToGirl = this.girlCenterPoint.position - transform.position;
		if(!PlayerController.HasGirl)
		{
			this.sqrDistanceToGirl = this.directionToGirl.sqrMagnitude;
		}
		else
		{
			this.sqrDistanceToGirl = (God.GOD.GirlBallonController.transform.position - transform.position).sqrMagnitude;
		}
	}
	
	private void UpdateMovingPlatformPosition()
	{
		// ... Moving platform position
		// ... --------------------------------------------------
		if (activePlatform != null && activePlatform != transform.parent) {
			var newGlobalPlatformPoint = activePlatform.TransformPoint(activeLocalPlatformPoint);
			var moveDistance = (newGlobalPlatformPoint - activeGlobalPlatformPoint);
			if (moveDistance != Vector3.zero)
			God.GOD.BoyCharacterController.Move(moveDistance);
			
			var newGlobalPlatformRotation = activePlatform.rotation * activeLocalPlatformRotation;
			var rotationDiff = newGlobalPlatformRotation * Quaternion.Inverse(activeGlobalPlatformRotation);
			
			// Prevent rotation of the local up vector
			rotationDiff = Quaternion.FromToRotation (rotationDiff * transform.up, transform.up) * rotationDiff;
			
			transform.rotation = rotationDiff * transform.rotation;
		}
		
		// Cleared every call; the next collision hit must set it again.
		activePlatform = null;
	}

	public void ApplyJump(float jumpHeight)
	{
		// Non-positive heights are ignored, so jumping from a slide platform whose jump height is
		// 0 does nothing.
		if (jumpHeight <= 0.0f)
			return;

		// The state is switched before StartJump so the jump starts on the state that is now
		// active.
		this.FSM.ChangeState(this.pStateAdaptedJump, true);
		this.pStateAdaptedJump.StartJump(this, jumpHeight);
	}
	
	public void PushFromEnemy( Vector2 force, Vector3 enemyPosition)
	{
		// A dying boy is not pushed back. The direction is the sign of boy.x - enemy.x, so a boy
		// standing to the right of the enemy gets +1.
		if (this.FSM.CurrentState != this.pStateDying)
		{
			this.ChangeState(this.pStateDamagePushBack);
			this.pStateDamagePushBack.StartPushBack
				(
					this, 
					force, 
					Mathf.Sign(base.transform.position.x - enemyPosition.x)
				);
		}
	}
	
	public void PushFromWall()
	{
		// A wall push starts only when grounded, and the counter reset gives each new contact the
		// full minTimeInWall.
		this.pushing				= God.GOD.BoyCharacterController.isGrounded;
		this.stayInWallCount		= 0.0f;
	}
	
	public void ResetPushFromWall()
	{
		this.pushing	= false;
	}
	
	private void OnControllerColliderHit(ControllerColliderHit hit)
	{
		// update the parent for fast moving platform.
		// only called when boy stepped on the platform
		// -------------------------------------------------------
		if (hit.gameObject.GetComponent<FastMovingPlatform>() == false)
		{
			if (base.transform.parent != null)
				base.transform.parent = null;
		}
		
		// :: Condition sliding platform
		// :: ----------------------------
		var slidingPlatform = hit.gameObject.GetComponent<SlidingPlatform>();
		
		// Both flags are refreshed on every hit, so they describe the last thing touched.
		OnFloor			= (LayerMask.NameToLayer("Floor") == hit.gameObject.layer);
		OnSlidingPlatform	= (slidingPlatform != null);

		var changeIntoSlippingState = false;
		
		// Case of sliding platform
		// ------------------------
		if (slidingPlatform != null && hit.moveDirection.y < -0.5f && hit.normal.y < 1f)
		{
			// The slope angle in radians sets the slide speed. Example: a 30° slope is 0.524 rad,
			// times a slidingSpeedModifier of 10 gives 5.24, which is then clamped to
			// ±maxSlidingSpeed.
			var angleOfSlope			= (Vector3.Angle(hit.normal, Vector3.up) * Mathf.Deg2Rad);
		
			// speed is based on the angle of the slope toward Vector3.up.
			// `slidingSpeedModifier` adjusts the speediness of the sliding
			// accroding to the current platform.
			// -----------------------------------------------------------------------
			var speed						= angleOfSlope * slidingPlatform.slidingSpeedModifier;
			speed							= Mathf.Clamp(speed, -slidingPlatform.maxSlidingSpeed, slidingPlatform.maxSlidingSpeed);
			
			// Use cross to create orthonormal unit vector!!!
			
			// CALCULATE DIRECTION
			// ----------------------
			Vector3 direction = hit.normal;
			Vector3 cross = direction;
			cross.y *= -1.0f;
			// Flipping the normal's y and orthonormalizing against the normal gives a unit vector
			// along the slope, pointing downhill. Example: normal (0.5,0.866,0) gives cross
			// (0.5,-0.866,0); removing its projection (-0.5) on the normal gives (0.75,-0.433,0),
			// normalized (0.866,-0.5,0).
			Vector3.OrthoNormalize(ref direction, ref cross);
			cross.Normalize();
			
			cross			*= speed;
			// Movement is replaced, not added to, so the slide overrides any other vertical or
			// horizontal movement.
			Movement = cross;
			
			// "enable" fall state if boy jumps
			this.pStateSlip.JumpHeight = slidingPlatform.jumpHeight;
			this.pStateSlip.JumpHeightWithGirl = slidingPlatform.jumpHeightWithGirl;
			
			// take over deceleration value from sliding platform script
			this.DecelerationAfterSlidingFall = slidingPlatform.decelerationAfterSlidingFall;
			changeIntoSlippingState = slidingPlatform.changeIntoSlippingState;
		}
		else if (hit.moveDirection.y < -0.9f && hit.normal.y > 0.9f && God.GOD.BoyCharacterController.isGrounded)
		{
			this.activePlatform = hit.collider.transform;

			// GROUND MATERIAL
			// ---------------
			this.ground = hit.gameObject.GetComponent<GroundMaterial>();

			if (
				God.GOD.BoyCharacterController.isGrounded
				&& this.ground
			)
			{
				// The first set flag wins, in the order metal, wood, grass, mushroom, stone,
				// cloth; no flag, or no GroundMaterial component, gives "Ground_Default".
				if (this.ground.isMetal)
					this.currentGround = "Ground_Metal";
				
				else if (this.ground.isWood)
					this.currentGround = "Ground_Wood";
				
				else if (this.ground.isGrass)
					this.currentGround = "Ground_Grass";
				
				else if (this.ground.isMushroom)
					this.currentGround = "Ground_Mushroom";
				
				else if (ground.isStone)
					this.currentGround = "Ground_Stone";
				else if (ground.isCloth)
					this.currentGround = "Ground_Cloth";
			
				else
					this.currentGround = "Ground_Default";
			}
			else
			{
				this.currentGround = "Ground_Default";
			}

			// STATE HANDLING
			// ----------------
			if (changeIntoSlippingState && !slidingPlatform)
			{
				if (this.IsMoving)
					this.ChangeState(this.pStateMove);
				else
					this.ChangeState(this.pStateStand);
					
				changeIntoSlippingState = false;
			}
			else
			{
				// Standing on flat ground drops any leftover movement, such as slide speed, once
				// it has a horizontal part.
				if (this.FSM.CurrentState == this.pStateStand)
				{
					if (this.Movement.x != 0.0f)
						this.Movement = Vector3.zero;
				}
			}
		}
		// Case of normal reset
		// --------------------
		else if (
			hit.normal.y < -0.9f					// head collision
				&& 	this.IsJumping					// if is already jumping ( because FSM stops in funktions for a few seconds )
				&&	this.FSM.CurrentState != this.pStateFall	// not falling .. yet
				&&	hit.gameObject.tag != "Girl"				// no the girl
			)
		{
			// A head hit during a jump, other than on the girl, switches to falling and sets the
			// double-jump timer from the fall settings.
			this.ChangeState(this.pStateFall);
			IStateBaseJump.doubleJumpTimer = God.GOD.Settings.settingsBoy.maxTimeForActivatingJumpInFall;
		}
		
		// Setting the newly mapped state. 
		// rules of priority:
		// 	1. pShlider					obvious "reset" 
		//					only interrupted by change into dying state
		// 	2. pStateAdaptedJump		dying only interruption
		if (changeIntoSlippingState)
		{
			// Applied after the branches above, so a slide platform that asks for it always ends
			// in the slip state.
			this.ChangeState(pStateSlip);
		}
		
		// hit spider code
		if(hit.gameObject.tag == "Spider")
		{
			SpiderController spiderController = hit.gameObject.GetComponent<SpiderController>();
			// A spider push-back also puts the spider into its move state and sends the attack
			// message with no body part.
			this.PushFromEnemy(spiderController.boyPushbackForce, hit.gameObject.transform.position);
			spiderController.FSM.ChangeState(spiderController.sStateMove);
			Messenger<PlayerController.InjureBodypart>.Invoke("enemy tries to attack the player", PlayerController.InjureBodypart.NONE);
			
		}
		// catch girl code
		else if(
			hit.transform.CompareRootTag("Girl")
			&&	God.GOD.GirlBallonController.CanBePicked
			)
		{
			// Touching the girl triggers a catch only while her balloon controller reports that
			// she can be picked.
			Messenger.Invoke("catch girl");
		}
		else if(
			hit.transform.CompareRootTag("Crawler") ||
			hit.gameObject.transform.CompareRootTag("Enemy") 
		)
		{
			CrawlerController cc = hit.gameObject.GetComponent<CrawlerController>();
			if(cc == null)
			{
				Debug.LogWarning("PlayerController::OnControllerColliderHit: no CrawlerController found!" );
				// A crawler or enemy hit without a CrawlerController on the touched object is
				// logged and ignored.
				return;
			}
			cc.OnCollisionWithPlayer(gameObject);
		}
	}
	
	void OnDie(PlayerController.InjureBodypart injurebodypart)
	{
		this.ChangeState(pStateDying);	
	}
	
	void OnDie()
	{
		this.OnDie (PlayerController.InjureBodypart.NONE);
	}
	
	void OnInjureDirection(PlayerController.InjureBodypart injureDir)
	{
		CurrentInjureDirection = injureDir;
	}
	
	void OnInjureCause(PlayerController.InjureCause injureCause)
	{
		this.CurrentInjureCause = injureCause;
	}

	public bool IsLookingTowardsGirl()
	{
		if (
			this.directionToGirl.x > 0 && this.CurrentFacing == MeshFacing.MFACE_RIGHT 
		||	this.directionToGirl.x < 0 && this.CurrentFacing == MeshFacing.MFACE_LEFT
		)
		{
			// A directionToGirl.x of exactly 0 counts as not looking toward her.
			return true;
		}
		return false;
	}
}
