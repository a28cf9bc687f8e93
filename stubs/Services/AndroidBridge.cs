// Stand-in for the phone's side (the Android bridge): the store page, sharing, video ads and
// in-app billing. Nothing opens here; a purchase is never paid, so nothing is bought.
using UnityEngine;

public class AndroidBridge : MonoBehaviour {

	private static AndroidBridge _instance = null;
	public static AndroidBridge Instance
	{
		get {return _instance;}
	} // Instance Function

	void Awake ()
	{
		_instance = this;
	} // Awake Function

	public void Rate(string url)
	{
		Debug.Log ("AndroidBridge: would open " + url);
	} // Rate Function

	public void SendAPK(string package)
	{
		Debug.Log ("AndroidBridge: would share " + package);
	} // SendAPK Function

	public void requestAd(int zone, bool cached)
	{
		// No ad network here: the request is never filled.
		Debug.Log ("AndroidBridge: no video ad for zone " + zone);
	} // requestAd Function

	public void ShowAd(int zone)
	{
		Debug.Log ("AndroidBridge: no video ad to show");
	} // ShowAd Function

	public void DoPurchase(string sku, bool consumable)
	{
		// Unpaid: no flag or coin changes.
		Debug.Log ("AndroidBridge: " + sku + " not paid");
	} // DoPurchase Function

} // AndroidBridge Class
