/*
 * Lets a UI image, Sprite[0], follow the pointer while dragged, and tweens it back to its starting
 * point unless rightplace has been set. Its raycast target is switched off during the drag so the
 * pointer can reach a DropZone underneath, and switched back on when the return tween completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public float speed;
    public GameObject[] Sprite;
    Vector3 pos1;

    Vector3 lastpos;
    bool event_true;
    bool dragend;
    public bool rightplace;
    void Start()
    {
        rightplace = false;
        // The home position is read once here and used as the target of both return tweens.
        pos1 = Sprite[0].transform.localPosition;       
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        dragend = false;
        Sprite[0].transform.position = eventData.position;
        // Without this, the dragged image would block the raycast and the drop zone beneath it
        // would never receive OnDrop.
        Sprite[0].GetComponent<Image>().raycastTarget = false;
    }    
    public void OnDrag(PointerEventData eventData)
    {
        event_true = true;
        dragend = false;
        lastpos = eventData.position;
        Sprite[0].transform.position = eventData.position;
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        dragend = true;
        event_true = false;
        // When rightplace is true the image stays where it was dropped, and its raycast target
        // stays off.
        if (!rightplace)
        {
            Sprite[0].GetComponent<RectTransform>().DOAnchorPos(pos1, .5f, false).SetEase(Ease.Linear).OnComplete(() => {
                Sprite[0].GetComponent<Image>().raycastTarget = true;
            } );
        }
    }
    public void returntoposition(GameObject obj)
    {
        // A zero duration snaps the object home instantly.
        obj.GetComponent<RectTransform>().DOAnchorPos(pos1, 0).SetEase(Ease.Linear);      
    }
    public void destroy(GameObject gb)
    {
        Destroy(gb);
    }
}
