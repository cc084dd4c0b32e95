using UnityEngine;

/// <summary>
/// Increases or Decreases the volume of MusicVolume / Soundeffect according to <see cref="alterSoundEffects"/>
/// </summary>
public class SwitchableIncreaseDecreaseMusicVolume : Switchable
{
	public bool increase=true;
	/// <summary>
	/// Indicates wether to alter Music(false) or soundeffects (true)
	/// </summary>
	public bool alterSoundEffects=false;
	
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
		//Retrieve Volume-Value
		int currentVolume= alterSoundEffects?
			GlobalParameters.CurrentSoundEffectsVolume:GlobalParameters.CurrentMusicVolume;
		//Calc new Volume
		if(increase)
		{
			// Example: at 3 an increase gives 4, which picks the negative sound and is clamped
			// back to 3. The unchanged value is still saved.
			currentVolume++;
			if(currentVolume>3)
				button.soundType=TriggerMenuButton.ButtonSoundType.NEGATIVE;
			else
				button.soundType=initialSoundType;
		}
		else
		{
			currentVolume--;
			if(currentVolume<0)
				button.soundType=TriggerMenuButton.ButtonSoundType.NEGATIVE;
			else
				button.soundType=initialSoundType;
		}
		
		//Assure an valid value for volume
		currentVolume=Mathf.Max(0,currentVolume);
		// Clamped after the sound choice, so the out-of-range step is still audible as negative.
		currentVolume=Mathf.Min(3,currentVolume);
		
		//Setup new Volume to singleton
		if(alterSoundEffects)
		{	
			GlobalParameters.CurrentSoundEffectsVolume=currentVolume;
			//Update Button
			OptionsManager.MANAGER.UpdateSoundEffectsVolumeButton();
		}
		else
		{	
			GlobalParameters.CurrentMusicVolume=currentVolume;
			//Update button
			OptionsManager.MANAGER.UpdateMusicVolumeButton();
		}
		
		//Update soundstates			
		if(GodMenu.GOD)
			GodMenu.GOD.AdjustSoundVolumes();
		else
			God.GOD.AdjustSoundVolumes();
		
		//Write userdata
		XMLFileWriter.WriteGameData();
		
		// Exits at once, so each click runs this step once.
		Exit();
	}
}
