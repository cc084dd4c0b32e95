using UnityEngine;

/// <summary>
/// Unity sends trigger messages only when one of the two colliders has a Rigidbody.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
public class TriggerDoorAnimation : MonoBehaviour
{
	/// <summary>
	/// The door object, which instance shall be animated if an interaction
	/// with the trigger object takes place
	/// </summary>
	public GameObject door;
	
	/// <summary>
	/// Name of the door animation
	/// </summary>
	public string animationName;
	
	// Called when the trigger collider enters our collider
	private void OnTriggerEnter(Collider other)
	{
		// Only objects tagged Player open the door.
		if(other.tag == "Player")
		{
			// SendMessage calls Enter on every component of door that defines it, passing the
			// animation name. With no receiver, Unity logs an error.
			door.SendMessage("Enter",animationName);
		}
	}
	
	// Called when the trigger collider leaves our collider
	private void OnTriggerExit(Collider other)
	{
		if(other.tag == "Player")
		{
			// Mirrors Enter when the player leaves.
			door.SendMessage("Exit",animationName);
		}
	}
}
