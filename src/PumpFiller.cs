/*
 * Drives a filling machine. Held left and right buttons rotate the base every frame, a start
 * button folds two parts one after the other and then reveals the controls and the filling
 * particles, and MissionDone counts completions, ending the level from the third. On levels 6 and
 * 9 the controls start hidden; on level 9 they appear ten seconds in, after a screen blink, with
 * the camera anchored on part2.
 */
using UnityEngine;
using DG.Tweening;

public class PumpFiller : MonoBehaviour
{
    public GameObject controls;
    public GameObject controlsParent;
    public GameObject basePart;
    public GameObject part6;
    public GameObject part5;
    public GameObject part4;
    public GameObject part3;
    public GameObject part2;
    public GameObject fillingParticles;
    bool moveLeft;
    bool moveRigh;
    public float rotateSpeed = 10f;
    public GameObject collectionDetector;
    int count;
    // Start is called before the first frame update
    void Start()
    {
        if (Preferences.Instance.Level == 6 || Preferences.Instance.Level == 9)
        {
            controlsParent.SetActive(false);
        }
        else
        {
            controlsParent.SetActive(true);
        }

        if (Preferences.Instance.Level == 9)
        {
            Invoke("Blinking", 10);
        }
    }

    void Blinking()
    {
        FindObjectOfType<GameManager>().BlinkingScreen();
        Invoke("ForLevel9", 1.5f);
    }

    void ForLevel9()
    {
        controlsParent.SetActive(true);
        FindObjectOfType<com.ootii.Cameras.CameraController>().Anchor = part2.transform;
        FindObjectOfType<MissionAI>().txtStory.text = "Press button to operate filling machinary";
        FindObjectOfType<MissionAI>().ShowBriefening();
    }

    void Update()
    {
        // If both buttons are held, right wins, because moveLeft is only checked in the else
        // branch; scaling by deltaTime makes rotateSpeed degrees per second.
        if (moveRigh)
        {
            basePart.transform.Rotate(Vector3.down * rotateSpeed * Time.deltaTime);
        }
        else if (moveLeft)
        {
            basePart.transform.Rotate(Vector3.up * rotateSpeed * Time.deltaTime);
        }
    }

    public void StartFilling(GameObject button)
    {
        // The pressed button is hidden, so it cannot start the sequence a second time.
        button.SetActive(false);
        // part5 starts only after part6's 5-second turn completes, so the controls appear about
        // ten seconds after the press.
        part6.transform.DOLocalRotate(new Vector3(0, 0, -50), 5).OnComplete(() =>
        {
            part5.transform.DOLocalRotate(new Vector3(0, 0, -90), 5).OnComplete(() =>
            {
                controls.SetActive(true);
                fillingParticles.SetActive(true);
                FindObjectOfType<com.ootii.Cameras.CameraController>().Anchor = fillingParticles.transform;

            });
        });

    }
    void CommingUp()
    {
        collectionDetector.GetComponent<BoxCollider>().enabled = true;

    }

    public void MissionDone()
    {
        count++;
        // Each call adds one; the third call and every later one reach LevelComplete.
        if (count >= 3)
        {
            FindObjectOfType<GameManager>().LevelComplete();
        }
    }

    /// <summary>
    /// These pointer down and up pairs set the flags that Update reads, so the base turns only
    /// while a button is held.
    /// </summary>
    public void DownPointerLeft()
    {
        moveLeft = true;
    }

    public void UpPointerLeft()
    {
        moveLeft = false;
    }

    public void DownPointerRight()
    {
        moveRigh = true;
    }

    public void UpPointerRight()
    {
        moveRigh = false;
    }

}
