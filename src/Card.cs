/*
 * A card in the UI that animates itself. Its coroutines set a target, per-second rates and a
 * remaining time, and Update moves position, scale and rotation by those rates each frame while
 * one of three mode flags is set. GoToPositionWithScale slides, scales and turns the card about z.
 * The two flip coroutines rotate it about y in two halves and switch the back image at the
 * midpoint. The Put and Place coroutines chain a move with a face-up flip. EnableDragMode and
 * DisableDragMode move the card to and from GameManager's drag parent. bigger and biggest rank
 * cards using GameManager.Instance.hokm and the cards on the field.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Card : MonoBehaviour {

	public bool isActive = true;
	public Player player;
	public Player friend;
	public int id;
	public Image image;
	public Image back;
	public CardType type;
	public int number;
	public int handsCardIndex;
	bool isInMove;
	public float firstZRotation;
	/// <summary>
	/// Seconds left in the current Update-driven animation; once it reaches zero Update snaps to
	/// the targets.
	/// </summary>
	float _moveTime;
	Vector3 _tempRotation;
	Vector3 _tempPos;
	/// <summary>
	/// co_rotate, co_x, co_y and co_drawScale are shared by all three Update modes, and each
	/// coroutine overwrites them before it sets its flag, so the animation started last owns them.
	/// </summary>
	public float co_rotate;
	bool isInRotate;
	bool isInGoToPosition;
	float targetScale;
	Transform _transform;
	public bool isInRotateMammad1;
	Vector3 _tempScale;
	public Vector3 targetPosition;
	public Vector3 targetRotation;
	public Vector3 firstPosition;
	public float co_drawScale;
	public bool isInRotateMammad2;
	public float co_x;
	public float firstScale;
	public float co_y;
	
	void Awake () 
	{
		_transform = transform;
		// The back sprite is read once, at Awake, from UserData's list at the index currentBack.
		back.sprite = UserData.Instance.backSprite[UserData.Instance.currentBack];
	} // Awake Function
	
	
	/// <summary>
	/// Puts the card back under the parent that EnableDragMode saved in GameManager.dragLastParent
	/// and resets x and y scale to 1; it relies on that earlier call having stored the parent.
	/// </summary>
	public void DisableDragMode()
	{
		print ("badesham inast?");
		transform.SetParent(GameManager.Instance.dragLastParent);
		print ("badesham inast?1");
		Vector3 sc = transform.localScale;
		sc.x = 1f;
		sc.y = 1f;
		transform.localScale = sc;
	} // DisableDragMode Function



	/// <summary>
	/// Enlarges the card to 1.1, saves its parent in GameManager.dragLastParent, moves it under
	/// dragParent and sets its local z to 0 in that parent.
	/// </summary>
	public void EnableDragMode()
	{
		Vector3 sc = transform.localScale;
		sc.x = 1.1f;
		sc.y = 1.1f;
		transform.localScale = sc;
		GameManager.Instance.dragLastParent = transform.parent;
		transform.SetParent(GameManager.Instance.dragParent);
		_tempPos = _transform.localPosition;
		_tempPos.z = 0;
		_transform.localPosition = _tempPos;
	} // EnableDragMode Function


	
	void Update () 
	{
		// Flip first half. The flags are checked in order, so if more than one is set only the
		// first runs. The flip coroutines clear this flag after half of _animTime, while _moveTime
		// is set to the whole time, so that coroutine ends the half before this branch would snap.
		if (isInRotateMammad1) 
		{
			_tempPos = _transform.position;
			_tempScale = _transform.localScale;
			_tempRotation = _transform.eulerAngles;
			
			_moveTime -= Time.deltaTime;
			
			_tempPos.x += co_x * Time.deltaTime;
			_tempPos.y += co_y * Time.deltaTime;
			_tempScale.x += co_drawScale * Time.deltaTime;
			_tempScale.y += co_drawScale * Time.deltaTime;
			_tempRotation.y += co_rotate * Time.deltaTime;
			
			// On the final frame, position, scale and y rotation are set to the targets, which
			// removes any overshoot from a long frame.
			if (_moveTime <= 0)
			{
				_tempPos.x = targetPosition.x;
				_tempPos.y = targetPosition.y;
				
				_tempScale.x = targetScale;
				_tempScale.y = targetScale;
				
				_tempRotation.y = targetRotation.y;
				
				isInRotateMammad1 = false;
			} // if
			
			_transform.localScale = _tempScale;
			_transform.position = _tempPos;
			_transform.eulerAngles = _tempRotation;
		} // if
		else if (isInRotateMammad2) 
		{
			_tempPos = _transform.position;
			_tempScale = _transform.localScale;
			_tempRotation = _transform.eulerAngles;
			
			_moveTime -= Time.deltaTime;
			
			_tempPos.x += co_x * Time.deltaTime;
			_tempPos.y += co_y * Time.deltaTime;
			_tempScale.x += co_drawScale * Time.deltaTime;
			_tempScale.y += co_drawScale * Time.deltaTime;
			_tempRotation.y += co_rotate * Time.deltaTime;
			
			if (_moveTime <= 0)
			{
				_tempPos.x = targetPosition.x;
				_tempPos.y = targetPosition.y;
				
				_tempScale.x = targetScale;
				_tempScale.y = targetScale;
				
				_tempRotation.y = targetRotation.y;
				
				isInRotateMammad2 = false;
			} // if
			
			_transform.localScale = _tempScale;
			_transform.position = _tempPos;
			_transform.eulerAngles = _tempRotation;
		} // else if
		else if (isInGoToPosition) 
		{
			_tempPos = _transform.position;
			_tempScale = _transform.localScale;
			
			_moveTime -= Time.deltaTime;
			
			_tempRotation = _transform.eulerAngles;
			// This mode turns about z, in the card's own plane, unlike the y turn of the flips.
			_tempRotation.z += co_rotate * Time.deltaTime;
			
			_tempPos.x += co_x * Time.deltaTime;
			_tempPos.y += co_y * Time.deltaTime;
			_tempScale.x += co_drawScale * Time.deltaTime;
			_tempScale.y += co_drawScale * Time.deltaTime;
			
			_tempRotation = _transform.eulerAngles;
			_tempRotation.z += co_rotate * Time.deltaTime;
			
			
			// The z rotation is not snapped here; GoToPositionWithScale writes the final angle
			// after its wait.
			if (_moveTime <= 0)
			{
				_tempPos.x = targetPosition.x;
				_tempPos.y = targetPosition.y;
				
				_tempScale.x = targetScale;
				_tempScale.y = targetScale;
				
				isInGoToPosition = false;
			} // if
			
			_transform.eulerAngles = _tempRotation;
			_transform.localScale = _tempScale;
			_transform.position = _tempPos;
		} // else if
	} // Update Function



	/// <summary>
	/// Random.Range with integers excludes the upper bound, so the end tilt is a whole number of
	/// degrees from -7 to 6.
	/// </summary>
	public IEnumerator PlaceCardFromOtherPlayer(Vector3 _endPosition, float scale, float moveTime) 
	{
		SoundManager.Instance.PlayShoveSound ();
		yield return StartCoroutine (GoToPositionWithScale (_endPosition, scale, moveTime, Random.Range (-7, 7)));
		yield return StartCoroutine (RotateToShowAnimation (moveTime));
	} // PlaceCardFromOtherPlayer Function
	
	
	
	public IEnumerator PutCardToSetHokm(Vector3 _endPosition, float scale, float moveTime) 
	{
		SoundManager.Instance.PlayShoveSound ();
		yield return StartCoroutine (GoToPositionWithScale (_endPosition, scale, moveTime, 0));
		yield return StartCoroutine (RotateToShowAnimation (moveTime));
	} // PutCardToSetHokm Function



	public IEnumerator PutCardToHand(Vector3 _endPosition, float scale, float moveTime, float endRotation = 0) 
	{
		SoundManager.Instance.PlayShoveSound ();
		yield return StartCoroutine (GoToPositionWithScale (_endPosition, scale, moveTime, endRotation));
		yield return StartCoroutine (RotateToShowAnimation (moveTime));
	} // PutCardToHand Function
	
	/// <summary>
	/// Scales to scale in half of moveTime and then back to the starting x scale in the other half.
	/// Each call passes the card's current position, so the card does not move.
	/// </summary>
	public IEnumerator BoldCard(float scale, float moveTime) 
	{
		float startScale = transform.localScale.x;
		yield return StartCoroutine (GoToPositionWithScale (transform.position, scale, moveTime/2f, 0));
		yield return StartCoroutine (GoToPositionWithScale (transform.position, startScale, moveTime/2f, 0));
	} // BoldCard Function
	
	
	
	/// <summary>
	/// Sets the targets and rates for the Update mode, waits moveTime while Update moves the card,
	/// then clears the flag and writes the exact final position, z angle and x/y scale. The scale
	/// rate uses only the x scale, so x and y are treated as equal.
	/// </summary>
	public IEnumerator GoToPositionWithScale(Vector3 _endPosition, float scale, float moveTime, float endRotation = 0) 
	{
		isInGoToPosition = true;
		firstPosition = _transform.position;
		
		targetPosition = _endPosition;
		
		targetScale = scale;
		
		co_drawScale = (scale-transform.localScale.x)/moveTime;
		
		_moveTime = moveTime;
		
		co_x = (targetPosition.x - firstPosition.x) / moveTime;
		co_y = (targetPosition.y - firstPosition.y) / moveTime;
		
		// eulerAngles.z reads back in 0..360, so angles above 310 are moved down by 360 to turn
		// the short way. Example: going from 355 to 0 becomes -5 to 0, a rate of +5/moveTime
		// instead of -355/moveTime.
		if (endRotation > 310)
			endRotation -= 360;
		
		float currentRotation = _transform.eulerAngles.z;
		if (currentRotation > 310)
			currentRotation -= 360;
		
		co_rotate = (endRotation - currentRotation) / moveTime;
		
		yield return new WaitForSeconds (moveTime);
		
		isInGoToPosition = false;
		
		_transform.position = targetPosition;
		
		targetRotation = _transform.eulerAngles;
		targetRotation.z = endRotation;
		
		_transform.eulerAngles = targetRotation;
		
		_tempScale = _transform.localScale;
		_tempScale.x = targetScale;
		_tempScale.y = targetScale;
		
		_transform.localScale = _tempScale;
	} // GoToPositionWithScale Function



	public void RotateToFront()
	{
		back.gameObject.SetActive (false);
	} // RotateToFront Function



	public void RotateToBack()
	{
		back.gameObject.SetActive (true);
	} // RotateToBack Function



	/// <summary>
	/// Flips the card face up. In the first half it moves up and right by 0.3, grows by 10% and
	/// turns +90 about y so the card is edge-on. Then the back is hidden, and the second half goes
	/// back to the start position and scale while turning -90. Example: _animTime = 0.4 gives
	/// halves of 0.2 s, co_rotate = 450 degrees per second and co_x = 1.5 units per second.
	/// </summary>
	public IEnumerator RotateToShowAnimation(float _animTime)
	{
		firstPosition = _transform.position;
		
		targetPosition = _transform.position;
		targetPosition.x += 0.3f;
		targetPosition.y += 0.3f;
		
		firstScale = _transform.localScale.x;
		firstZRotation = _transform.eulerAngles.z;
		
		targetScale = firstScale + firstScale * 0.1f;
		
		co_x = (targetPosition.x - firstPosition.x) / (_animTime/2.0f);
		co_y = (targetPosition.y - firstPosition.y) / (_animTime/2.0f);
		co_drawScale = (targetScale - firstScale) / (_animTime/2.0f);
		co_rotate = 90 / (_animTime/2.0f);
		_moveTime = _animTime;
		
		isInRotateMammad1 = true;
		isInRotateMammad2 = false;
		
		yield return new WaitForSeconds (_animTime/2f);
		isInRotateMammad1 = false;
		RotateToFront();
		
		targetPosition = firstPosition;
		targetScale = firstScale;
		// The return rates are worked out from where the card actually ended after the first half,
		// not from the planned offset.
		co_x = (targetPosition.x - _transform.position.x) / (_animTime/2.0f);
		co_y = (targetPosition.y - _transform.position.y) / (_animTime/2.0f);
		co_drawScale = (targetScale - _transform.localScale.x) / (_animTime/2.0f);
		co_rotate = -90 / (_animTime/2.0f);
		_moveTime = _animTime;
		
		isInRotateMammad2 = true;
		
		yield return new WaitForSeconds (_animTime/2.0f);
		
		isInRotateMammad2 = false;
		
		// x and y rotation are reset to 0 and z goes back to its value at the start; position and
		// all three scale axes are restored.
		_tempRotation = Vector3.zero;
		_tempRotation.z = firstZRotation;
		_transform.eulerAngles = _tempRotation;
		_transform.position = firstPosition;
		_tempScale = _transform.localScale;
		_tempScale.x = firstScale;
		_tempScale.y = firstScale;
		_tempScale.z = firstScale;
		_transform.localScale = _tempScale;
	} // RotateToShowAnimation Function



	/// <summary>
	/// Same two-half flip as RotateToShowAnimation, but the back image is shown at the midpoint;
	/// the z scale is not reset at the end.
	/// </summary>
	public IEnumerator RotateToBackAnimation(float _animTime)
	{
		firstPosition = _transform.position;
		
		targetPosition = _transform.position;
		targetPosition.x += 0.3f;
		targetPosition.y += 0.3f;
		
		firstScale = _transform.localScale.x;
		firstZRotation = _transform.eulerAngles.z;
		
		targetScale = firstScale + firstScale * 0.1f;
		
		co_x = (targetPosition.x - firstPosition.x) / (_animTime/2.0f);
		co_y = (targetPosition.y - firstPosition.y) / (_animTime/2.0f);
		co_drawScale = (targetScale - firstScale) / (_animTime/2.0f);
		co_rotate = 90 / (_animTime/2.0f);
		_moveTime = _animTime;
		
		isInRotateMammad1 = true;
		isInRotateMammad2 = false;
		
		yield return new WaitForSeconds (_animTime/2f);
		isInRotateMammad1 = false;
		RotateToBack();
		
		targetPosition = firstPosition;
		targetScale = firstScale;
		co_x = (targetPosition.x - _transform.position.x) / (_animTime/2.0f);
		co_y = (targetPosition.y - _transform.position.y) / (_animTime/2.0f);
		co_drawScale = (targetScale - _transform.localScale.x) / (_animTime/2.0f);
		co_rotate = -90 / (_animTime/2.0f);
		_moveTime = _animTime;
		
		isInRotateMammad2 = true;
		
		yield return new WaitForSeconds (_animTime/2.0f);
		
		isInRotateMammad2 = false;
		
		_tempRotation = Vector3.zero;
		_tempRotation.z = firstZRotation;
		_transform.eulerAngles = _tempRotation;
		_transform.position = firstPosition;
		_tempScale = _transform.localScale;
		_tempScale.x = firstScale;
		_tempScale.y = firstScale;
		_transform.localScale = _tempScale;
	} // RotateToBackAnimation Function
	


	/// <summary>
	/// Whether this card ranks above c. A red joker returns true against anything, another red
	/// joker included. A black joker loses only to a red joker. Otherwise jokers in c win, then a
	/// card whose type is hokm beats one that is not. Two cards of the same type compare by number.
	/// Otherwise this card wins only if its type matches fieldCards[0], so this branch needs at
	/// least one field card. Example: neither card is hokm, this card has the type of the first
	/// field card with number 2, and c has another type with number 14: the result is true.
	/// </summary>
	public bool bigger(Card c)
	{
		if (type == CardType.RedJoker)
			return true;
		else if (type == CardType.BlackJoker)
		{
			if (c.type == CardType.RedJoker)
				return false;
			return true;
		}
		if (c.type == CardType.RedJoker || c.type == CardType.BlackJoker)
			return false;
		if (this.type == GameManager.Instance.hokm)
		{
			if (c.type != GameManager.Instance.hokm)
				return true;
		} // if
		if (c.type == GameManager.Instance.hokm)
		{
			if (this.type != GameManager.Instance.hokm)
				return false;
		} // if
		
		if (this.type == c.type)
			return (this.number > c.number);
		else if (this.type == GameManager.Instance.fieldCards[0].type)
			return true;
		else
			return false;
	} // bigger Function



	/// <summary>
	/// True when no other card on the field ranks above this one. The card is skipped by reference.
	/// An empty field gives true.
	/// </summary>
	public bool biggest()
	{
		for (int i=0; i<GameManager.Instance.fieldCards.Count; i++)
		{
			if (GameManager.Instance.fieldCards[i] != this && GameManager.Instance.fieldCards[i].bigger(this))
				return false;
		} // for i
		return true;
	} // biggest Function



} // Card Class
