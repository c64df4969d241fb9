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
		char[] array = message.ToCharArray();
		for (int i = 0; i < array.Length; i++)
		{
			char c = array[i];
			txt.text += c;
			yield return 0;
			yield return new WaitForSeconds(letterPause);
		}
	}
}
