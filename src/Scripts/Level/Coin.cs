/*
 * Turns an object tagged Coin or MajorCoin into a pickup. When the girl or player touches it, it
 * announces the pickup through Messenger, spawns a collect effect and removes itself shortly
 * after.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
	
	public int					MajorCoinID;
	
	public GameObject			particlesCatch;
	
	private bool				collected;
	
	// Use this for initialization
	void Start() {
		
		if (tag == "MajorCoin") {
			FabricUtility.PlaySound("SFX_General_MajorCoinAppear", gameObject);
		}
		
		if(God.GOD.Settings.settingsCoin.collectParticleSystem == null) {
			Debug.LogWarning("Coin::Start:" + gameObject.name + "no particle system defined in settingsCoin");
		}
		
		if(God.GOD.Settings.settingsCoin.collectMajorParticleSystem == null && tag == "MajorCoin") {
			Debug.LogWarning("Coin::Start:" + gameObject.name + "no major particle system defined in settingsCoin");
		}
		
		if(particlesCatch != null) {
			// The catch particles start hidden and are shown only when a major coin is collected.
			particlesCatch.SetActiveRecursively(false); 
		}
	}
	
	
	void OnTriggerEnter(Collider other) {
		
		// Touches are ignored while the player is dying.
		if (PlayerController.IsDying) {
			return;
		}

		// The flag stops a second touch, for example from the other character during the destroy
		// delay, from sending the event twice.
		if(!collected) {
			if(other.tag == "Girl" || other.tag == "Player") {
				if(tag == "Coin") {
					
					collected = true;
					Messenger.Invoke("coin collected");
					renderer.enabled = false;
					
					if(God.GOD.Settings.settingsCoin.collectParticleSystem != null) {
						GameObject o = Instantiate(God.GOD.Settings.settingsCoin.collectParticleSystem, transform.position, Quaternion.identity) as GameObject;      
						Destroy(o, 10);
					}        
						
				} else if(tag == "MajorCoin") {
					
					collected = true;
					Messenger.Invoke("major coin collected");
					renderer.enabled = false;
					
					if(God.GOD.Settings.settingsCoin.collectMajorParticleSystem != null) {
						GameObject o = Instantiate(God.GOD.Settings.settingsCoin.collectMajorParticleSystem, transform.position, Quaternion.identity) as GameObject;      
						Destroy(o, 10);
					}  
					
					if(particlesCatch != null && !particlesCatch.active) {
						particlesCatch.SetActiveRecursively(true); 
						Destroy(particlesCatch, 10);
					}   
				}   
				
				// Hiding the renderer makes the pickup vanish at once, while the object itself is
				// destroyed 0.2 seconds later.
				Destroy(gameObject, 0.2f);
			}
		}
	}
}
