/*
 * Fires every switchable in the inherited list when any collision starts, and exits them all when
 * any collision ends, with no filtering by object.
 */
using UnityEngine;

public class TriggerOnCollision : Trigger 
{
	private void OnCollisionEnter(Collision collision)
	{
		TriggerAllSwitchables(true);
	}
	
	private void OnCollisionExit(Collision collision)
	{
		TriggerAllSwitchables(false);
	}
	
}
