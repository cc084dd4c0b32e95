/*
 * Logs each enabled state of the assigned Animation to the Unity console, by name alone or with
 * normalized time, layer and weight when showDetails is true.
 */
using UnityEngine;
	
public class DebugAnimation : ScriptableObject
{
	public Animation animation;
	public void LogCurrentlyPlayingAnimations(bool showDetails)
	{
		Debug.Log("Animations: ");
		foreach (AnimationState state in animation)
		{
			if (state.enabled && state.weight > -1)
			{
				if (!showDetails)
				{
					Debug.Log(state.name);
				}
				else
				{
					Debug.Log(state.name +" (nTime: "+ state.normalizedTime + ", layer: " + state.layer + ", weight: " + state.weight + ")");
				}
			}
		}
	}
}
