// Stand-in for the banner-ad network: it only records whether a banner would show.
using UnityEngine;

public class AdadPlugin : MonoBehaviour {

	public bool bannerShown;

	public void EnableBannerAds()
	{
		bannerShown = true;
	} // EnableBannerAds Function

	public void DisableBannerAds()
	{
		bannerShown = false;
	} // DisableBannerAds Function

} // AdadPlugin Class
