/*
 * Thin wrappers that post named Fabric events to the EventManager singleton. Overloads without a
 * GameObject pass null as the parent; the others tie the event to the given object.
 */
using UnityEngine;

/* Easy access class for Fabric */
public static class FabricUtility 
{
	public static void PlaySound(string soundName)
	{		
		Fabric.EventManager.Instance.PostEvent(soundName, Fabric.EventAction.PlaySound, string.Empty, null);
	}
	
	public static void PlaySound(string soundName, GameObject parentObject)
	{		
		Fabric.EventManager.Instance.PostEvent(soundName, Fabric.EventAction.PlaySound, string.Empty, parentObject);
	}
	
	public static void StopSound(string soundName)
	{
		// Stopping posts PauseSound and then StopSound for the same event name, always in that
		// order.
		Fabric.EventManager.Instance.PostEvent(soundName, Fabric.EventAction.PauseSound, string.Empty, null);
		Fabric.EventManager.Instance.PostEvent(soundName, Fabric.EventAction.StopSound, string.Empty, null);
	}
	
	public static void StopSound(string soundName, GameObject parentObject)
	{		
		// Same pause-then-stop pair, scoped to parentObject.
		Fabric.EventManager.Instance.PostEvent(soundName, Fabric.EventAction.PauseSound, string.Empty, parentObject);
		Fabric.EventManager.Instance.PostEvent(soundName, Fabric.EventAction.StopSound, string.Empty, parentObject);
	}
}
