/*
 * Shows the briefing panel at scene start with the mission text for the current level, and lets
 * buttons hide or reopen it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionUI : MonoBehaviour
{
    public Text txtMission;
    public GameObject panelMission;
    public string[] missions;
    // Start is called before the first frame update
    void Start()
    {
        panelMission.SetActive(true);
        // Level is 1-based, so level 3 reads missions[2]; the array needs at least Level entries.
        txtMission.text = missions[Preferences.Instance.Level - 1];
    }

    public void btnCloseBriefing()
    {
        panelMission.SetActive(false);
    }
    public void btnOpenBriefing()
    {
        panelMission.SetActive(true);
    }
}
