using UnityEngine;

public class TriggerZone : Trigger 
{
	public bool executeTriggerExit = true;
	public bool triggeredByBoy = false;
	/// <summary>
	/// Change triggeredByGirl only while the component is disabled, or listener add and remove
	/// calls will not pair up.
	/// </summary>
	public bool triggeredByGirl = false; // The girl can only trigger when not being held by the boy
	public bool triggerOnce = false; // the switchables are activated only once.
	
	private bool updateGirlZone = false;
	private bool alreadyTriggered = false;
	
	private void OnEnable()
	{
		if( triggeredByGirl )
		{
			Messenger.AddListener("release girl", OnReleaseGirl);
		}
	}
	
	private void OnDisable()
	{
		if( triggeredByGirl )
		{
			Messenger.RemoveListener("release girl", OnReleaseGirl);
		}
	}

	/// <summary>
	/// Lets a girl who is released while already inside the zone fire it on her next stay, without
	/// having to re-enter.
	/// </summary>
	private void OnReleaseGirl()
	{
		updateGirlZone = true;
	}

	private void OnTriggerEnter(Collider other)
	{
		Trigger(other);
	}
	
	private void OnTriggerStay(Collider other)
	{
		if( updateGirlZone && HasValidTag(other) )
		{
			Trigger(other);
			updateGirlZone = false;
		}
	}
	
	private void Trigger(Collider other)
	{
		// alreadyTriggered blocks repeated entries until an exit clears it; for triggerOnce zones,
		// exit never clears it.
		if( !HasValidTag(other) || alreadyTriggered )
			return;		
		
		alreadyTriggered = true;
		
		TriggerAllSwitchables(true);
	}
	
	private void OnTriggerExit(Collider other)
	{
		if( !HasValidTag(other) )
			return;
		
		if(triggerOnce)
		{
			alreadyTriggered = true;
		}
		// if it is no trigger once, it can be activated every time in the switchable.cs
		else
		{
			alreadyTriggered = false;
		}		
		
		if( executeTriggerExit )
			TriggerAllSwitchables(false);
	}
	
	private bool HasValidTag(Collider collider)
	{
		return (collider.tag == "Player" && triggeredByBoy) || 
			   (collider.tag == "Girl"   && triggeredByGirl && !PlayerController.HasGirl);
	}

}
