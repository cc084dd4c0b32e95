/*
 * Runs the spider's fight: it plays animations and looping sounds, shows hint dialogues, and
 * reacts to sword hits. Enter caches the animation states and adds this object as an observer to
 * web A and the particle collider. Callback then receives hits and switches the machine among
 * idle, attack and die. Each accepted web hit sets invincible and attacking. Execute counts these
 * down, advancing the controller's currentWeb and entering the attack state. Coroutines swap the
 * webs, and the third web hit kills the spider, finishing once StateSpiderDie reports
 * reachedHeight.
 */
using UnityEngine;
using System.Collections;

public class StateSpiderGlobal : FSMState<SpiderController>, ISObserverSubject<CollisionObserverState, string> 
{
	private const string ID_SPIDER_IDLE = "e_spider_idle";
	
	private const string ID_SPIDER_AGGRO = "e_spider_aggro";
	
	private const string ID_SPIDER_ATTACK = "e_spider_attack";
	
	private const string ID_SPIDER_NOTICE = "e_spider_notice";
	
	private const string ID_SPIDER_DEATH = "e_spider_death";
	
	private const string ID_SPIDER_DEAD = "e_spider_dead";
	
	private const string ID_PUPPET_IDLE = "e_puppet_idle";
	
	private const string ID_PUPPET_AGGRO = "e_puppet_aggro";
	
	private const string ID_PUPPET_ATTACK = "e_puppet_attack";
	
	private const string ID_PUPPET_NOTICE = "e_puppet_notice";
	
	private const string ID_PUPPET_DEATH = "e_puppet_death";

	private SpiderController spiderController;

	/// <summary>
	/// Seconds since the last accepted web hit. It runs only while invincible is set.
	/// </summary>
	private float currentNetDamageTime = 0.0f;
	
	private bool invincible = false;

	/// <summary>
	/// Seconds since the last accepted web hit. After timeUntilAttack seconds, the machine enters
	/// the attack state.
	/// </summary>
	private float currentAttackTime = 0.0f;

	private bool attacking = false;

	private bool dead = false;

	private Animation animationPuppet;
	
	private Animation animationSpider;
	
	private AnimationState anim_spider_idle;
	
	private AnimationState anim_spider_aggro;
	
	private AnimationState anim_spider_attack;
	
	private AnimationState anim_spider_notice;
	
	private AnimationState anim_spider_death;
	
	private AnimationState anim_spider_dead;
	
	private AnimationState anim_puppet_idle;
	
	private AnimationState anim_puppet_aggro;
	
	private AnimationState anim_puppet_attack;
	
	private AnimationState anim_puppet_notice;
	
	private AnimationState anim_puppet_death;

	/// <summary>
	/// Cooldown in seconds between hit effects from the particle collider.
	/// </summary>
	private float particleSpawnTimer = 0.0f;

	/// <summary>
	/// These three flags record which looping sound SwitchSound last started, so PlaySound does not
	/// restart it every frame.
	/// </summary>
	private bool playingIdle = false;

	private bool playingAggro = false;
	
	private bool playingAttack = false;

	private bool webHintPlayed = false;

	private bool releaseHintPlayed = false;

	/// <summary>
	/// Set by the first accepted web hit. It stops the hint dialogues for the rest of the fight.
	/// </summary>
	private bool makeOutSpiderBattle = false;

	private float currentFightTime = 0.0f;

	public override void Enter(SpiderController entity)
	{
		this.spiderController = entity;

		this.animationPuppet = entity.GetComponent<Animation>();

		if (null == this.animationPuppet)
		{
			Debug.LogWarning("SpiderController:StateSpiderGlobal::Enter" + entity.gameObject.name + " no animation component found on spider");
		}

		// The second Animation component comes from the object tagged SpiderWoman. The spider's
		// own Animation is kept as animationPuppet.
		this.animationSpider = GameObject.FindGameObjectWithTag("SpiderWoman").GetComponent<Animation>();

		if (null == this.animationSpider)
		{
			Debug.LogWarning("SpiderController:StateSpiderGlobal::Enter" + entity.gameObject.name + " no animation component found on spidermum");
		}

		CollisionObserver observer = entity.custom_web_A.GetComponentInChildren<CollisionObserver>();

		if (null == observer)
		{
			Debug.LogWarning("SpiderController:StateSpiderGlobal::Enter: " + entity.gameObject.name + " no collisionobserver found on web_A");
		}
		else if (false == observer.AddObserver(this))
		{
			Debug.LogWarning("SpiderController:StateSpiderGlobal::Enter: " + entity.gameObject.name + " CustomWebA:CollisionObserver::AddObserver not possible");
		}

		// The particle collider reports sword hits on the spider's body. Callback tells these
		// apart from web hits by the sender's name.
		CollisionObserver particleObserver = entity.ParticleCollider.GetComponent<CollisionObserver>();
		
		if (null == particleObserver)
		{
			Debug.LogWarning("SpiderController:StateSpiderGlobal::Enter: " + entity.gameObject.name + " no collisionobserver found on spider");
		}
		else if (false == particleObserver.AddObserver(this))
		{
			Debug.LogWarning("SpiderController:StateSpiderGlobal::Enter: " + entity.gameObject.name + " ParticleObserver::AddObserver not possible");
		}
		
		this.anim_puppet_idle = this.animationPuppet[ID_PUPPET_IDLE];
		
		this.anim_puppet_aggro = this.animationPuppet[ID_PUPPET_AGGRO];
		
		this.anim_puppet_attack = this.animationPuppet[ID_PUPPET_ATTACK];
		
		this.anim_puppet_notice = this.animationPuppet[ID_PUPPET_NOTICE];
		
		this.anim_puppet_death = this.animationPuppet[ID_PUPPET_DEATH];
		
		this.anim_spider_idle = this.animationSpider[ID_SPIDER_IDLE];
		
		this.anim_spider_aggro = this.animationSpider[ID_SPIDER_AGGRO];
		
		this.anim_spider_attack = this.animationSpider[ID_SPIDER_ATTACK];
		
		this.anim_spider_notice = this.animationSpider[ID_SPIDER_NOTICE];
		
		this.anim_spider_death = this.animationSpider[ID_SPIDER_DEATH];
		
		this.anim_spider_dead = this.animationSpider[ID_SPIDER_DEAD];

		// Notice and death play once. Execute checks whether the notice animation is still
		// playing, so a notice must finish before the distance-based choice takes over again.
		this.anim_puppet_idle.wrapMode = WrapMode.Loop;
		this.anim_puppet_aggro.wrapMode = WrapMode.Loop;
		this.anim_puppet_attack.wrapMode = WrapMode.Loop;
		this.anim_puppet_notice.wrapMode = WrapMode.Once;
		this.anim_puppet_death.wrapMode = WrapMode.Once;
		
		this.anim_spider_idle.wrapMode = WrapMode.Loop;
		this.anim_spider_aggro.wrapMode = WrapMode.Loop;
		this.anim_spider_attack.wrapMode = WrapMode.Loop;
		this.anim_spider_notice.wrapMode = WrapMode.Once;
		this.anim_spider_death.wrapMode = WrapMode.Once;
		this.anim_spider_dead.wrapMode = WrapMode.Loop;
	}

	public override void Execute(SpiderController entity)
	{
		this.currentFightTime += Time.deltaTime;

		// Each hint plays at most once until Reset. Neither plays once a web has been hit.
		if (false == this.makeOutSpiderBattle)
		{
			if (this.currentFightTime >= God.GOD.Settings.settingsEnemies.settingsSpiderwoman.timeUnitlDisplayReleasHint)
			{
				if (false == this.releaseHintPlayed)
				{
					God.GOD.DialogueManager.PlayDialogueSceneContinous(new DialoguePair("dialogue_hint_009", God.GOD.Settings.settingsEnemies.settingsSpiderwoman.releaseGirlHintDuration));
					this.releaseHintPlayed = true;
				}
			}

			if (this.currentFightTime >= God.GOD.Settings.settingsEnemies.settingsSpiderwoman.timeUnitlDisplayWebHint)
			{
				if (false == this.webHintPlayed)
				{
					God.GOD.DialogueManager.PlayDialogueSceneContinous(new DialoguePair("dialogue_hint_008", God.GOD.Settings.settingsEnemies.settingsSpiderwoman.webHitHintDuration));
					this.webHintPlayed = true;
				}
			}
		}

		float distanceBoy = Mathf.Abs(Vector3.Distance(God.GOD.BoyCharacterController.transform.position, entity.transform.position));
		// While the player holds the girl, her distance is taken as the boy's, so only the boy's
		// position counts.
		float distanceGirl = (PlayerController.HasGirl) ? (distanceBoy) : (Vector3.Distance(God.GOD.GirlBallonController.transform.position, entity.transform.position));

		// Attack range is checked before aggro range, and idle is the fallback. PlaySound restarts
		// a loop only when the chosen category changes.
		if (false == this.animationPuppet.IsPlaying(ID_PUPPET_NOTICE) && false == this.dead)
		{
			if (distanceBoy <= entity.distanceAttack || distanceGirl <= entity.distanceAttack)
			{
				PlaySound("SFX_Enemy_Spider_Attack");
				this.animationPuppet.CrossFade(ID_PUPPET_ATTACK);
				this.animationSpider.CrossFade(ID_SPIDER_ATTACK);
			}
			else if (distanceBoy <= entity.distanceAggro || distanceGirl <= entity.distanceAggro)
			{
				PlaySound("SFX_Enemy_Spider_Aggro");
				this.animationPuppet.CrossFade(ID_PUPPET_AGGRO);
				this.animationSpider.CrossFade(ID_SPIDER_AGGRO);		
			}
			else
			{
				PlaySound("SFX_Enemy_Spider_Idle");
				this.animationPuppet.CrossFade(ID_PUPPET_IDLE);
				this.animationSpider.CrossFade(ID_SPIDER_IDLE);	
			}
		}

		// For example, with timeUnitlNextNetDamage 3, a hit at t = 0 blocks further web hits until
		// t = 3, when currentWeb goes from 0 to 1.
		if (this.invincible)
		{
			this.currentNetDamageTime += Time.deltaTime;
			
			if (this.currentNetDamageTime >= entity.timeUnitlNextNetDamage)
			{
				this.invincible = false;
				this.currentNetDamageTime = 0.0f;
				this.spiderController.currentWeb += 1;
			}
		}

		if (false == this.dead)
		{
			// With timeUntilAttack 2, a hit at t = 0 switches the machine to the attack state at t
			// = 2. Clearing attacking here lets hits through again once invincibility also ends.
			if (this.attacking)
			{
				this.currentAttackTime += Time.deltaTime;
	
				if (this.currentAttackTime >= entity.timeUntilAttack)
				{
					this.currentAttackTime = 0.0f;
					this.attacking = false;
					entity.FSM.ChangeState(entity.sStateAttack);
				}
			}
		}

		if (particleSpawnTimer > 0)
		{
			particleSpawnTimer -= Time.deltaTime;
		}
	}
	
	public override void Exit(SpiderController entity)
	{
	}

	/// <summary>
	/// Clears the fight timer, the hint flags and invincibility. attacking, currentAttackTime and
	/// dead are left unchanged.
	/// </summary>
	public void Reset()
	{
		currentFightTime = 0;
		makeOutSpiderBattle = false;
		webHintPlayed = false;
		releaseHintPlayed = false;
		invincible = false;
		currentNetDamageTime = 0;
	}

	/// <summary>
	/// Handles sword triggers from two kinds of sender. A web sender advances the web sequence, and
	/// the particle collider, matched by name, spawns a hit effect. The two blocks test opposite
	/// sender conditions, so at most one of them acts on a call.
	/// </summary>
	public void Callback( string sender, CollisionObserverState observableObject, string message )
	{
		if (message == "SwordCollider")
		{
			if (observableObject == CollisionObserverState.TRIGGER_ENTER || observableObject == CollisionObserverState.TRIGGER_STAY)
			{
				// A hit counts only when the spider is neither invincible nor waiting to attack.
				// Trigger-stay calls during that window are ignored.
				if (false == this.invincible && false == this.attacking && sender != this.spiderController.ParticleCollider.name)
				{
					this.makeOutSpiderBattle = true;

					// For the first two webs, the spider stops its loops, holds still in the idle
					// state, plays notice, and queues the attack loop. The third web skips this
					// and dies instead.
					if(spiderController.currentWeb < 2)
					{
						PlaySound(string.Empty);
						FabricUtility.PlaySound("SFX_Enemy_Spider_Notice", spiderController.gameObject);
						this.spiderController.FSM.ChangeState(this.spiderController.sStateIdle);
						this.animationPuppet.CrossFade(ID_PUPPET_NOTICE);
						this.animationSpider.CrossFade(ID_SPIDER_NOTICE);
						this.animationPuppet.CrossFadeQueued(ID_PUPPET_ATTACK);
						this.animationSpider.CrossFadeQueued(ID_SPIDER_ATTACK);
					}
					this.spiderController.webCollisionParticles.SetActiveRecursively(true);
					// These two flags start the timers in Execute, and neither is cleared here.
					this.invincible = this.attacking = true;
					
					// Uses currentWeb as it stands at the hit. Execute increments it only after
					// the invincibility time, so the hit webs go A, then B, then C. Values above 2
					// match no case.
					switch(this.spiderController.currentWeb)
					{
						case 0: this.spiderController.StartCoroutine(this.SetNextWebAndPlayAnimation(this.spiderController.custom_web_A, this.spiderController.custom_web_B));
							FabricUtility.PlaySound("SFX_Enemy_SpiderWeb_1", spiderController.gameObject);
							break;
						case 1: this.spiderController.StartCoroutine(this.SetNextWebAndPlayAnimation(this.spiderController.custom_web_B, this.spiderController.custom_web_C));
							FabricUtility.PlaySound("SFX_Enemy_SpiderWeb_2", spiderController.gameObject);
							break;
						case 2: this.spiderController.StartCoroutine(this.SetNextWebAndPlayAnimation(this.spiderController.custom_web_C, this.spiderController.custom_web_D));
							FabricUtility.PlaySound("SFX_Enemy_SpiderWeb_3", spiderController.gameObject);
							this.dead = true;
							this.spiderController.FSM.ChangeState(this.spiderController.sStateDie);
							// Turning the collider into a trigger stops Unity from sending
							// OnCollisionEnter, which ends the body pushback.
							this.spiderController.collider.isTrigger = true;
							this.spiderController.StartCoroutine(this.PlayDefeatAnimationAfterDeath());
							this.spiderController.StartCoroutine(this.PlayDeathAnimationAfterReachedHeight());
							break;
					}
				}
			}
		}

		if (message == "SwordCollider")
		{
			if (observableObject == CollisionObserverState.TRIGGER_ENTER || observableObject == CollisionObserverState.TRIGGER_STAY)
			{
				// Hits on the spider's body only spawn a short-lived particle clone at the
				// collider and play a sound. A hit is ignored while particleSpawnTimer is still
				// above 0.
				if (sender == this.spiderController.ParticleCollider.name)
				{
					if(particleSpawnTimer <= 0)
					{
						FabricUtility.PlaySound("SFX_Enemy_Spider_Hit", spiderController.gameObject);
						this.particleSpawnTimer = God.GOD.Settings.settingsEnemies.settingsSpiderwoman.particleTimeout;
						GameObject particleObject = Instantiate(this.spiderController.spiderCollisionParticles) as GameObject;
						particleObject.transform.position = this.spiderController.ParticleCollider.transform.position;
						Destroy(particleObject, 1.5f);
					}
				}
			}
		}
	}

	/// <summary>
	/// Plays the current web's shake clip, named after the object. For example, prp_ga_custom_web_A
	/// plays prp_ga_custom_web_A_shake. After the clip's length, it passes the observer
	/// registration to the next web and hides the current one.
	/// </summary>
	private IEnumerator SetNextWebAndPlayAnimation(GameObject currentWeb, GameObject nextWeb)
	{
		Animation currentAnim = currentWeb.GetComponent<Animation>();

		if (null == currentAnim)
		{
			Debug.LogWarning("SpiderController:StateSpiderGlobal::Callback " + this.spiderController.gameObject.name + " " 
			                 + nextWeb.name + " : no animation defined on web");
		}
		
		string animName = currentWeb.name + "_shake";
		
		currentAnim.Play(animName);
		
		yield return new WaitForSeconds(currentAnim[animName].length);
		
		// The next web is activated before the lookup, because GetComponentInChildren skips
		// inactive objects by default.
		nextWeb.SetActiveRecursively(true);

		CollisionObserver nextCollisionObserver = nextWeb.GetComponentInChildren<CollisionObserver>();
		CollisionObserver currentCollisionObserver = currentWeb.GetComponentInChildren<CollisionObserver>();

		if (nextCollisionObserver && false == nextCollisionObserver.AddObserver(this))
		{
			Debug.LogWarning("SpiderController:StateSpiderGlobal::Callback " + this.spiderController.gameObject.name + " " 
			                 + nextWeb.name + " :CollisionObserver::AddObserver not possible");
		}

		if (currentCollisionObserver && false == currentCollisionObserver.RemoveObserver(this))
		{
			Debug.LogWarning("SpiderController:StateSpiderGlobal::Callback " + this.spiderController.gameObject.name + " " 
			                 + currentWeb.name + " :CollisionObserver::RemoveObserver not possible");
		}

		currentWeb.SetActiveRecursively(false);
	}

	/// <summary>
	/// Waits the length of the death clip, then waits until the player holds the girl. Only after
	/// that does it run the girl's defeat reaction, the win dialogue and the music fade.
	/// </summary>
	private IEnumerator PlayDefeatAnimationAfterDeath()
	{
		yield return new WaitForSeconds(this.anim_puppet_death.length);

		while(PlayerController.HasGirl == false)
		{
			yield return null;
		}

		God.GOD.GirlBallonController.AnimationBlend.OnDefeatSpider();
		this.spiderController.winTalkAndText.Activate();
		this.spiderController.musicFade.Activate();
	}

	/// <summary>
	/// Stops the looping sounds right away, but holds the death animation until StateSpiderDie has
	/// finished lifting the spider. The dead loop is queued to follow the death clip.
	/// </summary>
	private IEnumerator PlayDeathAnimationAfterReachedHeight()
	{
		PlaySound(string.Empty);
		FabricUtility.PlaySound("SFX_Enemy_Spider_Death", spiderController.gameObject);

		while(this.spiderController.sStateDie.reachedHeight == false)
		{
			yield return null;
		}
		
		this.animationPuppet.CrossFade(ID_PUPPET_DEATH);
		this.animationSpider.CrossFade(ID_SPIDER_DEATH);
		this.animationSpider.CrossFadeQueued(ID_SPIDER_DEAD);
	}

	/// <summary>
	/// A loop sound restarts only when it is not already playing. Any other name, including the
	/// empty string, stops all three loops.
	/// </summary>
	private void PlaySound(string name)
	{
		switch(name)
		{
		case "SFX_Enemy_Spider_Attack":
			if (false == this.playingAttack)
			{
				SwitchSound("SFX_Enemy_Spider_Attack");
			}
			break;
		case "SFX_Enemy_Spider_Aggro":
			if (false == this.playingAggro)
			{
				SwitchSound("SFX_Enemy_Spider_Aggro");
			}
			break;
		case "SFX_Enemy_Spider_Idle":
			if (false == this.playingIdle)
			{
				SwitchSound("SFX_Enemy_Spider_Idle");
			}
			break;
		default:
			SwitchSound(string.Empty);
			break;
		}
	}

	/// <summary>
	/// Stops all three loops and clears their flags before starting at most one. This keeps at most
	/// one loop playing and the flags in step with it.
	/// </summary>
	private void SwitchSound(string name)
	{
		FabricUtility.StopSound("SFX_Enemy_Spider_Aggro", spiderController.gameObject);
		FabricUtility.StopSound("SFX_Enemy_Spider_Attack", spiderController.gameObject);
		FabricUtility.StopSound("SFX_Enemy_Spider_Idle", spiderController.gameObject);
		this.playingIdle = this.playingAttack = this.playingAggro = false;
		switch(name)
		{
		case "SFX_Enemy_Spider_Aggro":
			FabricUtility.PlaySound("SFX_Enemy_Spider_Aggro", spiderController.gameObject);
			this.playingAggro = true;
			break;
		case "SFX_Enemy_Spider_Attack":
			FabricUtility.PlaySound("SFX_Enemy_Spider_Attack", spiderController.gameObject);
			this.playingAttack = true;
			break;
		case "SFX_Enemy_Spider_Idle":
			FabricUtility.PlaySound("SFX_Enemy_Spider_Idle", spiderController.gameObject);
			this.playingIdle = true;
			break;
		default:
			break;
		}
	}
}
