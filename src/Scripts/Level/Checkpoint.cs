using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A spawn point of the level (tag "Checkpoint"); God respawns the boy at its position + spawnPositionOffset.
/// When the boy reaches a checkpoint further on than the current one, it becomes the spawn point and
/// the state that God restores on respawn is saved.
/// </summary>
[RequireComponent(typeof(Collider))]
public class Checkpoint : MonoBehaviour
{
	public int ID;
	public Vector3 spawnPositionOffset;

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag != GlobalNames.TAG_PLAYER || ID <= GlobalParameters.CurrentSpawnpoint)
			return;

		GlobalParameters.CurrentSpawnpoint = ID;

		// the major coins are kept on respawn: God adds their points again
		ScoreManager scoreManager = God.GOD.LevelScoreManager;
		GlobalParameters.CurrentScore = scoreManager.CurrentScore -
			(scoreManager.MajorCount.NormalCount + scoreManager.MajorCount.SuperModeCount) * God.GOD.Settings.settingsScore.majorCoinMultiplier;

		GlobalParameters.ItemBoard = new Dictionary<string, ItemCount>();
		foreach (KeyValuePair<string, ItemCount> item in scoreManager.CollectedItemsInGame)
		{
			GlobalParameters.ItemBoard.Add(item.Key, new ItemCount(item.Value.NormalCount, item.Value.SuperModeCount));
		}

		GlobalParameters.SavedTheme = GlobalParameters.CurrentPlayingTheme;
		GlobalParameters.SavedEnvironment = GlobalParameters.CurrentPlayingEnv;

		XMLFileWriter.WriteLevelData(true);

		FabricUtility.PlaySound(GlobalNames.AUDIO_SFX_GENERAL_CHECKPOINT, gameObject);
	}
}
