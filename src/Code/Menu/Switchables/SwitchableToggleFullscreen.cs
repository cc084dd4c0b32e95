using UnityEngine;

/// <summary>
/// Toggles the fullscreen variable. Sends message
/// </summary>
public class SwitchableToggleFullscreen : Switchable
{
	public override void Enter ()
	{
		//Invert screen-setting
		GlobalParameters.CurrentFullScreen = !Screen.fullScreen;
		// The new value comes from the actual screen state, not the stored flag, and is then
		// stored.
		Screen.fullScreen = GlobalParameters.CurrentFullScreen;
		//Write userdata
		XMLFileWriter.WriteGameData();
		
		//Update OptionsManager
		OptionsManager.MANAGER.UpdateFullScreenButton();
		
		//Button clicked
		Exit ();
		
		//Message to update aspect to fit to game
		Messenger.Invoke("update fixed aspect ratio");
	}
}
