using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads a given level, if resetHighestLevel is enabled, it wipes out data after highest level,
/// which should be stored in XML
/// </summary>
public class SwitchableLoadLevel: Switchable
{
	public string levelToLoad;
	
	public bool reloadCurrentLevel;
	
	/// <summary>
	/// Indicates wether to reset much of loaded parameters going beyond this level
	/// </summary>
	public bool resetHighestLevel;
	
	/// <summary>
	/// Every load resets theme, environment, score and items before the level starts.
	/// </summary>
	public override void Enter ()
	{
		//Start with the happy theme
		GlobalParameters.CurrentPlayingTheme="Theme_Happy";
		//For now start always with environment 1
		GlobalParameters.CurrentPlayingEnv="Environment_1";
		// The saved theme and environment are reset to match the start values.
		GlobalParameters.SavedTheme=GlobalParameters.CurrentPlayingTheme;
		GlobalParameters.SavedEnvironment=GlobalParameters.CurrentPlayingEnv;
		//Start with no score and no items, major coins too
		GlobalParameters.CurrentScore=0;
		GlobalParameters.ItemBoard.Clear();
		//Pass current level
		GlobalParameters.CurrentLevel=
			reloadCurrentLevel?Application.loadedLevelName:levelToLoad;
		
		//Assure development version defaults to spawnpoint 0
		GlobalParameters.CurrentSpawnpoint=0;
		
		//Debug Cheat 
		if(resetHighestLevel)
		{	
			// Wipes progress and stored high scores and writes them at once.
			GlobalParameters.HighestLevel=0;
			//Reset highscore flags
			GlobalParameters.WasGirlAwayFromBoy = false;
			GlobalParameters.DidGirlFlyThroughPlatform = false;
			
			//Debug Cheat: Clear HighScores
			GlobalParameters.HighScores.Clear();
			
			XMLFileWriter.WriteGameData();
		}
		//Write tmp level - data!
		XMLFileWriter.WriteLevelData(true);
		
		// The current fullscreen state is stored with the game data.
		GlobalParameters.CurrentFullScreen = Screen.fullScreen;
		//Write userdata
		XMLFileWriter.WriteGameData();
		
		// reloadCurrentLevel uses the loaded scene name instead of levelToLoad. The target only
		// travels through TransferParameter, because the loadingScreen scene is what actually
		// loads.
		GlobalParameters.TransferParameter = reloadCurrentLevel?Application.loadedLevelName:levelToLoad;
		
		Application.LoadLevel("loadingScreen");
	}
}
