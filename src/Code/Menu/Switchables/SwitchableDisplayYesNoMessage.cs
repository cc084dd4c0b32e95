using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Displays a message with buttons yes and no. Additional Switchables defined.
/// </summary>
public class SwitchableDisplayYesNoMessage : Switchable
{
	/// <summary>
	/// The button group holding the yes button (first) and the no button (second)
	/// </summary>
	public ButtonManager yesNoGroup;
	public List<Switchable> switchablesOnYes;
	public List<Switchable> switchablesOnNo;
	
	/// <summary>
	/// Assigns the yes and no switchables to the first two buttons of the group
	/// </summary>
	public override void Enter ()
	{
		// The group needs at least two buttons, the first for yes and the second for no. The lists
		// are shared by reference and replace the buttons' triggerObjects on every entry.
		if(yesNoGroup && yesNoGroup.menuButtons.Count >=2)
		{
			yesNoGroup.menuButtons[0].triggerObjects=switchablesOnYes;
			yesNoGroup.menuButtons[1].triggerObjects=switchablesOnNo;	
		}
		else{
			Debug.LogWarning("SwitchableLoadMainMenu::Enter: yesNoGroup is null or not enough buttons defined!");	
		}
	}
}
