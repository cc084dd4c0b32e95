using UnityEngine;

/// <summary>
/// Displays the name and the stored highscore data (fastest time, highest score) of a level.
/// </summary>
public class SwitchableShowSelectedLevelScore: Switchable
{
	public string levelName;
	
	public TriggerMenuLabel levelNameDisplay;
	public ProgressCounter levelTimeDisplay;
	public ProgressCounter levelScoreDisplay;
	
	public override void Enter ()
	{
		// The title changes even when no score is stored for the level.
		levelNameDisplay.UVName="fin_title_"+levelName;
		
		//Show stored highscore or clear previous information
		if(GlobalParameters.HighScores.ContainsKey(levelName))
		{
			HighScore currentHighScore =
				GlobalParameters.HighScores[levelName];
			
			levelTimeDisplay.type=ProgressCounter.CounterType.TIME;
			// FastestTime is whole seconds. Example: 125 shows 2 and 5.
			levelTimeDisplay.firstDigits=
				currentHighScore.FastestTime/60;
			levelTimeDisplay.secondDigits=
				currentHighScore.FastestTime%60;
			levelTimeDisplay.SetTextures();
			
			levelScoreDisplay.type=ProgressCounter.CounterType.SINGLE;
			levelScoreDisplay.firstDigits=
				currentHighScore.HighestScore;
			levelScoreDisplay.SetTextures();
		}
		else
		{
			// UNDEFINED clears values left over from a previously shown level.
			levelTimeDisplay.type=ProgressCounter.CounterType.UNDEFINED;
			levelTimeDisplay.SetTextures();
			levelScoreDisplay.type=ProgressCounter.CounterType.UNDEFINED;
			levelScoreDisplay.SetTextures();
		}
	}
}
