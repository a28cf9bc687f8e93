// Stand-in for the house-ad network: there is no ad server here, so no ad is ever ready.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum AdType { Special }

public class AnanasAd {
	public AdType type;
	public Sprite image;
} // AnanasAd Class

public class Ananas : MonoBehaviour {

	public static List<AnanasAd> ads = new List<AnanasAd> ();
	public static List<AnanasAd> fullscreenads = new List<AnanasAd> ();
	public bool adsReady;
	public int currentAd;
	public int currentFullScreenAd;

	public IEnumerator StartShowingAds()
	{
		// No ad server answers, so loading ends at once with nothing ready.
		adsReady = false;
		yield break;
	} // StartShowingAds Function

	public void RandomAds()
	{
		currentAd = Random.Range (0, ads.Count);
		currentFullScreenAd = Random.Range (0, fullscreenads.Count);
	} // RandomAds Function

	public void FullScreenAdClicked()
	{
		Debug.Log ("Ananas: full-screen ad clicked");
	} // FullScreenAdClicked Function

} // Ananas Class
