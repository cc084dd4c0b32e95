using UnityEngine;
using Xunit;

public class StartLevelTests : Play
{
	// God reads the saves, loads and hides the in-game menu, puts the boy on the current checkpoint,
	// unlocks the input, runs the level clock and applies the volumes.
	[Fact]
	public void StartsTheLevelAtTheCheckpointWithTheMenuHidden()
	{
		Start();
		// The extra frames let the level clock run past 0.
		Frames(2);

		Assert.Equal(Scenes.Level1, GlobalParameters.CurrentLevel);
		Assert.NotNull(God.GOD.IngameMenuObject);
		Assert.False(God.GOD.IngameMenuObject.active);
		Assert.False(God.GOD.FinishingScreenObject.active);
		// An empty save folder is a first run, so he starts on checkpoint 0.
		Assert.Equal(Scenes.Checkpoint0Position.x, Boy.transform.position.x, 2);
		Assert.Same(BQInput.Input_NoneLocked, BQInput.Locked);
		Assert.True(God.GOD.PassedGameTime > 0f);
		Assert.Equal(GlobalParameters.CurrentMusicVolume / 3, GameObject.FindGameObjectWithTag("AudioMusic").GetComponent<Fabric.GroupComponent>().Volume);
		Assert.Empty(Host.Exceptions);
	}
}
