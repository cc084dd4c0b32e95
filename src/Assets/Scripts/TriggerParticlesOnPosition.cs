/*
 * Moves a particle object to the position of an entering boy or girl and switches it on for
 * particleTime seconds. Update then switches it off and re-arms it.
 */
using UnityEngine;

public class TriggerParticlesOnPosition : MonoBehaviour 
{
	public bool triggeredByBoy = false;
	public bool triggeredByGirl = false;
	public float particleTime = 3.0f;
	
	public GameObject particleSystem = null;
	
	private float currentTime = 0.0f;
	private bool activated = false;
	
	private void OnTriggerEnter(Collider other)
	{
		// The girl only counts while she isn't held (HasGirl is false).
		if( (other.tag == "Player" && triggeredByBoy) ||
			(other.tag == "Girl" && triggeredByGirl  && !PlayerController.HasGirl) )
		{
			// Entries while the effect is active are ignored, so it is neither moved nor
			// restarted.
			if( !activated )
			{
				particleSystem.transform.position = other.transform.position;
				particleSystem.SetActiveRecursively(true);
				activated = true;
			}
		}
	}
	
	private void Update () 
	{
		if( activated )
		{
			// The timer adds frame time before comparing; with particleTime 3 at 60 fps, the
			// effect ends after about 180 frames.
			if( (currentTime += Time.deltaTime ) >= particleTime )
			{
				particleSystem.SetActiveRecursively(false);
				currentTime = 0.0f;
				activated = false;
			}
		}	
	}
}
