/*
 * Activates the level object for the stored level number, or a test number that is also written
 * back.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

    public GameObject[] Levels;

    int curLevel;

    [Header("Only for Testing Levels")]
   public  bool testLevel;

    public int testLevelNum=1;

    void Start () {
        if (testLevel)
        {
            curLevel = testLevelNum;
            Preferences.Instance.Level = testLevelNum;
        }
        else
        {
            curLevel = Preferences.Instance.Level;
        }
        // Numbers are 1-based: level 1 activates Levels[0].
        Levels[curLevel-1].SetActive(true);
	}	
}
