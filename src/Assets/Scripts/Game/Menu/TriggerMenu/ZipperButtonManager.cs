/*
 * Refreshes the zipper selection menu each time it is enabled. Each button's level is unlocked if
 * it has a high score with all major collectibles, and greyed out otherwise. The selection then
 * moves to the button that matches the current zipper type. levelNames is indexed in parallel with
 * menuButtons. The loop starts at 1, so the first button keeps whatever state it already had.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZipperButtonManager : ButtonManager {
	public List<string> levelNames;

    private new void OnEnable()
    {
    	ZipperSkin.ZipperType currentZipperType = GlobalParameters.CurrentZipperType;

        for (int i = 1; i < this.menuButtons.Count; i++) {
			if (this.levelNames[i] == null) {
                Debug.LogWarning("ZipperButtonManager::OnEnable: levelNames entry " + i + " is null!");
			} else if (GlobalParameters.HighScores.ContainsKey(this.levelNames[i])
			      && GlobalParameters.HighScores[this.levelNames[i]].SelectedAllMajorCollectibles) {
				this.menuButtons[i].CurrentButtonState = TriggerMenuButton.ButtonState.UNSELECTED;
			} else {
				this.menuButtons[i].CurrentButtonState = TriggerMenuButton.ButtonState.INACTIVE;
			}
        }

        // The zipper type read at the top is written back at the end, so anything base.OnEnable
        // does to CurrentZipperType is undone.
        base.OnEnable();

        if ((int)currentZipperType < this.menuButtons.Count) {
            TriggerMenuButton zipperTypeButton = this.menuButtons[(int)GlobalParameters.CurrentZipperType];
            if (zipperTypeButton != null && zipperTypeButton.IsActive) {
                // The button the base selected is unselected before the index changes, so that
                // only one button is shown as selected.
                this.CurrentButton.CurrentButtonState = TriggerMenuButton.ButtonState.UNSELECTED;
                this.currentButtonIndex = (int)currentZipperType;
                this.CurrentButton.CurrentButtonState = TriggerMenuButton.ButtonState.SELECTED;
            }
        }

        GlobalParameters.CurrentZipperType = currentZipperType;
    }
}
