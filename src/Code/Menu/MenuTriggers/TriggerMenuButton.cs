using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Abstract class for a menu button. Uses the currentButtonState switching to determine
/// Activeness etc. Changes appearance by using abstract UpdateButtonAppearance
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public abstract class TriggerMenuButton : Trigger
{
	public List<Switchable> switchablesOnButtonHover;
	private ButtonState currentButtonState;
	public bool selectable = true;
	
	/// <summary>
	/// INACTIVE buttons are skipped by keyboard navigation and ignore actions.
	/// </summary>
	public enum ButtonState
	{
		SELECTED,
		UNSELECTED,
		INACTIVE
	};
	/// <summary>
	/// Gets or sets the type of the button<see cref="ButtonState"/> : Selected, Unselected, Inaktive ...
	/// </summary>
	/// <value>
	/// The type of the button
	/// </value>
	public ButtonState CurrentButtonState
	{
		get
		{
			return this.currentButtonState;
		}
		set
		{
			// Every assignment refreshes the appearance, and SELECTED activates the hover
			// switchables again even when the state did not change.
			this.currentButtonState = value;
			//Update button look
			this.UpdateButtonAppearance();
			
			//Trigger current status
			if(this.currentButtonState==ButtonState.SELECTED)
			{
				foreach(Switchable switchable in switchablesOnButtonHover)
				{
					if(switchable==null)
						Debug.LogWarning("TriggerMenuButton::CurrentButtonState: " 
							+ this.gameObject.name + " switchablesOnButtonSelect entry is null!");
					else
						switchable.Activate();
				}
			}
		}
	}

	/// <summary>
	/// Gets a value indicating whether <see cref="TriggerMenuButton"/> is currently active
	/// </summary>
	/// <value>
	///  <c>True</c> if is currently active else, <c>False</c>
	/// </value>
	public bool IsActive
	{
		get
		{
			// SELECTED and UNSELECTED both count as active.
			return this.CurrentButtonState!=ButtonState.INACTIVE;
		}
	}

	/// <summary>
	/// Updates the button appearance.
	/// </summary>
	protected abstract void UpdateButtonAppearance();

	/// <summary>
	/// Sets the initial button state depending on selectability
	/// </summary>
	void Awake()
	{
		//Selectable at all?
		this.CurrentButtonState=
			this.selectable ? ButtonState.UNSELECTED : ButtonState.INACTIVE;
	}

	/// <summary>
	/// Fetches parent-object
	/// </summary>
	void Start()
	{
		// The owner must be a ButtonManager on the direct parent, and mouse handlers use it
		// without a null check.
		if(this.transform.parent==null)
		{
			Debug.LogWarning("TriggerMenuButton::Start: No parent found!");
		}
		else
		{
			this.owner = this.transform.parent.GetComponent<ButtonManager>();
			if (this.owner == null)
			{
				Debug.LogWarning("TriggerMenuButton::Start: No ButtonManager in parent found!");
			}
		}
	}

	/// <summary>
	/// Raises the mouse enter event.
	/// </summary>
	void OnMouseEnter()
	{
		// Hover selects only while the owning menu object is active.
		if(this.IsActive
		&& this.owner.gameObject.active)
		{
			this.owner.CurrentButton=this;
		}
	}

	/// <summary>
	/// Raises the mouse down event.
	/// </summary>
	void OnMouseDown()
	{
		// A click acts without a prior hover. PerformButtonAction itself rejects inactive buttons.
		if(this.owner.gameObject.active)
		{
			this.PerformButtonAction();
		}
	}
	
	public enum ButtonSoundType
	{
		BACK,
		NEGATIVE,
		POSITIVE	
	};
	public ButtonSoundType soundType= ButtonSoundType.POSITIVE;
	
	//Indicator which parent manager we have
	private ButtonManager owner;

	/// <summary>
	/// Returns false only for inactive buttons. The owner is hidden before the switchables fire, so
	/// they can open another menu.
	/// </summary>
	public bool PerformButtonAction()
	{
		//Escape if button is inactve (should not get here anyway by
		//unselectable)
		if(!IsActive)
			return false;
		
		//Determine wether to hide owner
		if(this.owner.disableMenuOnButtonAction)
			this.owner.gameObject.active = false;
		//Trigger selected switchables
		this.TriggerAllSwitchables(true);
		//Reset keyboard accessable input
		BQInput.CurrentInput = BQInput.LastInput = 0;
		
		//Play apropriate ingame sound
		switch(soundType)
		{
			case ButtonSoundType.POSITIVE:
				FabricUtility.PlaySound("SFX_UI_Click_Positive");
				break;
			case ButtonSoundType.BACK:
				FabricUtility.PlaySound("SFX_UI_Click_Back");
				break;
			case ButtonSoundType.NEGATIVE:
				FabricUtility.PlaySound("SFX_UI_Click_Negative");
				break;
			default:
				break;
		}
		
		return true;
	}
}
