/*
 * Exposes IsAllowed, which is false while a PlayerController object, or a direct child of one, is
 * inside this trigger, and true again once it leaves.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class PlatformDropThrough : MonoBehaviour {
	
	public bool IsAllowed { get; private set; }
	
	void Start() {

		IsAllowed = true;

	}
	
	void Update() {

			}
	
	void OnTriggerStay(Collider other) {
		if(other.gameObject.GetComponent<PlayerController>() ||
		   (other.transform.parent != null && other.transform.parent.GetComponent<PlayerController>() ) ) {
			IsAllowed = false;
		}
	}
	
	void OnTriggerExit(Collider other) {
		if(other.gameObject.GetComponent<PlayerController>() || 
		   (other.transform.parent != null && other.transform.parent.GetComponent<PlayerController>() ) ) {
			IsAllowed = true;
		}
	}
}
