/*
 * Raises upCommingObject at 0.5 units per second while an object named "Point" stays inside this
 * trigger. Once its local Y reaches 131.69, the progress bar is set to 100 and complete stops all
 * further movement. Leaving the trigger only pauses the rise.
 */
using UnityEngine;
using DG.Tweening;

public class CollisionDetector : MonoBehaviour
{
    public bool moveUp;
    public GameObject upCommingObject;
    bool complete;
 
    private void OnTriggerStay(Collider other)
    {
        if(other.gameObject.name == "Point")
        {
            moveUp = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "Point")
        {
            moveUp = false;
        }
    }

    private void Update()
    {
        if (complete)
        {
            return;
        }
		if(moveUp && upCommingObject)
		{   
            // The first check still allows a step at exactly 131.69, so Y can overshoot slightly
            // before the second check ends the rise.
            if (upCommingObject.transform.localPosition.y <= 131.69)
            {
                upCommingObject.transform.Translate(Vector3.up * 0.5f * Time.deltaTime);
            }
            if (upCommingObject.transform.localPosition.y >= 131.69)
            {
                complete = true;
                moveUp = false;
                FindObjectOfType<ProgressBar>().Progress(100);                 
            }
        }
    }
}
