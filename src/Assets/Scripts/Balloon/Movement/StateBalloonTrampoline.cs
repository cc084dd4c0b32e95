/*
 * Bounces the girl: entry turns on gravity and physics, and the first fixed step adds
 * TrampolineImpact once. As soon as vertical velocity turns negative, she switches to fall with
 * the fall animation suppressed. Exit re-arms the one-time force.
 */
using UnityEngine;

public class StateBalloonTrampoline : FSMState<BalloonController>
{
    /// <summary>
    /// Other code sets this before the state is entered.
    /// </summary>
    public Vector3 TrampolineImpact;

    private bool addedForce;

	void Start()
	{
		
	}
		
	public override void Enter(BalloonController balloonController)
	{
        balloonController.rigidbody.isKinematic = false;
        balloonController.rigidbody.useGravity = true;
	}


    public override void ExecuteFixed(BalloonController balloonController)
    {
        if (!addedForce)
        {
            addedForce = true;
            balloonController.rigidbody.AddForce(TrampolineImpact);
        }

        // AddForce takes effect in the physics step, so on the first step this check still sees
        // the velocity from before the push.
        if (balloonController.rigidbody.velocity.y < 0)
        {
            balloonController.bStateFall.PlayAnimation = false;
            balloonController.ChangeMovementState(balloonController.bStateFall);
        }
    }
    
	public override void Exit(BalloonController balloonController)
	{
        addedForce = false;
	}
}
