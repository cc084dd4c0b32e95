using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class which manages Menu Screens in general. Will switch between inactive/selected.
/// Allows keyboard and device input to walk through the buttons and executes OnMouseDown
/// </summary>
public class ButtonManager : Trigger
{
	/// <summary>
	/// The buttons of this screen.
	/// </summary>
	public List<TriggerMenuButton> menuButtons;
	/// <summary>
	/// Indicates wether to pause the game or not
	/// </summary>
	public bool pauseGameOnActivate;
	/// <summary>
	/// A list of <see cref="Controls"/> for the next button
	/// </summary>
	public List<BQInput.Controls> controlsNextButton;
	/// <summary>
	/// A list of <see cref="Controls"/> for the previous button
	/// </summary>
	public List<BQInput.Controls> controlsPreviousButton;
	/// <summary>
	/// Indicator, wether to disable this screen after a button was pressed or not
	/// </summary>
	public bool disableMenuOnButtonAction = true;
	/// <summary>
	/// Index of the currently selected button
	/// </summary>
	protected int currentButtonIndex;
	/// <summary>
	/// Locked on enable is kept in memory to unlock unwanted locked values at OnDisable-State
	/// </summary>
	private bool[] lastLocked = new bool[BQInput.maxFlagsSet];

	/// <summary>
	/// Gets the <see cref="TriggerMenuButton"/>, defined by current index
	/// </summary>
	/// <value>
	/// The <see cref="TriggerMenuButton"/>
	/// </value>
	public TriggerMenuButton CurrentButton
	{
		// Needs a valid index. While SelectFirstButton has left -1 because no active child button
		// exists, this getter throws.
		get
		{
			return menuButtons[currentButtonIndex];
		}
		set
		{
			int index = menuButtons.IndexOf(value);
			// A button that is not in menuButtons is only logged, and the current selection stays
			// as it is.
			if(index == -1)
			{
				Debug.LogWarning("ButtonManager:CurrentButton: " + value.name + " does not exist in button list!");
				return;
			}
			if(index != currentButtonIndex)
			{
				// The index is -1 when no button was selected yet, so there is nothing to
				// unselect.
				if(currentButtonIndex >= 0)
				{
					menuButtons[currentButtonIndex].CurrentButtonState = TriggerMenuButton.ButtonState.UNSELECTED;
				}
				currentButtonIndex = index;
				menuButtons[currentButtonIndex].CurrentButtonState = TriggerMenuButton.ButtonState.SELECTED;
			}
		}
	}
	
	/// <summary>
	/// Called when the script instance is being loaded.
	/// </summary>
	void Awake()
	{
		// Check if key lists is set
		if(controlsNextButton.Count == 0)
		{
			// Defaults apply only when the inspector list is empty: Down and Right step forward,
			// Up and Left step back.
			controlsNextButton.Add(BQInput.Controls.Down);
			controlsNextButton.Add(BQInput.Controls.Right);
		}
		if(controlsPreviousButton.Count == 0)
		{
			controlsPreviousButton.Add(BQInput.Controls.Up);
			controlsPreviousButton.Add(BQInput.Controls.Left);
		}
	}

	/// <summary>
	/// Called when the object becomes enabled and active.
	/// </summary>
	protected void OnEnable()
	{
		// Remember currently locked state and unlock all items
		lastLocked = BQInput.Locked;
		// The previous lock state is kept so OnDisable can restore it, and menu input stays
		// unlocked while this screen is shown.
		BQInput.Locked = BQInput.Input_NoneLocked;
		
		// Select first active button
		SelectFirstButton();
		
		// Do we need to pause the game?
		if(pauseGameOnActivate)
		{
			// Update applies the pause again on every frame while the menu stays enabled.
			Time.timeScale = 0.0f;
		}
		
		// Trigger all switchables on this menu
		TriggerAllSwitchables(true);
	}

	/// <summary>
	/// This function is called when the behaviour becomes disabled or inactive.
	/// </summary>
	void OnDisable()
	{
		BQInput.Locked = lastLocked;
		// Unpause the game
		if(pauseGameOnActivate)
		{
			// Time resumes at 1.0 whatever the scale was before the menu opened.
			Time.timeScale = 1.0f;
		}
		
		// Disable Switchables
		TriggerAllSwitchables(false);
	}
	
	/// <summary>
	/// Selects the first active button and sets it current index
	/// </summary>
	private void SelectFirstButton()
	{
		// -1 means nothing is selected until an active child button is found.
		currentButtonIndex = -1;
		
		for(int i=0;i<menuButtons.Count;i++)
		{
			// Buttons that are not direct children are skipped, because TriggerMenuButton finds
			// its owner through its parent.
			if(menuButtons[i].transform.parent == null
			|| menuButtons[i].transform.parent != this.transform)
			{
				Debug.LogWarning("ButtonManager::Start: " + menuButtons[i].name + " is not a child of " + this.name);
			}
			else if(currentButtonIndex < 0
			&& menuButtons[i].IsActive)
			{
				// The first active child wins. Later active ones are unselected, and inactive ones
				// keep their state.
				currentButtonIndex = i;
				CurrentButton.CurrentButtonState = TriggerMenuButton.ButtonState.SELECTED;
			}
			else if(i != currentButtonIndex
			&& menuButtons[i].IsActive)
			{
				menuButtons[i].CurrentButtonState = TriggerMenuButton.ButtonState.UNSELECTED;
			}
		}
	}
	
	/// <summary>
	/// Is called every frame, if the <see cref="MonoBehaviour"/> is enabled.
	/// </summary>
	void Update()
	{
		// Lock time if not paused
		if(pauseGameOnActivate
		&& Time.timeScale > 0.0f)
		{
			Time.timeScale = 0.0f;
		}

		// Next takes precedence over previous. Select is only checked when neither is pressed.
		if(IsInputPressed(ref controlsNextButton))
		{
			CurrentButton.CurrentButtonState = TriggerMenuButton.ButtonState.UNSELECTED;
			// Walks forward with wraparound past inactive buttons. At least one button must be
			// active, or this loop does not end.
			do
			{
				currentButtonIndex++;
				if(currentButtonIndex >= menuButtons.Count)
				{
					currentButtonIndex = 0;
				}
			}
			while(!CurrentButton.IsActive);
			CurrentButton.CurrentButtonState = TriggerMenuButton.ButtonState.SELECTED;
		}
		else if(IsInputPressed(ref controlsPreviousButton))
		{
			CurrentButton.CurrentButtonState = TriggerMenuButton.ButtonState.UNSELECTED;
			do
			{
				// Same walk backwards, wrapping from 0 to the last button.
				currentButtonIndex--;
				if(currentButtonIndex < 0)
				{
					currentButtonIndex = menuButtons.Count-1;
				}
			}
			while(!CurrentButton.IsActive);
			CurrentButton.CurrentButtonState = TriggerMenuButton.ButtonState.SELECTED;
		}
		else if(BQInput.MenuSelectReleased)
		{
			// The action fires on release, not on press.
			CurrentButton.PerformButtonAction();
		}
	}
	
	/// <summary>
	/// Searches a given list for input controls which have been pressed.
	/// </summary>
	/// <returns>
	/// True, if input pressed was in given list. False if not.
	/// </returns>
	/// <param name='controls'>
	/// Control list which has to be checked for input
	/// </param>
	private bool IsInputPressed(ref List<BQInput.Controls> controls)
	{
		foreach(BQInput.Controls control in controls)
		{
			if(BQInput.Helper.Pressed(control))
			{
				return true;
			}
		}
		return false;
	}
}
