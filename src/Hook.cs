/*
 * Attaches crane loads to the hook and sets them down on marked spots. Entering a PickAble object
 * while empty briefly pauses that level's crane, parents the object to the hook and tweens it to
 * pickObjectPos. Entering a Position marker while carrying tweens the load onto the marker's first
 * child. When each placement tween ends, count advances and enables the next object and marker in
 * the level 5, 7 or 9 arrays, so each object array must line up index by index with its positions.
 * SecondTaskAbjects shows a briefing and reveals a further set of objects.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hook : MonoBehaviour
{
    public bool isPick;
    public GameObject placingObject;
    public GameObject pickObjectPos;
    public CranController towerCrane;
    public MobileTowerCrane mobileCrane;
    [Header("For level 5")]
    public GameObject[] objects5;
    public Transform[] positions5;
    [Header("For level 7")]
    public GameObject[] objects7;
    public Transform[] positions7;
    [Header("For level 9")]
    public GameObject[] objects9;
    public GameObject[] positions9;


    /// <summary>
    /// Placements completed; used as the index of the next object and marker to enable.
    /// </summary>
    int count;

    public GameObject secondPlacingObjects;
  
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "PickAble" ){
            if (!isPick)
            {
                // Levels 7 and 9 pause the tower crane and level 5 pauses the mobile crane, each
                // for 0.7 seconds through the coroutines below.
                if (Preferences.Instance.Level == 7 || Preferences.Instance.Level == 9)
                {
                    towerCrane.stop = true;
                    StartCoroutine(WaitToStartTowerCrane());
                }
                if (Preferences.Instance.Level == 5)
                {
                    mobileCrane.stop = true;
                    StartCoroutine(WaitToStartMobileCrane());
                }
                placingObject = other.gameObject;
                // Clearing the tag and disabling the collider keep the carried object from
                // triggering a second pickup.
                placingObject.tag = "Untagged";
                placingObject.gameObject.transform.parent = gameObject.transform;
                placingObject.GetComponent<BoxCollider>().enabled = false;
                isPick = true;
                placingObject.gameObject.transform.DOMove(pickObjectPos.transform.position, 0.5f);
            }
        }
        if (other.gameObject.name == "Position" && isPick)
        {
            
            placingObject.transform.parent = null;
            // The marker's first child gives the final position and rotation for the load.
            Transform PlacingPosition = other.transform.GetChild(0).transform;

            // Level 5 only deactivates the marker, while other levels destroy it.
            if (Preferences.Instance.Level == 5)
            {
                other.gameObject.SetActive(false);
            }
            else
            {
                Destroy(other.gameObject);
            }

            placingObject.transform.DOMove(PlacingPosition.transform.position, 1);
            placingObject.transform.DOScale(1, 1);
            placingObject.transform.DORotate(PlacingPosition.transform.rotation.eulerAngles, 1).OnComplete(() =>
            {
                placingObject.GetComponent<BoxCollider>().enabled = true;
                placingObject = null;
                count++;
                // For example, after the first level 5 placement count is 1, so objects5[1]
                // becomes pickable and positions5[1] appears.
                if (Preferences.Instance.Level == 5 && count < objects5.Length)
                {
                    objects5[count].GetComponent<BoxCollider>().enabled = true;
                    positions5[count].gameObject.SetActive(true);
                }
                if(Preferences.Instance.Level == 7 && count < objects7.Length)
                {
                    objects7[count].GetComponent<BoxCollider>().enabled = true;
                    positions7[count].gameObject.SetActive(true);
                }
                if (Preferences.Instance.Level == 9 && count < objects9.Length)
                {
                    objects9[count].GetComponent<BoxCollider>().enabled = true;
                    positions9[count].gameObject.SetActive(true);
                }

            });
            FindObjectOfType<ProgressBar>().Progress(100);
            // Progress and isPick are reset right away, before the one-second placement tweens
            // finish.
            isPick = false;
        }
        else if (other.gameObject.name == "Destroy") {
            Destroy(other.gameObject);
        }
    }
    IEnumerator WaitToStartTowerCrane()
    {
        yield return new WaitForSeconds(0.7f);
        towerCrane.stop = false;
    }
    IEnumerator WaitToStartMobileCrane()
    {
        yield return new WaitForSeconds(0.7f);
        mobileCrane.stop = false;
    }

    /// <summary>
    /// Public entry that sets the briefing text, shows it and activates the second group of placing
    /// objects.
    /// </summary>
    public void SecondTaskAbjects()
    {
        FindObjectOfType<MissionAI>().txtStory.text = "Place modules now";
        FindObjectOfType<MissionAI>().ShowBriefening();
        secondPlacingObjects.SetActive(true);
    }
}
