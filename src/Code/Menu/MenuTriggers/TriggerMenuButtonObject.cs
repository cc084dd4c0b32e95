using UnityEngine;

/// <summary>
/// Class for TextureAtlas using menu buttons.
/// Builds button appearance with three GameObjects: AppearanceActive, AppearanceInactive
/// and AppearanceSelected.
/// </summary>
public class TriggerMenuButtonObject : TriggerMenuButton
{
	public GameObject appearanceActive;
	public GameObject appearanceInactive;
	public GameObject appearanceSelected;
	
	/// <summary>
	/// Updates GameObject as button object
	/// </summary>
	protected override void UpdateButtonAppearance()
	{
			// Exactly one of the three objects is shown per state. All three must be assigned.
			this.appearanceActive.SetActiveRecursively(
				this.CurrentButtonState == ButtonState.UNSELECTED);
			this.appearanceInactive.SetActiveRecursively(
				this.CurrentButtonState == ButtonState.INACTIVE);
			this.appearanceSelected.SetActiveRecursively(
				this.CurrentButtonState == ButtonState.SELECTED);
	}
}
