/*
 * Loads a scene when a Player-tagged object enters while PlayerController.HasGirl is set. A
 * negative nextLevel means the current scene index plus one, so index 4 loads 5.
 */
using UnityEngine;

public class TriggerOnFinishLevel : MonoBehaviour 
{
	public int nextLevel = -1;
	
	private void OnTriggerEnter(Collider other)
	{
		if( other.gameObject.tag == "Player" && PlayerController.HasGirl )
		{			
			if(nextLevel < 0)
			{
				int level = Application.loadedLevel;
				Application.LoadLevel(++level);
			}
			else
			{
				Application.LoadLevel(nextLevel);
			}
		}
	}	
}
