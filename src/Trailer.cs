/*
 * Runs the trailer's part of the level flow. At start it shows the load for level 5, 7 or 9.
 * Entering a Destination trigger destroys the marker, nearly halts the trailer with high drag and
 * reports a task to ProgressBar. On levels 1, 5, 7 and 9 it then blinks the screen and, 1.5
 * seconds later, switches to the excavator, mobile crane or tower crane stage. Door triggers open
 * and close an AutomaticDoor, and an Over trigger ends the game. Each switch method moves the
 * camera anchor, updates the briefing, turns on the next stage and deactivates this trailer.
 */
using UnityEngine;

public class Trailer : MonoBehaviour
{
    public GameObject structureSupport;
    public GameObject roorParts;
    public GameObject roof2;
    bool twice;
    [Header("Swtich to Excevator")]
    public GameObject activeObjects;
    public GameObject excevator;
    public Transform newPosition;
    [Header("Switch to Mobile Crane")]
    public GameObject mobileCrane;
    public GameObject mobileCranControls;
    public GameObject activeObjects5;
    [Header("Switch to Tower Crane")]
    public GameObject towerCrane;
    public GameObject towerCraneConstrols;
    public GameObject activeObjects7;
    public GameObject driveControls;
    public GameObject hideCame;
    public GameObject activeObjects9;
    public GameObject hideCame9;
    // Start is called before the first frame update
    void Start()
    {
        if (Preferences.Instance.Level == 5)
        {
            structureSupport.SetActive(true);
        }
        else if (Preferences.Instance.Level == 7)
        {
            roorParts.SetActive(true);
        }
        else if (Preferences.Instance.Level == 9)
        {
            roof2.SetActive(true);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Destination")
        {
            Destroy(other.gameObject);
            // A drag of 200 brings the rigidbody almost to rest on the destination; TrailerPath
            // sets the drag of its trailer back to 0.
            this.gameObject.GetComponent<Rigidbody>().drag = 200;
            // With a threshold of 100, the level ends only once every task counted by MissionAI
            // has been reported.
            FindObjectOfType<ProgressBar>().Progress(100);

            // twice lets level 1 switch to the excavator on the first destination only; later
            // arrivals skip the switch.
            if (Preferences.Instance.Level == 1 && !twice)
            {
                twice = true;
                FindObjectOfType<GameManager>().BlinkingScreen();
                Invoke("SwitchToExcevator", 1.5f);
            }
            else if(Preferences.Instance.Level == 1 && twice )
            {

            }
            if (Preferences.Instance.Level == 5)
            {
                FindObjectOfType<GameManager>().BlinkingScreen();
                Invoke("SwitchToMobileCrane",1.5f);
            }
            else if (Preferences.Instance.Level == 7||Preferences.Instance.Level == 9)
            {
                FindObjectOfType<GameManager>().BlinkingScreen();
                Invoke("SwitchCrane", 1.5f);
            }
        }

        else if (other.gameObject.name == "Door")
        {
            other.gameObject.GetComponent<AutomaticDoor>().OpenDoor();
        }
        if (other.gameObject.name == "Over")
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

    void SwitchToExcevator()
    {
        excevator.GetComponent<RCC_CarControllerV3>().canControl = true;

        FindObjectOfType<com.ootii.Cameras.CameraController>().Anchor = excevator.transform;
        FindObjectOfType<MissionAI>().txtStory.text = "Drive excevator and park on the Trailer";
        FindObjectOfType<MissionAI>().ShowBriefening();

        // The trailer is moved to newPosition before it is deactivated, so it stays there while
        // inactive.
        this.gameObject.transform.position = newPosition.transform.position;
        this.gameObject.transform.rotation = newPosition.transform.rotation;

        activeObjects.SetActive(true);
        this.gameObject.SetActive(false);
    }

    void SwitchToMobileCrane()
    {
        mobileCrane.GetComponent<RCC_CarControllerV3>().canControl = true;
        // The mobile crane's first child is switched on together with its controls, so that child
        // must exist.
        mobileCrane.transform.GetChild(0).gameObject.SetActive(true);

        FindObjectOfType<com.ootii.Cameras.CameraController>().Anchor = mobileCrane.transform;
        FindObjectOfType<MissionAI>().txtStory.text = "Pick objects and place on the highlighted positions";
        FindObjectOfType<MissionAI>().ShowBriefening();

        activeObjects5.SetActive(true);
        mobileCranControls.SetActive(true);
        this.gameObject.SetActive(false);
    }
    void SwitchCrane()
    {
        FindObjectOfType<MissionAI>().txtStory.text = "Pick roof and place on highlighted area";
        FindObjectOfType<MissionAI>().ShowBriefening();
        // Levels 7 and 9 each have their own stage objects and camera object to remove, but share
        // the tower crane controls.
        if (Preferences.Instance.Level == 7)
        {
            activeObjects7.SetActive(true);
            Destroy(hideCame.gameObject);
        }
        else if(Preferences.Instance.Level == 9)
        {
            activeObjects9.SetActive(true);
            Destroy(hideCame9);
        }
        towerCraneConstrols.SetActive(true);
        driveControls.SetActive(false);
        this.gameObject.SetActive(false);
    }
}
