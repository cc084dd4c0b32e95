/*
 * Draws the enemyWalkpoint.png gizmo icon at this object's position in the Scene view.
 */
using UnityEngine;

public class WaypointDrawer: MonoBehaviour 
{
	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "enemyWalkpoint.png");
	}
}
