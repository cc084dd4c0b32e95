/*
 * Gives a required collider a lock direction chosen in the inspector, and draws a camera-lock icon
 * gizmo at its position in the editor.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TriggerCameraLock : MonoBehaviour {
	public enum LockDirection { LOCK_LEFT, LOCK_RIGHT, LOCK_UP, LOCK_DOWN }
	public LockDirection lockDirection;
	
	public void OnDrawGizmos () {
		Gizmos.DrawIcon(transform.position, "gizmo_camLock.png");
	}
}
