using UnityEngine;

/* 	Loads a level when the player goes hits a trigger	*/
public class TriggerFinish : MonoBehaviour 
{
	public string levelToLoad;
	public string gizmoFilename;
	
	private void OnTriggerEnter(Collider other)
	{
		// CompareRootTag also matches child colliders of the player hierarchy. The level is loaded
		// by name.
		if( other.transform.CompareRootTag("Player") )
			Application.LoadLevel( levelToLoad );
	}
	
	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, gizmoFilename);
	}
}
