using UnityEngine;

/// <summary>
/// The player's saved progress: the level being played and the highest unlocked level. Both start
/// at 1 and are kept through PlayerPrefs, so they survive scene loads and restarts.
/// </summary>
public class Preferences
{
    private static Preferences _instance;

    public static Preferences Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Preferences();
            }
            return _instance;
        }
    }

    public int Level
    {
        get { return PlayerPrefs.GetInt("Level", 1); }
        set
        {
            PlayerPrefs.SetInt("Level", value);
            PlayerPrefs.Save();
        }
    }

    public int LevelUnlock
    {
        get { return PlayerPrefs.GetInt("LevelUnlock", 1); }
        set
        {
            PlayerPrefs.SetInt("LevelUnlock", value);
            PlayerPrefs.Save();
        }
    }
}
