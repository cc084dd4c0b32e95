using UnityEngine;

/// <summary>
/// A slope the boy slips down (read by PlayerController.OnControllerColliderHit).
/// </summary>
public class SlidingPlatform : MonoBehaviour
{
	public float slidingSpeedModifier = 10f; // sliding speed per radian of the slope
	public float maxSlidingSpeed = 15f;
	public float jumpHeight = 2.5f; // jump off the slope
	public float jumpHeightWithGirl = 4.25f;
	public float decelerationAfterSlidingFall = 0.5f; // factor on the sideways sliding speed when falling off the slope (0: kept as it is)
	public bool changeIntoSlippingState = true;
}
