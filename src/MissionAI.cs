/*
 * Sets up a level at start by activating up to three player vehicles and moving each to its spawn
 * transform. It then enables the driving controls and opens the mission briefing. ShowBriefening
 * and HideBriefening switch between the mission panel and the control UI. Other scripts, such as
 * Loader, set txtStory.text before calling ShowBriefening.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionAI : MonoBehaviour
{
    public GameObject player;
    public GameObject driver;
    public GameObject secondPlayer, thirdPlayer;
    public Transform playerPosition, secondPlayerPosition, thirdPlayerPosition;
    [Header("Story Settings")] public Text txtStory;
    public string levelStory;
    public GameObject missionPanel, panelChild;
    public GameObject driveControls;
    public int taskToDo;
    public GameObject allControls;

    private void Start()
    {
        if (player)
        {
            player.SetActive(true);
            // On level 6 the player is shown but not given driving control.
            if (Preferences.Instance.Level != 6)
                player.GetComponent<RCC_CarControllerV3>().canControl = true;
            
            if (driver)
                driver.SetActive(true);
            // Each vehicle is placed only if it is assigned, but its position transform must then
            // be assigned too.
            player.transform.position = playerPosition.transform.position;
            player.transform.rotation = playerPosition.transform.rotation;
        }

        if (secondPlayer)
        {
            secondPlayer.SetActive(true);
            secondPlayer.transform.position = secondPlayerPosition.transform.position;
            secondPlayer.transform.rotation = secondPlayerPosition.transform.rotation;
        }
        
        if (thirdPlayer)
        {
            thirdPlayer.SetActive(true);
            thirdPlayer.transform.position = thirdPlayerPosition.transform.position;
            thirdPlayer.transform.rotation = thirdPlayerPosition.transform.rotation;
        }

        if (driveControls)
        {
            driveControls.SetActive(true);
        }
        ShowBriefening();

        // Runs after ShowBriefening in the same frame, so the panel opens already showing
        // levelStory.
        txtStory.text = levelStory;
    }

    public void HideBriefening()
    {
        // Restores normal game speed when the briefing is closed.
        Time.timeScale = 1;
        missionPanel.SetActive(false);
        allControls.SetActive(true);
    }

    public void ShowBriefening()
    {
        missionPanel.SetActive(true);
        allControls.SetActive(false);
    }
}
