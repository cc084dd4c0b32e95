/*
 * Plays a footstep sound that matches the surface under the boy. On each "SFX_Boy_JumpLand"
 * message, while the boy's CharacterController is grounded, PlayerController.currentGround picks a
 * surface-specific sound played through FabricUtility on this object. "Ground_Default" or any
 * other unmatched value plays nothing.
 */
using UnityEngine;
using System.Collections.Generic;
public class PlayerSoundManager : MonoBehaviour
{
	private static Dictionary<string, int> next;
	
	private void OnEnable()
	{
		// Added in OnEnable and removed in OnDisable, so a disabled manager plays no steps.
		Messenger.AddListener("SFX_Boy_JumpLand", OnStep);
	}
	
	private void OnDisable()
	{
		Messenger.RemoveListener("SFX_Boy_JumpLand", OnStep);
	}
	
	//  SFX_Boy_JumpLand event is currently the step foley
	private void OnStep()
	{
		if (God.GOD.BoyCharacterController.isGrounded)
		{
			switch (God.GOD.BoyPlayerController.currentGround)
			{
			case "Ground_Grass":
				FabricUtility.PlaySound("SFX_Boy_FootSteps_Grass", this.transform.gameObject);
				break;
			
			case "Ground_Wood":
				FabricUtility.PlaySound("SFX_Boy_FootSteps_Wood", this.gameObject);
				break;
			
			case "Ground_Metal":
				FabricUtility.PlaySound("SFX_Boy_FootSteps_Metal", this.gameObject);
				break;
			
			case "Ground_Stone":
				FabricUtility.PlaySound("SFX_Boy_FootSteps_Stone", this.gameObject);
				break;
			
			case "Ground_Mushroom":
				FabricUtility.PlaySound("SFX_Boy_FootSteps_Mushroom", this.gameObject);
				break;
			case "Ground_Cloth":
				FabricUtility.PlaySound("SFX_Boy_FootSteps_Cloth", this.gameObject);
				break;
			default:
				
				break;
			}
		}
	}
	
}
