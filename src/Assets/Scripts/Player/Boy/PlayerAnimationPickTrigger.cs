using UnityEngine;

// Checks if balloon controller requests a pick animation
// and sets the trigger for pick animation of the boy.
// ------------------------------------------------------
public class PlayerAnimationPickTrigger : MonoBehaviour
{
	// ------------------------ private inspector settings ------------------
	private const float					damper						= 0.3f;
	
	// ------------------------ private properties --------------------------
	private PlayerAnimationBlend		anim;
	private PlayerController			playerController;
	
	private bool						hasBeenTriggered			= false;
	
	private Vector3						offset;
	private BalloonController			balloonController;
	
	// ------------------------ public properties ---------------------------
	public float						CurrentTimeMoving			{ get; set; }
	/// <summary>
	/// True from a started pick until a Girl collider leaves this trigger.
	/// </summary>
	public bool							Triggered					{ get { return hasBeenTriggered; } }

	// public inspector settings ------------------------------------------
	public bool							RunTrigger					= false;
	public bool							WalkTrigger					= false;
	public bool							StandTrigger				= false;

	private Vector3						tempPosition				= Vector3.zero;
	
	// True if a running trigger should be start, deactivated later
	// after starting the pick animation.
	// ------------------------------------------------------------
	public bool							TriggeredRunning			{ get; set; }
	
	// True if a walking trigger should be start, deactivated later
	// after starting the pick animation.
	// ------------------------------------------------------------
	public bool							TriggeredWalking			{ get; set; }
	
	// :: ----------------------------------------------------------------
	// :: Methods
	// :: ----------------------------------------------------------------

	private void Start ()
	{
		this.playerController		= God.GOD.BoyPlayerController;
		this.anim					= this.playerController.AnimationBlend;
		// Offset is taken once from the scene layout. Update only mirrors its x, so y and z stay
		// fixed relative to the player.
		this.offset					= this.transform.position - this.playerController.transform.position;
		this.balloonController		= God.GOD.GirlBallonController;
	}

	// Match the position of the trigger with the position of the player controller
	// ----------------------------------------------------------------------------
	private void Update ()
	{
		// Change offset for moving left or right direction
		// ------------------------------------------------
		if (
			this.offset.x > 0.0f &&
			this.playerController.CurrentFacing == PlayerController.MeshFacing.MFACE_LEFT ||
			this.offset.x < 0.0f &&
			this.playerController.CurrentFacing == PlayerController.MeshFacing.MFACE_RIGHT
		) 
			this.offset.x = -this.offset.x;

		// The x offset was mirrored above to the side the boy faces. A zero x is never flipped.
		this.tempPosition = this.playerController.transform.position + offset;
		
		// Taking the velocity vector of the playercontroller into account gives a better response 
		// when the character is in the air and changing running direction.
		// ------------------------------------------------------------------------
		this.tempPosition.y += this.playerController.Velocity.y * damper;    							// fine-tuning this should not be crucial, see above.
		// Y follows vertical velocity scaled by damper: falling at 10 units/s lowers the trigger
		// by 3.
		this.transform.position = this.tempPosition;
	}

	// Overriden to check if boy is inside this pick trigger
	// then decide which pick animation should be used
	// -----------------------------------------------------
	private void OnTriggerStay(Collider other)
	{
		// Fires at most once per stay. Only OnTriggerExit with a Girl collider re-arms it.
		if (this.hasBeenTriggered)
			return;
		
		// 1. Check for the condition that pick animation can be started.
		// --------------------------------------------------------------
		if ("Girl" != other.gameObject.tag || PlayerController.IsDying )
		{
			return;
		}
		
		// 2. Check if the state of the player controller allows for pick animation, i.e. the boy
		// may not be jumping, etc.
		// ---------------------------------------------------------------------------------------
		if ( 
			(this.playerController.FSM.CurrentState != this.playerController.pStateMove
				&& this.playerController.FSM.CurrentState != this.playerController.pStateStand) 
		){
			return;
		}
		
		// 3. Check if the balloon controller requests to pick the girl.
		// -------------------------------------------------------------
		if (this.balloonController.CurrentMovementState != this.balloonController.bStateSit)
		{
			return;
		}
		
		// 4. Finally, the pick trigger can set the trigger 
		// which will start the pick animation of the boy,
		// assuming that the triggers have been set conseuqently.
		// ------------------------------------------------------
		float speed = Mathf.Abs(this.playerController.Velocity.x);

		// With walkSpeed 4, the walk band is (2, 4] and the run band is (6, runSpeed]. Speeds in
		// (4, 6] or above runSpeed match neither.
		bool isRunTrigger	= (speed > God.GOD.Settings.settingsBoy.walkSpeed + (God.GOD.Settings.settingsBoy.walkSpeed * 0.5f)
								&& 	speed <=	God.GOD.Settings.settingsBoy.runSpeed); 
		
		// Walking speed is between half the walk speed and walk speed for now.
		// --------------------------------------------------------------------
		bool isWalkTrigger	= (speed > God.GOD.Settings.settingsBoy.walkSpeed*0.5f
								&& 	speed <=	God.GOD.Settings.settingsBoy.walkSpeed); 
		
		// Start animation if a pick trigger has been touched and the velocity is running.
		// -------------------------------------------------------------------------------
		if ( 
			( this.RunTrigger && isRunTrigger )
		    ||
		    ( 	this.WalkTrigger &&
					( isWalkTrigger || isRunTrigger ) 
					&& 
					this.CurrentTimeMoving >= God.GOD.Settings.settingsBoy.animationSettings.pickWalkTimeout
		    ) 
			||
			StandTrigger
		)
		{
			// Reached when a run trigger sees run speed, or a walk trigger has moved for
			// pickWalkTimeout at walk or run speed, or StandTrigger is set regardless of speed.
			// Boy and balloon start the pick together.
			this.anim.OnEnterPick();
			this.balloonController.AnimationBlend.OnEnterPick();
			this.hasBeenTriggered = true;
		}
	}
	 
	// Called by the engine when the boy was attached to the girl trigger
	// and left the trigger
	// -------------------------------------------------------------------
	private void OnTriggerExit(Collider other)
	{
		if ("Girl" == other.gameObject.tag)
		{
			// Re-arms the pick. Leaving with any other collider keeps it latched.
			this.hasBeenTriggered = false;
		}
	}
	
}
