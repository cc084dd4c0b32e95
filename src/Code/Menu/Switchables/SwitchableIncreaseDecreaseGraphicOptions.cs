/*
 * Steps the application quality level up or down when entered, switching the owning button's click
 * sound to negative when the step would leave the range 0 to 5, then refreshes the options
 * display, saves game data and exits. Enter relies on Start having found the button on this same
 * GameObject and stored its original sound.
 */
using UnityEngine;

/// <summary>
/// Increases or Decreases GraphicOptions - Level of Application-Quality
/// </summary>
public class SwitchableIncreaseDecreaseGraphicOptions : Switchable
{
	public bool increase=true;
	
	private TriggerMenuButton button;
	//Store Buttons InitialSoundtype
	private TriggerMenuButton.ButtonSoundType initialSoundType;
	
	void Start ()
	{
		button=GetComponent<TriggerMenuButton>();
		if(button==null)
			Debug.LogWarning("SwitchableIncreaseDecreaseMusicVolume::Start: Parent Button is null!");
		else
			initialSoundType=button.soundType;
	}
	
	
	public override void Enter ()
	{
		if(increase)
		{
			// At level 5, 5+1 is 6, so the click sounds negative; any in-range step restores the
			// stored sound.
			if(QualitySettings.GetQualityLevel()+1>5)
				button.soundType=TriggerMenuButton.ButtonSoundType.NEGATIVE;
			else
				button.soundType=initialSoundType;
			
			QualitySettings.IncreaseLevel(true);
		}
		else
		{
			if(QualitySettings.GetQualityLevel()-1<0)
				button.soundType=TriggerMenuButton.ButtonSoundType.NEGATIVE;
			else
				button.soundType=initialSoundType;
			
			QualitySettings.DecreaseLevel(true);
		}
		
		//Update OptionsManager
		OptionsManager.MANAGER.UpdateQualityLevelButton();
		
		//Write userdata
		XMLFileWriter.WriteGameData();
		
		Exit();
		
	}
}
