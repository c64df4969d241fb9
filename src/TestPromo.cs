/*
 * Button handlers that forward show and request calls to the first CrossPromo in the scene.
 */
using UnityEngine;

public class TestPromo : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void btnZalrefenShowAds()
	{
		FindObjectOfType<CrossPromo>().showZalrefenAds();
	}

	public void btnZalrefenRequestAds()
	{
		FindObjectOfType<CrossPromo>().requestZalrefenAds();
	}
}
