using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuUI : MonoBehaviour 
{
    public AudioClip BtnClickClip;
    AudioSource srcBtnClick;


    public GameObject MainMenu;
    public GameObject panelLevel;
    public GameObject helpScreen;
	public GameObject exit_Panel;

    public static bool firstLoad;

    void Start()
    {
        // The source is only added here, so PlaySound called before Start would find srcBtnClick
        // null.
        srcBtnClick = gameObject.AddComponent<AudioSource>();
        AudioListener.pause = false;            // mean sometime if we have paused our audio then first we need unPause,
                                                // otherwise all audio source will not work

        Time.timeScale = 1;     // mean when u start level it should work normally
				ZalrefenSdk.Instance.ShowBanner ();

    }
    

    #region public methods

    public void btn_Play()		// for play btn
    {
        PlaySound();						//for playing music a small click
        MainMenu.SetActive(false);
        panelLevel.SetActive(true);
    }
	
    public void btn_help()					// for help btn
    {
        PlaySound();
        MainMenu.SetActive(false);
        helpScreen.SetActive(true);
    }

    public void btn_help_Back()
    {
        PlaySound();
        MainMenu.SetActive(true);								//coming back using help_Back btn
        helpScreen.SetActive(false);
    }

	public void btn_More_Fun()
	{
		PlaySound();
		Application.OpenURL (ZalrefenSdk.Instance.MoreFunURL());  // open More_Fun url 
	}

	public void btn_RateUs()
	{
        PlaySound();
		Application.OpenURL (ZalrefenSdk.Instance.RateUsURL());  // open Rate_Us url 
	}

	public void btn_Exit()				// for exit btn
	{
        PlaySound();
        exit_Panel.SetActive(true);					//it will ask for exit or not
	}

	public void btn_Exit_Yes()
	{
        PlaySound();
        // Application.Quit does nothing in the editor; it only closes a built player.
        Application.Quit ();							//this will take u to quit or main screen
	}

	public void btn_Exit_No()
	{
        PlaySound();
        exit_Panel.SetActive(false);     //when player click no then deActivate pop_up
        MainMenu.SetActive (true);
	}
       #endregion
	         
    public void PlaySound()									
    {
        // Play restarts the clip on this one source, so rapid clicks cut the previous click short
        // instead of stacking. LevelSelection sends its clicks through here as well.
        srcBtnClick.clip = BtnClickClip;
        srcBtnClick.Play();
    }

}										// when we click any btn from menu it will call PlaySound Method
