using UnityEngine;

/*
 * AdSequence.cs is a snippet of code that determines which ad provider a game
 * should request and in what order.
 *
 * the property 'adSequence' is a list of AdNetworks, you can make a sequence of any of 
 * the supported ad networks.
 * 
 * the property 'skipFirst' indicates whether the game should skip showing an ad the very
 * first time the player reaches an appropriate place in the game.
 *
 * 'failOver' and 'failOver2' are properties that determine what ad provider to use
 * if one fails to deliver an ad for some reason or another
 */
[System.Serializable]
public class AdSequence {

	private AdSequence(){
	}

	[HideInInspector]
	public string friendlyName;
	public AdNetwork[] adSequence;
	public bool skipFirst;
	public AdNetwork failOver;
	public AdNetwork failOver2;
	/// <summary>
	/// Index of the next entry in adSequence. ShowSequence reads it, then advances it modulo the
	/// array length, so it stays within 0 to length minus 1.
	/// </summary>
	[HideInInspector]
	public int Count;

	/// <summary>
	/// While both this and skipFirst are true, ShowSequence shows nothing and Count does not
	/// advance.
	/// </summary>
	public bool IsFirst = false;//controls if a seq should show on the first encounter

}
