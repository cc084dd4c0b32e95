/*
 * States of the boy's state machine, acting on the PlayerController they are given, mostly through
 * its Speed and Movement. The jump states share one static timer: StartJump zeroes it, every jump
 * Execute adds the frame time, and a switch to the fall sets it to maxTimeForActivatingJumpInFall.
 * The jumps clear StateBaseMove's jump-release flag, which StateBaseMove sets again in any frame
 * Jump is not held. The attack and push-back states zero Movement when left.
 */
using UnityEngine;

public abstract class IStateBaseJump : FSMState<PlayerController>
{
    // time in the air since the last jump started; a fall sets it past maxTimeForActivatingJumpInFall
    public static float doubleJumpTimer;

    public override void Enter(PlayerController playerController)
    {
        playerController.AnimationBlend.OnEnterJump();
    }

    public override void Execute(PlayerController playerController)
    {
        doubleJumpTimer += Time.deltaTime;

        // a slow fall holds on to the girl's balloon
        float maxFallSpeed = playerController.Settings.fallSpeedAlone;
        // With IsSlowFalling the fall-speed cap comes from the girl settings instead, chosen by
        // whether he is moving.
        if (playerController.IsSlowFalling)
        {
            maxFallSpeed = playerController.IsMoving ? playerController.Settings.fallSpeedWithGirlInMovement : playerController.Settings.fallSpeedWithGirl;
        }

        Vector3 movement = playerController.Movement;
        // Gravity lowers the vertical speed each frame but never below -maxFallSpeed: with gravity
        // 20, a 0.02 s frame, speed -9.8 and cap 10, max(-10.2, -10) gives -10.
        movement.y = Mathf.Max(movement.y - playerController.Settings.gravity * Time.deltaTime, -maxFallSpeed);
        playerController.Movement = movement;

        if (playerController.IsMoving)
        {
            // The air speed depends on whether he ran before, through DidRun; when not moving the
            // horizontal speed is zero.
            playerController.Speed = playerController.DidRun ? playerController.Settings.jumpSpeedAfterRun : playerController.Settings.jumpSpeedAfterWalk;
        }
        else
        {
            playerController.Speed = 0f;
        }
    }

    public override void Exit(PlayerController playerController)
    {
    }

    // upward speed that reaches the height under gravity (half a frame more: gravity is applied before each move)
    public void StartJump(PlayerController playerController, float height)
    {
        // Zeroing the timer here makes StateDoubleJump count its wait from this start.
        doubleJumpTimer = 0f;

        float gravity = playerController.Settings.gravity;
        Vector3 movement = playerController.Movement;
        // sqrt(2 g h) is the speed that just reaches height h: gravity 20 and height 2.5 give 10,
        // plus 20 * 0.02 * 0.5 = 0.2 at a 0.02 s frame, so 10.2. A height of zero or less gives no
        // upward speed.
        movement.y = (height > 0f) ? Mathf.Sqrt(2f * gravity * height) + gravity * Time.deltaTime * 0.5f : 0f;
        playerController.Movement = movement;
    }
}
public class StateAdaptedJump : IStateBaseJump
{
    public override void Enter(PlayerController playerController)
    {
        // The flag is set again by StateBaseMove only in a frame where Jump is not held.
        playerController.pStateBaseMove.DidPreviousJumpRelease = false;
        base.Enter(playerController);
    }

    public override void Execute(PlayerController playerController)
    {
        base.Execute(playerController);

        // At the top, once the vertical speed is no longer upward, he falls; the timer is set
        // after ChangeState, so it holds whatever the fall state's Enter did.
        if (playerController.Movement.y <= 0f)
        {
            playerController.ChangeState(playerController.pStateFall);
            doubleJumpTimer = playerController.Settings.maxTimeForActivatingJumpInFall;
        }
    }
}
public class StateDoubleJump : IStateBaseJump
{
    /// <summary>
    /// Whether the second jump has started; reset on each Enter.
    /// </summary>
    private bool jumped;

    /// <summary>
    /// The base Enter is not called, so the jump animation starts only with OnEnterDoubleJump.
    /// </summary>
    public override void Enter(PlayerController playerController)
    {
        jumped = false;
    }

    public override void Execute(PlayerController playerController)
    {
        base.Execute(playerController);

        // the first jump goes on until the double jump may start
        if (!jumped)
        {
            // Until the timer, counted from the first jump's StartJump, reaches
            // minTimeForActivatingDoubleJump, the first arc goes on; a double jump entered later
            // starts in its first frame.
            if (doubleJumpTimer >= playerController.Settings.minTimeForActivatingDoubleJump)
            {
                jumped = true;
                playerController.pStateBaseMove.DidPreviousJumpRelease = false;
                playerController.AnimationBlend.OnEnterDoubleJump();
                // "release girl" is posted before the new jump of jumpHeightAlone, which zeroes
                // the shared timer again.
                Messenger.Invoke("release girl");
                StartJump(playerController, playerController.Settings.jumpHeightAlone);
                // base.Execute applied this frame's gravity before the start: again after it, as in a jump's first frame
                base.Execute(playerController);
            }
        }
        else if (playerController.Movement.y <= 0f)
        {
            // Only after the second jump has started does a non-upward speed end it; the first
            // arc's descent does not.
            playerController.ChangeState(playerController.pStateFall);
            doubleJumpTimer = playerController.Settings.maxTimeForActivatingJumpInFall;
        }
    }
}
public class StateBaseMove : FSMState<PlayerController>
{
    /// <summary>
    /// Set true in each Execute where Jump is not held, a locked Jump included, since it then reads
    /// as not held.
    /// </summary>
    public bool DidPreviousJumpRelease
    {
        get;
        set;
    }

    public override void Enter(PlayerController playerController)
    {
    }

    public override void Execute(PlayerController playerController)
    {
        if (!BQInput.Jump)
        {
            DidPreviousJumpRelease = true;
        }

        // The old facing is kept before a possible turn, so the comparison below sees a turn only
        // in the frame it happens.
        playerController.LastFrameFacing = playerController.CurrentFacing;
        if (playerController.IsMoving && playerController.FSM.CurrentState != playerController.pStateDying)
        {
            // Facing follows the sign of MovingDirection.x, with zero counting as right; it stays
            // as it was when not moving or while dying.
            playerController.CurrentFacing = (playerController.MovingDirection.x < 0f) ? PlayerController.MeshFacing.MFACE_LEFT : PlayerController.MeshFacing.MFACE_RIGHT;
        }

        if (playerController.CurrentFacing != playerController.LastFrameFacing)
        {
            Vector3 angles = playerController.transform.eulerAngles;
            // On a turn the yaw comes from GirlRotationAxes, z for left and x for right, and the
            // turn is announced once.
            angles.y = (playerController.CurrentFacing == PlayerController.MeshFacing.MFACE_LEFT) ? playerController.GirlRotationAxes.z : playerController.GirlRotationAxes.x;
            playerController.transform.eulerAngles = angles;
            Messenger.Invoke("player changed his looking direction");
        }

        // a move without a downward part does not ground the character controller: on the ground he keeps pressing on it
        if (!playerController.IsJumping && !playerController.IsPushedFromEnemy && playerController.Movement.y >= 0f)
        {
            // Only a non-negative vertical speed is replaced, so a fall under way keeps its speed;
            // gravity 20 at a 0.02 s frame gives -0.4.
            Vector3 movement = playerController.Movement;
            movement.y = -playerController.Settings.gravity * Time.deltaTime;
            playerController.Movement = movement;
        }
    }

    public override void Exit(PlayerController playerController)
    {
    }
}
public class StateDying : FSMState<PlayerController>
{
    public override void Enter(PlayerController playerController)
    {
        playerController.Speed = 0f;
        playerController.Movement = Vector3.zero;
    }

    public override void Exit(PlayerController playerController)
    {
    }
}
public class StateDamagePushBack : FSMState<PlayerController>
{
    public override void Enter(PlayerController playerController)
    {
        // Only Speed is zeroed; Movement is left for StartPushBack to set.
        playerController.Speed = 0f;
    }

    public override void Execute(PlayerController playerController)
    {
        Vector3 movement = playerController.Movement;
        // Unlike the jumps, no fall-speed cap applies: gravity lowers the vertical speed without
        // limit.
        movement.y -= playerController.Settings.gravity * Time.deltaTime;
        playerController.Movement = movement;
    }

    public override void Exit(PlayerController playerController)
    {
        playerController.Movement = Vector3.zero;
    }

    // force.x is the speed away from the enemy, force.y the height he is thrown up
    public void StartPushBack(PlayerController playerController, Vector2 force, float direction)
    {
        // The upward speed reaches height force.y: gravity 20 and force.y 0.9 give sqrt(36) = 6;
        // the sign of direction picks the side of force.x.
        playerController.Movement = new Vector3(force.x * direction, Mathf.Sqrt(2f * playerController.Settings.gravity * force.y), 0f);
    }
}
public class StateAttack : FSMState<PlayerController>
{
    private int currentAttackId;
    private float attackTime;

    public override void Enter(PlayerController playerController)
    {
        // The animation returns the swing's length for the current attack id; it times the attack
        // and sets its forward speed.
        attackTime = playerController.AnimationBlend.OnPlayerAttack(currentAttackId);

        // he stops walking and steps attackDistance forward during the swing
        playerController.Speed = 0f;
        float facing = (playerController.CurrentFacing == PlayerController.MeshFacing.MFACE_LEFT) ? -1f : 1f;
        // attackDistance 1.5 over a 0.5 s swing gives 3 units a second, negative when facing left.
        playerController.Movement = Vector3.right * facing * playerController.Settings.attackDistance / attackTime;

        playerController.SwordCollider.active = true;
        playerController.SwordTrail.Emit = true;
        Messenger.Invoke("player_start_attack");
    }

    public override void Execute(PlayerController playerController)
    {
        if ((attackTime -= Time.deltaTime) <= 0f)
        {
            // "release girl" is posted only while he holds the girl and releaseGirlAfterAttack is
            // set.
            if (PlayerController.HasGirl && playerController.Settings.releaseGirlAfterAttack)
            {
                Messenger.Invoke("release girl");
            }
            // ChangeState runs Exit, which zeroes Movement, so the downward push must be set after
            // it.
            playerController.ChangeState(playerController.IsMoving ? (FSMState<PlayerController>)playerController.pStateMove : playerController.pStateStand);

            // the global state has already kept him grounded this frame
            playerController.Movement = Vector3.down * playerController.Settings.gravity * Time.deltaTime;
        }
    }

    public override void Exit(PlayerController playerController)
    {
        playerController.Movement = Vector3.zero;
        playerController.SwordCollider.active = false;
        playerController.SwordTrail.Emit = false;
        playerController.AnimationBlend.OnPlayerAttackEnd(currentAttackId);
        // Attack ids cycle 0, 1, 2, 0 on each exit, so the next Enter asks the animation for the
        // next swing.
        currentAttackId = (currentAttackId + 1) % 3;
        Messenger.Invoke("player_attack_end");
    }
}
