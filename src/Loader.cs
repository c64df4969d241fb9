/*
 * Runs the loader vehicle's level-specific mission steps, branching on Preferences.Instance.Level
 * throughout. Entering a trigger tagged "Destination" on level 2 hands control to the excavator;
 * on level 3 it starts a tweened unload. UnloadLoader shrinks the carried sand, grows a detached
 * pile and tilts the trailer. When the sand tween ends, WaitToEmpty tilts everything back and, on
 * level 3, reports full progress and reveals a new destination. The vehicle-switching coroutines
 * move the camera anchor, toggle RCC_CarControllerV3.canControl and push new briefing text through
 * MissionAI.
 */
using System.Collections;
using System.Collections.Generic;
using com.ootii.Cameras;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class Loader : MonoBehaviour
{
    [Header("Controlls")] public GameObject trailer;
    public GameObject trailerDoor;
    public GameObject SilencerParticles;

    [Header("For other Tasks")] public GameObject thrower;
    public GameObject level1Pillars, sandPile;
    /// <summary>
    /// Only read in Update; it is never set to true in this class.
    /// </summary>
    private bool moveSandTexture;
    private int randomNumber, objectCount;
    public GameObject level4GroundSand;
    public GameObject loaderSand, loaderSandParticles;
    /// <summary>
    /// Makes only the first level-3 destination start an unload; any later destination only reports
    /// progress.
    /// </summary>
    private bool unloaded;
    public GameObject newDestination;

    [Header("Switch to Mobile Crane")] public GameObject mobileCrane;
    public GameObject activatedObjects, mobileCraneControls;

    [Header("Switch to Tower Crane")] public GameObject towerCraneControls;

    [Header("Switch to Forklifter")] public GameObject forkLifter;
    public GameObject newPosition;

    [Header("Switch to Excvator")] public GameObject excvator;
    public GameObject excvatorControls;
    public Transform newPos;
    public GameObject driver;

    private void Start()
    {
        if (Preferences.Instance.Level == 1) level1Pillars.SetActive(true);
        if (Preferences.Instance.Level == 3)
        {
            loaderSand.SetActive(true);
            // A zero-duration DOScale applies scale 1 at once, so the loader starts level 3 fully
            // loaded.
            loaderSand.transform.DOScale(1, 0);
        }
    }

    void Update()
    {
        if (moveSandTexture)
        {
            float offset = Time.time * -10;
        }
    }

    public void UnloadLoader()
    {
        // Flattens only Y to 0 over 12 s; WaitToEmpty starts only when this finishes, so the
        // trailer comes back down after the sand is gone.
        loaderSand.transform.DOScale(new Vector3(1, 0, 1), 12f).OnComplete(() =>
        {
            StartCoroutine(WaitToEmpty());
        });

        sandPile.SetActive(true);
        // Unparenting keeps the pile in place when the loader drives away.
        sandPile.transform.parent = null;
        // Grows over the same 12 s as the carried sand shrinks.
        sandPile.transform.DOScale(1, 12);
        loaderSandParticles.SetActive(true);

        trailerDoor.transform.DOLocalRotate(new Vector3(0, 0, 70), 3, RotateMode.Fast);

        // SetUpdate(true) runs this tilt on unscaled time, so it keeps moving even when
        // Time.timeScale is 0.
        trailer.transform.DOLocalRotate(new Vector3(0, 90, -54), 3, RotateMode.Fast).OnComplete(delegate
        {
        }).SetUpdate(true);
    }

    IEnumerator WaitToEmpty()
    {
        yield return new WaitForSeconds(0);
        loaderSandParticles.SetActive(false);
        trailerDoor.transform.DOLocalRotate(new Vector3(0, 0, 0), 3, RotateMode.Fast);
        trailer.transform.DOLocalRotate(new Vector3(0, 90, 0), 3, RotateMode.Fast).OnComplete(delegate
        {
            if (Preferences.Instance.Level == 3)
            {
                FindObjectOfType<ProgressBar>().Progress(100);

                // Makes the new destination, story text and briefing appear only once, even if
                // this completion runs again.
                if (!newDestination.activeInHierarchy)
                {
                    newDestination.SetActive(true);
                    // Clears the drag of 200 set on arrival, so the loader can drive again.
                    gameObject.GetComponent<Rigidbody>().drag = 0;
                    FindObjectOfType<MissionAI>().txtStory.text = "Go back and park the Loader";
                    FindObjectOfType<MissionAI>().ShowBriefening();
                }
            }
        });
    }

    IEnumerator WaitTocomplete()
    {
        yield return new WaitForSeconds(90);
        FindObjectOfType<GameManager>().LevelComplete();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Destination")
        {
            // Destroying the trigger stops it from firing again; the drag of 200 then brakes the
            // vehicle almost to a stop.
            Destroy(other.gameObject);
            gameObject.GetComponent<Rigidbody>().drag = 200;

            if (Preferences.Instance.Level == 2)
            {
                FindObjectOfType<ProgressBar>().Progress(100);
                FindObjectOfType<GameManager>().BlinkingScreen();
                StartCoroutine(SwitchToExcvator());
            }
            else if (Preferences.Instance.Level == 3)
            {
                if (!unloaded)
                {
                    unloaded = true;
                    UnloadLoader();
                }
                else
                {
                    FindObjectOfType<ProgressBar>().Progress(100);
                }
            }
        }

        else if (other.gameObject.name == "Door")
        {
            other.gameObject.GetComponent<AutomaticDoor>().OpenDoor();
        }
        else if (other.gameObject.name == "Over")
        {
            FindObjectOfType<GameManager>().GameOver();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "Door")
        {
            other.gameObject.GetComponent<AutomaticDoor>().CloseNow();
        }
    }

    IEnumerator WaitToMobileCrane()
    {
        yield return new WaitForSeconds(1.5f);

        mobileCrane.GetComponent<RCC_CarControllerV3>().canControl = true;

        FindObjectOfType<MissionAI>().txtStory.text = "Pick pillars one by one and place on the highlighted positions";
        FindObjectOfType<MissionAI>().ShowBriefening();
        // The camera follows the mobile crane from here on.
        FindObjectOfType<CameraController>().Anchor = mobileCrane.transform;
        activatedObjects.SetActive(true);
        // Swaps the loose pillars for the crane's active set.
        level1Pillars.SetActive(false);

        mobileCraneControls.SetActive(true);
    }

    IEnumerator SwitchToMobileTowerCrane()
    {
        yield return new WaitForSeconds(1.5f);

        towerCraneControls.SetActive(true);

        FindObjectOfType<MissionAI>().txtStory.text = "Pick gate part one by one and place on their position";
        FindObjectOfType<MissionAI>().ShowBriefening();
        // Deactivating the loader also stops its triggers and any coroutines it is running.
        gameObject.SetActive(false);
    }

    IEnumerator SwitchToForklifter()
    {
        yield return new WaitForSeconds(2.5f);

        FindObjectOfType<CameraController>().Anchor = forkLifter.transform;

        forkLifter.GetComponent<RCC_CarControllerV3>().canControl = true;
        // The forklifter's first child is shown as it becomes controllable.
        forkLifter.transform.GetChild(0).gameObject.SetActive(true);

        FindObjectOfType<MissionAI>().txtStory.text = "Unload the loader and place the salt on highlighted area in Factory";
        FindObjectOfType<MissionAI>().ShowBriefening();
        gameObject.SetActive(false);
    }

    IEnumerator SwitchToExcvator()
    {
        yield return new WaitForSeconds(2.5f);

        thrower.SetActive(true);

        FindObjectOfType<CameraController>().Anchor = excvator.transform;

        excvatorControls.SetActive(true);
        // Loader input is turned off before the excavator's is turned on, so one vehicle takes
        // input at a time.
        gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
        excvator.GetComponent<RCC_CarControllerV3>().canControl = true;

        driver.SetActive(true);

        FindObjectOfType<MissionAI>().txtStory.text = "Load gravel into Mixture";
        FindObjectOfType<MissionAI>().ShowBriefening();
        // Moves the now-idle loader to the newPos transform.
        gameObject.transform.position = newPos.transform.position;
        gameObject.transform.rotation = newPos.transform.rotation;
    }
}
