using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The "Main" scene's short messages: type 1 is a notice, 2 a warning. A newer toast replaces the
/// one showing.
/// </summary>
public class ToastManager : MonoBehaviour {

	private static ToastManager _instance = null;
	public static ToastManager Instance
	{
		get {return _instance;}
	} // Instance Function

	public GameObject toast;
	public Text toastText;
	public Image toastBackground;
	public Color noticeColor;
	public Color warningColor;
	int _toastNumber;

	void Awake ()
	{
		_instance = this;
	} // Awake Function

	public void ShowToast(string text, int type, float seconds)
	{
		toastText.text = TextManager.Instance.GetPersianTextWithEnter (text, 30);
		if (type == 1)
			toastBackground.color = noticeColor;
		else
			toastBackground.color = warningColor;
		toast.SetActive (true);
		_toastNumber++;
		StartCoroutine (HideToast (_toastNumber, seconds));
	} // ShowToast Function

	IEnumerator HideToast(int number, float seconds)
	{
		yield return new WaitForSeconds (seconds);
		// Only the newest toast hides it.
		if (number == _toastNumber)
			toast.SetActive (false);
	} // HideToast Function

} // ToastManager Class
