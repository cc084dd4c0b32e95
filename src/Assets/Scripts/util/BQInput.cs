using UnityEngine;
using System;

/* The game's input layer: polled once a frame by UpdateInput(), each control is one bit of
   CurrentInput and one slot of the lock vector. A locked control is not held, pressed or released. */
public static class BQInput
{
	// Each control reads the input button of its own name
	public enum Controls
	{
		Jump, Up, Down, Left, Right, Sprint, SlowFall, Attack, GirlInteraction, ThrowGirl, MenuShow, MenuSelect,
		DoubleJump = 17	// the Jump button in the air, with a lock of its own
	}

	public const int maxFlagsSet = (int)Controls.DoubleJump + 1;

	public static int CurrentInput;
	public static int LastInput;

	public static readonly bool[] Input_AllLocked = new bool[maxFlagsSet];
	public static readonly bool[] Input_NoneLocked = new bool[maxFlagsSet];

	// The lock vector in use: the array itself is handed out and taken back, never copied
	public static bool[] Locked = Input_NoneLocked;

	private static float leftRightValue;

	public static bool Jump						{ get { return Is(Controls.Jump, CurrentInput); } }
	public static bool Sprint					{ get { return Is(Controls.Sprint, CurrentInput); } }
	public static bool SlowFall					{ get { return Is(Controls.SlowFall, CurrentInput); } }
	public static bool Left						{ get { return Is(Controls.Left, CurrentInput); } }
	public static bool Right					{ get { return Is(Controls.Right, CurrentInput); } }

	public static bool JumpPressed				{ get { return Helper.Pressed(Controls.Jump); } }
	public static bool AttackPressed			{ get { return Helper.Pressed(Controls.Attack); } }
	public static bool GirlInteractionPressed	{ get { return Helper.Pressed(Controls.GirlInteraction); } }
	public static bool ThrowGirlPressed			{ get { return Helper.Pressed(Controls.ThrowGirl); } }
	public static bool MenuShowPressed			{ get { return Helper.Pressed(Controls.MenuShow); } }

	public static bool AttackReleased			{ get { return Is(Controls.Attack, LastInput & ~CurrentInput); } }
	public static bool LeftReleased				{ get { return Is(Controls.Left, LastInput & ~CurrentInput); } }
	public static bool RightReleased			{ get { return Is(Controls.Right, LastInput & ~CurrentInput); } }
	public static bool MenuSelectReleased		{ get { return Is(Controls.MenuSelect, LastInput & ~CurrentInput); } }

	// -1 (left) to 1 (right); a locked direction reads as 0
	public static float CurrentLeftRightValue
	{
		get { return Mathf.Clamp(leftRightValue, Locked[(int)Controls.Left] ? 0f : -1f, Locked[(int)Controls.Right] ? 0f : 1f); }
	}

	public static class Helper
	{
		public static bool Pressed(Controls control)
		{
			return Is(control, CurrentInput & ~LastInput);
		}
	}

	public static void UpdateInput()
	{
		LastInput = CurrentInput;
		CurrentInput = 0;

		foreach (Controls control in Enum.GetValues(typeof(Controls)))
		{
			if (Input.GetButton(control == Controls.DoubleJump ? "Jump" : control.ToString()))
				CurrentInput |= 1 << (int)control;
		}

		// the horizontal axis (joystick) moves as the left/right buttons do
		float axis = Input.GetAxis("Horizontal");
		leftRightValue = Mathf.Clamp(axis + ((CurrentInput >> (int)Controls.Right) & 1) - ((CurrentInput >> (int)Controls.Left) & 1), -1f, 1f);
		if (axis < 0f) CurrentInput |= 1 << (int)Controls.Left;
		if (axis > 0f) CurrentInput |= 1 << (int)Controls.Right;

		// no God (and no boy's settings) in the menu
		if (God.GOD != null)
		{
			if (God.GOD.Settings.settingsBoy.invertRunButton) CurrentInput ^= 1 << (int)Controls.Sprint;
			if (God.GOD.Settings.settingsBoy.invertSlowFall) CurrentInput ^= 1 << (int)Controls.SlowFall;
		}
	}

	private static bool Is(Controls control, int mask)
	{
		return !Locked[(int)control] && (mask & (1 << (int)control)) != 0;
	}
}
