/*
 * Drives a ground enemy that patrols along the x axis through a small state machine. Its four
 * state objects are created per enemy in Awake, and Start puts the machine in the walk state. Walk
 * moves between x positions read from child walkpoints and hands over to follow when a forward ray
 * finds the player; follow slides toward the player's x and hands back on arrival or at a ledge.
 * Contact from above or with a sword sends the enemy into die, and other player contact injures
 * the boy and pauses in stand. The three enemy types share this code and differ only in which
 * settings block supplies animations, particles and corpse time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CrawlerController : IEnemy
{
    /// <summary>
    /// Patrol speed in units per second along x; MoveToNextTarget divides the distance by it, so 6
    /// units at 2.0 take 3 seconds.
    /// </summary>
    public float walkSpeed = 2.0f;

    /// <summary>
    /// Speed used while following, with the same division, so a 6 unit gap closes in 2 seconds at
    /// 3.0.
    /// </summary>
    public float followSpeed = 3.0f;

    /// <summary>
    /// World position of the last ray hit on the player, written by IsPlayerNear; the follow state
    /// reads only its x.
    /// </summary>
    public Vector3 TargetToFollow { get; set; }

    public float rotationSmoothing = 10.0f;

    /// <summary>
    /// Sound names passed to FabricUtility for attack, idle and death; a null value skips that
    /// sound.
    /// </summary>
    public string attackSound = null;

    public string idleSound = null;

    public string deathSound = null;

    /// <summary>
    /// Seconds after injuring the boy during which CollisionPossible stays false, so one touch
    /// cannot hurt him again on the following frames.
    /// </summary>
    const float BoyDamagedTime = 0.73f;

    /// <summary>
    /// Length of the forward sight ray in IsPlayerNear; 0 turns player detection, and so following,
    /// off.
    /// </summary>
    public float followBoyOnDistance;

    /// <summary>
    /// When true, the follow state skips its ledge check and may run off an edge after the player.
    /// </summary>
    public bool fallDownOnFollowing;

    /// <summary>
    /// Chooses which settings block (root crawler, hoover or mower) the states read animation
    /// names, particles and corpse time from.
    /// </summary>
    public EnemyType enemyType = EnemyType.TYPE_CRAWLER;

    /// <summary>
    /// State instances owned by this enemy; the walk and die states keep per-enemy fields, so each
    /// crawler needs its own set.
    /// </summary>
    [HideInInspector]
    public StateCrawlerStand cStateStand;
    [HideInInspector]
    public StateCrawlerFollow cStateFollow;
    [HideInInspector]
    public StateCrawlerWalk cStateWalk;
    [HideInInspector]
    public StateCrawlerDie cStateDie;

    /// <summary>
    /// Created in Awake and configured in Start; every state switch goes through ChangeState.
    /// </summary>
    private FiniteStateMachine<CrawlerController> FSM;

    public Animation animation { get; private set; }

    /// <summary>
    /// Counts down in Update and may go negative; only whether it is above zero matters.
    /// </summary>
    private float BoyDamagedTimer;

    public FSMState<CrawlerController> CurrentState
    {
        get
        {
            return FSM.CurrentState;
        }
    }

    public bool ChangeState(FSMState<CrawlerController> state)
    {
        return FSM.ChangeState(state);
    }

    void Awake()
    {
        // Rotation is locked so physics cannot tip the body; the walk state turns it explicitly
        // with RotateAroundLocal.
        rigidbody.freezeRotation = true;
        //Gamecode shouldnt be redone for every state.  Use them like a reference container
        cStateStand = ScriptableObject.CreateInstance<StateCrawlerStand>();
        cStateWalk = ScriptableObject.CreateInstance<StateCrawlerWalk>();
        cStateFollow = ScriptableObject.CreateInstance<StateCrawlerFollow>();
        cStateDie = ScriptableObject.CreateInstance<StateCrawlerDie>();

        FSM = new FiniteStateMachine<CrawlerController>();
    }

    void Start()
    {
        // Registers this enemy with the EnemyManager through IEnemy.Start.
        base.Start();
        BoxCollider c = GetComponent<BoxCollider>();
        if (c == null)
        {
            Debug.Log("WARNING: CrawlerController::Start:" + gameObject.name + " Could not find BoxCollider");
            // Leaving here skips FSM.Configure below, so no starting state is set.
            return;
        }

        // Setup animation handler
        animation = GetComponentInChildren<Animation>();
        if (animation == null)
        {
            // Only a warning; the states still index and play this component later.
            Debug.LogWarning("WARNING:CrawlerController::Enter:" + gameObject.name + " Could not find a Animation-script");
        }

        // Walk is the starting state, and its first Enter reads the walkpoints.
        FSM.Configure(this, cStateWalk);

    }

    void Update()
    {
        // Runs the current state's Execute, then counts the injury cooldown down by the frame
        // time.
        FSM.Update();
        BoyDamagedTimer -= Time.deltaTime;
    }

    public bool IsPlayerNear()
    {
        if (followBoyOnDistance == 0)
            return false;

        RaycastHit hit = new RaycastHit();

        // Local forward in world space; the walk state turns the body 180° at walkpoints, so this
        // points along the direction of patrol.
        Vector3 forwardWithOffset = transform.TransformDirection(Vector3.forward);

        // Only the first collider along the ray counts, so anything between enemy and player
        // blocks detection.
        if ((Physics.Raycast(transform.position, forwardWithOffset, out hit, followBoyOnDistance) && hit.transform.CompareParentTag("Player")))
        {
            TargetToFollow = hit.transform.position;
            return true;
        }

        return false;
    }

    void OnCollisionEnter(Collision other)
    {
        // A hit from the girl kills the enemy only while the balloon controller is in its throw
        // state; this path does not consult CollisionPossible.
        if (other.gameObject.tag == "Girl")
        {
            if (God.GOD.GirlBallonController.CurrentMovementState is StateBalloonThrow)
            {
                // Stops the two colliders from touching again before the die state takes over.
                Physics.IgnoreCollision(collider, other.collider);
                this.ChangeState(cStateDie);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(!CollisionPossible())
        {
            return;
        }

        // && binds before ||, so this reads as (under a Player parent and not tagged Girl) or
        // tagged SwordCollider.
        if (other.transform.CompareParentTag("Player") && other.transform.tag != "Girl" || other.tag == "SwordCollider")
        {
            OnCollisionWithPlayer(other.gameObject);
        }
    }

    private bool CollisionPossible()
    {
        // False while dying, during the injury cooldown, or while the boy is already being pushed
        // back by an enemy.
        return !(FSM.CurrentState is StateCrawlerDie //if dieing: dont bother
                   || BoyDamagedTimer > 0 // just got a bounce from another one
                   || God.GOD.BoyPlayerController.IsPushedFromEnemy); //boy is hit
    }

    /// <summary>
    /// This is what happens once the player is hitting the enemy
    /// </summary>
    /// <param name="targetObject">The object that collided with the enemy, should be the player of the player sword</param>
    public void OnCollisionWithPlayer(GameObject targetObject)
    {
        // Checked again because this public method can be reached by callers other than
        // OnTriggerEnter.
        if(!CollisionPossible())
        {
            return;
        }

        //if player hits it top down
        Vector3 otherPosition = targetObject.transform.position;
        // Angle between the enemy's up and the direction to the other object: the boy directly
        // above gives 0° and level beside gives 90°, so up to 80° counts as a stomp from above.
        if (targetObject.tag != "SwordCollider" &&
            Vector3.Angle(transform.up, otherPosition - transform.position) <= 80)
        {
            // Bounces the boy up by the configured kill jump height before the enemy dies.
            God.GOD.BoyPlayerController.ApplyJump(God.GOD.Settings.settingsEnemies.settingsRootCrawler.RebounceHeightKillJump);

            ChangeState(cStateDie);
        }
        //if player hits it with sword
        else if (targetObject.tag == "SwordCollider")
        {
            ChangeState(cStateDie);
        }
        //otherwise injure player
        else if (!GlobalParameters.IsEndOfDemoLevel)
        {
            // Stand pauses the patrol until the animation stops, then returns to walk.
            ChangeState(cStateStand);
            // Starts the cooldown that CollisionPossible reads.
            BoyDamagedTimer = BoyDamagedTime;
            
            God.GOD.BoyPlayerController.PushFromEnemy(God.GOD.Settings.settingsEnemies.settingsRootCrawler.ForceDamagePushback, transform.position);
            InjurePlayer();

            if (this.attackSound != null)
            {
                FabricUtility.PlaySound(this.attackSound);
            }
        }
    }

    public void InjurePlayer()
    {
        // Default used when the boy is mostly above or below the enemy (45° to 135° from world
        // right) or has another facing.
        PlayerController.InjureBodypart injureBodypart = PlayerController.InjureBodypart.BACK;

        Vector3 enemyToPlayer = God.GOD.BoyPlayerController.transform.position - this.transform.position;
        PlayerController.MeshFacing facing = God.GOD.BoyPlayerController.CurrentFacing;

        //calculate where to injure player
        float angle = Vector3.Angle(enemyToPlayer, Vector3.right);

        if (angle < 45)
        {
            // Boy to the right facing right means he faces away from the enemy and is hit in the
            // back; facing left he faces it and is hit in the face.
            if (facing == PlayerController.MeshFacing.MFACE_RIGHT)
            {
                injureBodypart = PlayerController.InjureBodypart.BACK;
            }
            else if (facing == PlayerController.MeshFacing.MFACE_LEFT)
            {
                injureBodypart = PlayerController.InjureBodypart.FACE;
            }
        }
        else if (angle > 135)
        {
            // Mirror case: a boy to the left who faces right is looking toward the enemy.
            if (facing == PlayerController.MeshFacing.MFACE_RIGHT)
            {
                injureBodypart = PlayerController.InjureBodypart.FACE;
            }
            else if (facing == PlayerController.MeshFacing.MFACE_LEFT)
            {
                injureBodypart = PlayerController.InjureBodypart.BACK;
            }
        }

        // Two broadcasts, one with the injury cause and one carrying the chosen body part.
        Messenger<PlayerController.InjureCause>.Invoke("there has been an injury of player or girl", PlayerController.InjureCause.ENEMY_HIT_BOY);
        Messenger<PlayerController.InjureBodypart>.Invoke("enemy tries to attack the player", injureBodypart);
    }
}

#region CrawlerStates

/// <summary>
/// Base for the moving states: moves the owner along x only, interpolating linearly from startX to
/// endX over lerpTime seconds, while y and z are copied back from the transform so gravity and
/// collisions keep those axes.
/// </summary>
public abstract class IStateCrawlerMove : FSMState<CrawlerController>
{
    /// <summary>
    /// Only x is carried between frames; it is where a new leg starts.
    /// </summary>
    private Vector3 currentPosition = Vector3.zero;
    private float currentTime;
    private float lerpTime;
    private float startX;
    private float endX;

    public override void Enter(CrawlerController crawlerController)
    {
        // The start point is the current x; with currentTime and lerpTime both 0, ArrivedTarget is
        // true until MoveToNextTarget sets a leg.
        currentPosition.x = crawlerController.transform.position.x;
        currentTime = 0;
        lerpTime = 0;
        startX = 0;
        endX = 0;
    }

    public override void Execute(CrawlerController crawlerController)
    {
        if (!ArrivedTarget())
        {
            currentTime += Time.deltaTime;

            // The fraction is clamped to 1: from 0 to 6 over 3 s, x is 3 at 1.5 s, and later
            // frames stay at 6.
            currentPosition.x = startX + (endX - startX) * (Mathf.Min(1, currentTime / lerpTime));
            currentPosition.y = crawlerController.transform.position.y;
            currentPosition.z = crawlerController.transform.position.z;

            // Overwrites the position, so any x movement from physics is discarded while a leg
            // runs.
            crawlerController.transform.position = currentPosition;
        }
    }

    public override void Exit(CrawlerController crawlerController)
    {

    }

    /// <summary>
    /// Also true right after Enter, since both times are 0.
    /// </summary>
    protected bool ArrivedTarget()
    {
        return (currentTime >= lerpTime);
    }

    protected void MoveToNextTarget(float speed, float endX)
    {
        // Same target with a non-empty leg keeps the running interpolation, because the follow
        // state calls this every frame with an unchanged target; a zero-length leg (startX equal
        // to endX) is restarted.
        if(this.endX == endX && startX != this.endX)
        {
            // dont restart the lerping when setting the target to the same as it is...
            return;
        }


        this.startX = this.currentPosition.x;
        this.endX = endX;
        this.currentTime = 0;
        // Duration from distance and speed: 4 units at 2 per second gives 2 s, and a zero distance
        // gives 0, so the leg counts as arrived at once.
        this.lerpTime = Mathf.Abs(startX - endX) / speed;
    }
}

/// <summary>
/// Final state: freezes the body, plays death effects on Enter and schedules destruction once on
/// its first Execute.
/// </summary>
public sealed class StateCrawlerDie : FSMState<CrawlerController>
{
    AnimationState anim_die;
    /// <summary>
    /// Guards Execute so the layer change and Destroy happen a single time; the instance belongs to
    /// one enemy.
    /// </summary>
    bool isDestroyed = false;
    private float currentTimeDead;
    public override void Enter(CrawlerController crawlerController)
    {
        // Made kinematic so physics no longer moves the corpse.
        crawlerController.GetComponent<Rigidbody>().isKinematic = true;

        // No default case: an unlisted type leaves anim_die null and takes the warning branch.
        switch (crawlerController.enemyType)
        {
            case EnemyType.TYPE_CRAWLER:
                anim_die = crawlerController.animation[God.GOD.Settings.settingsEnemies.settingsRootCrawler.AnimationDeath];
                break;
            case EnemyType.TYPE_HOOVER:
                anim_die = crawlerController.animation[God.GOD.Settings.settingsEnemies.settingsHoover.AnimationDeath];
                break;
            case EnemyType.TYPE_MOWER:
                anim_die = crawlerController.animation[God.GOD.Settings.settingsEnemies.settingsMower.AnimationDeath];
                break;
        }
        
        if (anim_die)
        {
            anim_die.wrapMode = WrapMode.Once;
            crawlerController.animation.Play(anim_die.name);

            // The death sound plays only when a death animation was found.
            if (crawlerController.deathSound != null)
            {
                FabricUtility.PlaySound(crawlerController.deathSound);
            }
        }
        else
        {
            // Names the root crawler's animation whatever the type.
            Debug.Log("WARNING: StateCrawlerDie::Enter:" + crawlerController.gameObject.name + " Could not find " + God.GOD.Settings.settingsEnemies.settingsRootCrawler.AnimationDeath);
        }

        // Sent whether or not the animation was found.
        Messenger.Invoke("enemy is dead, long live the enemy!");

        GameObject dieParticleSystem = null;
        Vector3 dieParticleSystemPositionOffset = new Vector3();

        // Unlike the animation lookup, unlisted types fall back to the root crawler settings here.
        switch (crawlerController.enemyType)
        {
            case EnemyType.TYPE_CRAWLER:
                dieParticleSystem = God.GOD.Settings.settingsEnemies.settingsRootCrawler.dieParticleSystem;
                dieParticleSystemPositionOffset = God.GOD.Settings.settingsEnemies.settingsRootCrawler.dieParticleSystemPositionOffset;
                break;
            case EnemyType.TYPE_HOOVER:
                dieParticleSystem = God.GOD.Settings.settingsEnemies.settingsHoover.dieParticleSystem;
                dieParticleSystemPositionOffset = God.GOD.Settings.settingsEnemies.settingsHoover.dieParticleSystemPositionOffset;
                break;
            case EnemyType.TYPE_MOWER:
                dieParticleSystem = God.GOD.Settings.settingsEnemies.settingsMower.dieParticleSystem;
                dieParticleSystemPositionOffset = God.GOD.Settings.settingsEnemies.settingsMower.dieParticleSystemPositionOffset;
                break;
            default:
                dieParticleSystem = God.GOD.Settings.settingsEnemies.settingsRootCrawler.dieParticleSystem;
                dieParticleSystemPositionOffset = God.GOD.Settings.settingsEnemies.settingsRootCrawler.dieParticleSystemPositionOffset;
                break;
        }

        if (dieParticleSystem != null)
        {
            // Spawned at the enemy's position plus the type's offset, with the enemy's rotation;
            // the spawned object is not tracked here.
            MonoBehaviour.Instantiate(dieParticleSystem,
                                                                   crawlerController.transform.position + dieParticleSystemPositionOffset,
                                                                   crawlerController.transform.rotation);
        }
    }
    public override void Execute(CrawlerController crawlerController)
    {
        if (!isDestroyed)
        {
            // Puts the corpse on the Floor layer for the time it remains.
            crawlerController.gameObject.layer = LayerMask.NameToLayer("Floor");

            float timeStayDeadBody = 0;

            switch (crawlerController.enemyType)
            {
                case EnemyType.TYPE_CRAWLER:
                    timeStayDeadBody = God.GOD.Settings.settingsEnemies.settingsRootCrawler.timeStayDeadBody;
                    break;
                case EnemyType.TYPE_HOOVER:
                    timeStayDeadBody = God.GOD.Settings.settingsEnemies.settingsHoover.timeStayDeadBody;
                    break;
                case EnemyType.TYPE_MOWER:
                    timeStayDeadBody = God.GOD.Settings.settingsEnemies.settingsMower.timeStayDeadBody;
                    break;
                default:
                    timeStayDeadBody = God.GOD.Settings.settingsEnemies.settingsRootCrawler.timeStayDeadBody;
                    break;
            }

            // Destroy is delayed, so the body stays timeStayDeadBody seconds while the FSM keeps
            // calling Execute; this is why the flag is needed.
            GameObject.Destroy(crawlerController.gameObject, timeStayDeadBody);
            isDestroyed = true;
        }
    }
    public override void Exit(CrawlerController crawlerController)
    {

    }
}

/// <summary>
/// Chases toward the x where the player was seen; TargetToFollow is refreshed only by IsPlayerNear,
/// which runs in the walk state, so the goal stays fixed while following.
/// </summary>
public sealed class StateCrawlerFollow : IStateCrawlerMove
{
    void Awake() { }

    public override void Enter(CrawlerController crawlerController)
    {
        base.Enter(crawlerController);
    }

    public override void Execute(CrawlerController crawlerController)
    {
        base.Execute(crawlerController);
        // Runs after base.Execute, so on the first frame after Enter nothing moves and this sets
        // the leg; later calls hit the same-target guard and keep the leg running.
        MoveToNextTarget(crawlerController.followSpeed, crawlerController.TargetToFollow.x);

        // Returns to walk on reaching the target x or when there is no ground ahead; walk can then
        // see the player and follow again.
        if (ArrivedTarget()
            || !CheckFuturePositionGrounded(crawlerController))
        {
            crawlerController.ChangeState(crawlerController.cStateWalk);
        }
    }

    public override void Exit(CrawlerController crawlerController)
    {

    }

    private bool CheckFuturePositionGrounded(CrawlerController crawlerController)
    {
        // Skipping the check lets the enemy follow off edges.
        if (crawlerController.fallDownOnFollowing)
        {
            return true;
        }

        BoxCollider collider = crawlerController.GetComponent<BoxCollider>();
        // Casts straight down from one unit ahead along local forward, as far as the BoxCollider's
        // local size.y; no hit means a ledge ahead.
        return Physics.Raycast(
                             crawlerController.transform.position + crawlerController.transform.TransformDirection(Vector3.forward),
                             Vector3.down,
                             collider.size.y);
    }
}

/// <summary>
/// Plays the type's stand animation and returns to walk once the Animation component is playing
/// nothing.
/// </summary>
public sealed class StateCrawlerStand : FSMState<CrawlerController>
{
    public override void Enter(CrawlerController crawlerController)
    {
        switch (crawlerController.enemyType)
        {
            case EnemyType.TYPE_CRAWLER:
                crawlerController.animation.Play(God.GOD.Settings.settingsEnemies.settingsRootCrawler.AnimationStand);
                break;
            case EnemyType.TYPE_HOOVER:
                crawlerController.animation.Play(God.GOD.Settings.settingsEnemies.settingsHoover.AnimationStand);
                break;
            case EnemyType.TYPE_MOWER:
                crawlerController.animation.Play(God.GOD.Settings.settingsEnemies.settingsMower.AnimationStand);
                break;
        }
    }
    public override void Execute(CrawlerController crawlerController)
    {
        // isPlaying covers any clip on the component, not only the stand clip.
        if (!crawlerController.animation.isPlaying)
        {
            crawlerController.ChangeState(crawlerController.cStateWalk);
        }
    }
    public override void Exit(CrawlerController crawlerController)
    {

    }
}

/// <summary>
/// Patrols between walkpoint x positions, turning 180° at each one, and switches to follow when the
/// player is seen ahead.
/// </summary>
public sealed class StateCrawlerWalk : IStateCrawlerMove
{
    /// <summary>
    /// World x of each child whose name ends in walkpoint, captured once on the first Enter, so
    /// later motion of the children with the enemy does not shift the targets.
    /// </summary>
    private List<float> currentTargets;
    /// <summary>
    /// Index of the leg after the current one; WalkToNextTarget reads it, then advances it with
    /// wrap-around.
    /// </summary>
    private int currentTargetIndex;

    /// <summary>
    /// The first Enter does the full setup; later entries, after follow or stand, only resume the
    /// current leg.
    /// </summary>
    private bool initialized;

    AnimationState anim_walk;

    void Awake()
    {
        currentTargetIndex = 0;

    }

    public override void Enter(CrawlerController crawlerController)
    {
        if (!initialized)
        {
            initialized = true;

            base.Enter(crawlerController);

            if (currentTargets == null)
            {
                currentTargets = new List<float>();

                // Find walk positions
                Transform[] allChilds = crawlerController.GetComponentsInChildren<Transform>();

                foreach (Transform tempTransform in allChilds)
                {
                    // Case-insensitive suffix match, in the order GetComponentsInChildren returns
                    // the children.
                    if (tempTransform.name.ToLower().EndsWith("walkpoint"))
                    {
                        currentTargets.Add(tempTransform.position.x);
                    }
                }

                // Check if initial direction of GameObject is turned towards its target
                if (currentTargets.Count > currentTargetIndex)
                {
                    // If the first target lies at a lower x than the enemy, turn 180° about up so
                    // the body and its sight ray face the other way.
                    if (currentTargets[currentTargetIndex] < crawlerController.transform.position.x)
                    {
                        crawlerController.transform.RotateAroundLocal(Vector3.up, Mathf.PI);
                    }
                }
            }

            switch (crawlerController.enemyType)
            {
                case EnemyType.TYPE_CRAWLER:
                    anim_walk = crawlerController.animation[God.GOD.Settings.settingsEnemies.settingsRootCrawler.AnimationWalk];
                    break;
                case EnemyType.TYPE_HOOVER:
                    anim_walk = crawlerController.animation[God.GOD.Settings.settingsEnemies.settingsHoover.AnimationWalk];
                    break;
                case EnemyType.TYPE_MOWER:
                    anim_walk = crawlerController.animation[God.GOD.Settings.settingsEnemies.settingsMower.AnimationWalk];
                    break;
            }

            // Needs at least one walkpoint, since the list is indexed without a count check.
            WalkToNextTarget(crawlerController.walkSpeed);
        }
        else
        {
            // walk on from where following stopped, to the target it had
            base.Enter(crawlerController);
            // The leg in progress is the index minus one, wrapped: with 3 points and index 0, (0 +
            // 3 - 1) % 3 = 2.
            base.MoveToNextTarget(crawlerController.walkSpeed, currentTargets[(currentTargetIndex + currentTargets.Count - 1) % currentTargets.Count]);
        }
        
        // Set only on the first Enter, so later entries replay the same clip; unlisted types leave
        // it null and get the warning.
        if (anim_walk)
        {
            anim_walk.wrapMode = WrapMode.Loop;
            crawlerController.animation.Play(anim_walk.name);

            if (crawlerController.idleSound != null)
            {
                // The idle sound is tied to this GameObject so Exit can stop it.
                FabricUtility.PlaySound(crawlerController.idleSound, crawlerController.gameObject);
            }
        }
        else
        {
            Debug.Log("WARNING: StateCrawlerWalk::Enter:" + crawlerController.gameObject.name + " Could not find " + God.GOD.Settings.settingsEnemies.settingsRootCrawler.AnimationWalk);
        }
    }

    public override void Execute(CrawlerController owner)
    {
        base.Execute(owner);

        // The player check comes after the move and ends this frame's walk logic.
        if (owner.IsPlayerNear())
        {
            owner.ChangeState(owner.cStateFollow);
            return;
        }

        if (this.ArrivedTarget())
        {
            this.WalkToNextTarget(owner.walkSpeed);

            // Turning keeps forward, and the sight ray, pointing toward the new leg when
            // walkpoints lie on alternate sides.
            owner.transform.RotateAroundLocal(Vector3.up, Mathf.PI);
        }
    }

    public override void Exit(CrawlerController owner)
    {
        FabricUtility.StopSound(owner.idleSound, owner.gameObject);
        base.Exit(owner);
    }

    private void WalkToNextTarget(float speed)
    {
        base.MoveToNextTarget(speed, currentTargets[currentTargetIndex]);

        currentTargetIndex++;
        // Wraps to 0, so with 2 points the targets alternate 0, 1, 0 and so on.
        if (currentTargetIndex >= currentTargets.Count)
        {
            currentTargetIndex = 0;
        }
    }
}

#endregion
