/*
 * On start, fetches an ads-settings XML from a URL chosen by platform and sets the public
 * adsEnabling flag from the entry that matches this app. Singleton handling mirrors ZalrefenSdk:
 * the first instance persists and later copies destroy themselves. Start waits for the download,
 * reads the ad count, then walks the game entries.
 */
using System.Collections;
using System.Xml;
using UnityEngine;


//this class reads the ads settings from the studio's server (if available)
public class ZalrefenServerAds : MonoBehaviour {

    //serveer url
    private string crossPromoXMLUrlIOS = "http://ads.example/adsettings/ios_ads_settings.xml";
    private string crossPromoXMLUrlWeb = "http://ads.example/adsettings/ios_ads_settings.xml";
	private string crossPromoXMLUrlAndroid = "http://ads.example/adsettings/ios_ads_settings.xml";

    public bool adsEnabling;

	private static ZalrefenServerAds _instance;
	
	
	void Awake() {
        if (_instance == null) {
			_instance = this;
            DontDestroyOnLoad(this);
        } else {
            if (this != _instance) {
                Destroy(this.gameObject);
            }
        }
    }
	
	public static ZalrefenServerAds Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType<ZalrefenServerAds>();
                if (_instance && _instance.gameObject)
                    DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

	private int id;
	private string promoText;
	private string adsValue;
	/// <summary>
	/// Upper limit for pickGame, overwritten by the XML count when one is present.
	/// </summary>
	private int countAds = 3;
    /// <summary>
    /// Static, so its value carries over between fetches and instances; ProcessGames increments it.
    /// </summary>
    public static double pickGame ;
    
    IEnumerator Start()
    {
        WWW XMLData;
        if (Application.platform == RuntimePlatform.Android)
        {
            XMLData = new WWW(crossPromoXMLUrlAndroid);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            XMLData = new WWW(crossPromoXMLUrlIOS);
        }
        else
        {
            XMLData = new WWW(crossPromoXMLUrlWeb);
        }
        //important to pause the app until xml returns
        yield return XMLData;

        // On a download error nothing is parsed, and adsEnabling keeps its Inspector value.
        if (XMLData.error == null)
        {
            XmlDocument xmldoc = new XmlDocument();
            // A null resolver stops the document from fetching external resources while it loads.
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(XMLData.text);

            //parse counts
			ProcessGamesCount(xmldoc.SelectNodes("games/count"));
			
			ProcessGames(xmldoc.SelectNodes("games/game")); 
			
        }
        else
        {
            Debug.Log("Zalrefen icon ERROR: " + XMLData.error);
        }


    }

	/// <summary>
	/// Each count node overwrites countAds, so the last one wins; a missing or non-numeric id
	/// attribute throws.
	/// </summary>
	void ProcessGamesCount(XmlNodeList nodes) {
		foreach (XmlNode node in nodes){
			countAds = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
		}
	}

	//process the game list
	void ProcessGames(XmlNodeList nodes) {
		 
	    // pickGame rises by one per game node until it reaches countAds, then is compared with
	    // that node's id. Example: countAds 3 and ids 1, 2, 3, starting from pickGame 0, give a
	    // match at every node. For a matched node, a bundleId containing this app's identifier
	    // sets adsEnabling from adsEnabled and ends the loop, with only the exact text "false"
	    // disabling ads. Any other bundleId sets adsEnabling true and continues.
	    foreach (XmlNode node in nodes)
	    {
	        if (pickGame < countAds) {	
				pickGame++;
			}
			
			Debug.Log("id : "+pickGame);
						
			//match the picked game with xml id
			if (pickGame == System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value)) {
				promoText = node.SelectSingleNode("bundleId").InnerText;
					
				if(promoText.Contains(Application.identifier))
				{
					Debug.Log ("Bundle Identifier matched");
					adsValue = node.SelectSingleNode("adsEnabled").InnerText;
					if (adsValue == "false") {
						//disable the ads, server said no ads
						adsEnabling = false;
						return;
					}
					adsEnabling = true;
					return;
				} 
				else {
					Debug.Log ("finding next game id");
					Debug.Log ("game not found so enablind default ads true");
					adsEnabling = true;
				}
			}
	        
	    }
	}
	
}
