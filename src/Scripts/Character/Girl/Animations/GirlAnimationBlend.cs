/*
 * Drives the girl-and-balloon character's legacy Animation component in response to calls from
 * other controllers and to Messenger events. Awake caches one AnimationState per clip id and sets
 * its wrap mode and layer, then starts the idle. Clips on layer 1 play over the layer-0 locomotion
 * loops, the talk clip sits on 99, and death clips sit on 100 so they take precedence over
 * everything below. Most public handlers cross-fade to a clip over a fifth of that clip's length.
 * The balloon-pop path carries state across frames: OnEnterFall sets usingSmallBalloonCollider,
 * Update hides the balloon mesh, FixedUpdate shrinks the sphere collider near the floor, and
 * OnEnterCling restores both.
 */
using UnityEngine;
using System.Collections;

public class GirlAnimationBlend : MonoBehaviour
{
	#region Animation IDs
	/// <summary>
	/// Each id is the exact clip name looked up on the Animation component, so a renamed clip must
	/// be renamed here too.
	/// </summary>
	public const string ID_bg_idle0            = "bg_idle0";
	public const string ID_idle0_alone         = "g_idle0";
	public const string ID_bg_idle7            = "bg_idle7";
	public const string ID_bg_idle9            = "bg_idle9";
	
	public const string ID_bg_jump0_en         = "bg_jump0_en";
	public const string ID_bg_jump0_ex         = "bg_jump0_ex";
	public const string ID_bg_jump0_lp         = "bg_jump0_lp";
	public const string ID_bg_jump0_mid        = "bg_jump0_mid";
	public const string ID_bg_jump0fall_fa_lp  = "bg_jump0fall_fa_lp";
	public const string ID_bg_jump0fall_sl_lp  = "bg_jump0fall_sl_lp";
	public const string ID_bg_jump1_lp         = "bg_jump1_lp";
	
	public const string ID_bg_run0             = "bg_run0";
	public const string ID_bg_walk0            = "bg_walk0";
	
	public const string ID_bg_slowdown0		   = "bg_slowdown0";
	public const string ID_bg_slowdown0_reversed	= "bg_slowdown0_reversed";
	
	public const string ID_fly_en              = "g_fly_en";
	public const string ID_fly_lp              = "g_fly_lp";
	public const string ID_park_alone          = "g_park";
	public const string ID_fall0_alone         = "g_fall0";            // regular fall, will be played after the explosion
	public const string ID_balloon_explode_alone = "g_balloon";
	public const string ID_ground0_en_alone    = "g_ground0_en";
	public const string ID_ground0_lp_alone    = "g_ground0_lp";
	
	public const string ID_bg_push_en          = "bg_push_en";
	public const string ID_bg_push_mid         = "bg_push_mid";
	public const string ID_bg_push_lp          = "bg_push_lp";
	public const string ID_bg_push_ex          = "bg_push_ex";
	public const string ID_bg_pick1            = "bg_pick1";
	public const string ID_bg_grab0            = "bg_grab0";

	public const string ID_crash               = "g_crash";
	
	public const string ID_bg_death_girl       = "bg_injured_girl";
	public const string ID_death_boy           = "g_injured_boy0";
	public const string ID_death_sitting       = "g_alone";
	public const string ID_death_felldown      = "g_death";
	
	public const string ID_cr_g_idle0		   = "cr_g_idle0";
	public const string ID_cr_g_idle1		   = "cr_g_idle1";
	public const string ID_cr_g_idle2		   = "cr_g_idle2";
	public const string ID_cr_g_idle3		   = "cr_g_idle3";
	public const string ID_cr_g_idle4		   = "cr_g_idle4";
	public const string ID_cr_g_talk0		   = "cr_g_talk0";
	public const string ID_cr_g_talk1		   = "cr_g_talk1";
	public const string ID_cr_g_talk2		   = "cr_g_talk2";
	public const string ID_cr_g_talk3		   = "cr_g_talk3";

	public const string ID_ga_girl_talk		   = "ga_girl_talk";
	#endregion Animation IDs
	
	private const float antiJitterThreshold = 0.1f;
	/// <summary>
	/// Fraction of the target clip's length used as cross-fade time; for example, a 1.5 s run clip
	/// fades in over 0.3 s.
	/// </summary>
	private const float crossFadeFactor = 0.2f;
	
	#region Class public members
	/// <summary>
	/// Uses the sitting death clip's length, whichever death clip is actually playing.
	/// </summary>
	public float DieTime
	{
		get { return anim_death_sitting.length; }
	}
	#endregion Class public members
	
	// the balloon's time at which it becomes invisible after entering the fall animation
	public float SetBalloonInvisibleTime = 0.333f;
	
	// the scale of the balloon's collider when becoming visible again
	public float ShrinkCollider = 0.12f;
	
	/// <summary>
	/// Activated by OnCrash at once, and by WaitToFireParticle after a delay; Awake substitutes an
	/// empty GameObject when it is unassigned.
	/// </summary>
	public GameObject popParticleSystem;
	
	#region Private members
	// Animation references
	private AnimationState anim_bg_idle0;
	private AnimationState anim_idle0;
	private AnimationState anim_bg_idle7;
	private AnimationState anim_bg_idle9;
	
	private AnimationState anim_bg_jump0_en;
	private AnimationState anim_bg_jump0_ex;
	private AnimationState anim_bg_jump0_lp;
	private AnimationState anim_bg_jump0_mid;
	private AnimationState anim_bg_jump0fall_fa_lp;
	private AnimationState anim_bg_jump0fall_sl_lp;
	private AnimationState anim_bg_jump1_lp;
	
	private AnimationState anim_bg_run0;
	private AnimationState anim_bg_walk0;
	
	private AnimationState anim_bg_slowdown0;
	private AnimationState anim_bg_slowdown0_reversed;
	
	private AnimationState anim_fly_en;
	private AnimationState anim_fly_lp;
	private AnimationState anim_park;
	private AnimationState anim_fall0;
	private AnimationState anim_balloon_explode;
	private AnimationState anim_ground0_en;
	private AnimationState anim_ground0_lp;
	
	private AnimationState anim_bg_push_en;
	private AnimationState anim_bg_push_mid;
	private AnimationState anim_bg_push_lp;
	private AnimationState anim_bg_push_ex;
	private AnimationState anim_bg_pick1;
	private AnimationState anim_bg_grab0;
	
	private AnimationState anim_crash;
	
	private AnimationState anim_bg_death_girl;
	private AnimationState anim_death_boy;
	private AnimationState anim_death_sitting;
	private AnimationState anim_death_felldown;
	
	private AnimationState anim_cr_g_idle4;
	
	private AnimationState anim_ga_girl_talk;
	
	/// <summary>
	/// Both references are taken from God.GOD in Awake, so that object must exist before this
	/// component wakes.
	/// </summary>
	private PlayerController playerController;
	private BalloonController balloonController;
	private Animation animation;
	
	// whether the balloon is flying in for parking
	private bool isParking;
	
	/// <summary>
	/// Set by OnEnterFall and cleared only in ResetBalloonSphereColliderSize; it gates both the
	/// mesh hiding in Update and the collider shrink in FixedUpdate.
	/// </summary>
	private bool usingSmallBalloonCollider;
	/// <summary>
	/// Radius saved before shrinking and written back on reset.
	/// </summary>
	private float originalColliderSize;
	/// <summary>
	/// Limits the shrink to one time per fall; OnEnterCling clears it for the next fall.
	/// </summary>
	private bool FiredColliderShrinkRay;
	
	private DebugAnimation debug;
	#endregion Private members
	
	private void Awake()
	{
		debug = (DebugAnimation)ScriptableObject.CreateInstance(typeof(DebugAnimation));
		
		playerController = God.GOD.BoyPlayerController;
		balloonController = God.GOD.GirlBallonController;
		
		// GetComponentInChildren also searches this GameObject itself; when nothing is found,
		// every clip field stays null.
		if((animation = GetComponentInChildren<Animation>()) == null)
		{
			Debug.Log("WARNING:GirlAnimationBlend::Start:" + gameObject.name + ": Found no animation script in child objects");
		}
		else
		{
			debug.animation = animation;
			
			// The indexer yields null for an unknown name, so every id below must exist on the
			// component before the wrap-mode and layer assignments run.
			anim_bg_idle0			= animation[ID_bg_idle0];
			anim_bg_idle7			= animation[ID_bg_idle7];
			anim_bg_idle9			= animation[ID_bg_idle9];
			anim_idle0				= animation[ID_idle0_alone];
			
			anim_bg_walk0			= animation[ID_bg_walk0];
			anim_bg_run0			= animation[ID_bg_run0];
			
			anim_bg_jump0_en		= animation[ID_bg_jump0_en];
			anim_bg_jump0_ex		= animation[ID_bg_jump0_ex];
			anim_bg_jump0_lp		= animation[ID_bg_jump0_lp];
			anim_bg_jump0_mid		= animation[ID_bg_jump0_mid];
			anim_bg_jump0fall_fa_lp	= animation[ID_bg_jump0fall_fa_lp];
			anim_bg_jump0fall_sl_lp	= animation[ID_bg_jump0fall_sl_lp];
			anim_bg_jump1_lp		= animation[ID_bg_jump1_lp];
			
			anim_bg_slowdown0		= animation[ID_bg_slowdown0];
			anim_bg_slowdown0_reversed = animation[ID_bg_slowdown0_reversed];
			
			anim_fly_en				= animation[ID_fly_en];
			anim_fly_lp				= animation[ID_fly_lp];
			
			anim_park				= animation[ID_park_alone];
			anim_fall0				= animation[ID_fall0_alone];
			anim_balloon_explode	= animation[ID_balloon_explode_alone];
			
			anim_ground0_en			= animation[ID_ground0_en_alone];
			anim_ground0_lp			= animation[ID_ground0_lp_alone];
			
			anim_bg_push_en			= animation[ID_bg_push_en];
			anim_bg_push_mid		= animation[ID_bg_push_mid];
			anim_bg_push_lp			= animation[ID_bg_push_lp];
			anim_bg_push_ex			= animation[ID_bg_push_ex];
			anim_bg_pick1			= animation[ID_bg_pick1];
			anim_bg_grab0			= animation[ID_bg_grab0];
			
			anim_crash				= animation[ID_crash];
			
			anim_bg_death_girl		= animation[ID_bg_death_girl];
			anim_death_boy			= animation[ID_death_boy];
			anim_death_felldown		= animation[ID_death_felldown];
			anim_death_sitting		= animation[ID_death_sitting];
			
			anim_cr_g_idle4			= animation[ID_cr_g_idle4];
			
			anim_ga_girl_talk		= animation[ID_ga_girl_talk];
			
			
			// Loop is for continuous states, and Once is for one-shots that are followed by a
			// queued clip. ClampForever holds the last frame and keeps the state active until it
			// is stopped.
			anim_idle0.wrapMode				= WrapMode.Loop;
			anim_bg_idle0.wrapMode			= WrapMode.Loop;
			anim_bg_idle7.wrapMode			= WrapMode.Once;
			anim_bg_idle9.wrapMode			= WrapMode.Once;
			
			anim_bg_walk0.wrapMode			= WrapMode.Loop;
			anim_bg_run0.wrapMode			= WrapMode.Loop;			
			
			anim_bg_jump0_en.wrapMode		= WrapMode.Once;
			anim_bg_jump0_ex.wrapMode		= WrapMode.Once;
			anim_bg_jump0_lp.wrapMode		= WrapMode.Loop;
			anim_bg_jump0_mid.wrapMode		= WrapMode.Once;
			anim_bg_jump0fall_fa_lp.wrapMode= WrapMode.Loop;
			anim_bg_jump0fall_sl_lp.wrapMode= WrapMode.Loop;
			anim_bg_jump1_lp.wrapMode		= WrapMode.Loop;
			
			anim_bg_slowdown0.wrapMode		= WrapMode.Once;
			anim_bg_slowdown0_reversed.wrapMode = WrapMode.Once;
			
			anim_fly_en.wrapMode			= WrapMode.Once;
			anim_fly_lp.wrapMode			= WrapMode.Loop;
			
			anim_park.wrapMode				= WrapMode.Once;
			anim_fall0.wrapMode				= WrapMode.Loop;			// other fall animation has to wait, cause it follows an explosion
			anim_balloon_explode.wrapMode	= WrapMode.Once;
			
			anim_ground0_en.wrapMode		= WrapMode.Once;
			anim_ground0_lp.wrapMode		= WrapMode.Loop;

			
			// ClampForever keeps push_en active on its last frame until
			// AfterSetTransformForThrowing stops it.
			anim_bg_push_en.wrapMode			= WrapMode.ClampForever;
			anim_bg_push_mid.wrapMode		= WrapMode.Once;
			anim_bg_push_lp.wrapMode		= WrapMode.Once;
			anim_bg_push_ex.wrapMode		= WrapMode.Once;
			anim_bg_pick1.wrapMode			= WrapMode.Once;
			anim_bg_grab0.wrapMode			= WrapMode.Once;			
			
			anim_crash.wrapMode				= WrapMode.Once;
			
			anim_bg_death_girl.wrapMode		= WrapMode.ClampForever;
			anim_death_boy.wrapMode			= WrapMode.ClampForever;
			anim_death_felldown.wrapMode	= WrapMode.ClampForever;
			anim_death_sitting.wrapMode		= WrapMode.ClampForever;
			
			anim_cr_g_idle4.wrapMode		= WrapMode.Loop;
			
			
			// CrossFade and Play default to stopping only clips on the same layer, so these
			// layer-1 overlays leave the base loops running underneath.
			anim_bg_pick1.layer				= 1;
			anim_bg_grab0.layer				= 1;
			
			anim_crash.layer				= 1;
			
			// Death clips outrank every other layer and hold their pose until OnReset stops all
			// clips.
			anim_bg_death_girl.layer		= 100;
			anim_death_boy.layer			= 100;
			anim_death_felldown.layer		= 100;
			anim_death_sitting.layer		= 100;
			
			// The talk clip sits just below death and above every other clip.
			anim_ga_girl_talk.layer			= 99;
			
			anim_bg_jump0_lp.layer			= 1;
			anim_bg_jump0_mid.layer			= 1;
			anim_bg_jump0_ex.layer			= 1;
			anim_bg_slowdown0.layer			= 1;
			anim_bg_slowdown0_reversed.layer= 1;
			anim_bg_idle7.layer				= 1;
			anim_bg_idle9.layer				= 1;
			
			// The component keeps animating while off-screen, so the explode time and push_en time
			// that Update checks still advance.
			animation.cullingType = AnimationCullingType.AlwaysAnimate;
			animation.enabled = false;
			animation.enabled = true;
			
			animation.Play(ID_bg_idle0);		// starting animation
		}
		
		
		if(popParticleSystem == null)
		{
			Debug.LogWarning("GirlAnimationBlend::Awake: " + gameObject.name + " no balloon pop particle system defined in scene");
			popParticleSystem = new GameObject();
		}
	}
	
	private void OnEnable()
	{
		// The strings and handlers must match OnDisable exactly, or listeners are left registered.
		Messenger.AddListener("die, girl! will reset after animation finishes", OnDie);
		Messenger<PlayerController.InjureBodypart>.AddListener("die, player! (prepare player for death)", OnBoyDies);
		Messenger.AddListener("the player is now really dead", OnReset);
		Messenger.AddListener("girl's balloon is popped", OnCrash);
	}
	
	private void OnDisable()
	{
		Messenger.RemoveListener("die, girl! will reset after animation finishes", OnDie);
		Messenger<PlayerController.InjureBodypart>.RemoveListener("die, player! (prepare player for death)", OnBoyDies);
		Messenger.RemoveListener("the player is now really dead", OnReset);
		Messenger.RemoveListener("girl's balloon is popped", OnCrash);
	}
	
	/// <summary>
	/// Stopping everything clears held ClampForever death poses. OnEnterCling then returns to idle
	/// and restores the balloon, and clearing isParking keeps OnBoyDies from playing the boy-death
	/// clip.
	/// </summary>
	private void OnReset()
	{
		animation.Stop();
		OnEnterCling();
		isParking = false;
	}
	
	private void Update()
	{
		// Once the mesh is hidden it stays hidden until OnEnterCling or a reset re-enables it.
		if(usingSmallBalloonCollider && anim_balloon_explode.time >= SetBalloonInvisibleTime)
		{
			balloonController.BalloonMesh.renderer.enabled = false;
		}
		
		// This is not a one-shot: the event is raised every frame while the held clip stays past
		// halfway. Stop rewinds it, which ends the events.
		if(anim_bg_push_en.normalizedTime >= 0.5f)
		{
			Messenger.Invoke("bg_push_en finished");
		}
		
	}
	
	private void FixedUpdate()
	{
		// Casts 0.5 units straight down from the balloon against the Floor layer only; 1 << layer
		// turns the layer index into a mask, so layer 8 gives 256.
		RaycastHit hit;
		if(!FiredColliderShrinkRay &&
			usingSmallBalloonCollider &&
			Physics.Raycast(balloonController.transform.position, -Vector3.up, out hit, 0.5f, 1 << LayerMask.NameToLayer("Floor")))
		{
			FiredColliderShrinkRay = true;
			SphereCollider sphereCollider = balloonController.collider.GetComponent<SphereCollider>();
			if(sphereCollider)
			{
				// Overwrites the radius recorded in OnEnterFall with the current value just before
				// shrinking.
				originalColliderSize = sphereCollider.radius;
				sphereCollider.radius = ShrinkCollider;
			}
			else
			{
				Debug.Log("WARNING:GirlAnimationBlend::FixedUpdate:" + gameObject.name + ": Could not find spherecollider to set radius");
			}
		}
	}
	
	public void OnBoyRun()
	{
		// The locomotion handlers differ only in clip: each cross-fades to its loop over 20% of
		// the clip's length.
		animation.CrossFade(ID_bg_run0, anim_bg_run0.length * crossFadeFactor);
	}
	
	public void OnBoyWalk()
	{
		animation.CrossFade(ID_bg_walk0, anim_bg_walk0.length * crossFadeFactor);
	}
	
	public void OnBoyEnterJump()
	{
		animation.CrossFade(ID_bg_jump0_lp, anim_bg_jump0_lp.length * crossFadeFactor);
	}
	
	/// <summary>
	/// The mid clip plays once, and the fall loop is queued to start when it ends. The loop is
	/// chosen by input: bg_jump0fall_fa_lp when not sprinting, bg_jump0fall_sl_lp when sprinting.
	/// </summary>
	public void OnBoyReachedJumpPeak()
	{
		animation.CrossFade(ID_bg_jump0_mid, anim_bg_jump0_mid.length * crossFadeFactor);
		
		if(!BQInput.Sprint)
		{
			animation.CrossFadeQueued(ID_bg_jump0fall_fa_lp, anim_bg_jump0fall_fa_lp.length * crossFadeFactor);
		}
		else
		{
			animation.CrossFadeQueued(ID_bg_jump0fall_sl_lp, anim_bg_jump0fall_sl_lp.length * crossFadeFactor);
		}		
	}
	
	public void OnBoyFallingFast()
	{
		animation.CrossFade(ID_bg_jump0fall_fa_lp, anim_bg_jump0fall_fa_lp.length * crossFadeFactor);
	}
	
	public void OnBoyFallingSlow()
	{
		animation.CrossFade(ID_bg_jump0fall_sl_lp, anim_bg_jump0fall_sl_lp.length * crossFadeFactor);
	}
	
	/// <summary>
	/// Only the jump loop is stopped; no replacement clip is started here.
	/// </summary>
	public void OnBoyEnterDoubleJump()
	{
		animation.Stop(ID_bg_jump0_lp);
	}
	
	/// <summary>
	/// Serves as both the cling entry and the reset path. It stops the pick and grab overlays and
	/// the girl death clip, fades the jump loop's weight to zero, and returns to idle. It also
	/// undoes every balloon change made by the fall path.
	/// </summary>
	public void OnEnterCling()
	{
		animation.Stop(ID_bg_pick1);
		animation.Stop(ID_bg_grab0);
		animation.Stop(ID_bg_death_girl);
		
		animation.Blend(ID_bg_jump0_lp, 0.0f, anim_bg_jump0_lp.length * crossFadeFactor);
		animation.CrossFade(ID_bg_idle0);
		
		FiredColliderShrinkRay = false;
		balloonController.BalloonMesh.renderer.enabled = true;
		
		ResetBalloonSphereColliderSize();
	}
	
	/// <summary>
	/// Acts only while the small-collider flag is set, so repeated calls restore the radius once.
	/// </summary>
	private void ResetBalloonSphereColliderSize()
	{
		if(usingSmallBalloonCollider)
		{
			usingSmallBalloonCollider = false;
			SphereCollider sphereCollider = balloonController.collider.GetComponent<SphereCollider>();
			if(sphereCollider)
			{
				sphereCollider.radius = originalColliderSize;
			}
			else
			{
				Debug.Log("WARNING:GirlAnimationBlend::Update:" + gameObject.name + ": Could not find spherecollider to set radius");
			}
		}
	}
	
	/// <summary>
	/// The park clip plays once and then hands off to the solo idle loop. Setting isParking lets
	/// OnBoyDies react.
	/// </summary>
	public void OnPark()
	{
		FabricUtility.PlaySound("SFX_Girl_HitWall", gameObject);
		animation.CrossFade(ID_park_alone);
		animation.CrossFadeQueued(ID_idle0_alone);
		isParking = true;
	}
	
	/// <summary>
	/// The explode clip plays first, and the looping fall waits in the queue behind it. Update
	/// measures the hide time against the explode clip's own time.
	/// </summary>
	public void OnEnterFall()
	{
		animation.CrossFade(ID_balloon_explode_alone);
		animation.CrossFadeQueued(ID_fall0_alone);
		StartCoroutine(WaitToFireParticle());
		
		SphereCollider sphereCollider = balloonController.collider.GetComponent<SphereCollider>();
		if(sphereCollider)
		{
			originalColliderSize = sphereCollider.radius;
		}
		
		usingSmallBalloonCollider = true;
		isParking = false;
	}
	
	/// <summary>
	/// Stops all three jump clips so they do not blend into the fly entry.
	/// </summary>
	public void OnEnterFloat()
	{
		animation.Stop(ID_bg_jump0_lp);
		animation.Stop(ID_bg_jump0_mid);
		animation.Stop(ID_bg_jump0_en);
		
		animation.CrossFade(ID_fly_en, anim_fly_en.length * crossFadeFactor);
		animation.CrossFadeQueued(ID_fly_lp, anim_fly_lp.length * crossFadeFactor);
	}
	
	public void OnEnterSit()
	{
		FabricUtility.PlaySound("SFX_Girl_Ground", balloonController.gameObject);
		// StopSameLayer ends the other layer-0 clips. The balloon mesh stays hidden until
		// OnEnterCling.
		animation.Play(ID_ground0_en_alone, PlayMode.StopSameLayer);
		animation.PlayQueued(ID_ground0_lp_alone);
		
		balloonController.BalloonMesh.renderer.enabled = false;
	}
	
	/// <summary>
	/// Stop with no argument ends clips on every layer, including overlays. The brake clip is
	/// chosen by facing, and idle is queued after it.
	/// </summary>
	public void OnSlowDown()
	{
		FabricUtility.PlaySound("SFX_Boy_Brake", gameObject);
		animation.Stop();
		
		if(playerController.CurrentFacing == PlayerController.MeshFacing.MFACE_RIGHT)
		{
			animation.Play(ID_bg_slowdown0);
		}
		else
		{
			animation.Play(ID_bg_slowdown0_reversed);
		}
		
		animation.CrossFadeQueued(ID_bg_idle0);
	}
	
	public void OnBoyStand()
	{
		animation.CrossFade(ID_bg_idle0);
	}
	
	/// <summary>
	/// The caller supplies the clip name, which must exist on the component; bg_idle7 and bg_idle9
	/// play once on layer 1 and then fade back to idle.
	/// </summary>
	public void OnRandomIdle(string animationID)
	{
		animation.CrossFade(animationID);
		animation.CrossFadeQueued(ID_bg_idle0);		// queued to idle0
	}
	
	public void OnBoyExitStand()
	{
		animation.Stop(ID_bg_idle7);
	}
	
	/// <summary>
	/// Only three injure causes animate. In the death-zone case nothing plays while the balloon is
	/// in its float state. The sitting death plays without a sound.
	/// </summary>
	private void OnDie()			// event for girl death callback
	{
		if(playerController.CurrentInjureCause == PlayerController.InjureCause.DEATH_ZONE)
		{
			if(balloonController.CurrentMovementState != balloonController.bStateFloat)
			{
				FabricUtility.PlaySound("SFX_Girl_Death");
				animation.CrossFade(ID_death_felldown, anim_death_felldown.length * crossFadeFactor);
			}
		}
		else if(playerController.CurrentInjureCause == PlayerController.InjureCause.FELL_TO_FLOOR)
		{
			FabricUtility.PlaySound("SFX_Girl_Death");
			animation.CrossFade(ID_death_felldown, anim_death_felldown.length * crossFadeFactor);
		}
		else if(playerController.CurrentInjureCause == PlayerController.InjureCause.SAT_TOO_LONG)
		{
			animation.CrossFade(ID_death_sitting, anim_death_sitting.length * crossFadeFactor);
		}
	}
	
	private void OnBoyDies(PlayerController.InjureBodypart injureDir)		// event for player death callback
	{
		// Reacts only after OnPark has set isParking, and not while floating.
		if(isParking &&
			balloonController.CurrentMovementState != balloonController.bStateFloat)
		{
			FabricUtility.PlaySound("SFX_Girl_BoyDeath");
			animation.CrossFade(ID_death_boy, anim_death_boy.length * crossFadeFactor);
		}
	}
	
	public void OnCrash()
	{
		FabricUtility.PlaySound("SFX_Girl_Crash", gameObject);
		// The fade time comes from settings rather than clip length, and the particles fire at
		// once instead of after the fall path's delay.
		animation.CrossFade(ID_crash, God.GOD.Settings.settingsGirl.Animation.crashFallCrossfadeBlend);
		popParticleSystem.SetActiveRecursively(true);
	}
	
	public void OnGrab()
	{
		animation.CrossFade(ID_bg_grab0);
	}
	
	/// <summary>
	/// Throw sequence, called in order: this call, then AfterSetTransformForThrowing, then
	/// OnExitThrow.
	/// </summary>
	public void OnEnterThrow()
	{
		animation.Play(ID_bg_push_en);
	}
	
	public void AfterSetTransformForThrowing()
	{
		animation.Stop(ID_bg_push_en);
		animation.Play(ID_bg_push_mid);
		animation.PlayQueued(ID_bg_push_lp);
	}
	
	public void OnExitThrow()
	{
 		animation.CrossFade(ID_bg_push_ex);
	}
	
	public void OnEnterPick()
	{
		animation.Play(ID_bg_pick1);
	}
	public void OnAbortPick()
	{
		// Fades the pick overlay's weight to zero over Unity's default 0.3 s.
		animation.Blend(ID_bg_pick1, 0.0f);
	}
	
	public void InitialCRAnimation()
	{
		animation.Play(ID_cr_g_idle0);
	}
	
	public void OnRandomSitOnBed(string animationID)
	{
		animation.CrossFade(animationID);
		animation.CrossFadeQueued(ID_cr_g_idle0);
	}
	
	/// <summary>
	/// Idle4 is queued only on the bed and never behind idle4 itself.
	/// </summary>
	public void OnTalkOnBed(string animationID, bool isOnBed)
	{
		animation.CrossFade(animationID);
		
		if(animationID != ID_cr_g_idle4 && isOnBed)
		{
			animation.CrossFadeQueued(ID_cr_g_idle4);
		}
	}
	
	/// <summary>
	/// Plays the layer-99 talk clip and then returns to idle.
	/// </summary>
	public void OnDefeatSpider()
	{
		animation.CrossFade(ID_ga_girl_talk);
		animation.CrossFadeQueued(ID_bg_idle0);
	}
	
	private IEnumerator WaitToFireParticle()
	{
		float currentPoptime = 0.0f;
		// Sums frame times and fires on the first frame where the sum exceeds the delay. A delay
		// of zero or less fires during the StartCoroutine call, without yielding.
		while((currentPoptime += Time.deltaTime) <= God.GOD.Settings.settingsGirl.Animation.delayTimeBalloonPopParticle)
		{
			yield return null;
		}
		popParticleSystem.SetActiveRecursively(true);
	}
	
}
