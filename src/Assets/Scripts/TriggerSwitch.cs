/*
 * A switch fired by holding Attack while a Player-tagged object stays inside. currentTriggerCount
 * is a charge capped at triggeringCount (1). Each firing spends the charge, and an attack-end
 * message, leaving the trigger or BQInput.AttackReleased refills it, so one press fires once. With
 * triggerOnce set, only the first firing happens.
 */
using UnityEngine;


public class TriggerSwitch : Trigger
{
	public bool triggerOnce = false;
	private bool alreadyTriggered = false;
	private int currentTriggerCount = 0;
	private int triggeringCount = 1;
	
	void OnEnable()
	{
		// The charge becomes available again each time the component is enabled.
		currentTriggerCount = 1;
		// The listener is removed in OnDisable, so enable and disable stay paired.
		Messenger.AddListener("player_attack_end", OnPlayerAttackEnd);
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener("player_attack_end", OnPlayerAttackEnd);
	}
	
	void OnPlayerAttackEnd()
	{
		if(currentTriggerCount < triggeringCount)
		{
			currentTriggerCount++;
		}            
	}
		
	private void OnTriggerStay(Collider other)
	{
		if( other.gameObject.tag == "Player" && Input.GetButton("Attack") && currentTriggerCount > 0 && !alreadyTriggered )
		{
			currentTriggerCount--;
			TriggerAllSwitchables(true);
			if( triggerOnce ) alreadyTriggered = true;
		}		
	}
	
	private void OnTriggerExit(Collider other)
	{
		if( other.gameObject.tag == "Player" && currentTriggerCount < triggeringCount )
		{
			currentTriggerCount++;
		}
	}
	
	private void Update()
	{
		if (currentTriggerCount < triggeringCount && BQInput.AttackReleased)
		{
			currentTriggerCount++;
		}
	}
}
