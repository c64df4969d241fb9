/*
 * Moves a crane from UI hold buttons: handlers and public fields set three state values (1, -1 or
 * 0), and FixedUpdate applies them each physics step. The turntable yaws 0.4 degrees per step
 * within minRotatePart..maxRotatePart. The trolley slides along local Z between 4 and 55.86, and
 * the rope's Y scale moves between about 0.1 and 10.6. The audio source is enabled whenever any
 * state is nonzero, and setting stop freezes the movement and anchor following.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CranController : MonoBehaviour
{

    [Header("Basic Excvator Controlls")]
    public Transform rotatPart;
    public Transform scrollPart;
    public float minRotatePart, maxRotatePart, minScroll, maxScroll;

    public int StateRotatPart;
    public int StateScroll;

    public GameObject controls, rope, hook;
    public Transform position, hookPosition;
    public AudioSource audioSource;
    public GameObject base1;
    public Transform basePoint;

    float angle;

    float yAxis = 9;
    public bool stop;

    void Start()
    {
        controls.SetActive(false);
    }

    void FixedUpdate()
    {
        if (StateRotatPart == 1 || StateRotatPart == -1 || StateScroll == 1 || StateScroll == -1 || DownUpStat == 1 || DownUpStat == -1)
        {
            audioSource.enabled = true;
        }
        else
        {
            audioSource.enabled = false;
        }
        if (!stop)
        {
            // The hook and base are pinned to their anchor transforms on every step before any
            // movement is applied.
            hook.transform.position = hookPosition.transform.position;
            base1.transform.position = basePoint.transform.position;
            switch (StateRotatPart)
            {
                case 1:
                    angle = rotatPart.transform.localEulerAngles.y;
                    // localEulerAngles.y lies in 0..360, so values above 180 are mapped to
                    // negative, e.g. 350 becomes -10. This lets the angle be compared with a
                    // negative minRotatePart.
                    angle = angle > 180 ? angle - 360 : angle;

                    if (angle < maxRotatePart)
                    {
                        rotatPart.localEulerAngles += new Vector3(0, 0.4f, 0);
                    }
                    break;
                case -1:                 
                    angle = rotatPart.transform.localEulerAngles.y;
                    angle = angle > 180 ? angle - 360 : angle;
                    if (angle > minRotatePart)
                    {
                        rotatPart.localEulerAngles -= new Vector3(0, 0.4f, 0);
                    }
                    break;
            }
            switch (StateScroll)
            {
                case 1:
                    if (scrollPart.transform.localPosition.z >= 55.86)
                    {
                        // This return ends FixedUpdate, so while the trolley sits at a limit the
                        // rope step below is also skipped for that frame.
                        return;
                    }
                    scrollPart.transform.Translate(Vector3.forward * Time.deltaTime * 5);
                    break;
                case -1:
                    if (scrollPart.transform.localPosition.z <= 4)
                    {
                        return;
                    }
                    scrollPart.transform.Translate(-Vector3.forward * Time.deltaTime * 5); 
                    break;
            }
            if (DownUpStat == 1)
            {
                // yAxis starts at 9 and changes by 0.05 per physics step, which is 2.5 units per
                // second at a 0.02 s step.
                if (yAxis <= 0.1f)
                {
                    return;
                }
                yAxis -= 0.05f;
                // yAxis stays positive within these bounds, so the Abs expression simply equals
                // yAxis.
                rope.transform.localScale = new Vector3(rope.transform.localScale.x, Mathf.Abs(0 - yAxis), rope.transform.localScale.z);
            }
            if (DownUpStat == -1)
            {
                if (yAxis >= 10.61559f)
                {
                    return;
                }
                yAxis += 0.05f;
                rope.transform.localScale = new Vector3(rope.transform.localScale.x, Mathf.Abs(0 - yAxis), rope.transform.localScale.z);
            }
        }
    }
    /// <summary>
    /// Once started as a coroutine, this clears stop after 2 s.
    /// </summary>
    IEnumerator WaitToTrue()
    {
        yield return new WaitForSeconds(2);
        stop = false;
    }

    public int DownUpStat;
    bool moveDown, moveUp;
    public void DownPointerDown()
    {        
        // Holding the down button keeps DownUpStat at 1 until release resets it to 0. The up
        // button uses -1 the same way.
        DownUpStat = 1;
    }
    public void DownPointerUp()
    {
        DownUpStat = 0;
    }
    public void UpPointerDown()
    {
        DownUpStat = -1;
    }
    public void UpPointerUp()
    {
        DownUpStat = 0;
    }
}
