using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelection : MonoBehaviour {

    public AudioClip BtnClickClip;
    AudioSource srcBtnClick;

    public GameObject mainMenu;
    public GameObject levelSelection;
    public Button[] levels;
    public Sprite lockSprite;
    public Button next, previous;        // help in slide
    public GameObject levelPart;   // slide branch
    public GameObject[] players;    // to switch players
    float segment;         // value to slide for one click.
    public GameObject btPlay;

    public float adjustValue=0.99f;   // if there is suppose a 0.2 error .Seriously,don't know why this is happening
    int count = 1;
    int levelNumber = 1;
    float xInitail = 2170;

    void Start()
    {
        players[1].SetActive(true);
        levelNumber = 1;
        // One page slide is derived from levelPart's starting x. A start at x 990 with adjustValue
        // 0.99 gives a segment of 1000.
        segment = levelPart.transform.position.x / adjustValue;
        srcBtnClick = gameObject.AddComponent<AudioSource>();
        Time.timeScale = 1;     // mean when u start level it should work normally
        for (int i = 0; i < levels.Length; i++)
        {
            // Buttons whose index is below LevelUnlock stay clickable. LevelUnlock 3 enables
            // levels[0] to levels[2] and shows lockSprite on the rest.
            if (i <= Preferences.Instance.LevelUnlock - 1)
            {
                levels[i].enabled = true;
            }
            else
            {
                levels[i].enabled = false;
                levels[i].gameObject.GetComponent<Image>().sprite = lockSprite;        //we want to unchange the static sprite,cause dynamic sprite will overide the static
            }
        }
			ZalrefenSdk.Instance.HideBanner ();	

    }
    #region public methods
    public void btn_back()
    {
        PlaySound();
        mainMenu.SetActive(true);
        levelSelection.SetActive(false);
    }

    public void btnSelectLevel(int levelNum)
    {
        levelNumber = levelNum;
        btPlay.SetActive(true);
        // Only the player whose index equals levelNum is shown. A level number at or above
        // players.Length hides them all.
        for (int i = 0; i < players.Length; i++)
        {
            if(levelNumber == i)
            {
                players[i].SetActive(true);
            }
            else
            {
                players[i].SetActive(false);        // dealing with active and false for only two choosing
            }
        }
        PlaySound();
    }   // for level unLocked,It helps in unLockBw levels 

    public void PlayLevel()
    {
        // levelNumber starts at 1, so Play without picking a level loads level 1.
        Preferences.Instance.Level = levelNumber;    // now in next scene it will be that level
        startDialog();    //  not necessary
        SceneManager.LoadScene("LoadingScene");    // load loadiing scene
        PlaySound();
    }
    #endregion
    #region Panning
    public void BtnNext()
    {
        NextPre();
        iTween.MoveBy(levelPart, iTween.Hash("x", -segment, "easetype", "easeInOutExpo", "time", 2f));
        // count is the page number, from 1 to 5.
        count += 1;
        next.enabled = false;
        // On page 5 no re-enable runs, so next stays disabled there.
        if(count != 5)            //means count should not be 5,So that u can't slide more than count of 4
        StartCoroutine(WaitInNextPre());    // for disabling next and previous for a sec. 
    }

    public void BtnPrevious()
    {
        NextPre();
        iTween.MoveBy(levelPart, iTween.Hash("x", segment, "easetype", "easeInOutExpo", "time", 1.8f));
        count -= 1;
        previous.enabled = false;
        // On page 1 no re-enable runs, so previous stays disabled there.
        if (count != 1) 
        StartCoroutine(WaitInNextPre());
    }
    
    void NextPre()
    {
        if (count > 3)
        {
            next.enabled = false;
        }
        else
        {
            next.enabled = true;
        }
        if (count < 2)
        {
            previous.enabled = false;
        }
        else
        {
            previous.enabled = true;
        }
    }
    #endregion
    IEnumerator WaitInNextPre()
    {
        // Two seconds covers the 2 s forward slide and the 1.8 s back slide, so a new slide can't
        // start mid-move.
        yield return new WaitForSeconds(2);
        next.enabled = true;
        previous.enabled = true;
    }           // we need to wait few sec for every slide.Otherwise trip may account

    public static void startDialog()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);    // not important
        Handheld.StartActivityIndicator();
    }
      
		public void PlaySound(){		// play clipSound 
		
		// This needs a MainMenuUI in the scene. If there is none, FindObjectOfType returns null
		// and this call throws.
		FindObjectOfType<MainMenuUI> ().PlaySound ();
	}
}
