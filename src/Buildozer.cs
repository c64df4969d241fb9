/*
 * Drives a bulldozer that scoops pick-up objects with a tilting front arm and hand, dumps them,
 * and counts down the remaining objects to advance level-specific steps. LoadFront and UnloadFront
 * alternate through the load and isStart flags, and each one switches off the RCC car control
 * while its tweens run. After each dump, totalObjects is compared with per-level thresholds read
 * against Preferences.Instance.Level. Reaching a threshold triggers a screen blink and a coroutine
 * that hands control to the loader or the mixer vehicle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Buildozer : MonoBehaviour
{
    [Header("Controls")]
    public GameObject front;
    public GameObject hand, silencerParticles, unloadParticles, loadParticles, handMesh,driveControls,level9Position;
    /// <summary>
    /// These are local X angles for the front arm: frontAngleMax is the scooping pose and
    /// frontAngleMin is the carrying pose.
    /// </summary>
    public float frontAngleMax = 20f, frontAngleMin = -30f;
    /// <summary>
    /// The hand sits at handAngleMin while carrying and turns to handAngleMax to dump. handAngleMax
    /// is 0 unless it is set in the inspector.
    /// </summary>
    public float handAngleMax, handAngleMin = -55;
    [Header("For Level one")]
    public GameObject container1;
    public GameObject container2;

    [Header("For Level Three")]
    public GameObject upcomingSand;
    public GameObject loaderActiveObj;

    [Header("Switch to Loader")]
    public GameObject loader;
    public GameObject freeRegCame, playerCam, buildozerControls, animatObject,loaderSand,arrows3,level6Arrows;
    bool isStart;

    /// <summary>
    /// This counts the objects tagged PickAble when Start runs and drops by one per dump. The level
    /// thresholds are compared with this remaining count.
    /// </summary>
    public int totalObjects;
    bool load;

    [Header("Switch to Mixture")]
    public GameObject mixture, mixturePositio, mixtureControls, buldozerControls;
    public GameObject activForMixturelevel9;

    /// <summary>
    /// This is the height the upcomingSand object rises on each dump on levels 3, 4, 6 and 9.
    /// </summary>
    float yAxis = 0.5f;

    void Start()
    {
        // On level 9 the bulldozer starts parked at a fixed pose with its control switched off.
        if(Preferences.Instance.Level == 9)
        {
            gameObject.transform.position = level9Position.transform.position;
            gameObject.transform.rotation = level9Position.transform.rotation;
            gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
            animatObject.SetActive(true);
            gameObject.isStatic = true;
        }
        // FindGameObjectsWithTag returns only active objects, so PickAble objects that are
        // inactive at this moment are not counted.
        totalObjects = GameObject.FindGameObjectsWithTag("PickAble").Length;
        // AnimateButton is invoked by name every 3 s, starting immediately.
        InvokeRepeating("AnimateButton", 0, 3); 
    }

    private void FixedUpdate()
    {
        // The exhaust particles show only while gas input is positive, and this is re-evaluated
        // every physics step.
        if (gameObject.GetComponent<RCC_CarControllerV3>().gasInput <= 0)
        {
            silencerParticles.SetActive(false);
        }
        else
        {
            silencerParticles.SetActive(true);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Reaching the destination removes the marker, sets the progress bar to 100 and shows the
        // next briefing.
        if (other.gameObject.tag == "Destination")
        {
            Destroy(other.gameObject);
            FindObjectOfType<ProgressBar>().Progress(100);
            FindObjectOfType<MissionAI>().txtStory.text = "Drag the extra objects to the highlighted area";
            FindObjectOfType<MissionAI>().ShowBriefening();  
        }
        if (other.gameObject.name == "Door")
        {
            other.gameObject.GetComponent<AutomaticDoor>().OpenDoor();
        }
    }

    IEnumerator SwitchToLoader()
    {       
        // The 2 s wait lets the GameManager blink play before the cameras and controls are
        // swapped.
        yield return new WaitForSeconds(2);
        driveControls.SetActive(true);
        freeRegCame.SetActive(false);
        playerCam.SetActive(true);

        buildozerControls.SetActive(false);
        level6Arrows.SetActive(true);
        animatObject.SetActive(false);
        loaderSand.SetActive(true);
        upcomingSand.SetActive(false);
        arrows3.SetActive(true);
        // Handover is done by retargeting the RCC camera to the loader and swapping which
        // vehicle's first child is active. The bulldozer's own control is cleared last.
        playerCam.GetComponent<RCC_Camera>().playerCar = loader.transform;

        gameObject.transform.GetChild(0).gameObject.SetActive(false);
        loader.transform.GetChild(0).gameObject.SetActive(true);
        loader.gameObject.isStatic = false;
        loader.GetComponent<RCC_CarControllerV3>().canControl = true;
        gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
    }

    public void LoadFront(GameObject other)
    {
        // Only an empty bulldozer scoops. load turns true only when the whole tween chain below
        // finishes, about 2 s after the call, while isStart is set at once so UnloadFront can tell
        // a load happened.
        if (!load)
        {
            gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
            handMesh.SetActive(true);
            isStart = true;
            GameObject particles = Instantiate(loadParticles, other.transform.position, Quaternion.identity);
            Destroy(particles, 5);
            // The scooped object is destroyed 1 s later, at the end of the front's swing to
            // frontAngleMax.
            Destroy(other.gameObject, 1);
            // The chain runs in this order: front to frontAngleMax over 1 s, then hand to
            // handAngleMin over 1 s, then control returns, the front lifts to frontAngleMin over
            // 2.5 s, and load is set.
            front.transform.DOLocalRotate(new Vector3(frontAngleMax, 0, 0), 1).OnComplete(() => { hand.transform.DOLocalRotate(new Vector3(handAngleMin, 0, 0), 1).OnComplete(() => { gameObject.GetComponent<RCC_CarControllerV3>().canControl = true; front.transform.DOLocalRotate(new Vector3(frontAngleMin, 0, 0), 2.5f); load = true; }); });
        }
    }

    public void UnloadFront()
    {
        // isStart is cleared when a dump starts, so a second UnloadFront during the dump does
        // nothing.
        if (load && isStart)
        {
            // The count drops before the 2 s dump tween, so the threshold checks inside the
            // callback see the already reduced value.
            totalObjects--;
            gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
            isStart = false;
            hand.transform.DOLocalRotate(new Vector3(handAngleMax, 0, 0), 2).OnComplete(() =>
            {
                gameObject.GetComponent<RCC_CarControllerV3>().canControl = true;
                GameObject particles = Instantiate(unloadParticles, hand.transform.position, hand.transform.rotation);
                // Parenting makes the unload particles follow the hand, offset 0.85 along its
                // local Z.
                particles.transform.parent = hand.transform;
                particles.transform.localPosition = new Vector3(0, 0, .85f);
                Destroy(particles, 5);
                handMesh.SetActive(false);
                // Normal waits 6 s and then returns the front and hand to zero rotation over 2 s.
                StartCoroutine(Normal());
                load = false;
                if (Preferences.Instance.Level == 1)
                {
                    // Thresholds are remaining counts. For example, with 10 PickAble objects on
                    // level 1 the container swap happens after the seventh dump (10 - 7 = 3).
                    if (totalObjects == 3)
                    {
                        FindObjectOfType<MissionAI>().txtStory.text = "Fill up the area"; 
                        container1.SetActive(false);
                        container2.SetActive(true);
                        FindObjectOfType<SandParticles>().upComingValue = 0.9f;
                    } 

                } else if (Preferences.Instance.Level == 3 || Preferences.Instance.Level == 4)
                {
                    upcomingSand.SetActive(true);
                    upcomingSand.gameObject.transform.DOMoveY(upcomingSand.transform.position.y + yAxis, 1.5f);
                    // Levels 3 and 4 both raise the sand on each dump, but only level 3 switches
                    // to the loader, when one object remains.
                    if (totalObjects == 1 && Preferences.Instance.Level == 3)
                    {
                        FindObjectOfType<GameManager>().BlinkingScreen();
                        StartCoroutine(SwitchToLoader());
                    }
                } else if (Preferences.Instance.Level == 6)
                {
                    upcomingSand.SetActive(true);
                    upcomingSand.gameObject.transform.DOMoveY(upcomingSand.transform.position.y + yAxis, 1.5f);                    
                    // Level 6 switches to the loader at 7 remaining objects, and level 9 switches
                    // to the mixer at 16.
                    if (totalObjects == 7)
                    {
                        FindObjectOfType<GameManager>().BlinkingScreen();
                        StartCoroutine(SwitchToLoader());
                    }
                } else if (Preferences.Instance.Level == 9)
                {
                    upcomingSand.SetActive(true);
                    upcomingSand.gameObject.transform.DOMoveY(upcomingSand.transform.position.y + yAxis, 1.5f);
                    if (totalObjects == 16)
                    {
                        FindObjectOfType<GameManager>().BlinkingScreen();
                        FindObjectOfType<MissionAI>().txtStory.text = "Fill the are with help of Mixture";
                        StartCoroutine(SwitchToMixture());
                    }
                }
            });
        }
    }

    IEnumerator SwitchToMixture()
    {
        // The 2.5 s wait covers the blink. After it, the bulldozer is locked, and the mixer is
        // moved to mixturePositio, given control and followed by the free-look camera.
        yield return new WaitForSeconds(2.5f);
        gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;        
        driveControls.SetActive(true);
        mixture.GetComponent<RCC_CarControllerV3>().canControl = true;

        mixture.transform.GetChild(0).gameObject.SetActive(true);
        mixture.transform.position = mixturePositio.transform.position;
        mixture.transform.rotation = mixturePositio.transform.rotation;

        mixtureControls.SetActive(true);

        buldozerControls.SetActive(false);
        activForMixturelevel9.SetActive(true);
       freeRegCame.GetComponent<UnityStandardAssets.Cameras.FreeLookCam>().SetTarget(mixture.transform);
        if (Preferences.Instance.Level == 9)
        {
            upcomingSand.SetActive(false);
        }

    }

    public IEnumerator Normal()
    {
        yield return new WaitForSeconds(6);
        front.transform.DOLocalRotate(new Vector3(0, 0, 0), 2);
        hand.transform.DOLocalRotate(new Vector3(0, 0, 0), 2);
    }


}
