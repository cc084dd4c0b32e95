/*
 * Extension methods for Unity hierarchy work. They collect or search descendants, set layers and
 * compare tags on a parent or root. One finds the single component of type T on a uniquely tagged
 * object. Another plays an animation clip that keeps advancing in real time when asked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/* Contains extension methods of Unity Classes */
public static class ExtensionMethods 
{
	/// <summary>
	/// Depth-first walk: a child whose name is in transformNames is skipped with its whole subtree.
	/// Other children add their descendants before themselves, and the root itself is never added.
	/// </summary>
	public static void RecursiveAddTransforms(this Transform root, string[] transformNames, ref List<Transform> transforms)
	{					
		foreach (Transform child in root) 
		{
			bool continueSearch = false;
			
			foreach(string transformName in transformNames)
			{
				if(child.name == transformName)
				{
					continueSearch = true;
				}				
			}
			
			if(continueSearch) continue;
			
			child.RecursiveAddTransforms(transformNames, ref transforms);			
			transforms.Add(child);
		}
	}
	
	/// <summary>
	/// Checks each child's name, then searches that child's subtree before moving to the next
	/// sibling, returning the first match or null. The root itself is not compared.
	/// </summary>
	public static Transform FindRecursiveTransformByName(this Transform root, string name)
	{
		Transform transform = null;
		
		foreach (Transform child in root) 
		{
		   // Check all end transforms
		   if(child.name == name) return child;
		   
		   // Find next root
		   transform = FindRecursiveTransformByName(child, name); 
		   if(transform) return transform;
		}
		
		return transform;
	}
	
	
	/* Sets all children transforms layers to the layer */
	public static void SetLayerRecursively(this Transform transform, int layer)
	{
		// Only descendants get the layer; the given transform keeps its own.
		if(transform == null)
		{
			Debug.Log("WARNING:God::SetLayerRecursively: No Transform given to function!");
			return;
		}
		
		foreach(Transform children in transform)
		{
			children.gameObject.layer = layer;
			// take children transform and set all children of children to layer too
			SetLayerRecursively(children, layer);
			
		}
	}
	
	public static bool CompareParentTag(this Transform transform, string tag)
	{
		// Looks only at the direct parent and the transform itself, not at higher ancestors.
		return ((transform.parent != null && transform.parent.tag == tag) || transform.tag == tag);
	}
	
	public static bool CompareRootTag(this Transform transform, string tag)
	{
		// For a top-level transform, root is the transform itself, so both checks test the same
		// tag.
		return ((transform.root != null && transform.root.tag == tag) || transform.tag == tag);
	}
	
	/// <summary>
	/// Succeeds only when exactly one object carries the tag and it has a T component; every other
	/// case logs a warning and returns default(T), which is null.
	/// </summary>
	public static T AutomatedSearchByTag<T>(this GameObject gameObject, string tagName) where T : Component
	{
		GameObject[] objects = GameObject.FindGameObjectsWithTag(tagName);
			
		if(objects.Length > 1 || objects.Length == 0)
		{
			Debug.Log("WARNING:God::Start:" + gameObject.name + ": Found " +  objects.Length + "object/s tagged: " + tagName);
		}
		else
		{
			GameObject obj = null;
			if((obj = objects[0]) != null)
			{
				T typeObj = obj.GetComponent<T>();
				
				if(!typeObj)
				{
					Debug.Log("WARNING:God::Start:" + gameObject.name + ": Cannot find Script on gameobject: " + obj.name);
				}
				else
				{
					return typeObj;
				}				
			}
			else
			{
				Debug.Log("WARNING:God::Start:" + gameObject.name +  ": Cannot find gameobject tagged: " + tagName);
			}
		}
		
		return default(T);
	}
		
	/// <summary>
	/// A coroutine. With useTimeScale false, it steps the clip by hand with
	/// Time.realtimeSinceStartup and Sample, so it advances regardless of time scale. With true, it
	/// just starts the clip and ends.
	/// </summary>
	public static IEnumerator Play(this Animation animation, string clipName, bool useTimeScale )
	{	
		if(!useTimeScale)
		{
			AnimationState currentAnimationState = animation[clipName];
			bool isPlaying = true;
			float progressTime = 0.0f;
			float timeAtLastFrame = 0.0f;
			float timeAtCurrentFrame = 0.0f;
			float deltaTime = 0.0f;
			
			animation.Play(clipName);
			
			timeAtLastFrame = Time.realtimeSinceStartup;
			while(isPlaying)
			{
				timeAtCurrentFrame = Time.realtimeSinceStartup;
				deltaTime = timeAtCurrentFrame - timeAtLastFrame;
				timeAtLastFrame = timeAtCurrentFrame;
				
				progressTime += deltaTime;
				// For a clip 2 seconds long, 0.5 seconds of real time gives a normalizedTime of
				// 0.25.
				currentAnimationState.normalizedTime = progressTime / currentAnimationState.length;
				animation.Sample();
				
				if(progressTime >= currentAnimationState.length)
				{
					// A looping clip restarts from zero and never ends the coroutine; any other
					// wrap mode stops once its length is reached.
					if(currentAnimationState.wrapMode != WrapMode.Loop)
					{
						isPlaying = false;
					}
					else
					{
						progressTime = 0.0f;
					}
				}
				
				yield return new WaitForEndOfFrame();
			}
			yield return null;
		}
		else
		{
			animation.Play(clipName);
		}
	}
	
}
