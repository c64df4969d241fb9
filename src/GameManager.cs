/*
 * Runs the in-level UI: a please-wait panel fades out once no interstitial is loaded or a loaded
 * one has closed, and button handlers pause, resume, replay, advance or leave the level. isOver
 * and isCompleted are shared guards, so whichever of GameOver or LevelComplete runs first wins and
 * the other returns at once. Each ending shows its panel after a scaled-time delay. The stored
 * level and unlock counts are advanced before LoadingScene is reloaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
public class GameManager : MonoBehaviour {

    public Animation fadAnimation;
    public GameObject pnLevelComplete,pnGamePlay,pnGameOver,pnPause,nextButton,pnPleaseWait;
    public GameObject fadScreen;

    public LevelManager levelManager;
    bool isCompleted;

    public  bool isOver;

    public GameObject emptyGameObject;

    public AudioClip buttonClick;
    AudioSource audioSource;

    /// <summary>
    /// Set in Start when an interstitial was already loaded, so the panel fade waits until Update
    /// sees it closed.
    /// </summary>
    bool adinternetcheck;
    /// <summary>
    /// Ensures Update starts the fade tween only once.
    /// </summary>
    bool adbool;

    void Awake()
    {
		// Runs in Awake, so sequence 1 is requested before Start reads the ad state.
		ZalrefenSdk.Instance.ShowSequence(1);
    }

    void Start () {
        audioSource = GameObject.Find("Canvas").GetComponent<AudioSource>();
		AudioListener.pause = false;
        if (!levelManager)
        {
            levelManager = FindObjectOfType<LevelManager>();
        }// or assign in inspector

        if (ZalrefenSdk.Instance.DoneWithAds == InterstitalState.Loaded)
        {
            adinternetcheck = true;
        }
        else
        {
            pnPleaseWait.GetComponent<Image>().DOFade(0.0f,1f).SetEase(Ease.Linear).OnComplete(()=>{
                pnPleaseWait.GetComponent<Image>().gameObject.SetActive(false);
            });
        }
    }
    private void Update()
    {
        // Polled every frame; without adbool, a new fade tween would start on each frame after the
        // ad closes.
        if(adinternetcheck && ZalrefenSdk.Instance.DoneWithAds == InterstitalState.Closed && !adbool)
        {
            adbool = true;
            pnPleaseWait.GetComponent<Image>().DOFade(0.0f, 1f).SetEase(Ease.Linear).OnComplete(() => {
                pnPleaseWait.GetComponent<Image>().gameObject.SetActive(false);
                Debug.Log("time: " + Time.time);
            });
        }
    }

    public void BlinkingScreen()
    {
        fadScreen.SetActive(true);
		fadAnimation.Play ("FadInFadOut");
        // The scale tween acts as a 4-second timer that hides the fade screen again.
        fadScreen.transform.DOScale(2f,4f).OnComplete(()=> {
            fadScreen.SetActive(false);
        });
    }

    public void btn_Next()
    {
        // Capped at the number of levels: with 10 levels and Level 10, Level stays 10 and
        // LoadingScene replays that level.
        if (Preferences.Instance.Level < levelManager.Levels.Length)
        {
            Preferences.Instance.Level +=1;
        }SceneManager.LoadScene("LoadingScene"); // in meanWhile load main level
    }

    public void btn_MainMenu()
    {
        StartCoroutine(lateMenuGo());
    }

    IEnumerator lateMenuGo()
    {
        pnPleaseWait.SetActive(true);
        // The half-second wait keeps the please-wait panel visible before the menu scene replaces
        // this one. It is counted in real time, so it also ends while the game is paused.
        yield return new WaitForSecondsRealtime(0.5f);
        SceneManager.LoadScene("MainMenu");
    }

    public void btn_Replay()
    {
		SceneManager.LoadScene("LoadingScene");
    }

    public void btn_pause()
    {
        // Pausing is ignored once the level is complete. A timeScale of 0 also holds any pending
        // WaitForSeconds delay until btn_resume sets it back to 1.
        if (isCompleted)
            return;
        Time.timeScale = 0;
        pnGamePlay.SetActive(false);
        pnPause.SetActive(true);
		ZalrefenSdk.Instance.ShowBanner ();
		ZalrefenSdk.Instance.ShowSequence (2);
    }
   public void btn_resume()
   {
        Time.timeScale = 1;
        pnGamePlay.SetActive(true);
        pnPause.SetActive(false);
		ZalrefenSdk.Instance.HideBanner ();
   }
    		
    public void btn_moreFun()
    {
        audioSource.PlayOneShot(buttonClick);
		Application.OpenURL (ZalrefenSdk.Instance.MoreFunURL());   // open More_Fun url 
	} 					

    public void btn_rate_Now()
    {
        audioSource.PlayOneShot(buttonClick);
		Application.OpenURL(ZalrefenSdk.Instance.RateUsURL());   //  open Rate Url
	}

    public void GameOver()
    {
        // Only the first call gets past this point, so the coroutine starts once.
        if(!isOver)
        {
            isOver = true;
        }
        else
        {
            return;
        }
        // A level that has already completed suppresses game over.
        if (isCompleted)
            return;            //preventing from calling if,level is complete.Why?cause when level is completed  and  my enemy got  a fire 
        StartCoroutine(waitGameOver());
	}	

   public void LevelComplete()
   {
       if(!isCompleted)
        {
            isCompleted = true;
        }
        else
        {
            return;
        }
       if (isOver)
           return;
       StartCoroutine(waitlevelComplete());
	}


	IEnumerator waitlevelComplete()
	{
        // Scaled-time wait, so a pause during the delay postpones the panel.
        yield return new WaitForSeconds (1f);
		pnGamePlay.SetActive(false);
		pnLevelComplete.SetActive (true);

       // Hides Next from level 10 onward, whatever the length of Levels.
       if(Preferences.Instance.Level >= 10)
        {
            nextButton.SetActive(false);
        }

       

        // Unlock grows only when the highest unlocked level is beaten, and only up to the level
        // count. For example, Level 3 with LevelUnlock 3 gives 4, while replaying level 2 leaves
        // it unchanged.
        if (Preferences.Instance.Level == Preferences.Instance.LevelUnlock && Preferences.Instance.LevelUnlock < levelManager.Levels.Length) {
			Preferences.Instance.LevelUnlock +=1;
		}
		ZalrefenSdk.Instance.ShowSequence (2);
		ZalrefenSdk.Instance.ShowBanner ();
		// show interstital and banner ad
	}

    IEnumerator waitGameOver()
    {

		// Two-second delay before the game-over panel replaces the gameplay panel.
		yield return new WaitForSeconds (2f);
        pnGameOver.SetActive(true);
		pnGamePlay.SetActive (false);
		ZalrefenSdk.Instance.ShowSequence (2);
		ZalrefenSdk.Instance.ShowBanner ();
	}
}
