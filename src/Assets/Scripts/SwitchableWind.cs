/*
 * A switchable zone that pushes the GirlBallonController's rigidbody. On Enter it brakes her with
 * an impulse against her momentum. While triggered it adds windForce on each TriggerUpdate. On
 * TriggerExit it scales her horizontal velocity by dampOnExit.
 */
using UnityEngine;

public class SwitchableWind : Switchable
{
 	public Vector3 windForce;
	public float dampOnExit;
	public float dampOnEnter;

	public override void Enter()
	{
		// Momentum divided by dampOnEnter: with mass 2, velocity (0, 3, 0) and dampOnEnter 2, the
		// impulse is (0, 3, 0), and it is subtracted below.
		Vector3 dampingImpulse = 
				God.GOD.GirlBallonController.rigidbody.mass * 
				God.GOD.GirlBallonController.rigidbody.velocity / 
				dampOnEnter;
		Debug.Log(dampingImpulse);
		God.GOD.GirlBallonController.ImpulseForce += -dampingImpulse;
	}

	public override void TriggerUpdate()
	{
		God.GOD.GirlBallonController.Force += windForce;
	}

	public override void TriggerExit()
	{
		Vector3 newVelocity = God.GOD.GirlBallonController.rigidbody.velocity;
		// Only x is damped; y and z keep their current values.
		newVelocity.x = God.GOD.GirlBallonController.rigidbody.velocity.x * dampOnExit;
		God.GOD.GirlBallonController.rigidbody.velocity = newVelocity;

		base.TriggerExit();
	}
}
