/*
 * Switches parts of an object off while no camera sees it and back on when it renders again. Start
 * gathers the object's animations, colliders and scripts once. The visibility callbacks then call
 * SwitchComponents, and the Disable flags choose which kinds it actually toggles. ScriptsEnabled
 * records the current state so a switch runs only on a change.
 */
using UnityEngine;
using System.Collections.Generic;


public class DisableOnOutScreen : MonoBehaviour {

	/// <summary>
	/// These values are stored as ints in DisableComponent: SCRIPT is 0, ANIMATION 1 and COLLIDER
	/// 3.
	/// </summary>
	enum ComponentID		{	SCRIPT,	ANIMATION,	COLLIDER = 3 }
	public  bool			DisableAnimation;
	public  bool			DisablecCollider;
	public  bool			DisableScripts  = true;
	private bool			ScriptsEnabled  = true;
	
	private struct DisableComponent {
		
		public int						id;
		public Behaviour		    	behaviour;
		public Animation				animation;
		public Collider					collider;

		public DisableComponent(Behaviour b, Animation a, Collider c, int id) {
			this.id = id;
			this.behaviour = b;
			this.animation = a;
			this.collider = c;

		}
		
	};
	
	private List<DisableComponent>  Components = new List<DisableComponent>();
	
	void Start() {
		
		Component[] comps = gameObject.GetComponents<Component>();
		
		foreach(Component c in comps) {
			if(c is Animation) {
				Components.Add(new DisableComponent(null, (Animation)c, null, (int)ComponentID.ANIMATION));
			} else if(c is Collider) {
				Components.Add(new DisableComponent(null, null, (Collider)c, (int)ComponentID.COLLIDER));
			}else if (c is MonoBehaviour) {
				Components.Add(new DisableComponent((MonoBehaviour)c, null, null, (int)ComponentID.SCRIPT));
			}
		}
	}
	
	void OnBecameInvisible() {
		if(ScriptsEnabled) {
			SwitchComponents(false);
		}
	}

	void OnWillRenderObject() {
		if(!ScriptsEnabled) {
			SwitchComponents(true);
		}
	}
	
	void OnBecameVisible() {
		if(!ScriptsEnabled) {
			SwitchComponents(true);
		}
	}
	
	private void SwitchComponents(bool flag) {
		ScriptsEnabled = flag;
		foreach(DisableComponent dc in Components) {
			if(DisableScripts && dc.id == (int)ComponentID.SCRIPT) {
				dc.behaviour.enabled = flag;
			} else if(DisableAnimation && dc.id == (int)ComponentID.ANIMATION) {
				dc.animation.enabled = flag;
				
			} else if(DisablecCollider && dc.id == (int)ComponentID.COLLIDER) {
				dc.collider.enabled = flag;
			}
		}
		// The loop also disables this script, since it is a MonoBehaviour in the list; re-enabling
		// it here keeps this component enabled whatever flag was passed.
		enabled = true;
	}
}
