/*
 * Loads saved level progress and game settings from XML files into shared static state, and reads
 * named UV rectangles from a text resource into a dictionary the caller supplies. The two settings
 * readers open a file under the application data folder and walk it node by node with
 * XmlTextReader. Attribute values go straight into GlobalParameters, QualitySettings and Screen,
 * and a missing file loads the standard values instead. Each method returns true only after
 * reading its whole input. A missing file or resource, or an XmlException, returns false, and
 * values assigned before the error keep their new contents.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Collections.Generic;


public static class XMLParser
{
	#region public
	
	#region functions
	
	/// <summary>
	/// Restores progress from levelSettings.xml: score, level, checkpoint, highest level, the girl
	/// flags, the last sound environment and theme, and the item board. Returns false after loading
	/// standard values when the file is missing, false on an XmlException or when the file ends
	/// inside Items, and true once the reader reaches the end of the document.
	/// </summary>
	public static bool ParseLevelData()
	{
		// Only dataPath is joined by Path.Combine, and the "Data/" part keeps its forward slash.
		// Example: with a dataPath ending in /Assets this gives /Assets/Data/levelSettings.xml.
		string filePath = System.IO.Path.Combine (Application.dataPath, "Data/" + GlobalNames.XML_LEVELSETTINGS_FILENAME + ".xml");
		
		
		// load file
		if (System.IO.File.Exists (filePath))
		{
			// The using block disposes the reader, closing the file, on every way out, including
			// the returns inside the loops and the catch.
			using (XmlTextReader reader = new XmlTextReader(filePath))
            {
				// With no resolver, DTDs or external entities referenced by the file are not
				// fetched.
				reader.XmlResolver = null;
				try
				{
	                // Only element start tags are acted on, so the LevelData wrapper is not
	                // checked and the section tags are recognised at any depth.
	                while (reader.Read())
	                {
	                    if(reader.NodeType == XmlNodeType.Element)
	                    {
	                        // Case labels must be compile-time constants, which is why the
	                        // GlobalNames members are const. Names match case-sensitively.
	                        switch (reader.Name)
	                        {
	                            case GlobalNames.XML_LEVELSETTINGS_TAG_GLOBAL:
	                            {
	                                // Every attribute in this section must be present and well
	                                // formed. XmlConvert.ToInt32 takes invariant integer text, so
	                                // "1200" parses but "1,200" does not.
	                                GlobalParameters.CurrentScore = XmlConvert.ToInt32 (reader.GetAttribute
	                                    (
	                                        GlobalNames.XML_LEVELSETTINGS_ATTRIBUTE_GLOBAL_CURRENTSCORE
	                                    ));
	                                
	                                // CurrentLevel is kept as the raw attribute string with no
	                                // conversion. A missing attribute stores null.
	                                GlobalParameters.CurrentLevel = reader.GetAttribute
	                                    (
	                                        GlobalNames.XML_LEVELSETTINGS_ATTRIBUTE_GLOBAL_CURRENTLEVEL
	                                    );
	                                
	                                // The file's CurrentCheckpoint attribute fills
	                                // CurrentSpawnpoint.
	                                GlobalParameters.CurrentSpawnpoint = XmlConvert.ToInt32 (reader.GetAttribute
	                                    (
	                                        GlobalNames.XML_LEVELSETTINGS_ATTRIBUTE_GLOBAL_CURRENTCHECKPOINT
	                                    ));
	                                
	                                GlobalParameters.HighestLevel = XmlConvert.ToInt32 (reader.GetAttribute
	                                    (
	                                        GlobalNames.XML_LEVELSETTINGS_ATTRIBUTE_GLOBAL_HIGHESTLEVEL
	                                    ));
									
									// XmlConvert.ToBoolean accepts only "true", "false", "1" or
									// "0", so "True" fails here. Unlike the Fullscreen flag in
									// ParseGameData, these flags are not lowercased first.
									GlobalParameters.WasGirlAwayFromBoy = XmlConvert.ToBoolean (reader.GetAttribute
	                                    (
	                                        GlobalNames.XML_LEVELSETTINGS_ATTRIBUTE_GLOBAL_WAS_GIRL_AWAY_FROM_BOY
	                                    ));
									
									GlobalParameters.DidGirlFlyThroughPlatform = XmlConvert.ToBoolean (reader.GetAttribute
	                                    (
	                                        GlobalNames.XML_LEVELSETTINGS_ATTRIBUTE_GLOBAL_DID_GIRL_FLY_THROUGH_PLATFORM
	                                    ));
									
									GlobalParameters.GirlDiedOnceAlone = XmlConvert.ToBoolean (reader.GetAttribute
	                                    (
	                                        GlobalNames.XML_LEVELSETTINGS_ATTRIBUTE_GLOBAL_GIRL_DIED_ONCE_ALONE
	                                    ));
									
									GlobalParameters.GirlDiedOnceAway = XmlConvert.ToBoolean (reader.GetAttribute
	                                    (
	                                        GlobalNames.XML_LEVELSETTINGS_ATTRIBUTE_GLOBAL_GIRL_DIED_ONCE_AWAY
	                                    ));
									
									GlobalParameters.GirlDiedOnceFall = XmlConvert.ToBoolean (reader.GetAttribute
	                                    (
	                                        GlobalNames.XML_LEVELSETTINGS_ATTRIBUTE_GLOBAL_GIRL_DIED_ONCE_FALL
	                                    ));
	
	                                break;
	                            }
	                            
	                            // The tag text "Sound" also appears in the game settings file, but
	                            // each method reads only its own file, so the two cases never
	                            // meet.
	                            case GlobalNames.XML_LEVELSETTINGS_TAG_SOUND:
	                            {
	                                GlobalParameters.SavedEnvironment = reader.GetAttribute
	                                    (
	                                        GlobalNames.XML_LEVELSETTINGS_ATTRIBUTE_SOUND_LASTENVIRONMENT
	                                    );
	                                
	                                GlobalParameters.SavedTheme = reader.GetAttribute
	                                    (
	                                        GlobalNames.XML_LEVELSETTINGS_ATTRIBUTE_SOUND_LASTTHEME
	                                    );
	                                
	                                // Right after loading, the saved pair and the currently
	                                // playing pair hold the same environment and theme strings.
	                                GlobalParameters.CurrentPlayingEnv = GlobalParameters.SavedEnvironment;
	                                GlobalParameters.CurrentPlayingTheme = GlobalParameters.SavedTheme;
	                                break;
	                            }
	                            
	                            // The board is rebuilt from scratch, so items from an earlier load
	                            // do not survive a reload.
	                            case GlobalNames.XML_LEVELSETTINGS_TAG_ITEMS:
	                            {
	                                if (GlobalParameters.ItemBoard == null)
	                                    GlobalParameters.ItemBoard = new Dictionary<string, ItemCount>();
	                                
	                                GlobalParameters.ItemBoard.Clear ();
	                                
	                                // an empty board is written as <Items />, which has no end tag:
	                                if (reader.IsEmptyElement)
	                                    break;
	                                // Reads forward until the closing Items tag, adding every
	                                // element met before it at any depth, keyed by element name.
	                                // Example: <Items><A Normal="3" Super="1"/></Items> adds A
	                                // with ItemCount(3, 1), stops on </Items>, and the outer loop
	                                // continues after it. Element names must be unique here,
	                                // because Dictionary.Add throws ArgumentException on a
	                                // repeated key.
	                                while(reader.NodeType != XmlNodeType.EndElement || 
	                                      reader.Name != GlobalNames.XML_LEVELSETTINGS_TAG_ITEMS)
	                                {
	                                    // The document ended before </Items>. Entries already
	                                    // added stay on the board.
	                                    if (!reader.Read ())
	                                        return false;
	                                    // because first tag has already been read now - skip it:
	                                    if (reader.NodeType == XmlNodeType.Element)
	                                        GlobalParameters.ItemBoard.Add (reader.Name, new ItemCount 
	                                            (
	                                                XmlConvert.ToInt32 (reader.GetAttribute (GlobalNames.XML_LEVELSETTINGS_ATTRIBUTE_ITEM_NORMAL)),
	                                                XmlConvert.ToInt32 (reader.GetAttribute (GlobalNames.XML_LEVELSETTINGS_ATTRIBUTE_ITEM_SUPER))
	                                            ));
	                                }
	                                // This leaves only the switch. The outer while keeps reading
	                                // from the node after </Items>.
	                                break;
	                            }
	                        }
	                    }
	                }
				}
				catch (XmlException e)
				{
					// No defaults are applied on a parse error. Only the missing-file branch
					// resets values.
					Debug.LogWarning ("XMLParser::ParseLevelData: Parsing error: " + e.Message);
					return false;
				}
			}
		} 
		else
		{
			// Only this branch loads standard values. The other false returns leave the partly
			// loaded values in place.
			GlobalParameters.SetStandardLevelSettingsValues ();
			return false;
		}
		
		// Reached when reader.Read() returns false at the end of the document.
		return true;
	}
	
	/// <summary>
	/// Uses the same streaming scheme for gameSettings.xml. It applies quality and fullscreen
	/// directly to the engine, stores both volumes and rebuilds the high score table. The false and
	/// true cases match ParseLevelData, with SetStandardGameSettingsValues as the default for a
	/// missing file.
	/// </summary>
	public static bool ParseGameData()
	{
		string filePath = System.IO.Path.Combine (Application.dataPath, "Data/" + GlobalNames.XML_GAMESETTINGS_FILENAME + ".xml");
		
		
		// load file
		if (System.IO.File.Exists (filePath))
		{
			using (XmlTextReader reader = new XmlTextReader(filePath))
            {
				reader.XmlResolver = null;
				try
				{
	                while (reader.Read())
	                {
	                    if(reader.NodeType == XmlNodeType.Element)
	                    {
	                        switch (reader.Name)
	                        {
	                            case GlobalNames.XML_GAMESETTINGS_TAG_GRAPHICS:
	                            {
	                                // Enum.Parse with ignoreCase true maps "fantastic" or
	                                // "FANTASTIC" to QualityLevel.Fantastic. It also accepts
	                                // numeric text such as "3". The change takes effect as soon as
	                                // it is assigned.
	                                QualitySettings.currentLevel = (QualityLevel) System.Enum.Parse (typeof(QualityLevel), reader.GetAttribute
	                                    (
	                                        GlobalNames.XML_GAMESETTINGS_ATTRIBUTE_GRAPHICS_QUALITYSETTINGS
	                                    ),
	                                    true); // case insensitive
	                                
	                                // Lowercasing first lets "True" or "TRUE" through
	                                // XmlConvert.ToBoolean, which on its own accepts only
	                                // lowercase true/false or 1/0.
	                                bool fs = XmlConvert.ToBoolean (reader.GetAttribute 
	                                    (
	                                        GlobalNames.XML_GAMESETTINGS_ATTRIBUTE_GRAPHICS_FULLSCREEN
	                                    ).ToLower ());
	                                
	                                // The same value is stored and applied to the window, so
	                                // GlobalParameters and Screen agree after loading.
	                                GlobalParameters.CurrentFullScreen = fs;
	                                Screen.fullScreen = fs;
	                                
	                                break;
	                            }
	                            
	                            case GlobalNames.XML_GAMESETTINGS_TAG_SOUND:
	                            {
	                                // Volumes are stored exactly as written, with no range check
	                                // here.
	                                GlobalParameters.CurrentMusicVolume = XmlConvert.ToInt32 (reader.GetAttribute
	                                    (
	                                        GlobalNames.XML_GAMESETTINGS_ATTRIBUTE_SOUND_MUSICVOLUME
	                                    ));
	                                
	                                GlobalParameters.CurrentSoundEffectsVolume = XmlConvert.ToInt32 (reader.GetAttribute 
	                                    (
	                                        GlobalNames.XML_GAMESETTINGS_ATTRIBUTE_SOUND_SOUNDEFFECTSVOLUME
	                                    ));
	                                
	                                break;
	                            }
	                            
	                            // Rebuilt on each load like the item board. Entries are keyed by
	                            // each child's Level attribute, not by the element name.
	                            case GlobalNames.XML_GAMESETTINGS_TAG_HIGHSCORES:
	                            {
	                                if (GlobalParameters.HighScores == null)
	                                    GlobalParameters.HighScores = new Dictionary<string, HighScore> ();
	                                
	                                GlobalParameters.HighScores.Clear ();
	                                
	                                // an empty table is written as <HighScores />, which has no end tag:
	                                if (reader.IsEmptyElement)
	                                    break;
	                                // Same loop shape as for Items. The Badge integer is cast to
	                                // HighScore.Badge, and a C# enum cast accepts any int, even
	                                // one that no member defines. CollectedAllMajorCollectibles is
	                                // not lowercased, so it must be lowercase true/false or 1/0.
	                                while(reader.NodeType != XmlNodeType.EndElement || 
	                                      reader.Name != GlobalNames.XML_GAMESETTINGS_TAG_HIGHSCORES)
	                                {
	                                    if (!reader.Read ())
	                                        return false;
	                                    // because first tag has already been read now - skip it:
	                                    if (reader.NodeType == XmlNodeType.Element)
	                                        GlobalParameters.HighScores.Add (reader.GetAttribute (GlobalNames.XML_GAMESETTINGS_ATTRIBUTE_HIGHSCORES_LEVEL), new HighScore
	                                            (
	                                                XmlConvert.ToInt32 (reader.GetAttribute (GlobalNames.XML_GAMESETTINGS_ATTRIBUTE_HIGHSCORES_TIME)),
	                                                XmlConvert.ToInt32 (reader.GetAttribute (GlobalNames.XML_GAMESETTINGS_ATTRIBUTE_HIGHSCORES_SCORE)),
	                                                (HighScore.Badge) XmlConvert.ToInt32 (reader.GetAttribute (GlobalNames.XML_GAMESETTINGS_ATTRIBUTE_HIGHSCORES_BADGE)),
	                                                XmlConvert.ToBoolean (reader.GetAttribute (GlobalNames.XML_GAMESETTINGS_ATTRIBUTE_HIGHSCORES_ALL_MAJOR_COLLECTIBLES))
	                                            ));
	                                }
	                                break;
	                            }
	                        }
	                    }
	                }
				}
				catch (XmlException e)
				{
					// As in ParseLevelData, high scores and settings already applied stay applied.
					Debug.LogWarning ("XMLParser::ParseGameData: Parsing error: " + e.Message);
					return false;
				}
			}
		} 
		else
		{
			// Only the missing-file case loads the standard game settings.
			GlobalParameters.SetStandardGameSettingsValues ();
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Adds one UVTextureEntry per entry tag in a text asset loaded from Data/&lt;fileName&gt; in a
	/// Resources folder. Because entries is passed by ref, a null dictionary can be replaced by a
	/// new one the caller then holds. An existing dictionary is never cleared, so calls with
	/// several files merge into it. Duplicate names are logged and skipped.
	/// </summary>
	public static bool ParseUVEntries(ref Dictionary<string, UVTextureEntry> entries, string fileName)
	{
		// The dictionary is created before the resource check, so even a false return leaves the
		// caller with an empty dictionary rather than null.
		if (entries == null)
			entries = new Dictionary<string, UVTextureEntry>();

		TextAsset textAsset;

		// Resources.Load takes the path without an extension. The as-cast yields null when the
		// asset is missing or is not a TextAsset.
		textAsset = Resources.Load ("Data/" + fileName) as TextAsset;

		// This uses UnityEngine.Object's bool conversion, which is false for null.
		if (!textAsset)
		{
			return false;
		}

		// The XML is parsed from the asset's text in memory, so no file path is involved.
		using (XmlTextReader reader = new XmlTextReader(new StringReader(textAsset.text)))
        {
			reader.XmlResolver = null;
			UVTextureEntry newEntry = new UVTextureEntry();	// local temporary container so that 'Reset()' is unnecessary
			try
			{
                while (reader.Read())
                {
					// Only the node name is tested here, not the node type.
					if(reader.Name == GlobalNames.XML_UV_TAG_ENTRY)
					{
						newEntry.position.x = XmlConvert.ToInt32 (reader.GetAttribute (GlobalNames.XML_UV_ATTRIBUTE_POSITION_X));
						// The file's y value is stored as 1 minus that value. Example: y="0"
						// becomes 1, and y="3" becomes -2.
						newEntry.position.y = 1-XmlConvert.ToInt32 (reader.GetAttribute (GlobalNames.XML_UV_ATTRIBUTE_POSITION_Y));
						// Width and height are stored unchanged.
						newEntry.size.x = XmlConvert.ToInt32 (reader.GetAttribute (GlobalNames.XML_UV_ATTRIBUTE_WIDTH));
						newEntry.size.y = XmlConvert.ToInt32 (reader.GetAttribute (GlobalNames.XML_UV_ATTRIBUTE_HEIGHT));
						// A second entry with the same name makes Add throw ArgumentException,
						// caught here. The first entry is kept, an error is logged, and reading
						// continues.
						try
						{
							entries.Add (reader.GetAttribute(GlobalNames.XML_UV_ATTRIBUTE_ENTRYNAME), new UVTextureEntry(newEntry));
						} 
						catch (System.ArgumentException)
						{
							Debug.LogError ("In file " + fileName + " the uv entry " + reader.GetAttribute(GlobalNames.XML_UV_ATTRIBUTE_ENTRYNAME) +  " exists twice!");
						}
					}
                }
			}
			catch (XmlException e)
			{
				// Entries added before the parse error stay in the dictionary.
				Debug.Log("WARNING: XMLParser::ParseUVEntries: Parsing error: " + e.Message);
				return false;
			}
		}
		return true;
	}
	#endregion
	#endregion
}
