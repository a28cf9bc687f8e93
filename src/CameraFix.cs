/*
 * Sets the orthographic camera so that a fixed world width fills the screen, works out per-second
 * rates for moves and zooms from the configured distances, and then turns off its own per-frame
 * updates. CanChange reports whether any of the four move flags is set. ShakeCamera jitters the
 * camera around the position recorded in Start. Every shake step and the final reset measure from
 * firstPosition, so a shake leaves the camera where Start found it, not where it was when the
 * shake began.
 */
using UnityEngine;
using System.Collections;

public class CameraFix : MonoBehaviour {

	/// <summary>
	/// Width in world units that should span the screen; the orthographic size is derived from it
	/// in Start.
	/// </summary>
	public float fixedWidth;
	public float currentWidth;
	public float zoomWidth;
	public float height;
	public float x;
	public bool isInZoom;
	public bool isInMoveToUp;
	public bool isInZoomBack;
	public bool isInMoveToDown;
	public bool isInMoveToCenterFromDown;
	public bool isInMoveToCenterFromUp;
	public bool isGameScene;
	public float timeDuration;
	public float zoomSpeed;
	public float moveSpeed;
	public Vector3 firstPosition;
	public float temp;
	public float co_x;
	public float co_y;
	public float co_z;
	public Vector3 tempPosition;
	public bool endOfGame = true;

	// Use this for initialization
	void Start () {
		// Each rate is a distance divided by timeDuration, made non-negative by Abs. Example: x =
		// 3 and timeDuration = 0.5 give co_x = 6 units per second.
		co_x = Mathf.Abs (x/timeDuration);
		co_y = Mathf.Abs (height/timeDuration);
		co_z = Mathf.Abs ((fixedWidth - zoomWidth) / timeDuration);

		currentWidth = fixedWidth;
		firstPosition = transform.position;
		// orthographicSize is half the visible height, so the width is divided by aspect and then
		// by 2. Example: width 10 on a 16:9 screen (aspect about 1.78) gives a size of about 2.81,
		// a visible height of about 5.62 and a visible width of 10.
		Camera.main.orthographicSize = currentWidth / Camera.main.aspect / 2.0f;
		// The shared MainManager sets up the screen only outside the game scene.
		if(!isGameScene){
			MainManager.Instance.SetScreen();
		}
		// Turning the component off stops Update calls, but coroutines started on it, such as
		// ShakeCamera, keep running.
		enabled = false;
	} // Start Function 



	void Update () 
	{
	} // Update Function



	/// <summary>
	/// Only the four move flags block a change; isInZoom and isInZoomBack are not checked, so a
	/// zoom on its own does not.
	/// </summary>
	public bool CanChange()
	{
		if (isInMoveToCenterFromDown || isInMoveToCenterFromUp || isInMoveToDown || isInMoveToUp)
			return false;
		return true;
	}



	public void print222(string s)
	{
	}



	/// <summary>
	/// Plays the impact sound, then ten times places the camera at firstPosition plus random x and
	/// y offsets in [-0.15, 0.15] and waits 0.015 s; z is never changed. WaitForSeconds resumes on
	/// a frame, so the shake lasts at least about 0.15 s.
	/// </summary>
	public IEnumerator ShakeCamera () {
		SoundManager.Instance.StartImpactSound ();
		
		Vector3 tempVector3;

		tempVector3 = firstPosition;
		tempVector3.x = tempVector3.x + Random.Range (-0.15f, 0.15f);
		tempVector3.y = tempVector3.y + Random.Range (-0.15f, 0.15f);
		transform.position = tempVector3;
		yield return new WaitForSeconds (0.015f);
		
		tempVector3 = firstPosition;
		tempVector3.x = tempVector3.x + Random.Range (-0.15f, 0.15f);
		tempVector3.y = tempVector3.y + Random.Range (-0.15f, 0.15f);
		transform.position = tempVector3;
		yield return new WaitForSeconds (0.015f);
		
		tempVector3 = firstPosition;
		tempVector3.x = tempVector3.x + Random.Range (-0.15f, 0.15f);
		tempVector3.y = tempVector3.y + Random.Range (-0.15f, 0.15f);
		transform.position = tempVector3;
		yield return new WaitForSeconds (0.015f);
		
		tempVector3 = firstPosition;
		tempVector3.x = tempVector3.x + Random.Range (-0.15f, 0.15f);
		tempVector3.y = tempVector3.y + Random.Range (-0.15f, 0.15f);
		transform.position = tempVector3;
		yield return new WaitForSeconds (0.015f);
		
		tempVector3 = firstPosition;
		tempVector3.x = tempVector3.x + Random.Range (-0.15f, 0.15f);
		tempVector3.y = tempVector3.y + Random.Range (-0.15f, 0.15f);
		transform.position = tempVector3;
		yield return new WaitForSeconds (0.015f);
		
		tempVector3 = firstPosition;
		tempVector3.x = tempVector3.x + Random.Range (-0.15f, 0.15f);
		tempVector3.y = tempVector3.y + Random.Range (-0.15f, 0.15f);
		transform.position = tempVector3;
		yield return new WaitForSeconds (0.015f);
		
		tempVector3 = firstPosition;
		tempVector3.x = tempVector3.x + Random.Range (-0.15f, 0.15f);
		tempVector3.y = tempVector3.y + Random.Range (-0.15f, 0.15f);
		transform.position = tempVector3;
		yield return new WaitForSeconds (0.015f);
		
		tempVector3 = firstPosition;
		tempVector3.x = tempVector3.x + Random.Range (-0.15f, 0.15f);
		tempVector3.y = tempVector3.y + Random.Range (-0.15f, 0.15f);
		transform.position = tempVector3;
		yield return new WaitForSeconds (0.015f);
		
		tempVector3 = firstPosition;
		tempVector3.x = tempVector3.x + Random.Range (-0.15f, 0.15f);
		tempVector3.y = tempVector3.y + Random.Range (-0.15f, 0.15f);
		transform.position = tempVector3;
		yield return new WaitForSeconds (0.015f);
		
		tempVector3 = firstPosition;
		tempVector3.x = tempVector3.x + Random.Range (-0.15f, 0.15f);
		tempVector3.y = tempVector3.y + Random.Range (-0.15f, 0.15f);
		transform.position = tempVector3;
		yield return new WaitForSeconds (0.015f);
		
		// Puts the camera back exactly at its start so that no offset from the last step is left.
		transform.position = firstPosition;
	}

} // CameraFix Class
