/*
 * Tests start a scene through Play's helpers, advance it frame by frame with optional held input,
 * and check Fabric audio objects, the posted-event log and GlobalParameters. The helpers build an
 * inactive box with a boy-triggered TriggerZone, then register SwitchableSound or
 * SwitchableSoundfade components in its triggerObjects before the test activates it. Each test
 * also asserts that Host recorded no exceptions.
 */
using UnityEngine;
using Xunit;

public class SoundTests : Play
{
	// A zone's Soundfade swaps the happy theme for the neutral one, God tracks it; its SwitchableSound plays.
	[Fact]
	public void ZoneFadesTheThemeOverAndPlaysItsSound()
	{
		Start();
		TriggerZone zone = Zone(-2f);
		Fade(zone, GlobalNames.AUDIO_THEME_HAPPY, GlobalNames.AUDIO_THEME_NEUTRAL);
		Sound(zone, GlobalNames.AUDIO_SFX_BOY_HITLEAVES);
		// The box was created inactive, so the zone only goes live here, after every trigger
		// object is registered.
		zone.gameObject.SetActive(true);
		Assert.True(Audio(GlobalNames.AUDIO_THEME_HAPPY).IsPlaying);

		Frames(20, "Left");
		// Mid-fade, the old theme is already below full volume while the new one has started.
		Assert.True(Audio(GlobalNames.AUDIO_THEME_HAPPY).Volume < 1f);
		Assert.True(Audio(GlobalNames.AUDIO_THEME_NEUTRAL).IsPlaying);
		Frames(100);

		Assert.False(Audio(GlobalNames.AUDIO_THEME_HAPPY).IsPlaying);
		// After the fade ends, the old theme is stopped and its volume is back at 1.
		Assert.Equal(1f, Audio(GlobalNames.AUDIO_THEME_HAPPY).Volume);
		Assert.Equal(1f, Audio(GlobalNames.AUDIO_THEME_NEUTRAL).Volume);
		Assert.Equal(GlobalNames.AUDIO_THEME_NEUTRAL, GlobalParameters.CurrentPlayingTheme);
		// Find returns the first posted entry for the effect, and its parent must be the zone's
		// own object.
		Assert.Same(zone.gameObject, Fabric.EventManager.Instance.Posted.Find(p => p.eventName == GlobalNames.AUDIO_SFX_BOY_HITLEAVES).parentGameObject);
		Assert.Empty(Host.Exceptions);
	}

	// An environment fader tracks the environment and fades each sound at its own rate.
	[Fact]
	public void EnvironmentFadeUsesEachSoundsRate()
	{
		Start(Scenes.Level2);
		PlaceBoy(57.5f);

		Frames(10, "Right");
		Frames(10);
		// The checks use two decimals: ten frames into the fade, the first environment has dropped
		// to 0.6 while the second has risen to 0.4.
		Assert.Equal(0.6f, Audio(GlobalNames.AUDIO_ENVIRONMENT_1).Volume, 2);
		Assert.Equal(0.4f, Audio(GlobalNames.AUDIO_ENVIRONMENT_2).Volume, 2);
		Frames(40);

		Assert.False(Audio(GlobalNames.AUDIO_ENVIRONMENT_1).IsPlaying);
		Assert.Equal(GlobalNames.AUDIO_ENVIRONMENT_2, GlobalParameters.CurrentPlayingEnv);
		Assert.Equal(GlobalNames.AUDIO_THEME_HAPPY, GlobalParameters.CurrentPlayingTheme);
		Assert.Empty(Host.Exceptions);
		Assert.Equal(1f, Audio(GlobalNames.AUDIO_ENVIRONMENT_2).Volume);
	}

	// A respawn stops the environment that plays and restarts the checkpoint's, though the death
	// saved the level after the fader.
	[Fact]
	public void RespawnPlaysTheCheckpointsEnvironmentOnly()
	{
		Start(Scenes.Level2);
		PlaceBoy(58f);
		Frames(60, "Right");
		Assert.True(Audio(GlobalNames.AUDIO_ENVIRONMENT_2).IsPlaying);
		Assert.False(Audio(GlobalNames.AUDIO_ENVIRONMENT_1).IsPlaying);

		DieBehindTheStart();
		Assert.True(Audio(GlobalNames.AUDIO_ENVIRONMENT_1).IsPlaying);
		Assert.False(Audio(GlobalNames.AUDIO_ENVIRONMENT_2).IsPlaying);
		Assert.True(Audio(GlobalNames.AUDIO_THEME_HAPPY).IsPlaying);
		Assert.Empty(Host.Exceptions);
	}

	// SwitchableSound plays one sound per visit (again with allowMultipleTriggering), stopOnExit, sound stopper.
	[Fact]
	public void SwitchableSoundsPlayInTurnAndStop()
	{
		Start();
		TriggerZone zone = Zone(-2f);
		SwitchableSound turns = Sound(zone, "Turn_1", "Turn_2");
		turns.stopOnExit = true;
		Sound(zone, "Again").allowMultipleTriggering = true;
		// The stopper is given the happy theme's name, and entering the zone must stop that theme
		// rather than play it.
		SwitchableSound stopper = Sound(zone, GlobalNames.AUDIO_THEME_HAPPY);
		stopper.useAsSoundStopper = true;
		stopper.connectToGameObject = false;
		zone.gameObject.SetActive(true);

		Frames(20, "Left");
		Assert.False(Audio(GlobalNames.AUDIO_THEME_HAPPY).IsPlaying);
		Frames(30, "Right");
		// Leaving the zone posts one stop for the turn sound that played, because of stopOnExit.
		Assert.Equal(1, Count("Turn_1", Fabric.EventAction.StopSound));
		Frames(30, "Left");
		Frames(30, "Right");
		Frames(30, "Left");

		// The boy makes three visits, at the Left frames. Turn_1 and Turn_2 play once each, in
		// list order, and the third visit plays neither. Again plays on all three.
		Assert.Equal(1, Count("Turn_1", Fabric.EventAction.PlaySound));
		Assert.Equal(1, Count("Turn_2", Fabric.EventAction.PlaySound));
		Assert.Equal(3, Count("Again", Fabric.EventAction.PlaySound));
		Assert.Empty(Host.Exceptions);
	}

	// Music and environment groups take the saved music volume (0 to 3), effects and voice the effects one.
	[Fact]
	public void GroupVolumesFollowTheSavedOptions()
	{
		GlobalParameters.CurrentMusicVolume = 2;
		GlobalParameters.CurrentSoundEffectsVolume = 1;
		// The save file gets music 2 and effects 1. The in-memory values are then reset, so Start
		// must read them back from the file.
		XMLFileWriter.WriteGameData();
		GlobalParameters.SetStandardGameSettingsValues();

		Start();

		// Music 2 of a maximum 3 gives 2/3, compared to three decimals.
		Assert.Equal(2f / 3f, Group(GlobalNames.TAG_AUDIO_MUSIC).Volume, 3);
		Assert.Equal(2f / 3f, Group(GlobalNames.TAG_AUDIO_ENVIRONMENT).Volume, 3);
		Assert.Equal(1f / 3f, Group(GlobalNames.TAG_AUDIO_SFX).Volume, 3);
		Assert.Equal(1f / 3f, Group(GlobalNames.TAG_AUDIO_VOICE).Volume, 3);
		Assert.Empty(Host.Exceptions);
	}

	static Fabric.Component Group(string tag)
	{
		// Takes the first object that carries the tag.
		return GameObject.FindGameObjectWithTag(tag).GetComponent<Fabric.Component>();
	}

	static Fabric.AudioComponent Audio(string eventName)
	{
		// Each audio object is found by a name equal to its event name.
		return GameObject.Find(eventName).GetComponent<Fabric.AudioComponent>();
	}

	static int Count(string eventName, Fabric.EventAction action)
	{
		return Fabric.EventManager.Instance.Posted.FindAll(p => p.eventName == eventName && p.action == action).Count;
	}

	static SwitchableSound Sound(TriggerZone zone, params string[] names)
	{
		SwitchableSound sound = zone.gameObject.AddComponent<SwitchableSound>();
		// The names are appended in the order given, and that order is the play order checked
		// above.
		sound.soundNames.AddRange(names);
		// Only components listed in triggerObjects react when the zone triggers.
		zone.triggerObjects.Add(sound);
		return sound;
	}

	static SwitchableSoundfade Fade(TriggerZone zone, string from, string to)
	{
		SwitchableSoundfade fade = zone.gameObject.AddComponent<SwitchableSoundfade>();
		fade.oldSound.soundObject = GameObject.Find(from);
		fade.newSound.soundObject = GameObject.Find(to);
		zone.triggerObjects.Add(fade);
		return fade;
	}

	static TriggerZone Zone(float x)
	{
		TriggerZone zone = Box(x).AddComponent<TriggerZone>();
		zone.triggeredByBoy = true;
		return zone;
	}

	static GameObject Box(float x)
	{
		GameObject go = Box("Box", new Vector3(x, 0f, 0f), new Vector3(0f, 1.1f, 0f), new Vector3(1f, 2f, 4f), true);
		// The box stays inactive until the caller has finished setting up its zone.
		go.SetActive(false);
		return go;
	}

}
