/*
 * Types a message into a Text one character per frame plus letterPause, so 5 characters at 0.2 s
 * take about 1 s. A new call stops the previous typing first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ZalrefenAutoType : MonoBehaviour
{
	private string message;

	public float letterPause = 0.2f;

	public void typeText(Text txt, string messg)
	{
		message = messg;
		txt.text = string.Empty;
		StopAllCoroutines();
		StartCoroutine(TypeText(txt));
	}

	private IEnumerator TypeText(Text txt)
	{
		foreach (char c in message)
		{
			txt.text += c;
			yield return 0;
			yield return new WaitForSeconds(letterPause);
		}
	}
}
