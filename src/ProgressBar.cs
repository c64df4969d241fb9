/*
 * Counts finished mission tasks and animates a percentage bar toward the total read from
 * MissionAI.taskToDo at start. Progress is called once for each finished task and ends the level
 * when the percentage reaches the threshold passed in.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ProgressBar : MonoBehaviour {

    public GameObject progressBar;
    public GameObject zalrefenCredits;
    public GameObject allControls;
    public GameObject craneConstrols;

    public Text progressCount;
    public Image fillImage;

    public int totalObjects;
    private float percentage;
    private int currCount;
    private bool isComplete;
	// Use this for initialization
	void Start () {
        progressBar.SetActive(true);
        totalObjects = FindObjectOfType<MissionAI>().taskToDo;
        currCount = 0;
        // currCount is 0 here, so the integer division gives 0 and the bar starts empty at 0%.
        percentage = currCount/totalObjects;
        progressCount.text = percentage + "%";
        fillImage.fillAmount = percentage / 100;
	}

    public void Progress(int completeValue)
    {
        currCount++;
        // The float cast avoids integer division: 3 of 4 tasks gives 0.75 * 100 = 75.
        percentage =((float)currCount / totalObjects)*100;
        progressCount.text = percentage.ToString();

        fillImage.DOFillAmount(percentage / 100, 2).OnUpdate(() =>
        {
            progressCount.text = ((int)(fillImage.fillAmount * 100)) + "%";
            // This is checked on every tween update; isComplete lets the level end only once.
            if (percentage >= completeValue && !isComplete)
            {
                isComplete = true;
                // Level 10 ends on the credits panel with the controls hidden, and does not call
                // LevelComplete.
                if (Preferences.Instance.Level == 10)
                {
                    zalrefenCredits.SetActive(true);
                    allControls.SetActive(false);
                    craneConstrols.SetActive(false);
                }
                else
                {
                    Invoke("WaitInComplete", 2f);

                }
            }
        }).WaitForCompletion();
    }

    void WaitInComplete()
    {
        FindObjectOfType<GameManager>().LevelComplete();
    }

}
