/*
 * Loads the GamePlay scene in the background while a fill image follows its progress, and lets the
 * scene switch only after the bar has filled. _Loading polls: it tweens the fill to the current
 * progress, then calls itself again half a second after the tween ends, until progress reaches
 * 0.9.
 */
using DG.Tweening;
   using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    public Slider load;
    public Image fillImage;
    public GameObject pnBlackScreen;
    int count;
    AsyncOperation async;
    bool once = true;
    void Start()
    {
        Time.timeScale = 1;
        async = SceneManager.LoadSceneAsync("GamePlay");
        // With activation held back, Unity stops reporting progress at 0.9, which is exactly the
        // threshold _Loading waits for.
        async.allowSceneActivation = false;
        _Loading();
        ZalrefenSdk.Instance.HideBanner();
    }


    public void _Loading()
    {
        if (async.progress >= 0.9f)
        {
            // The last fill takes 12 seconds; only then may the scene activate, and the black
            // panel is shown at the same moment.
            fillImage.DOFillAmount(1, 12).OnComplete(() =>
            {
                async.allowSceneActivation = true;
                pnBlackScreen.SetActive(true);
            }
           ).WaitForCompletion();

        }
        else
        {
            fillImage.DOFillAmount(async.progress, 1).OnComplete(() =>
            {
                Invoke("_Loading", .5f);
            }
            ).WaitForCompletion();
        }

    }

    void Update1()
    {
        if (async != null)
        {
            if (async.progress >= 0.9f)
            {
                fillImage.fillAmount = 1f;
            }
            else
            {

                fillImage.fillAmount = async.progress;
            }
        }


    }

}
