/*
 * Moves the girl on her balloon using two state machines, one for movement and one for mood, and
 * keeps them in step with physics, input and game events. Awake builds every state object and both
 * machines, and Start configures them before calling Reset. After that, Messenger events
 * registered in OnEnable switch states from outside. FixedUpdate applies any queued impulse and
 * force once, then ticks the movement machine. Update starts the throw animation on input and
 * ticks both machines. Collision and trigger callbacks handle catching, landing after a fall and
 * bouncing a thrown girl off walls.
 */
using UnityEngine;
using System.Collections.Generic;

public class BalloonController : MonoBehaviour {
	public Transform BalloonMesh;
	public SphereCollider BalloonCollider;
	public GameObject trailObjectThrow;
	
	/// <summary>
	/// These instances are shared by reference, and checks such as CurrentMovementState ==
	/// bStateFall compare against these exact objects.
	/// </summary>
	[HideInInspector] public StateBalloonCling bStateCling;
	[HideInInspector] public StateBalloonTrampoline bStateTrampoline;
	[HideInInspector] public StateBalloonFall bStateFall;
	[HideInInspector] public StateBalloonFloat bStateFloat;
	[HideInInspector] public StateBalloonSit bStateSit;
	[HideInInspector] public StateBalloonThrow bStateThrow;
	[HideInInspector] public StateBalloonFreeze bStateFreeze;
	[HideInInspector] public StateBalloonSitOnBed bStateSitOnBed;
	[HideInInspector] public StateBalloonGlobal bStateGlobal;
	
	[HideInInspector] public StateBalloonMoodGrumpy bMStateGrumpy;
	[HideInInspector] public StateBalloonMoodEnthusiastic bMStateEnthusiastic;
	[HideInInspector] public StateBalloonMoodMotivated bMStateMotivated;
	[HideInInspector] public StateBalloonMoodNotPlaying bMStateNotPlaying;

	public ConstantForce FlyForce {
		get; set; }
	/// <summary>
	/// A queued velocity change that the next FixedUpdate applies and then clears, so only one is
	/// used per physics step; ApplyPushForce overwrites it.
	/// </summary>
	public Vector3 ImpulseForce {
		get; set; }
	/// <summary>
	/// Applied for a single FixedUpdate and then cleared, so a caller must set it again every
	/// physics step to keep pushing.
	/// </summary>
	public Vector3 Force {
		get; set; }
	public GirlAnimationBlend AnimationBlend {
		get; private set; }
	
	FiniteStateMachine<BalloonController> FSMMovement;
	FiniteStateMachine<BalloonController> FSMMoods;
	
	/// <summary>
	/// Makes the switch back to the depth_Play layer happen once per drop; passing through a new
	/// platform clears it.
	/// </summary>
	bool layerResetAfterDropping = false;
	
	/// <summary>
	/// True from throw input until "bg_push_en finished" enters the throw state, and blocks picking
	/// up in that gap.
	/// </summary>
	bool playingThrowAnimation = false;
	
	public FSMState<BalloonController> CurrentMovementState { get { return FSMMovement.CurrentState; } }
	public FSMState<BalloonController> CurrentJoyState { get { return FSMMoods.CurrentState; } }
	public FSMState<BalloonController> PreviousMovementState { get { return FSMMovement.PreviousState; } }
	public FSMState<BalloonController> PreviousJoyState { get { return FSMMoods.PreviousState; } }
	
	/// <summary>
	/// Platforms whose collision with the girl is being ignored; nothing here removes an entry, so
	/// each ignore stays in place.
	/// </summary>
	List<Collider> listFallThrough = new List<Collider>();
	public List<Collider> ColliderFallThrough { get { return listFallThrough; } }

    public SettingsGirl Settings { get; set; }
	public InvincibleTimer GirlInvincibleTimer { get; set; }

    // should be used very careful
    public bool IgnorePositionChange { get; set; }
	
	/// <summary>
	/// Prevents a collision with the player during a throw from firing "catch girl".
	/// </summary>
	public bool CanBePicked {
		get{ return (CurrentMovementState != bStateThrow && !playingThrowAnimation); }
	}
	
	void Awake ()
	{
		// Settings is stored even when it is null; this only logs a warning.
		if((Settings = God.GOD.Settings.settingsGirl) == null) {
			Debug.LogWarning("BalloonController::Awake:" + gameObject.name + ": Did not find settings for girl");
		}

		bStateCling = ScriptableObject.CreateInstance<StateBalloonCling>();
		bStateFall = ScriptableObject.CreateInstance<StateBalloonFall>();
		bStateFloat = ScriptableObject.CreateInstance<StateBalloonFloat>();
		bStateSit = ScriptableObject.CreateInstance<StateBalloonSit>();
		bStateThrow = ScriptableObject.CreateInstance<StateBalloonThrow>();
		bStateFreeze = ScriptableObject.CreateInstance<StateBalloonFreeze>();
		bStateSitOnBed = ScriptableObject.CreateInstance<StateBalloonSitOnBed>();
		bStateGlobal = ScriptableObject.CreateInstance<StateBalloonGlobal>();
		bStateTrampoline = ScriptableObject.CreateInstance<StateBalloonTrampoline>();
		
		bMStateGrumpy = ScriptableObject.CreateInstance<StateBalloonMoodGrumpy>();
		bMStateEnthusiastic = ScriptableObject.CreateInstance<StateBalloonMoodEnthusiastic>();
		bMStateMotivated = ScriptableObject.CreateInstance<StateBalloonMoodMotivated>();
		bMStateNotPlaying = ScriptableObject.CreateInstance<StateBalloonMoodNotPlaying>();
		
		bMStateGrumpy.FacialAnimationID = "grumpy";
		bMStateEnthusiastic.FacialAnimationID = "enthusiastic";
		bMStateMotivated.FacialAnimationID = "motivated";
		// The not-playing mood reuses the grumpy facial animation.
		bMStateNotPlaying.FacialAnimationID = "grumpy";

		rigidbody.freezeRotation = true;
		
		ImpulseForce = Vector3.zero;
		FSMMovement = new FiniteStateMachine<BalloonController>();
		FSMMoods = new FiniteStateMachine<BalloonController>();
		
		if(!BalloonCollider){
		 	Debug.LogWarning("BalloonController::Awake:" + gameObject.name + ": No BalloonCollider Gameobject referenced in editor");
		}
		
		// The balloon collider starts disabled, and Reset disables it again.
		BalloonCollider.enabled = false;
		
		GirlInvincibleTimer = GetComponent<InvincibleTimer>();
		if(!GirlInvincibleTimer) {
			Debug.LogWarning("BalloonController::Awake: No InvincibleTimer object found!");
		}

		AnimationBlend = gameObject.GetComponentInChildren<GirlAnimationBlend>();

		IgnorePositionChange = false;
	}

	void Start ()
	{
		// Movement starts in cling with bStateGlobal as its global state; mood starts motivated
		// and has no global state.
		FSMMovement.Configure(this, bStateCling, bStateGlobal);
		FSMMoods.Configure(this, bMStateMotivated, null);
		
		FlyForce = GetComponent<ConstantForce>();
		if(!FlyForce) {
			Debug.LogWarning("BalloonController::Start:" + gameObject.name + ": No ConstantForce found");
		}
		if(AnimationBlend == null) {
			Debug.LogWarning("BalloonController::Start:" + gameObject.name + ": No GirlAnimationBlend found");
		}
		if(!BalloonMesh) {
			Debug.LogWarning("BalloonController::Start:" + gameObject.name + ": No BalloonMesh Gameobject referenced in editor");
		}
		if(!trailObjectThrow) {
			Debug.LogWarning("BalloonController::Start:" + gameObject.name + ": No trailObjectThrow referenced in editor");
		} else {
			// The throw trail stays hidden until it is needed.
			trailObjectThrow.active = false;
		}
		
		// Runs after Configure, so both machines are set to their starting states and collision
		// with the boy is restored.
		Reset ();
	}
	
	void OnEnable() {
		// Reset also runs on the player's real death, returning the girl to cling and motivated.
		Messenger.AddListener("the player is now really dead", Reset);
		Messenger<PlayerController.InjureBodypart>.AddListener("die, player! (prepare player for death)", OnDiePlayer);
		Messenger.AddListener("die, girl! will reset after animation finishes", OnDie);
		
		Messenger.AddListener("girl's balloon is popped", OnCrash);
		Messenger.AddListener("catch girl", OnCatchGirl);
		Messenger.AddListener("release girl", OnReleaseGirl);
		Messenger.AddListener("drop girl", OnDropGirl);
		Messenger.AddListener("set girl to freeze state", OnFreezeGirl);
		Messenger.AddListener("enthusiastic timeout", OnEnthusiasticTimedOut);
		
		Messenger.AddListener("bg_push_en finished", OnStartPushingGirl);
	}
	
	/// <summary>
	/// Mirrors OnEnable listener for listener, so a disabled girl receives no events.
	/// </summary>
	void OnDisable() {
		Messenger.RemoveListener("the player is now really dead", Reset);
		Messenger<PlayerController.InjureBodypart>.RemoveListener("die, player! (prepare player for death)", OnDiePlayer);
		Messenger.RemoveListener("die, girl! will reset after animation finishes", OnDie);
		
		Messenger.RemoveListener("girl's balloon is popped", OnCrash);
		Messenger.RemoveListener("catch girl", OnCatchGirl);
		Messenger.RemoveListener("release girl", OnReleaseGirl);
		Messenger.RemoveListener("drop girl", OnDropGirl);
		Messenger.RemoveListener("set girl to freeze state", OnFreezeGirl);
		Messenger.RemoveListener("enthusiastic timeout", OnEnthusiasticTimedOut);
		
		Messenger.RemoveListener("bg_push_en finished", OnStartPushingGirl);
	}
	
	// the mood state's handlers go with the girl
	void OnDestroy() {
		// Only the mood state is exited here; the movement state is left as it is.
		FSMMoods.CurrentState.Exit(this);
	}
	
	/// <summary>
	/// Also undoes the IgnoreCollision with the boy that OnDie sets.
	/// </summary>
	void Reset() {
		BalloonCollider.enabled = false;
		playingThrowAnimation = false;
		ChangeMovementState(bStateCling);
		ChangeMoodState(bMStateMotivated);
		
		Physics.IgnoreCollision(collider, God.GOD.BoyPlayerController.collider, false);
	}
	
	void OnDie() {
		// While the girl is dying the boy passes through her; Reset turns collision back on.
		Physics.IgnoreCollision(collider, God.GOD.BoyPlayerController.collider, true);
		ChangeMoodState(bMStateNotPlaying);
	}

	void OnDiePlayer(PlayerController.InjureBodypart injure) {
		ChangeMoodState(bMStateNotPlaying);
	}
	
	public bool ChangeMovementState(FSMState<BalloonController> state) {
		return FSMMovement.ChangeState(state);
	}
	
	public bool ChangeMoodState(FSMState<BalloonController> state) {
		return FSMMoods.ChangeState(state);
	}
	
	void FixedUpdate() {
		// check send ray, fall through one-way platform
		if((CurrentMovementState as StateBalloonFall) != null) {
			RaycastHit hit;
			// Casts a sphere of radius 0.7 downward against the Floor layer only, starting 0.5
			// above the pivot. For example, with the pivot at y=2 the sphere centre moves from 2.5
			// to 1.5, so surfaces down to about y=0.8 are hit.
			if(Physics.SphereCast((transform.position+Vector3.up * 0.5f), 0.7f, -Vector3.up, out hit, 1.0f,(1 << LayerMask.NameToLayer("Floor")))) {
				PlatformDropThrough platform = hit.collider.gameObject.GetComponent<PlatformDropThrough>();
				// The Contains check makes the ignore and the layer switch happen once per
				// platform.
				if(platform && platform.IsAllowed && !listFallThrough.Contains(hit.collider)) {
					Physics.IgnoreCollision(collider, hit.collider, true);
					listFallThrough.Add(hit.collider);
					AnimationBlend.transform.SetLayerRecursively(LayerMask.NameToLayer("Girl"));
					layerResetAfterDropping = false;
					// Only the first pass-through ever plays the hint dialogue; the flag is then
					// saved to level data.
					if(!GlobalParameters.DidGirlFlyThroughPlatform) {
						God.GOD.DialogueManager.PlayDialogueSceneContinous(new DialoguePair("dialogue_hint_006", God.GOD.Settings.settingsIngameUI.platformFallThroughExplanationTime));
						GlobalParameters.DidGirlFlyThroughPlatform = true;
						XMLFileWriter.WriteLevelData(false);
					}
				}
			} else if (Physics.SphereCast(transform.position, 0.7f, Vector3.up, out hit, 1.0f, (1 << LayerMask.NameToLayer("Floor")))){
				PlatformDropThrough platform = hit.collider.gameObject.GetComponent<PlatformDropThrough>();
				if(platform && !layerResetAfterDropping){
					AnimationBlend.transform.SetLayerRecursively(LayerMask.NameToLayer("depth_Play"));
					layerResetAfterDropping = true;
				}
			}
		}
		
		if(ImpulseForce != Vector3.zero) {
			// VelocityChange ignores mass and acts immediately.
			rigidbody.AddForce(ImpulseForce, ForceMode.VelocityChange);
			ImpulseForce = Vector3.zero;
		}
		
		if(Force != Vector3.zero) {
			rigidbody.AddForce(Force, ForceMode.Force);
			Force = Vector3.zero;
		}
		
		// Runs after the queued forces so the states see this step's impulses applied.
		FSMMovement.UpdateFixed();
	}

	void Update ()
	{
		// While the player holds the girl, throw input turns both colliders into triggers and
		// starts the animations; the throw state itself begins only on "bg_push_en finished".
		if(PlayerController.HasGirl && BQInput.ThrowGirlPressed) {
			playingThrowAnimation = true;
			BalloonCollider.isTrigger = true;
			collider.isTrigger = true;
			AnimationBlend.OnEnterThrow();
			God.GOD.BoyPlayerController.AnimationBlend.OnThrowGirl();
			// Stores the boy's facing so the throw state can use it after the animation.
			bStateThrow.BoyFacingBeforeThrow = God.GOD.BoyPlayerController.CurrentFacing;
		}
		
		FSMMovement.Update();
		FSMMoods.Update();
	}

	void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.tag == "Player" && CanBePicked) {
			Messenger.Invoke("catch girl");
		}
		else if (collision.gameObject.layer == LayerMask.NameToLayer("Floor") &&
			collision.gameObject.tag != "Trampoline") 
		{
			// A floor hit with relativeVelocity.y >= 0 while falling counts as a landing: it
			// reports an injury, lowers the mood and sits the girl down.
			if(collision.relativeVelocity.y >= 0 && CurrentMovementState == bStateFall) {
				Messenger<PlayerController.InjureCause>.Invoke("there has been an injury of player or girl", PlayerController.InjureCause.FELL_TO_FLOOR);
				Messenger.Invoke("decrease mood");
				ChangeMovementState(bStateSit);
			}
			else if(CurrentMovementState as StateBalloonThrow != null && collision.gameObject.tag != "Enemy"){
				float pushFromWallForce = bStateThrow.playerWasRunning ? Settings.ThrowBehaviour.pushFromWallForceRun:Settings.ThrowBehaviour.pushFromWallForceWalk;
				ApplyPushForce((Vector2)(collision.contacts[0].normal*pushFromWallForce), collision.transform.position, false);
				ChangeMovementState(bStateFloat);
			} else if(CurrentMovementState == bStateFloat){
				// A floating girl touching the floor only plays the park animation.
				AnimationBlend.OnPark();
			}
		}
	}
	
	void OnTriggerEnter(Collider other) {
		// A sitting girl who enters the object named TRIGGER_KILL is taken back by the player.
		if(other.gameObject.name == "TRIGGER_KILL" && CurrentMovementState == bStateSit)
		{
			Messenger.Invoke("catch girl");
		}
	}
	
	void OnTriggerStay(Collider other) {
		// While held, her trigger colliders touching the Floor layer push the boy away from the
		// wall.
		if(other.gameObject.layer == LayerMask.NameToLayer("Floor") && PlayerController.HasGirl){
			God.GOD.BoyPlayerController.PushFromWall();
		}
	}
	
	void OnTriggerExit(Collider other) {
		// Any trigger exit resets the push, whatever the layer.
		God.GOD.BoyPlayerController.ResetPushFromWall();
	}

	void OnCatchGirl()
	{
		ChangeMovementState(bStateCling);
	}

	void OnReleaseGirl()
	{
		// Release has an effect only while the player holds her.
		if(PlayerController.HasGirl) {
			ChangeMovementState(bStateFloat);
		}
	}
	
	void OnDropGirl() {
		FabricUtility.PlaySound("SFX_Girl_BalloonBurst", God.GOD.GirlBallonController.gameObject);
		ChangeMovementState(bStateFall);
	}
	
	void OnStartPushingGirl()
	{
		ChangeMovementState(bStateThrow);
		// Clearing the flag leaves CanBePicked depending on the throw state alone.
		playingThrowAnimation = false;
	}
	
	void OnFreezeGirl() {
		ChangeMovementState(bStateFreeze);
	}

	void OnCrash() {
		ChangeMovementState(bStateFall);
	}
	
	void OnEnthusiasticTimedOut() {
		ChangeMoodState(bMStateMotivated);
	}
	
	/// <summary>
	/// Only x and y are kept. With useSign, x is flipped to point away from enemyPosition: force
	/// (3,2) with the girl at x=1 and the enemy at x=4 gives sign(-3)=-1, so the impulse is
	/// (-3,2,0).
	/// </summary>
	public void ApplyPushForce(Vector2 force, Vector3 enemyPosition, bool useSign)
	{
		Vector3 forceScale = force;
		if(useSign) {
			forceScale.x *= Mathf.Sign(transform.position.x - enemyPosition.x);
		}
		ImpulseForce = forceScale;
	}
}
