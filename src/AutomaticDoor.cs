/*
 * Slides this object's first child along local X, to -5.6 to open and back to 0 to close, taking 7
 * s each way. Start must run before OpenDoor because it caches the child, and CloseNow only
 * schedules the close 10 s later.
 */
using UnityEngine; 
using DG.Tweening;
 
public class AutomaticDoor : MonoBehaviour
{

    GameObject door;
    void Start()
    {
        door = gameObject.transform.GetChild(0).transform.gameObject;
    }

    public void OpenDoor()
    {
        door.transform.DOLocalMoveX(-5.6f, 7f);
    }

    public void CloseNow()
    {
        Invoke("CloseDoor", 10);
    }

    void CloseDoor()
    {
        door.transform.DOLocalMoveX(0, 7f);
    }

}
