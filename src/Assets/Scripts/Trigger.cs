/*
 * Base for trigger components that fire a shared list of switchables together. Passing true calls
 * Activate on each one, and false calls TriggerExit. Null entries are skipped with a warning, so
 * one empty slot doesn't stop the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Trigger : MonoBehaviour {
	public List<Switchable> triggerObjects;
	
	/* Trigger all switchables in the list instantly */
	protected void TriggerAllSwitchables(bool enter)
	{
		foreach(Switchable switchable in triggerObjects)
		{
			if( switchable == null)
			{
				Debug.LogWarning("Switchable::EnableSwitchables: " + gameObject.name + " TriggerObject entry is null!");
				continue;
			}
			
			if( enter )
				switchable.Activate();
			else
				switchable.TriggerExit();
		}
	}
}
