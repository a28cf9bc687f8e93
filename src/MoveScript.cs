using UnityEngine;
using System.Collections;

/// <summary>
/// Moves its object to a position and x/y scale over a time, frame by frame.
/// </summary>
public class MoveScript : MonoBehaviour {

	public IEnumerator GoToPositionWithScale(Vector3 end, float scale, float moveTime)
	{
		Vector3 start = transform.position;
		Vector3 startScale = transform.localScale;
		Vector3 _v;
		for (float t = 0; t < moveTime; t += Time.deltaTime)
		{
			float k = t / moveTime;
			_v = start;
			_v.x += (end.x - start.x) * k;
			_v.y += (end.y - start.y) * k;
			_v.z += (end.z - start.z) * k;
			transform.position = _v;
			_v = transform.localScale;
			_v.x = startScale.x + (scale - startScale.x) * k;
			_v.y = startScale.y + (scale - startScale.y) * k;
			transform.localScale = _v;
			yield return null;
		} // for t
		// The last frame ends exactly at the target.
		transform.position = end;
		_v = transform.localScale;
		_v.x = scale;
		_v.y = scale;
		transform.localScale = _v;
	} // GoToPositionWithScale Function

} // MoveScript Class
