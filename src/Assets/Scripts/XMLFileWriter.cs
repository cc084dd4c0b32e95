/*
 * Saves game state as two indented XML files under Application.dataPath/Data. WriteLevelData
 * writes progress, sound choices and per-item counts to levelSettings.xml. WriteGameData writes
 * graphics, volume and high-score settings to gameSettings.xml. Both read static GlobalParameters,
 * create the folder if it is missing and replace the whole file on each call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

/* Writes the current game data / game setting to a XML File */
public static class XMLFileWriter 
{
	/// <summary>
	/// Snapshot of the item counts written by WriteLevelData; it stays null until the first call.
	/// </summary>
	private static Dictionary<string, ItemCount> lastItemCounts = null;

	public static void WriteLevelData(bool updateCounters)
	{	
		// The copy is refreshed only when asked or on first use, so calls with false keep writing
		// the last snapshot's entries. The constructor copies the key/value pairs, but each
		// ItemCount is a class instance, so the snapshot shares those objects with ItemBoard.
		if( updateCounters || 
		    lastItemCounts == null)
			lastItemCounts = new Dictionary<string, ItemCount>(GlobalParameters.ItemBoard);
		
		/* Build XML */
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.Indent = true;
		// Path.Combine plus plain concatenation gives dataPath/Data/levelSettings.xml; the
		// trailing slash is what makes the concatenation correct.
		string saveLocation = Path.Combine(Application.dataPath, "Data/");
		if( !Directory.Exists(saveLocation) ) Directory.CreateDirectory(saveLocation);
		
		// XmlWriter.Create replaces any existing file, and leaving the using block disposes the
		// writer, which flushes and closes it.
		using(XmlWriter writer = XmlWriter.Create(saveLocation + "levelSettings.xml", settings))
		{	
			writer.WriteStartDocument();
			writer.WriteStartElement("LevelData");
			
			// Level Options
			writer.WriteStartElement("Global");
				writer.WriteAttributeString("CurrentScore", GlobalParameters.CurrentScore.ToString());
				writer.WriteAttributeString("CurrentLevel", GlobalParameters.CurrentLevel);
				writer.WriteAttributeString("CurrentCheckpoint", GlobalParameters.CurrentSpawnpoint.ToString());
				// HighestLevel never goes below the stored value. With HighestLevel 3 and scene
				// index 5 it becomes 5, but at the end of the demo it stays 3.
				int level;
				if(GlobalParameters.IsEndOfDemoLevel)
				{
					level = GlobalParameters.HighestLevel;
				}
				else
				{
					level = Mathf.Max(GlobalParameters.HighestLevel, Application.loadedLevel);
				}
				writer.WriteAttributeString("HighestLevel", level.ToString());
				// Booleans are stored as 0 or 1 through Convert.ToInt32.
				writer.WriteAttributeString("WasGirlAwayFromBoy", Convert.ToInt32(GlobalParameters.WasGirlAwayFromBoy).ToString());
				writer.WriteAttributeString("DidGirlFlyThroughPlatform", Convert.ToInt32(GlobalParameters.DidGirlFlyThroughPlatform).ToString());
				writer.WriteAttributeString("GirlDiedOnceAlone", Convert.ToInt32(GlobalParameters.GirlDiedOnceAlone).ToString());
				writer.WriteAttributeString("GirlDiedOnceAway", Convert.ToInt32(GlobalParameters.GirlDiedOnceAway).ToString());
				writer.WriteAttributeString("GirlDiedOnceFall", Convert.ToInt32(GlobalParameters.GirlDiedOnceFall).ToString());
			writer.WriteEndElement();
			
			// Sound options
			writer.WriteStartElement("Sound");
				writer.WriteAttributeString("LastEnvironment", GlobalParameters.SavedEnvironment);
				writer.WriteAttributeString("LastTheme", GlobalParameters.SavedTheme);			
			writer.WriteEndElement();
			
			// Item Counts
			writer.WriteStartElement("Items");
			foreach(KeyValuePair<string, ItemCount> itemEntry in lastItemCounts)
			{
				// Each item key becomes an element name, so it must be a valid XML name or the
				// writer throws.
				writer.WriteStartElement(itemEntry.Key);
					writer.WriteAttributeString("Normal", itemEntry.Value.NormalCount.ToString());
					writer.WriteAttributeString("Super", itemEntry.Value.SuperModeCount.ToString());
				writer.WriteEndElement();
			}			
			writer.WriteEndElement();	
			// Write End
			writer.WriteEndElement();
		}
	}
	
	public static void WriteGameData()
	{
		/* Build XML */
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.Indent = true;
		string saveLocation = Path.Combine(Application.dataPath, "Data/");
		if( !Directory.Exists(saveLocation) ) Directory.CreateDirectory(saveLocation);
		
		// The same folder steps as WriteLevelData, but written to gameSettings.xml.
		using(XmlWriter writer = XmlWriter.Create(saveLocation + "gameSettings.xml", settings))
		{
			writer.WriteStartDocument();
			writer.WriteStartElement("GameData");

			writer.WriteStartElement("Graphics");
				// Stores the quality level index, not its name.
				writer.WriteAttributeString("Quality", QualitySettings.GetQualityLevel().ToString());
				writer.WriteAttributeString("Fullscreen", GlobalParameters.CurrentFullScreen.ToString());
			writer.WriteEndElement();
			
			writer.WriteStartElement("Sound");
				writer.WriteAttributeString("MusicVolume", GlobalParameters.CurrentMusicVolume.ToString());
				writer.WriteAttributeString("SoundEffectsVolume", GlobalParameters.CurrentSoundEffectsVolume.ToString());			
			writer.WriteEndElement();	
			
			writer.WriteStartElement("HighScores");
			foreach(KeyValuePair<string, HighScore> highScoreEntry in GlobalParameters.HighScores)
			{
				writer.WriteStartElement("Score");
					writer.WriteAttributeString("Level", highScoreEntry.Key);
					writer.WriteAttributeString("Time", highScoreEntry.Value.FastestTime.ToString());
					writer.WriteAttributeString("Score", highScoreEntry.Value.HighestScore.ToString());
					// The badge is written as its enum number: BRONZE 0, SILVER 1, GOLD 2.
					writer.WriteAttributeString("Badge", ( (int)highScoreEntry.Value.BestBadge).ToString());
					// The attribute is named CollectedAllMajorCollectibles, but its value comes
					// from SelectedAllMajorCollectibles.
					writer.WriteAttributeString("CollectedAllMajorCollectibles", Convert.ToInt32(highScoreEntry.Value.SelectedAllMajorCollectibles).ToString());
				writer.WriteEndElement();
			}
			writer.WriteEndElement();	
			writer.WriteEndElement();	
			
		}// End using writer
	}
}
