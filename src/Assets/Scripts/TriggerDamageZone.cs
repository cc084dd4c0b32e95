/*
 * A damage zone that reacts when a boy or girl collider, as chosen by effects, enters. It applies
 * one of three outcomes: a death with a hit body part, a mood-decrease message or a balloon pop.
 * After that it ignores further entries until it is re-armed. Re-arming happens when a valid
 * collider leaves, or in Update once stayCount, which OnTriggerStay keeps zeroing, reaches
 * minTimeInStay. Outcomes go out as Messenger events. Death also sets the static
 * PlayerController.IsDying flag, which every death branch checks first.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TriggerDamageZone : MonoBehaviour 
{
	public enum DamageType{ TYPE_DEATH, TYPE_MOOD_DECREASE, TYPE_POP }
	public DamageType damageType;
	public enum Effects{ EFFECTS_GIRL, EFFECTS_BOY, EFFECTS_BOTH }
	public Effects effects;
	
	
	/* private vars */
	private bool executedTrigger = false;
	/// <summary>
	/// Seconds since the last OnTriggerStay from a valid collider; it only grows while
	/// executedTrigger is set.
	/// </summary>
	private float stayCount = 0f;
	private float minTimeInStay = 0f;
	/// <summary>
	/// Set from God.GOD.BoyPlayerController in Awake; its Velocity picks HEAD or FEET in the death
	/// branch.
	/// </summary>
	private PlayerController playerController = null;
	
	// Area split
	private float minUpperAngle = 45.0f;
	/// <summary>
	/// These are only starting values; the death branch recomputes both from the collider bounds
	/// before it uses them.
	/// </summary>
	private float maxUpperAngle = 135.0f;
	
	#region colliders
	private Collider standTrigger = null;
	private Collider walkTrigger = null;
	private Collider runTrigger = null;
	private Collider catchTrigger = null;
	#endregion colliders
	
	/* unity methods */
	void Awake()
	{
		// Forces the required collider into trigger mode, so the OnTrigger callbacks fire instead
		// of collision callbacks.
		collider.isTrigger = true;
		minTimeInStay = 0.2f; // minTimeInStay is 0.2 seconds
		playerController = God.GOD.BoyPlayerController;		
		Reset();
	}
	
	void Start()
	{
	}
	
	private void OnEnable()
	{			
	}
	
	void OnDisable()
	{
	}
	
	void Update()
	{
		if( executedTrigger )
		{
			// The compound assignment adds this frame's time before comparing. Stay callbacks zero
			// it, so re-arming waits for 0.2 seconds with no stay at all.
			if( (stayCount += Time.deltaTime) >= minTimeInStay )
			{	
				Reset();
			}
		}
	}
	
	public void OnTriggerEnter(Collider other)
	{
		// Colliders with these names or the SwordCollider tag are dropped before any other check,
		// so they neither fire the zone nor arm it.
		if( other.gameObject.name == "CATCH_TRIGGER"  ||
			other.gameObject.name == "PICK_TRIGGER_RUN" ||
			other.gameObject.name == "PICK_TRIGGER_STAND" ||
			other.gameObject.name == "PICK_TRIGGER_WALK" ||
			other.gameObject.tag == "SwordCollider" ||
			other.gameObject.name == "GIRL_VISIBLE_TRIGGER" )
			return;
		
		// Only one outcome per arming; later entries wait for Reset.
		if( executedTrigger )
			return;
		
		if( HasValidTag(other) ) 
		{
			switch(damageType)
			{
			case DamageType.TYPE_DEATH:
				// act only on the boy
				if( other.transform.CompareRootTag("Player") && !PlayerController.IsDying )
				{
					// Define deathZone
					Vector3 posA = Vector3.zero;
					// These are the top-edge corners relative to the centre. With extents (2, 1,
					// z) they are (-2, 1, 0) and (2, 1, 0), which gives a minUpperAngle of about
					// 26.6 degrees and a maxUpperAngle of about 153.4 degrees.
					posA.x = -collider.bounds.extents.x;
					posA.y = collider.bounds.extents.y;
					Vector3 posB = Vector3.zero;
					posB.x = collider.bounds.extents.x;
					posB.y = collider.bounds.extents.y;
					minUpperAngle = Vector3.Angle(posB, Vector3.right);
					maxUpperAngle = Vector3.Angle(posA, Vector3.right);
					
					PlayerController.InjureBodypart deathZone = PlayerController.InjureBodypart.FACE;
					Vector3 direction =  other.transform.position - transform.position;
					// Vector3.Angle is unsigned (0 to 180), so a point straight below, direction
					// (0, -3, 0), gives 90 degrees just as one straight above does; any z offset
					// also enters the angle.
					float angle = Vector3.Angle(direction, Vector3.right);
					
					// Inside the band, rising velocity gives HEAD and falling velocity gives FEET.
					// Outside the band, or with zero vertical velocity, FACE stays.
					if( angle > minUpperAngle && angle < maxUpperAngle && 
						playerController.Velocity.y > 0.0f )
					{
						deathZone = PlayerController.InjureBodypart.HEAD;
					}
					else if( angle > minUpperAngle && angle < maxUpperAngle && 
						playerController.Velocity.y < 0.0f )
					{
						deathZone = PlayerController.InjureBodypart.FEET;
					}
					
					PlayerController.IsDying = true;
					// always kill the girl, even if she's not holding hand
					Messenger<PlayerController.InjureCause>.Invoke("there has been an injury of player or girl", PlayerController.InjureCause.DEATH_ZONE);
					// The cause message is sent first; the chosen body part travels with this
					// second message.
					Messenger<PlayerController.InjureBodypart>.Invoke("die, player! (prepare player for death)", deathZone);
				}
				else if( other.transform.CompareRootTag("Girl") && !PlayerController.IsDying )
				{
					// The girl branch sends the same cause message, then a girl-death message and
					// a drop message, with no body part.
					PlayerController.IsDying = true;
					Messenger<PlayerController.InjureCause>.Invoke("there has been an injury of player or girl", PlayerController.InjureCause.DEATH_ZONE);
					Messenger.Invoke("die, girl! will reset after animation finishes");
					Messenger.Invoke("drop girl");
				}
				break;
			case DamageType.TYPE_MOOD_DECREASE:
				Messenger.Invoke("decrease mood");
				break;
			case DamageType.TYPE_POP:
				// The pop fires only for the girl, only while she isn't held, and only while her
				// balloon controller is not already in its fall state.
				if( !PlayerController.HasGirl &&
					other.transform.CompareRootTag("Girl") &&
					God.GOD.GirlBallonController.CurrentMovementState != God.GOD.GirlBallonController.bStateFall )
				{
					Messenger.Invoke("girl's balloon is popped");
				}
				break;
			}
			
			// This is set after any valid entry, even when the branch sent nothing, for example a
			// girl entering a death zone while IsDying is already set.
			executedTrigger = true;
		}
	}
	
	public void OnTriggerStay(Collider other)
	{	
		// Runs every physics step while inside, holding stayCount at zero so Update doesn't re-arm
		// during contact.
		if( HasValidTag(other) )
		{
			// reset stayCount
			stayCount = 0.0f;
		}
	}
	
	public void OnTriggerExit(Collider other)
	{
		// Leaving re-arms the zone at once instead of waiting for the stay timer.
		if( HasValidTag(other) )
		{
			// reset execution
			Reset();
		}
	}
	
	/*	Checks if the tag of the collider is a tag that the user wants to trigger with		*/
	private bool HasValidTag(Collider other)
	{
		// Maps effects to root tags: Girl, Player, or either one; any other value matches nothing.
		switch(effects)
		{
		case Effects.EFFECTS_GIRL:
			return other.transform.CompareRootTag("Girl") ? true : false;
			
		case Effects.EFFECTS_BOY:
			return other.transform.CompareRootTag("Player") ? true : false;
			
		case Effects.EFFECTS_BOTH:
			return ( other.transform.CompareRootTag("Player") ||
				     other.transform.CompareRootTag("Girl") ) ? true : false;
		default:
			return false;
		}
	}
	
	/*	Undo damage trigger.. useful for detaching the trigger from the characters 		*/
	private void Reset()
	{
		stayCount = 0f;
		executedTrigger = false;
	}
	
	public void OnDrawGizmos () {
		Gizmos.DrawIcon(transform.position, "deathZone.png");

	}
}
