/*
 * Moves a list of objects one at a time onto their target transforms with tweens, starting each
 * move from the completion of the one before. count is the index of the next object and is shared
 * with the callback. Once count reaches the array length, levels 10, 12 and 13 advance placing to
 * the next parent group, reactivate the placer, reset the hook's pick flag, blink the screen and,
 * after 2.5 seconds, turn the camera and show only that group. On other levels the chain simply
 * stops after the last object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PlacingObjects : MonoBehaviour
{
    public GameObject[] placingParents;
    public GameObject[] placingObjects;
    public Transform[] placingObjectsPositions;
    public GameObject placer;
    public int count;
    public int placing;
    public GameObject crane;
    public GameObject cranePosition;
    public GameObject cranParent;
    public float animationSpeed = 1f;


    public void PlacingNow()
    {
        // Unparenting first keeps the object from following its old parent while the world-space
        // tweens run.
        placingObjects[count].transform.parent = null;
        // The rotation and the move both last animationSpeed seconds, so they finish together;
        // only the move's completion drives the chain.
        placingObjects[count].transform.DORotate(new Vector3(placingObjectsPositions[count].transform.eulerAngles.x, placingObjectsPositions[count].transform.eulerAngles.y, placingObjectsPositions[count].transform.eulerAngles.z), animationSpeed, RotateMode.Fast);
        placingObjects[count].transform.DOMove(placingObjectsPositions[count].transform.position, animationSpeed)
            .OnComplete(() =>
            {
                count++;
                // Example: with three objects, the completions raise count to 1, 2 and then 3; the
                // third stops the recursion and falls into the group branch.
                if (count < placingObjects.Length)
                {
                    PlacingNow();
                }
                else if (count == placingObjects.Length)
                {
                    if (Preferences.Instance.Level == 10 || Preferences.Instance.Level == 12 || Preferences.Instance.Level == 13)
                    {
                        // placing never goes past the last parent index, so finishing the final
                        // group ends the sequence.
                        if (placing < placingParents.Length - 1)
                        {
                            placing++;
                            placer.SetActive(true);
                            FindObjectOfType<Hook>().isPick = false;
                            FindObjectOfType<GameManager>().BlinkingScreen();
                            StartCoroutine(WaitForAnother());
                        }
                    }
                }

            });
    }

    IEnumerator WaitForAnother()
    {
        yield return new WaitForSeconds(2.5f);
        if (Preferences.Instance.Level == 10)
        {
            FindObjectOfType<UnityStandardAssets.Cameras.FreeLookCam>().m_LookAngle = 90f;

        }
        else if (Preferences.Instance.Level == 12)
        {
            FindObjectOfType<UnityStandardAssets.Cameras.FreeLookCam>().m_LookAngle = -90f;
        }
        else if (Preferences.Instance.Level == 13)
        {
            FindObjectOfType<UnityStandardAssets.Cameras.FreeLookCam>().m_LookAngle = 0;
        }
        FindObjectOfType<MissionAI>().txtStory.text = "Place next parts";
        // placing is 0-based, so on level 12 the crane is moved to its set pose and reparented
        // when the fourth group comes up.
        if (Preferences.Instance.Level == 12 && placing == 3)
        {
            crane.transform.position = cranePosition.transform.position;
            crane.transform.rotation = cranePosition.transform.rotation;
            crane.transform.parent = cranParent.transform;
        }
        for (int i = 0; i < placingParents.Length; i++)
        {
            if (i == placing)
            {
                placingParents[i].SetActive(true);
            }
            else
            {
                placingParents[i].SetActive(false);
            }
        }
    }

}
