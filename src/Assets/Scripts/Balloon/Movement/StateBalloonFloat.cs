/*
 * Lets the girl float after release, with gravity off and the fly force lifting her by the release
 * force from settings. If the boy is moving, she also gets a sideways push scaled by his x
 * velocity. Collisions between the boy and both her colliders are ignored until a catch timer runs
 * out; the delay depends on whether he was jumping or she came from a throw. Once she has drifted
 * tempXForceStopDistance sideways from the release point, her x velocity eases toward zero. The
 * interaction input sends "drop girl".
 */
using UnityEngine;

public sealed class StateBalloonFloat : FSMState<BalloonController>
{
    /// <summary>
    /// This is assigned only in Exit, from xForceStopDistance, so the first float uses the value
    /// the field holds before any exit.
    /// </summary>
    public float tempXForceStopDistance;
    
    private float 		currentGirlReleaseTime;
    private Vector3 	releaseStartPoint;
    private float		maxGirlReleaseTime;
    
    
	public override void Enter(BalloonController balloonController)
	{
		balloonController.FlyForce.enabled = true;
		balloonController.rigidbody.isKinematic = false;
		balloonController.rigidbody.useGravity 	= false;

        balloonController.BalloonCollider.enabled = true;
        balloonController.BalloonCollider.isTrigger = false;
	    if (balloonController.collider.enabled)
	    {
	        Physics.IgnoreCollision(God.GOD.BoyPlayerController.collider, balloonController.gameObject.collider, true);
	        Physics.IgnoreCollision(God.GOD.BoyPlayerController.collider, balloonController.BalloonCollider, true);
	    }
        releaseStartPoint = balloonController.transform.position;
        
		// Keeps the fly force's z, zeroes its x and sets its y to the release lift.
		Vector3 impulse = balloonController.FlyForce.force;
		impulse.x = 0f;
		impulse.y = balloonController.Settings.forceBalloonRelease.y;
		balloonController.FlyForce.force = impulse;
		
		if(God.GOD.BoyPlayerController.IsMoving)
		{
			// Example: a boy x velocity of 4 and a forceBalloonRelease.x of 0.5 add 2 along +x to
			// ImpulseForce.
			balloonController.ImpulseForce 	+= Vector3.right * God.GOD.BoyPlayerController.Velocity.x * balloonController.Settings.forceBalloonRelease.x;
		}
		
		currentGirlReleaseTime 	= 0f;
		
		balloonController.AnimationBlend.OnEnterFloat();
		
		FabricUtility.PlaySound("SFX_Girl_Fly", balloonController.gameObject);
		
		if (God.GOD.BoyPlayerController.IsJumping || balloonController.PreviousMovementState is StateBalloonThrow){
			maxGirlReleaseTime	    = balloonController.Settings.timeTillGirlCanBeCatchedAgainInAir;
		}
		else{
			maxGirlReleaseTime	    = balloonController.Settings.timeTillGirlCanBeCatchedAgainOnGround;
		}
	
	}
	
	public override void Execute(BalloonController balloonController)
	{
	    // The timer grows inside the condition; once it passes the delay, the collision restore
	    // repeats on every later frame.
	    if ((currentGirlReleaseTime += Time.deltaTime) >= maxGirlReleaseTime)
	    {
	        if (balloonController.collider.enabled)
	        {
	            Physics.IgnoreCollision(God.GOD.BoyPlayerController.collider, balloonController.collider, false);
	            Physics.IgnoreCollision(God.GOD.BoyPlayerController.collider, balloonController.BalloonCollider, false);
	        }
	    }

        if (Mathf.Abs(releaseStartPoint.x - balloonController.transform.position.x) >= tempXForceStopDistance)
        {
            Vector3 velocity = balloonController.rigidbody.velocity;
            // The lerp factor is xForceStopSmooth times the frame time, so x shrinks by that
            // fraction each frame: with a factor of 0.1, 10 becomes 9.
            velocity.x = Mathf.Lerp(
                velocity.x, 0,
                balloonController.Settings.xForceStopSmooth * Time.deltaTime);
            balloonController.rigidbody.velocity = velocity;
        }
        balloonController.BalloonCollider.transform.position = balloonController.BalloonMesh.position;

		if(BQInput.GirlInteractionPressed)
        {
			Messenger.Invoke("drop girl");
        }
	    
	}

	public override void Exit(BalloonController balloonController)
	{
		balloonController.FlyForce.force = Vector3.zero;
		balloonController.rigidbody.useGravity 	= true;

        tempXForceStopDistance  = balloonController.Settings.xForceStopDistance;
        
        // The boy-to-girl collision is restored here only when not dying; the balloon collider is
        // disabled below either way.
        if (balloonController.collider.enabled && !PlayerController.IsDying)
        {
            Physics.IgnoreCollision(God.GOD.BoyPlayerController.collider, balloonController.collider, false);
        }
        balloonController.BalloonCollider.isTrigger = false;
        
        balloonController.BalloonCollider.enabled = false;
	}
}
