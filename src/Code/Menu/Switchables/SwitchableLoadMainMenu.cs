using UnityEngine;

/// <summary>
/// Loads the main menu. That means in our case it loads the scene GlobalParameters.MainScene and displays
/// the given Menu by defining GlobalParameters.InitalMenuScreen
/// </summary>
public class SwitchableLoadMainMenu : Switchable
{
	/// <summary>
	/// The main menu scene the game usually occur to
	/// </summary>
	public string mainMenuScene;

	/// <summary>
	/// Set the menu screen indicator for this menu
	/// </summary>
	public string mainMenuScreen;
	
	/// <summary>
	/// Sets the initial menu screen and loads the main menu scene
	/// </summary>
	public override void Enter ()
	{
		// Must be set before the scene loads so the menu scene can read which screen to show.
		GlobalParameters.InitalMenuScreen = mainMenuScreen;
		
		Application.LoadLevel(mainMenuScene);
	}
}
