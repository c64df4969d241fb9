/*
 * Works like the full-screen promo but for a small icon. It downloads an icon feed, advances its
 * own static pickGame, and fades the CanvasGroup in once the matching entry's image loads. Tapping
 * opens the entry's link and restarts the fetch so the next entry is picked.
 */
using System.Collections;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class PromoIcon2 : MonoBehaviour
{
	private int id;

	private string promoText;

	private string thumbURL;

	private string link;

	public RawImage promoImage;

	public static double pickGame;

	private string crossPromoXMLUrlIOS = "http://icons.example/crosspromo/android_icon.xml";

	private string crossPromoXMLUrlWeb = "http://icons.example/crosspromo/android_icon.xml";

	private string crossPromoXMLUrlAndroid = "http://icons.example/crosspromo/android_icon.xml";

	private int countAds = 3;

	private IEnumerator Start()
	{
		// The icon stays invisible until a thumbnail loads.
		GetComponent<CanvasGroup>().alpha = 0f;
		WWW www;
		if (Application.platform == RuntimePlatform.Android)
		{
			www = new WWW(crossPromoXMLUrlAndroid);
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			www = new WWW(crossPromoXMLUrlIOS);
		}
		else
		{
			www = new WWW(crossPromoXMLUrlWeb);
		}
		yield return www;
		if (www.error == null)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml(www.text);
			ProcessGamesCount(xmlDocument.SelectNodes("games/count"));
			ProcessGames(xmlDocument.SelectNodes("games/game"));
		}
		else
		{
			Debug.Log("Zalrefen icon ERROR: " + www.error);
		}
	}

	private void ProcessGamesCount(XmlNodeList nodes)
	{
		foreach (XmlNode item in nodes)
		{
			// The last count node sets countAds; with none it stays 3.
			countAds = System.Convert.ToInt16(item.Attributes.GetNamedItem("id").Value);
		}
	}

	private void ProcessGames(XmlNodeList nodes)
	{
		// This static counter is separate from CrossPromo's; with countAds 3 it runs 1, 2, 3, 1.
		if (pickGame < countAds)
		{
			pickGame += 1.0;
		}
		else
		{
			pickGame = 1.0;
		}
		foreach (XmlNode item in nodes)
		{
			if (pickGame == System.Convert.ToInt16(item.Attributes.GetNamedItem("id").Value))
			{
				promoText = item.SelectSingleNode("promoText").InnerText;
				thumbURL = item.SelectSingleNode("thumbURL").InnerText;
				link = item.SelectSingleNode("Link").InnerText;
				if (link.Contains(Application.identifier))
				{
					Debug.Log("zalrefen icon name matched");
					// An entry linking to this app restarts the whole fetch, which advances
					// pickGame again and moves on to the next entry.
					StartCoroutine(Start());
					return;
				}
				Debug.Log("starting thumb setting : " + thumbURL);
				StartCoroutine("setThumb");
			}
		}
	}

	private IEnumerator setThumb()
	{
		WWW www = new WWW(thumbURL);
		yield return www;
		// Only a fully completed download replaces the image.
		if (www.progress == 1f)
		{
			promoImage.texture = www.texture;
			GetComponent<CanvasGroup>().alpha = 1f;
		}
	}

	public void goPromoGame()
	{
		Application.OpenURL(link);
		// Running Start again hides the icon and loads the next entry.
		StartCoroutine(Start());
	}
}
