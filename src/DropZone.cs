/*
 * Accepts a dragged Draggable by comparing the dragged object's name with dragObj's name. On a
 * match it shows activeObject with a brief shake, hides both the dragged item and this zone, and
 * sets the progress bar to 100. On a mismatch it does nothing, and the Draggable's own end-drag
 * logic sends it home.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class DropZone : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    public string fieldname;
    public GameObject dragObj;
    public GameObject[] sprites;
    public GameObject activeObject, hand;
    int handAnimCount;

    void AnimateHand()
    {
        // Each pass slides the hint hand to local X 288 over 1 s and snaps it back to -827.8.
        // After the fifth pass the hand is hidden instead of repeating.
        hand.transform.DOLocalMoveX(288, 1).OnComplete(delegate
        {
            hand.transform.DOLocalMoveX(-827.8f, 0).OnComplete(delegate
            {
                handAnimCount++;
                if (handAnimCount >= 5)
                {
                    hand.SetActive(false);
                }
                else
                {
                    AnimateHand();
                }
            });
        });
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
    }
    public void OnPointerExit(PointerEventData eventData)
    {

    }
    public void OnDrop(PointerEventData eventData)
    {
        Draggable d = eventData.pointerDrag.GetComponent<Draggable>();
        fieldname = d.gameObject.name;        
        if (fieldname == dragObj.gameObject.name)
        {
            activeObject.SetActive(true);            
            // This shake lasts 0.1 s, with strength 10, vibrato 2 and no randomness.
            activeObject.transform.DOShakeRotation(.1f,10,2,0);
            d.gameObject.SetActive(false);
            // Deactivating the zone after a match stops it from accepting any further drops.
            gameObject.SetActive(false);
            FindObjectOfType<ProgressBar>().Progress(100);
        }
    }

    void Levelcomplete()
    {
        FindObjectOfType<GameManager>().LevelComplete();
    }
}
