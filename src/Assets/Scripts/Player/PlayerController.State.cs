/*
 * Per-frame states for the player's state machine: falling, jumping, moving on the ground,
 * slipping off an edge and standing, each with Enter, Execute and Exit hooks that take the
 * PlayerController. States hand control to each other through ChangeState, most often to the fall
 * state once the character controller is no longer grounded. Jump and fall share the static
 * doubleJumpTimer from IStateBaseJump, which the jump and slip states set just after switching to
 * fall. The fall and slip states change shared data (Settings.gravity and the BQInput.Locked
 * array) in Enter or Execute and put it back in Exit.
 */
using UnityEngine;

public class StateFall : IStateBaseJump 
{
    private Vector3 slidingMovement;
    private float maxGravityTime;
    protected float startGravity;
    private float currentGravityTime;

    public override void Enter(PlayerController playerController)
    {
        // Only when both hold is the horizontal momentum scaled; with a factor of 0.5 an x
        // movement of 8 becomes 4.
        if (playerController.OnSlidingPlatform && playerController.DecelerationAfterSlidingFall != 0f)
        {
            slidingMovement = playerController.Movement;
            slidingMovement.x = (slidingMovement.x * playerController.DecelerationAfterSlidingFall);
            playerController.Movement = slidingMovement;
        }
        base.Enter(playerController);
        // A jump height of zero starts the fall with no upward push.
        StartJump(playerController, 0);

        startGravity = playerController.Settings.gravity;
        currentGravityTime = 0;
        // Starting the timer at one frame's time keeps the first ratio in Execute above zero.
        currentGravityTime += Time.deltaTime;
        // The settings are in milliseconds, so a floating time of 200 gives 0.2 seconds.
        maxGravityTime = (PlayerController.HasGirl ? playerController.Settings.floatingTimeAtJumpClimaxWithGirl : playerController.Settings.floatingTimeAtJumpClimaxAlone) * 0.001f;
    }

    public override void Execute(PlayerController playerController)
    {
        base.Execute(playerController);

        currentGravityTime += Time.deltaTime;
        // Gravity ramps up linearly from near zero to its stored value: with maxGravityTime 0.2 s,
        // after 0.1 s it is half strength, and from 0.2 s on it stays at full strength.
        playerController.Settings.gravity = startGravity * Mathf.Min(1, currentGravityTime / maxGravityTime);
        playerController.AnimationBlend.OnFall();

        if (PlayerController.HasGirl && playerController.pStateBaseMove.DidPreviousJumpRelease && BQInput.Jump)
        {
            // doubleJumpTimer is set to this limit by the jump and slip states when they hand
            // over, so a value at or under the limit turns the press into a normal jump and only a
            // larger value gives the double jump.
            if(doubleJumpTimer <= playerController.Settings.maxTimeForActivatingJumpInFall)
            {
                playerController.ChangeState(playerController.pStateJump);
            }
            else if (!BQInput.Locked[(int)BQInput.Controls.DoubleJump])
            {
                playerController.ChangeState(playerController.pStateDoubleJump);
                // Only the double jump started from a fall sends this message; the one started
                // from StateJump does not.
                Messenger.Invoke("release girl");
            }
        }
    }
    
    public override void Exit(PlayerController playerController)
    {
        playerController.AnimationBlend.OnExitFall();
        // Restores the gravity stored in Enter, so the ramp from Execute does not carry over into
        // the next state.
        playerController.Settings.gravity = startGravity;
        base.Exit(playerController);
    }
}
public class StateJump : IStateBaseJump
{
    private float jumpReversingTimer;

    void Awake() {
    }

    public override void Enter(PlayerController playerController)
    {
        jumpReversingTimer = 0f;

        //This is because you can jump down from platforms when moving down
        playerController.pStateBaseMove.DidPreviousJumpRelease = false;

        base.Enter(playerController);

        // The jump height depends on whether the girl is carried.
        StartJump(playerController, (PlayerController.HasGirl ? playerController.Settings.jumpHeightWithGirl : playerController.Settings.jumpHeightAlone));

        FabricUtility.PlaySound("SFX_Boy_Jump2", God.GOD.BoyPlayerController.gameObject);
    }

    public override void Execute(PlayerController playerController)
    {
        base.Execute(playerController);
        jumpReversingTimer += Time.deltaTime;

        // Before jumpReversingTime has passed, the jump can be neither cut short nor ended, so
        // every jump rises for at least that long.
        if(jumpReversingTimer >= playerController.Settings.jumpReversingTime)
        {
            if (!BQInput.Jump)
            {
                Vector3 temp = playerController.Movement;
                // Letting go of jump pulls the upward speed toward zero each frame: with y 10,
                // damping 5 and a 0.02 s frame, the factor is 0.1 and y drops to 9.
                temp.y = Mathf.Lerp(temp.y, 0, Time.deltaTime * God.GOD.Settings.settingsBoy.jumpDamping);
                playerController.Movement = temp;
            }

            if (playerController.Movement.y <= 0f)
            {
                playerController.AnimationBlend.OnReachedJumpPeak();
                playerController.ChangeState(playerController.pStateFall);
                // Set right after the switch to fall, so that fall state sees the limit value and
                // a jump press counts as a normal jump.
                doubleJumpTimer = playerController.Settings.maxTimeForActivatingJumpInFall;
                return;
            }
        }

        // This check also runs during the first jumpReversingTime, so a double jump can start at
        // any point of the rise.
        if (PlayerController.HasGirl && playerController.pStateBaseMove.DidPreviousJumpRelease && BQInput.Jump && !BQInput.Locked[(int)BQInput.Controls.DoubleJump])
        {
            playerController.ChangeState(playerController.pStateDoubleJump);
        }
    }
        
    public override void Exit(PlayerController playerController)
    {         
        base.Exit(playerController);
    }
}
public sealed class StateMove : FSMState<PlayerController>
{
    private const float antiJitterThreshold = 0.1f;
    private float currentTimeRunning;
    private float currentTimeMoving;

    public override void Enter(PlayerController playerController)
    {
        playerController.AnimationBlend.OnEnterMove();
        playerController.DidRun = false;
        currentTimeRunning = 0f;
        playerController.WalkTrigger.CurrentTimeMoving = 0f;

        if (playerController.FSM.PreviousState == playerController.pStateDoubleJump || playerController.FSM.PreviousState == playerController.pStateJump)
        {
            Messenger.Invoke("SFX_Boy_JumpLand");
        }
    }

    public override void Execute(PlayerController playerController)
    {
        playerController.WalkTrigger.CurrentTimeMoving += Time.deltaTime;
        // The stick or key magnitude is capped at 1 and then scaled by run or walk speed, so a
        // direction x of 0.5 with walkSpeed 4 gives a target of 2.
        float speed = Mathf.Min(Mathf.Abs(playerController.MovingDirection.x), 1);

        // Sprint only applies while a left or right value is held.
        if (BQInput.Sprint && BQInput.CurrentLeftRightValue != 0)
        {
            speed *= playerController.Settings.runSpeed;
        }
        else
        {
            speed *= playerController.Settings.walkSpeed;
        }

        // Smoothing eases Speed toward the target: with speedSmoothing 10 and a 0.02 s frame it
        // moves 20% of the way each frame.
        playerController.Speed = Mathf.Lerp(playerController.Speed, speed, playerController.Settings.speedSmoothing * Time.deltaTime);

        // Speed is updated before this check, so it is also set on the frame that switches to
        // fall.
        if (!God.GOD.BoyCharacterController.isGrounded)
        {
            playerController.ChangeState(playerController.pStateFall);
            return;
        }
        
        playerController.AnimationBlend.OnMove();

        // Speed counts as running only when horizontal velocity exceeds the walk speed by more
        // than the threshold, which keeps small jitter around walk speed from counting.
        bool showParticles = (Mathf.Abs(playerController.Velocity.x) > God.GOD.Settings.settingsBoy.walkSpeed + antiJitterThreshold);
        if (showParticles)
        {
            currentTimeRunning += Time.deltaTime;
        }
        else
        {
            currentTimeRunning = 0;
        }

        if (Mathf.Abs(BQInput.CurrentLeftRightValue) < 0.9f) //hack for fixing issue with duplicate states of stopping for joystick and keyboard stopping
        {
            // No slowdown is played while the player releases one direction and holds the other.
            if (!(BQInput.LeftReleased && BQInput.Right) && !(BQInput.RightReleased && BQInput.Left))
            {
                if (currentTimeRunning >= God.GOD.Settings.settingsBoy.animationSettings.runTimeBeforeSlowDownAnim && showParticles)
                {
                    playerController.AnimationBlend.OnSlowDown();
                }
            }
        }
    }
    
    public override void Exit(PlayerController playerController)
    {
        playerController.WalkTrigger.CurrentTimeMoving = 0f;
        // Records whether sprint was held when leaving the ground state; every state's Enter in
        // this file resets it to false.
        playerController.DidRun = BQInput.Sprint;
    }
}
public sealed class StateSlip : FSMState<PlayerController>
{
    public float JumpHeight
    {
        get;
        set;
    }

    public float JumpHeightWithGirl
    {
        get;
        set;
    }

    private float currentSlipTime;

    public override void Enter(PlayerController playerController)
    {
        playerController.DidRun = false;
        playerController.Speed = 0f;
        playerController.MovingDirection = Vector3.zero;

        // The lock array is changed and then assigned back, locking left and right input for the
        // whole slip.
        bool[] temp = BQInput.Locked;
        temp[(int)BQInput.Controls.Left] = true;
        temp[(int)BQInput.Controls.Right] = true;
        BQInput.Locked = temp;

        currentSlipTime = 0f;

        FabricUtility.PlaySound("SFX_General_Slide", playerController.gameObject);
    }

    public override void Execute(PlayerController playerController)
    {
        // HACK: Make sure the slip animation until we have fallen off the edge (or 0.1 seconds has passed) 
        if (!God.GOD.BoyCharacterController.isGrounded)
        {
            currentSlipTime += Time.deltaTime;
        }

        // The timer only advances while airborne, so the slip lasts until the character has been
        // off the ground for 0.1 seconds in total.
        if (currentSlipTime >= 0.1f)
        {
            playerController.ChangeState(playerController.pStateFall);
            // Set after the switch so that the fall state treats a jump press as a normal jump.
            IStateBaseJump.doubleJumpTimer = God.GOD.Settings.settingsBoy.maxTimeForActivatingJumpInFall;
            return;
        }

        playerController.AnimationBlend.OnSlip();
    }
    
    public override void Exit(PlayerController playerController)
    {
        // Exit clears both locks, whatever they were before Enter set them.
        bool[] temp = BQInput.Locked;
        temp[(int)BQInput.Controls.Left] = false;
        temp[(int)BQInput.Controls.Right] = false;
        BQInput.Locked = temp;

        FabricUtility.StopSound("SFX_General_Slide", playerController.gameObject);
    }
}
public class StateStand : FSMState<PlayerController>
{
    private float standingTime;

    public override void Enter(PlayerController playerController)
    {
        playerController.DidRun = false;
        playerController.Speed = 0;
        playerController.Movement = Vector3.zero;
        playerController.MovingDirection = Vector3.zero;
        standingTime = 0f;

        if (playerController.FSM.PreviousState == playerController.pStateDoubleJump || playerController.FSM.PreviousState == playerController.pStateJump)
        {
            Messenger.Invoke("SFX_Boy_JumpLand");
        }

        playerController.AnimationBlend.OnStand();
        // Particle gravity is zero while standing and set to 0.1 again in Exit.
        playerController.ParticleSystemEnthusiastic.gravityModifier = 0;
    }

    public override void Execute(PlayerController playerController)
    {
        if (!God.GOD.BoyCharacterController.isGrounded)
        {
            playerController.ChangeState(playerController.pStateFall);
            return;
        }

        // The idle timer only counts during gameplay, with the girl carried and the balloon not
        // grumpy; otherwise it pauses without resetting.
        if(!God.GOD.CutsceneActive && PlayerController.HasGirl && !(God.GOD.GirlBallonController.CurrentJoyState is StateBalloonMoodGrumpy))
        {
            standingTime += Time.deltaTime;

            // The timeout is multiplied by 60, so a setting of 0.5 waits 30 seconds before each
            // random idle.
            if(standingTime > God.GOD.Settings.settingsBoy.animationSettings.randomIdleTimeout * 60f)
            {
                PlayRandomIdleAnimation(playerController);

                standingTime = 0f;
            }
        }
    }


    private void PlayRandomIdleAnimation(PlayerController playerController)
    {
        float ran = Random.Range(0f, 1f);
        string animationName = string.Empty;
        // Facing right picks either animation with equal chance; any other facing always uses
        // bg_idle7.
        if(playerController.CurrentFacing == PlayerController.MeshFacing.MFACE_RIGHT)
        {
            if (ran < 0.5f)
            {
                animationName = "bg_idle9";
            }
            else
            {
                animationName = "bg_idle7";
            }

        }
        else
        {
            animationName = "bg_idle7";
        }

        playerController.AnimationBlend.OnRandomIdle(animationName);
        // Both the boy and the balloon play the same idle name so their animations stay together.
        God.GOD.GirlBallonController.AnimationBlend.OnRandomIdle(animationName);
    }
    

    public override void Exit(PlayerController playerController)
    {
        playerController.AnimationBlend.OnExitStand();
        God.GOD.GirlBallonController.AnimationBlend.OnBoyExitStand();
        playerController.ParticleSystemEnthusiastic.gravityModifier = 0.1f;
    }
}
