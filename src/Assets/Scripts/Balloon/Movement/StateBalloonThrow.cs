/*
 * Throws the girl sideways in the boy's facing direction. Entry unparents her, moves her to the
 * mesh position, turns gravity off and ignores collisions with the boy. It picks the walk or run
 * throw distance and velocity from the boy's speed and adds an impulse. Each frame her collider
 * stays a trigger until she is more than minDistanceToBoy from the boy's x at throw time. The
 * interaction input sends "drop girl". Past throwDistance, a deceleration worked out once is
 * applied against the throw until her speed reaches velocityAfterBrake. She then switches to
 * float.
 */
using UnityEngine;

public sealed class StateBalloonThrow : FSMState<BalloonController>
{
    private Vector3 		startThrowPosition;
	private Vector3 		direction;

	private Vector3 		startBrakePosition;
	private Vector3 		endBrakePosition;

	private float 			throwDistance;
	private float 			throwVelocity;
	
	private float 			brakeVelocity;
	
	private float 			velocityAfterBrake;

	/// <summary>
	/// Other code sets this before entry; it is read only in Enter to choose the direction.
	/// </summary>
	public PlayerController.MeshFacing BoyFacingBeforeThrow { get; set;}

	/// <summary>
	/// If the boy's speed is above runSpeed, neither branch in Enter assigns this, so the previous
	/// value stays.
	/// </summary>
	public bool				playerWasRunning;

    private bool calculateBrakeVelocity;

    private float brakeTime;

    private float startBoyX;
    private float minDistanceToBoy;

	public override void Enter(BalloonController balloonController)
	{
		balloonController.rigidbody.useGravity = false;
        balloonController.rigidbody.velocity = Vector3.zero;
        
		balloonController.transform.parent = null;

        Physics.IgnoreCollision(balloonController.collider, God.GOD.BoyPlayerController.collider, true);

	    balloonController.transform.position = balloonController.BalloonMesh.position;

	    balloonController.AnimationBlend.AfterSetTransformForThrowing();

		balloonController.collider.isTrigger = true;

		
		startBoyX = God.GOD.BoyPlayerController.transform.position.x;
		
		// is 0, enum type of MeshFacing (Right = 0, Left = 1)
		direction						= new Vector3((BoyFacingBeforeThrow == PlayerController.MeshFacing.MFACE_RIGHT) ? 1f : -1, 0f, 0f);

        
		// At or below walkSpeed counts as walking; above that, up to runSpeed, counts as running.
		if(God.GOD.BoyPlayerController.Speed <= God.GOD.Settings.settingsBoy.walkSpeed) 
		{ 
			playerWasRunning = false; 
		}
		else if(God.GOD.BoyPlayerController.Speed <= God.GOD.Settings.settingsBoy.runSpeed) 
		{ 
			playerWasRunning = true; 
		}
		
		throwDistance 			= (playerWasRunning) ? 
										God.GOD.Settings.settingsGirl.ThrowBehaviour.throwWidthRun : 
										God.GOD.Settings.settingsGirl.ThrowBehaviour.throwWidthWalk;
		throwVelocity 			= (playerWasRunning) ? God.GOD.Settings.settingsGirl.ThrowBehaviour.throwVelocityRun : God.GOD.Settings.settingsGirl.ThrowBehaviour.throwVelocityWalk;
		
		
		
		startThrowPosition		= balloonController.transform.position;
		
		startBrakePosition					= startThrowPosition;
		startBrakePosition.x			   += throwDistance;
		
		brakeTime							= God.GOD.Settings.settingsGirl.ThrowBehaviour.throwBrakeInSeconds;
		
		velocityAfterBrake					= God.GOD.Settings.settingsGirl.ThrowBehaviour.velocityAfterBrake;

		// Disable collisions for a short distance to prevent collisions with Boy and Platform when Girl is thrown away.
        SphereCollider sphere = balloonController.GetComponent<SphereCollider>();
		if(sphere)
		    minDistanceToBoy = sphere.radius + God.GOD.BoyCharacterController.radius;

		else
        {
            Debug.Log("WARNING:StateBalloonThrow::Enter: No SphereCollider found!");
        }
        
		
		FabricUtility.PlaySound("SFX_Boy_ThrowGirl", balloonController.gameObject);
		
		balloonController.ImpulseForce 	        += direction * throwVelocity;

	    // Arms the one-time brake calculation for this throw.
	    calculateBrakeVelocity = true;

        balloonController.trailObjectThrow.active = true;

	}

	public override void Execute(BalloonController balloonController)
	{
		if (balloonController.collider.isTrigger)
		{
		    // The distance is measured from the boy's x at the start of the throw, not from where
		    // he is now.
		    if (Mathf.Abs(balloonController.transform.position.x - startBoyX) > minDistanceToBoy)
		    {
		        balloonController.collider.isTrigger = false;
		    }
		}
	    
		if(BQInput.GirlInteractionPressed)
		{
			Messenger.Invoke("drop girl");
			// The return keeps the brake logic from running on the frame the drop is requested.
			return;
		}

		// Throw Brake logic
		
        if((Vector3.Distance(startThrowPosition, balloonController.transform.position) >= throwDistance))
        {
            if (calculateBrakeVelocity)
            {
                // Example: a speed of 12 and a brakeTime of 0.5 give 24 per second, so the speed
                // would reach zero in about 0.5 s. Computing it once keeps the deceleration
                // constant.
                brakeVelocity = balloonController.rigidbody.velocity.magnitude / brakeTime;
                calculateBrakeVelocity = false;

            }
            Vector3 velocity = balloonController.rigidbody.velocity;
			velocity -= direction * brakeVelocity * Time.deltaTime;
            balloonController.rigidbody.velocity = velocity;
            

            // This compares squared values: with a velocityAfterBrake of 2, the switch happens
            // once sqrMagnitude is 4 or less.
            if (balloonController.rigidbody.velocity.sqrMagnitude <= velocityAfterBrake * velocityAfterBrake)
            {
                balloonController.ChangeMovementState(balloonController.bStateFloat);
            }
        }
	}

	public override void Exit(BalloonController balloonController)
	{
        balloonController.collider.isTrigger = false;

        Physics.IgnoreCollision(balloonController.collider, God.GOD.BoyPlayerController.collider, false);

		balloonController.AnimationBlend.OnExitThrow();

        balloonController.trailObjectThrow.active = false;
	}
}
