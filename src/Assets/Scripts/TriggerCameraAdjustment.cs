/*
 * Shifts the shared camera position adjustment by adjustmenDirection while a Player-tagged
 * collider is inside. It adds the vector on enter and subtracts the same vector on exit, so the
 * two cancel out.
 */
using UnityEngine;

/* Updates the camera settigns */
public class TriggerCameraAdjustment : MonoBehaviour {
	public Vector3 adjustmenDirection;
	
	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player") 
		{
			God.GOD.Settings.settingsBQCamera.Movement.positionAdjustment += adjustmenDirection;
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player") 
		{
			God.GOD.Settings.settingsBQCamera.Movement.positionAdjustment -= adjustmenDirection;
		}
	}
}
