/*
 * Holds the girl still: entry zeroes velocity and makes the rigidbody kinematic without gravity,
 * and exit turns physics and gravity back on. StateBalloonSitOnBed reaches these through base
 * calls.
 */
using UnityEngine;

public class StateBalloonFreeze : FSMState<BalloonController> {

	public override void Enter(BalloonController balloonController)
	{
		// Velocity is cleared while the body is still non-kinematic.
		balloonController.rigidbody.velocity = Vector3.zero;
		balloonController.rigidbody.isKinematic = true;
		balloonController.rigidbody.useGravity 	= false;
	}
	
	public override void Execute(BalloonController balloonController)
	{
    }

	public override void Exit(BalloonController balloonController)
	{
		balloonController.rigidbody.isKinematic = false;
		balloonController.rigidbody.useGravity 	= true;
	}
}
