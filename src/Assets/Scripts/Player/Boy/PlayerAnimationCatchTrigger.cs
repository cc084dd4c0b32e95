using UnityEngine;

/// <summary>
/// Grab/catch stays enabled only while a collider tagged Girl is inside; entering sets the flag and
/// exiting clears it.
/// </summary>
public class PlayerAnimationCatchTrigger : MonoBehaviour
{
	private PlayerAnimationBlend anim;
	
	private void Awake()
	{
		this.anim = God.GOD.BoyPlayerController.AnimationBlend;
	}
	
	// Called by the engine when another collider enters the trigger
	// --------------------------------------------------------------
	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Girl")
		{
			anim.GrabCatchEnabled = true;
		}
	}
	
	// Called when the boy was attached to the girl trigger
	// and left the trigger
	// -------------------------------------------------------
	private void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Girl")
		{
			anim.GrabCatchEnabled = false;
		}
	}
}
