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
		Object.FindObjectOfType<CrossPromo>().showZalrefenAds();
	}

	public void btnZalrefenRequestAds()
	{
		Object.FindObjectOfType<CrossPromo>().requestZalrefenAds();
	}
}
