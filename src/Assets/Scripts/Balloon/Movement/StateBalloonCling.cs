/*
 * Keeps the girl attached to the boy. On entry her collider becomes a trigger. Unless the player
 * is dying, her motion is stopped, her rigidbody turns kinematic, and she is snapped to the boy's
 * cling point and parented to his transform. Each frame she hands control back to the previous
 * movement state once the player is dying, sends "release girl" on the interaction input, and
 * moves the balloon collider onto the mesh. While the component is enabled, a messenger listener
 * re-snaps her whenever the player turns. Exit unparents her and restores physics.
 */
using UnityEngine;

public sealed class StateBalloonCling : FSMState<BalloonController>
{
    /// <summary>
    /// This is a reused buffer; its z is forced to 0 before it is written to the girl's position.
    /// </summary>
    Vector3 clingPosition;
    
    public StateBalloonCling()
    {
        
    }
    private void OnEnable()
    {
        Messenger.AddListener("player changed his looking direction", UpdateClingPosition);
    }
    private void OnDisable()
    {
        Messenger.RemoveListener("player changed his looking direction", UpdateClingPosition);
    }
    public override void Enter(BalloonController balloonController)
    {
		balloonController.collider.isTrigger = true;

        if (PlayerController.IsDying == false)
	    {
	        // Velocity is cleared only on a non-kinematic body, and before isKinematic is switched
	        // on.
	        if (!balloonController.rigidbody.isKinematic)
	        {
	            balloonController.rigidbody.velocity = Vector3.zero;
	        }
	        if (balloonController.FlyForce)
	        {
	            balloonController.FlyForce.force = Vector3.zero;
	        }
	        balloonController.rigidbody.isKinematic = true;
	        UpdateClingPosition();
	        balloonController.transform.parent = God.GOD.BoyPlayerController.transform;
		    if (balloonController.AnimationBlend != null)
		    {
		        balloonController.BalloonMesh.renderer.enabled = true;
		    }
		    
		    balloonController.AnimationBlend.OnEnterCling();
	    } 
        
		PlayerController.HasGirl = true;
		God.GOD.BoyPlayerController.IgnoreGrounded = true;
		// This runs again outside the dying check; UpdateClingPosition moves her only if this
		// cling state is already current.
		UpdateClingPosition();
        
    }
    
    

    public override void Execute(BalloonController balloonController)
    {
        // can be set if we are releasing the girl
        if (PlayerController.IsDying == true)
        {
            // The return skips the release check and collider sync on the frame of the switch.
            balloonController.ChangeMovementState(balloonController.PreviousMovementState);
            return;
        }

		if(BQInput.GirlInteractionPressed)
        {
			Messenger.Invoke("release girl");
        }
		// Keeps the separate balloon collider following the animated mesh.
		balloonController.BalloonCollider.transform.position = balloonController.BalloonMesh.position;
    }


    public override void Exit(BalloonController balloonController)
    {
        balloonController.transform.parent = null;
        balloonController.rigidbody.isKinematic = false;
        balloonController.collider.isTrigger = false;

        PlayerController.HasGirl = false;
    }
    
    
    void UpdateClingPosition()
    {

        // The listener callback gets no controller, so it reaches the girl through God.GOD and
        // ignores turns while she isn't clinging.
        if (God.GOD.GirlBallonController.CurrentMovementState is StateBalloonCling)
        {
            clingPosition = God.GOD.BoyPlayerController.girlClingPoint.position;
            clingPosition.z = 0;
            God.GOD.GirlBallonController.transform.position = clingPosition;
        }

    }
}
