/*
 * Carries riders by parenting them to this platform: the boy on trigger entry, and the girl on
 * collision if she has no parent.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class FastMovingPlatform : MonoBehaviour {
	
	void OnTriggerEnter(Collider other) {
		if(other.transform.CompareRootTag("Player")) {
			God.GOD.BoyPlayerController.transform.parent = transform;
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		if(collision.transform.CompareRootTag("Girl") && collision.gameObject.transform.parent == null) {
			collision.gameObject.transform.parent = transform;
		}
	}
	
	void OnCollisionExit(Collision collision) {
		// Unparents only objects that are currently parented to this platform.
		if(collision.gameObject.transform.parent != null && collision.gameObject.transform.parent == transform) {
			collision.gameObject.transform.parent = null;
		}
	}
}
