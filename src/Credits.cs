/*
 * Plays a timed credits sequence. The names are copied into their text fields and the fade overlay
 * blinks at 0.5 s. The credits text scrolls from 3 s for 10 s, then the overlay blinks again and
 * the final screen appears 2 s later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Credits : MonoBehaviour
{
	private GameObject credits;

	private GameObject animateText;

	private GameObject fadInFadOutScreen;

	private GameObject finalScreen;

	public string developer;

	public string graphicArtist;

	public string QAEngineer;

	public string CTO;

	public Text develperName;

	public Text CGArtistName;

	public Text QAEngineerName;

	public Text CTOName;

	private void Start()
	{
		develperName.text = developer;
		CGArtistName.text = graphicArtist;
		QAEngineerName.text = QAEngineer;
		CTOName.text = CTO;
		// Children are found by index, so the hierarchy must hold the credits container, fade
		// overlay and final screen in that order, with the scrolling text first under the
		// container.
		credits = gameObject.transform.GetChild(0).gameObject;
		animateText = credits.transform.GetChild(0).gameObject;
		fadInFadOutScreen = gameObject.transform.GetChild(1).gameObject;
		finalScreen = gameObject.transform.GetChild(2).gameObject;
		// Invoke finds methods by name, so renaming these methods silently breaks the sequence.
		Invoke("BlinkingScreen", 0.5f);
		Invoke("AnimateTextPart", 3f);
	}

	private void AnimateTextPart()
	{
		credits.SetActive(true);
		animateText.transform.DOLocalMoveY(972f, 10f).SetEase(Ease.Linear).OnComplete(delegate
		{
			BlinkingScreen();
			Invoke("ShowFinalScreen", 2f);
		});
	}

	private void ShowFinalScreen()
	{
		credits.SetActive(false);
		animateText.SetActive(false);
		finalScreen.SetActive(true);
	}

	private void BlinkingScreen()
	{
		fadInFadOutScreen.SetActive(true);
		fadInFadOutScreen.GetComponent<Animation>().Play("FadInOutScreen");
		fadInFadOutScreen.transform.DOScale(2f, 5f).OnComplete(delegate
		{
			fadInFadOutScreen.SetActive(false);
		});
	}
}
