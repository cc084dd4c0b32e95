/*
 * Keeps game-wide state in static properties: level progress, score, theme and environment, item
 * and UV tables, audio and screen settings, best results per level and per-level flags about the
 * girl. The static constructor sets the menu screen and zipper type and loads both UI atlas maps
 * once. SetStandardLevelSettingsValues resets per-level values and creates ItemBoard.
 * SaveHighScore merges a run into HighScores, keyed by the current level, and writes game data
 * only when something improved.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public static class GlobalParameters
{
    #region Game State
    public static object TransferParameter;
    public static string InitalMenuScreen { get; set; }
    public static int CurrentScore { get; set; }

    static string currentLevel;

    /// <summary>
    /// Get or set the current level.
    /// </summary>
    public static string CurrentLevel
    {
        get
        {
            return currentLevel;
        }
        set
        {
            // Longer names keep only their first nine characters, so "Level_10_b" becomes
            // "Level_10_"; shorter names are stored unchanged.
            if (value.Length > 9)
            {
                currentLevel = value.Substring(0, 9);
            }
            else
            {
                currentLevel = value;
            }
        }
    }

    public static bool IsEndOfDemoLevel
    {
        get { return Application.loadedLevelName == "demoEnd"; }
    }

    public static int HighestLevel { get; set; }

    public static int CurrentSpawnpoint { get; set; }

    public static string SavedTheme { get; set; }

    public static string SavedEnvironment { get; set; }

    public static string CurrentPlayingTheme { get; set; }

    public static string CurrentPlayingEnv { get; set; }

    public static Dictionary<string, ItemCount> ItemBoard { get; set; }

    public static Dictionary<string, UVTextureEntry> IngameUIImageMap { get; set; }

    public static Dictionary<string, UVTextureEntry> MenuButtonsImageMap { get; set; }

    public static Dictionary<string, HighScore> HighScores { get; set; }

    public static ZipperSkin.ZipperType CurrentZipperType { get; set; }

    /// <summary>
    /// Runs once, before the first use of any member; the return values of both parses are ignored
    /// here.
    /// </summary>
    static GlobalParameters()
    {
        HighScores = new Dictionary<string, HighScore>();

        InitalMenuScreen = "MainMenu";

        // Load UI UV Map
        Dictionary<string, UVTextureEntry> tempImageMap = new Dictionary<string, UVTextureEntry>();
        XMLParser.ParseUVEntries(ref tempImageMap, "ingameGUIMap");
        IngameUIImageMap = tempImageMap;

        // Load Menu Button UV Map
        Dictionary<string, UVTextureEntry> menuButtonsTempMap = new Dictionary<string, UVTextureEntry>();
        XMLParser.ParseUVEntries(ref menuButtonsTempMap, "menuAtlas");
        MenuButtonsImageMap = menuButtonsTempMap;

        CurrentZipperType = ZipperSkin.ZipperType.W0_0;
    }

    public static void SetStandardLevelSettingsValues()
    {
        ItemBoard = new Dictionary<string, ItemCount>();

        // Goes through the CurrentLevel setter, so long scene names are cut to nine characters
        // here.
        CurrentLevel = Application.loadedLevelName;

        // set initial values
        CurrentSpawnpoint = 0;

        string tmp = "Environment_1";
        CurrentPlayingEnv = tmp;
        SavedEnvironment = tmp;

        tmp = "Theme_Happy";
        CurrentPlayingTheme = tmp;
        SavedTheme = tmp;

        CurrentScore = 0;

        // level conditions
        WasGirlAwayFromBoy = false;
        DidGirlFlyThroughPlatform = false;
        GirlDiedOnceAlone = false;
        GirlDiedOnceAway = false;
        GirlDiedOnceFall = false;
    }
    #endregion Game State

    #region Standard game settings values
    public static bool CurrentFullScreen { get; set; }

    public static int CurrentMusicVolume { get; set; }

    public static int CurrentSoundEffectsVolume { get; set; }

    public static void SetStandardGameSettingsValues()
    {
        CurrentFullScreen = false;
        CurrentMusicVolume = 3;
        CurrentSoundEffectsVolume = 3;
    }
    #endregion Standard game settings values

    #region highscore handling
    /// <summary>
    /// A level without a record stores the whole entry. An existing record is improved field by
    /// field: a higher BestBadge, a lower FastestTime, a higher HighestScore, and
    /// SelectedAllMajorCollectibles only from false to true. Returns false and writes nothing when
    /// CurrentLevel is null or no field improved.
    /// </summary>
    public static bool SaveHighScore(ref HighScore entry)
    {
        if (CurrentLevel == null)
        {
            return false;
        }

        bool newHighScoreSet = false;

        if (!HighScores.ContainsKey(CurrentLevel))
        {
            HighScores.Add(CurrentLevel, entry);
            newHighScoreSet = true;
        }
        else
        {
            if (HighScores[CurrentLevel].BestBadge < entry.BestBadge)
            {
                HighScores[CurrentLevel].BestBadge = entry.BestBadge;
                newHighScoreSet = true;
            }

            // For example, a stored 95.2 s against a new 88.0 s is replaced, while a slower run
            // with a higher score updates only HighestScore.
            if (HighScores[CurrentLevel].FastestTime > entry.FastestTime)
            {
                HighScores[CurrentLevel].FastestTime = entry.FastestTime;
                newHighScoreSet = true;
            }

            if (HighScores[CurrentLevel].HighestScore < entry.HighestScore)
            {
                HighScores[CurrentLevel].HighestScore = entry.HighestScore;
                newHighScoreSet = true;
            }

            if (!HighScores[CurrentLevel].SelectedAllMajorCollectibles && entry.SelectedAllMajorCollectibles)
            {
                HighScores[CurrentLevel].SelectedAllMajorCollectibles = true;
                newHighScoreSet = true;
            }
        }

        if (newHighScoreSet)
        {
            // Writes once per call, however many fields improved.
            XMLFileWriter.WriteGameData();
        }

        return newHighScoreSet;
    }
    #endregion highscore handling

    #region Level Conditions
    /// <summary>
    /// All five flags are reset to false by SetStandardLevelSettingsValues at each level start.
    /// </summary>
    public static bool WasGirlAwayFromBoy { get; set; }
    public static bool DidGirlFlyThroughPlatform { get; set; }
    public static bool GirlDiedOnceAlone { get; set; }
    public static bool GirlDiedOnceAway { get; set; }
    public static bool GirlDiedOnceFall { get; set; }
    #endregion Level Conditions
}
