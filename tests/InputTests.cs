/*
 * Holds buttons or an axis frame by frame and checks how input reaches the boy: jump edge
 * detection, timed input locks, axis movement with an inverted run button, and dying. MovementPlay
 * supplies the stepping helpers, and each test calls Settle or Start first so Boy exists. Distance
 * checks take every frame as 0.02 s.
 */
using System;
using UnityEngine;
using Xunit;

public class InputTests : MovementPlay
{
	// JumpPressed holds only in the frame Jump goes down: a held Jump jumps once and never double-jumps; a tap jumps lower.
	[Fact]
	public void JumpPressedOnlyInTheFrameTheButtonGoesDown()
	{
		Settle();
		Frames(1, "Jump");
		Assert.True(BQInput.JumpPressed);
		// Still held on the second frame, Jump stays true while JumpPressed clears.
		Frames(1, "Jump");
		Assert.False(BQInput.JumpPressed);
		Assert.True(BQInput.Jump);

		Frames(150, "Jump");
		// Holding Jump for 150 frames must post the second-jump sound exactly once.
		Assert.Equal(1, Fabric.EventManager.Instance.Posted.FindAll(p => p.eventName == "SFX_Boy_Jump2").Count);
		Assert.Same(Boy.pStateStand, Boy.FSM.CurrentState);
		Assert.True(PlayerController.HasGirl);

		// Releasing for a frame makes the next Jump a fresh press; a five-frame tap must peak over
		// 1 below jumpHeightWithGirl.
		Frames(1);
		Frames(5, "Jump");
		Assert.True(Peak(40) < Boy.Settings.jumpHeightWithGirl - 1f);
	}

	// A SwitchableLockInput locks Right and the double jump (read as not held) for its lockDuration, then he walks on.
	[Fact]
	public void SwitchableLockInputStopsHimUntilItsDurationEnds()
	{
		Start(Scenes.Level2);
		PlaceBoy(50f);
		// Until returns 60 if the lock never comes on, so a value under 60 proves it did.
		Assert.True(Until(60, () => BQInput.Locked[(int)BQInput.Controls.Right], "Right") < 60);
		float x = Boy.transform.position.x;
		Frames(5, "Right");
		Assert.False(BQInput.Right);
		Assert.Equal(0f, BQInput.CurrentLeftRightValue);
		Assert.Same(Boy.pStateStand, Boy.FSM.CurrentState);

		Frames(10, "Right", "Jump");
		Frames(2, "Right");
		bool doubleJumped = false;
		Until(20, () => doubleJumped |= Boy.FSM.CurrentState == Boy.pStateDoubleJump, "Right", "Jump");
		Assert.False(doubleJumped);
		Assert.True(PlayerController.HasGirl);
		// 38 covers the 5 + 10 + 2 + 20 frames already run since the lock appeared, plus one for
		// Until's zero-based return; a return of 12 means 50 locked frames.
		int locked = 38 + Until(30, () => !BQInput.Locked[(int)BQInput.Controls.Right], "Right");
		Assert.InRange(locked, 49, 51);
		Assert.Equal(x, Boy.transform.position.x, 2);

		Frames(10, "Right");
		Assert.True(BQInput.Right);
		Assert.True(Boy.transform.position.x > x + 0.5f);
		Assert.Empty(Host.Exceptions);
	}

	// The horizontal axis moves him as the buttons do; settingsBoy.invertRunButton runs without Sprint, walks with it.
	[Fact]
	public void TheAxisMovesHimAndTheRunButtonCanBeInverted()
	{
		Settle();
		float x = Boy.transform.position.x;
		Axis(10, -1f);
		Assert.True(BQInput.Left);
		// Walked distance is frames × 0.02 × walkSpeed, so 10 frames give 0.2 × walkSpeed.
		Assert.Equal(x - 10 * 0.02f * Boy.Settings.walkSpeed, Boy.transform.position.x, 2);
		x = Boy.transform.position.x;
		Axis(10, 0.5f);
		Assert.InRange(Boy.transform.position.x - x, 0.05f, 10 * 0.02f * Boy.Settings.walkSpeed - 0.5f);

		// This setting stays changed for the rest of the test.
		Boy.Settings.invertRunButton = true;
		x = Boy.transform.position.x;
		Frames(10, "Right");
		Assert.Equal(x + 10 * 0.02f * Boy.Settings.runSpeed, Boy.transform.position.x, 1);
		x = Boy.transform.position.x;
		Frames(10, "Right", "Sprint");
		Assert.Equal(x + 10 * 0.02f * Boy.Settings.walkSpeed, Boy.transform.position.x, 1);
	}

	// "die, player!" puts him in StateDying for settingsBoy.DieTime, where input does not move him, until he respawns.
	[Fact]
	public void DyingStopsHimUntilHeRespawns()
	{
		Settle();
		Frames(20, "Right");
		Messenger<PlayerController.InjureBodypart>.Invoke(GlobalNames.EVENT_DIE_PLAYER, PlayerController.InjureBodypart.NONE);
		Assert.Same(Boy.pStateDying, Boy.FSM.CurrentState);
		float x = Boy.transform.position.x;
		bool moved = false;
		// moved latches any x change while dying; the loop ends once he leaves StateDying.
		int dying = Until(200, () => (moved |= Boy.FSM.CurrentState == Boy.pStateDying && Boy.transform.position.x != x) || Boy.FSM.CurrentState != Boy.pStateDying, "Right", "Jump");
		Assert.False(moved);
		Assert.Same(Boy.pStateStand, Boy.FSM.CurrentState);
		Assert.Equal(Scenes.Checkpoint0Position.x, Boy.transform.position.x, 1);
		Frames(10, "Right");
		Assert.True(Boy.transform.position.x > Scenes.Checkpoint0Position.x + 0.5f);
		Assert.Empty(Host.Exceptions);
		// With DieTime 2 he must have been dying for at least 98 frames.
		Assert.True(dying >= Boy.Settings.DieTime / 0.02f - 2, "he was dying for " + dying + " frames");
	}

	/// <summary>
	/// Releases every button so only the Horizontal axis drives him.
	/// </summary>
	static void Axis(int n, float value)
	{
		Input.ReleaseAll();
		Input.SetAxis("Horizontal", value);
		Host.Frames(n);
	}
}

public abstract class MovementPlay : Play
{
	protected static void Settle()
	{
		Start();
		Frames(10);
	}

	protected static int Until(int n, Func<bool> condition, params string[] held)
	{
		// Returns the zero-based index of the first frame after which the condition holds, or n if
		// it never does.
		for (int i = 0; i < n; i++)
		{
			Frames(1, held);
			if (condition())
				return i;
		}
		return n;
	}

	protected static float Peak(int n, params string[] held)
	{
		float peak = float.MinValue;
		// The condition stays false while y is at or above 0, so all n frames run unless he drops
		// below 0.
		Until(n, () => (peak = Mathf.Max(peak, Boy.transform.position.y)) < 0f, held);
		return peak;
	}
}
