/*
 * Opens this object as a door at start by tweening its scale and rotation over three seconds.
 * CloseDoor blinks the screen and, 1.5 seconds later, hands play to the trailer: the camera anchor
 * and the briefing move to it, the scene object groups swap, and the trailer's drag is reset to 0
 * so it can roll freely.
 */
using UnityEngine;
using DG.Tweening;

public class TrailerPath : MonoBehaviour
{
    GameObject door;
    public GameObject trailer;
    public GameObject hidObjects;
    public GameObject activObjects;
    public GameObject trailerExcevator;
    public GameObject excevator;
    // Start is called before the first frame update
    void Start()
    {
        door = this.gameObject;
        OpenDoor();
    }

    public void OpenDoor()
    {
        door.transform.DOScale(new Vector3(1, 1, 2.3f), 3);
        door.transform.DORotate(new Vector3(-190, 0, 0), 3);

    }

    public void CloseDoor()
    {
        FindObjectOfType<GameManager>().BlinkingScreen();
        Invoke("SwitchToTrailer", 1.5f);
    }

    void SwitchToTrailer()
    {
        trailer.SetActive(true);

        FindObjectOfType<com.ootii.Cameras.CameraController>().Anchor = trailer.transform;
        FindObjectOfType<MissionAI>().txtStory.text = "Drive to the construction area";
        FindObjectOfType<MissionAI>().ShowBriefening();

        hidObjects.SetActive(false);
        activObjects.SetActive(true);
        trailerExcevator.SetActive(true);
        excevator.SetActive(false);
        trailer.GetComponent<Rigidbody>().drag = 0;
    }

}
