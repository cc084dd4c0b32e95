/*
 * Runs the spider enemy. It finds the four web objects, creates one instance of each spider state,
 * and steps a FiniteStateMachine from Update and LateUpdate. The states read its public tuning
 * fields, move its parent transform, and share lastMovePosition and currentWeb through it. Body
 * contacts with the boy or girl push them away, limited by a timeout. A Messenger listener
 * restores web A and the global state's counters, except while the machine is in the die state.
 */
using UnityEngine;

public class SpiderController : MonoBehaviour
{
	private const string STATE_SPIDER_GLOBAL = "StateSpiderGlobal";
	private const string STATE_SPIDER_MOVE = "StateSpiderMove";
	private const string STATE_SPIDER_IDLE = "StateSpiderIdle";

	public float positionAdjustment = 1.2f;
	public float maxHeight = 10.0f;
	/// <summary>
	/// Seconds StateSpiderGlobal stays invincible after a web hit before currentWeb advances to the
	/// next web.
	/// </summary>
	public float timeUnitlNextNetDamage = 3.0f;
	/// <summary>
	/// Counted in attack-time units, which are scaled by attackSpeed, so the hold lasts this value
	/// divided by attackSpeed seconds.
	/// </summary>
	public float timeAfterAttackToMove = 4.0f;
	public float timeUntilAttack = 2.0f;
	/// <summary>
	/// Multiplies elapsed time in the attack and die states, so each of their 0-to-1 lerps takes 1
	/// / attackSpeed seconds.
	/// </summary>
	public float attackSpeed = 1.0f;
	public float followSpeed = 10.0f;
	public GameObject ParticleCollider;
	public FiniteStateMachine<SpiderController> FSM;
	[HideInInspector] public StateSpiderAttack sStateAttack;
	[HideInInspector] public StateSpiderGlobal sStateGlobal;
	[HideInInspector] public StateSpiderMove sStateMove;
	[HideInInspector] public StateSpiderIdle sStateIdle;
	[HideInInspector] public StateSpiderDie sStateDie;
	[HideInInspector] public StateSpiderCutscene sStateCutscene;
	/// <summary>
	/// Parent position the idle state pins the spider to. It is written by the move state's Exit
	/// and starts at the parent's start position.
	/// </summary>
	[HideInInspector] public Vector3 lastMovePosition = Vector3.zero;
	[HideInInspector] public Vector3 parentStartPosition = Vector3.zero;
	public float minHeight;
	public float distanceAggro;
	public float distanceAttack;
	public Vector2 boyPushbackForce;
	public Vector2 girlPushbackForce;

	public const string NAME_WEB_A = "prp_ga_custom_web_A";
	public const string NAME_WEB_B = "prp_ga_custom_web_B";
	public const string NAME_WEB_C = "prp_ga_custom_web_C";
	public const string NAME_WEB_D = "prp_ga_custom_web_D";
	public GameObject custom_web_A;
	public GameObject custom_web_B;
	public GameObject custom_web_C;
	public GameObject custom_web_D;
	public Switchable winTalkAndText;
	public Switchable musicFade;
	/// <summary>
	/// Seconds left before another body contact can push a player. Update counts it down and
	/// OnCollisionEnter refills it.
	/// </summary>
	private float spiderCollisionTimer = 0.0f;
	public GameObject webCollisionParticles;
	public GameObject spiderCollisionParticles;
	/// <summary>
	/// Index of the current web stage: 0 for web A, 1 for web B, 2 for web C. StateSpiderGlobal
	/// raises it and OnPlayerRespawn sets it back to 0.
	/// </summary>
	public int currentWeb = 0;
	
	/// <summary>
	/// Only web A stays active. Webs B to D stay hidden until StateSpiderGlobal shows each one in
	/// turn after the previous web is hit.
	/// </summary>
	void Awake()
	{
		this.custom_web_A = GameObject.Find(NAME_WEB_A);
		this.custom_web_B = GameObject.Find(NAME_WEB_B);
		this.custom_web_B.SetActiveRecursively(false);
		this.custom_web_C = GameObject.Find(NAME_WEB_C);
		this.custom_web_C.SetActiveRecursively(false);
		this.custom_web_D = GameObject.Find(NAME_WEB_D);
		this.custom_web_D.SetActiveRecursively(false);
	}

	void Start()
	{
		// CreateInstance gives each controller its own state objects, so per-state fields such as
		// StateSpiderDie.reachedHeight belong to this spider alone.
		this.sStateAttack = ScriptableObject.CreateInstance<StateSpiderAttack>();
		this.sStateGlobal = ScriptableObject.CreateInstance<StateSpiderGlobal>();
		this.sStateMove = ScriptableObject.CreateInstance<StateSpiderMove>();
		this.sStateIdle = ScriptableObject.CreateInstance<StateSpiderIdle>();
		this.sStateDie = ScriptableObject.CreateInstance<StateSpiderDie>();
		this.sStateCutscene = ScriptableObject.CreateInstance<StateSpiderCutscene>();
		
		this.FSM = new FiniteStateMachine<SpiderController>();
		// The cutscene state fills both slots. Its Enter and Exit are empty, so it does nothing
		// until another state is set through ChangeStateByName or the states themselves.
		this.FSM.Configure(this, this.sStateCutscene, this.sStateCutscene);
		// Every movement state moves this transform's parent, so the spider must have a parent.
		this.parentStartPosition = this.transform.parent.position;
		this.lastMovePosition = this.parentStartPosition;

		// Both particle objects start hidden. StateSpiderGlobal activates webCollisionParticles on
		// a web hit and clones spiderCollisionParticles on a body hit.
		this.webCollisionParticles.SetActiveRecursively(false);
		this.spiderCollisionParticles.SetActiveRecursively(false);
	}

	private void OnEnable()
	{
		Messenger.AddListener("the player is now really dead", OnPlayerRespawn);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener("the player is now really dead", OnPlayerRespawn);
	}
	
	void Update()
	{
		this.FSM.Update();

		// The timer can end slightly below zero. OnCollisionEnter tests for 0 or less, so that
		// still counts as expired.
		if (0 < this.spiderCollisionTimer)
		{
			this.spiderCollisionTimer -= Time.deltaTime;
		}
	}

	private void LateUpdate()
	{
		this.FSM.UpdateLate();
	}

	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.tag == "Player" || other.gameObject.tag == "Girl")
		{
			// A contact from either tag refills the timer, even when the angle test below lets the
			// boy go unpushed.
			if (0 >= this.spiderCollisionTimer)
			{
				this.spiderCollisionTimer = God.GOD.Settings.settingsEnemies.settingsSpiderwoman.collisionTimeout;

				// The boy is pushed and injured only when the first contact normal lies within 20
				// degrees of world up.
				if (other.gameObject.tag == "Player" && Vector3.Angle(other.contacts[0].normal, Vector3.up) < 20.0f)
				{
					God.GOD.BoyPlayerController.PushFromEnemy(this.boyPushbackForce, this.transform.position);
					Messenger<PlayerController.InjureBodypart>.Invoke("enemy tries to attack the player", PlayerController.InjureBodypart.NONE);
					Messenger<PlayerController.InjureCause>.Invoke("there has been an injury of player or girl", PlayerController.InjureCause.SPIDER_HIT_BOY);
				}

				// The girl is dropped and pushed on any contact, whatever the angle.
				if (other.gameObject.tag == "Girl")
				{
					Messenger.Invoke("enemy tries to attack girl");
					Messenger.Invoke("drop girl");
					God.GOD.GirlBallonController.ApplyPushForce(this.girlPushbackForce, this.transform.position, true);
				}
			}
		}
	}

	/// <summary>
	/// Only the global, idle and move states can be chosen by name. Any other string falls to the
	/// default case and selects the die state. For example, ("StateSpiderMove", false) calls
	/// ChangeState(sStateMove), while ("x", true) makes die the global state.
	/// </summary>
	public void ChangeStateByName(string name, bool global)
	{
		FSMState<SpiderController> newState;

		switch(name)
		{
		case SpiderController.STATE_SPIDER_GLOBAL: newState = this.sStateGlobal;
			break;
		case SpiderController.STATE_SPIDER_IDLE: newState = this.sStateIdle;
			break;
		case SpiderController.STATE_SPIDER_MOVE: newState = this.sStateMove;
			break;
		default: newState = this.sStateDie;
			break;
		}

		if (global)
		{
			this.FSM.ChangeGlobalState(newState);
		}
		else
		{
			this.FSM.ChangeState(newState);
		}
	}

	/// <summary>
	/// Leaves a dead spider untouched. Otherwise it resets the web sequence to its first stage.
	/// </summary>
	private void OnPlayerRespawn()
	{
		if (this.FSM.CurrentState is StateSpiderDie)
		{
			return;
		}

		// Clears the global state's hint, invincibility and fight timers. Its attacking and dead
		// flags stay as they are.
		this.sStateGlobal.Reset();
		this.currentWeb = 0;
		this.custom_web_A.SetActiveRecursively(true);
		this.custom_web_B.SetActiveRecursively(false);
		this.custom_web_C.SetActiveRecursively(false);
		this.custom_web_D.SetActiveRecursively(false);

		// SetNextWebAndPlayAnimation removes the global state from web A's observer when web A is
		// swapped out, so the state is added back here to receive hits again.
		CollisionObserver observer = this.custom_web_A.GetComponentInChildren<CollisionObserver>();
		
		if (null == observer)
		{
			Debug.LogWarning("SpiderController::OnPlayerRespawn: " + this.gameObject.name + " no collisionobserver found on web_A");
		}
		else if (false == observer.AddObserver(this.sStateGlobal))
		{
			Debug.LogWarning("SpiderController::OnPlayerRespawn: " + this.gameObject.name + " CustomWebA:CollisionObserver::AddObserver not possible");
		}
	}
}
