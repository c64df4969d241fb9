/*
 * Shows a full-screen promo for another game. On start it downloads a platform-specific XML feed
 * and picks the entry after the one picked last time. If that entry's link does not contain this
 * app's identifier, it downloads the entry's image and reveals the canvas. The canvas stays
 * disabled with alpha 0 until the image arrives, and the close, show and go actions all hide it
 * again.
 */
using System.Collections;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class CrossPromo : MonoBehaviour
{
	private int id;

	private string promoText;

	private string thumbURL;

	private string link;

	private WWW www;

	private Canvas thisCanv;

	public Text txtTitle;

	public RawImage imgPromo512;

	private bool wasPaused;

	private bool network;

	public static double pickGame;

	[Header("Zalrefen Cross Promo v1.6")]
	public string crossPromoXMLUrlIOS = "http://promo.example/ads/android_interstitial.xml";

	public string crossPromoXMLUrlWeb = "http://promo.example/ads/android_interstitial.xml";

	public string crossPromoXMLUrlAndroid = "http://promo.example/ads/android_interstitial.xml";

	private int countAds = 3;

	private IEnumerator Start()
	{
		thisCanv = transform.parent.GetComponent<Canvas>();
		if (!txtTitle)
		{
			txtTitle = GameObject.Find("_t8t_title").GetComponent<Text>();
		}
		if (!imgPromo512)
		{
			imgPromo512 = GameObject.Find("_promo512").GetComponent<RawImage>();
		}
		// Lifts this canvas one above each canvas found; its order only grows, so it ends above
		// all of them.
		foreach (Canvas canvas in FindObjectsOfType<Canvas>())
		{
			if (thisCanv.sortingOrder <= canvas.sortingOrder)
			{
				thisCanv.sortingOrder = canvas.sortingOrder + 1;
			}
		}
		thisCanv.enabled = false;
		GetComponent<CanvasGroup>().alpha = 0f;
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
			// A null resolver stops the parser from fetching external resources the feed refers
			// to.
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml(www.text);
			ProcessGamesCount(xmlDocument.SelectNodes("games/count"));
			ProcessGames(xmlDocument.SelectNodes("games/game"));
			network = true;
		}
		else
		{
			Debug.Log("Zalrefen Interstitial ERROR: " + www.error);
		}
	}

	private void ProcessGamesCount(XmlNodeList nodes)
	{
		foreach (XmlNode item in nodes)
		{
			// Each count node overwrites countAds, so the last one wins; with none it stays 3.
			countAds = System.Convert.ToInt16(item.Attributes.GetNamedItem("id").Value);
		}
	}

	private void ProcessGames(XmlNodeList nodes)
	{
		// pickGame is static, so it carries over between instances and cycles 1 to countAds: with
		// countAds 3 it goes 0, 1, 2, 3, 1.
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
				// An entry whose link points at this app itself is not shown.
				if (link.Contains(Application.identifier))
				{
					Debug.Log("name matched intersitial");
					requestZalrefenAds();
					return;
				}
				StartCoroutine("setThumb");
			}
		}
	}

	private IEnumerator setThumb()
	{
		closePromoGame();
		www = new WWW(thumbURL);
		txtTitle.text = promoText;
		yield return www;
		// The panel is revealed only when the download reports full progress.
		if (www.progress == 1f)
		{
			imgPromo512.texture = www.texture;
			GetComponent<CanvasGroup>().alpha = 1f;
			thisCanv.enabled = true;
		}
	}

	public void requestZalrefenAds()
	{
	}

	public void showZalrefenAds()
	{
		closePromoGame();
	}

	public void goPromoGame()
	{
		closePromoGame();
	}

	public void closePromoGame()
	{
		GetComponent<CanvasGroup>().alpha = 0f;
		thisCanv.enabled = false;
		requestZalrefenAds();
	}
}
