using UnityEngine;

/// <summary>
/// Lazily created saved progress. Each value is read and written through PlayerPrefs.
/// </summary>
public class Preferences
{

    private static Preferences instance;

    private Preferences() { }

    public static Preferences Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Preferences();
            }
            return instance;
        }
    }

    /// <summary>
    /// The level being played, 1-based.
    /// </summary>
    public int Level
    {
        get { return PlayerPrefs.GetInt("Level", 1); }
        set { PlayerPrefs.SetInt("Level", value); }
    }

    /// <summary>
    /// The highest level unlocked.
    /// </summary>
    public int LevelUnlock
    {
        get { return PlayerPrefs.GetInt("LevelUnlock", 1); }
        set { PlayerPrefs.SetInt("LevelUnlock", value); }
    }

    /// <summary>
    /// 1 sends the Loading scene to the main menu; 0 sends it to gameplay.
    /// </summary>
    public int RateUs
    {
        get { return PlayerPrefs.GetInt("RateUs", 0); }
        set { PlayerPrefs.SetInt("RateUs", value); }
    }
}
