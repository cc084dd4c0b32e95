/*
 * Drops the girl under gravity. Entry clears the fly force, turns on gravity and non-kinematic
 * physics, zeroes velocity unless she came from the trampoline, and caches the max fall speed.
 * Each frame the vertical speed is clamped. Exit re-enables the collisions in ColliderFallThrough,
 * disables the fly force, and resets the animation flag and render layer.
 */
using UnityEngine;

public sealed class StateBalloonFall : FSMState<BalloonController>
{
	private float 	maxVelocity;
	/// <summary>
	/// The trampoline state clears this so entry skips OnEnterFall; Exit sets it back to true for
	/// the next fall.
	/// </summary>
	public bool PlayAnimation {get; set;}

	public StateBalloonFall()
	{
	}
	void Awake()
	{
		PlayAnimation = true;
	}

	public override void Enter(BalloonController balloonController)
	{
        balloonController.FlyForce.force = Vector3.zero;
		
		balloonController.rigidbody.useGravity 	= true;
		balloonController.rigidbody.isKinematic = false;
		
		// for throwing down the girl, don't delete the velocity up
		if (!(balloonController.PreviousMovementState is StateBalloonTrampoline))
		{
		    balloonController.rigidbody.velocity 	= Vector3.zero;
		}

		maxVelocity = God.GOD.Settings.settingsGirl.maxFallVelocity;


		if(PlayAnimation) balloonController.AnimationBlend.OnEnterFall();
	}

	public override void Execute(BalloonController balloonController)
	{	        
        // Forces y downward with a size of at most maxVelocity: with maxVelocity 5, a y of -8
        // becomes -5 and a y of +3 becomes -3.
        balloonController.rigidbody.velocity = new Vector3(balloonController.rigidbody.velocity.x, -Mathf.Min(Mathf.Abs(balloonController.rigidbody.velocity.y), maxVelocity), balloonController.rigidbody.velocity.z);
	}

	public override void Exit(BalloonController balloonController)
	{
		balloonController.collider.isTrigger = false;

        // restore the collisions that were ignored while falling
        foreach (Collider collider in balloonController.ColliderFallThrough)
        {
            Physics.IgnoreCollision(collider, balloonController.collider, false);
        }
        
        // Emptying the list here means the next fall starts with no ignored colliders.
        balloonController.ColliderFallThrough.Clear();

        balloonController.FlyForce.enabled = false;
        PlayAnimation = true;

        balloonController.AnimationBlend.transform.SetLayerRecursively(LayerMask.NameToLayer("depth_Play"));
	}
}
