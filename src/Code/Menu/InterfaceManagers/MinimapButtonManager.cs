using UnityEngine;

/// <summary>
/// Before the base setup, shows a path between each pair of consecutive level picker buttons.
/// </summary>
public class MinimapButtonManager: ButtonManager
{
	void OnEnable()
	{
		//Determine for each buttonpair the following cases:
		//One of the levels is locked - both doesn't have a light path between them
		//Two unlocked levels - have a light / enabled path between them
		//One locked level and current level - not locked level has a gray path between them
		for(int i=0;i<menuButtons.Count-1;i++)
		{
			// A pair where either button is not a level picker gets no path.
			if(menuButtons[i] is TriggerMenuButtonObjectLevelPicker
			&& menuButtons[i+1] is TriggerMenuButtonObjectLevelPicker)
			{
				TriggerMenuButtonObjectLevelPicker buttonLevelPicker =
					menuButtons[i] as TriggerMenuButtonObjectLevelPicker;
				
				//Enable selectable paths					
				if(menuButtons[i+1].selectable==true)
				{
					// Only the next button's selectable flag decides which path object is shown.
					if(buttonLevelPicker.pathToNextLevelActive)
						buttonLevelPicker.pathToNextLevelActive.
							SetActiveRecursively(true);
				}
				//One or both of Levels isn't selectable?
				else
				{
					if(buttonLevelPicker.pathToNextLevelInactive)
						buttonLevelPicker.pathToNextLevelInactive.
							SetActiveRecursively(true);
				}	
			}
		}
		
		// Unity calls only this OnEnable, so the base pause, unlock and selection must be invoked
		// explicitly, after the paths are set.
		base.OnEnable();
	}
}
