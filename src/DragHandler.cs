/*
 * Handles touch on one card in the hand. A drag, or a selection held for 0.5 s in Update, starts a
 * card drag and records it in GameManager's shared fields: selected card, start position, drag
 * card and drop permission. On release DisableDrag sends the card back to its start and parent
 * unless a CardSlot drop has set isPlacedOnSlot. A press that comes while GameManager.isFingerDown
 * is already set counts as a second finger: it revokes this handler's permission and cancels any
 * drag in progress.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragHandler : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler {

	public int handsCardIndex = -1;
	bool canDrag = true;
	Camera _inputCamera;
	public Card card;
	public Vector3 _tempPos;
	Vector3 _tempPos2;
	Vector3 lastTouchPosition;
	public float startClickTime;
	public float firstClickTime = -1;
	public Vector3 firstTouchPosition;
	public bool isInDragCard;
	public bool isSelected;
	public bool isWaitForDouble;
	public bool isBeginDrag;
	public bool dragPermission;
	float _z;
	public ScrollRect scrollRect;
	public bool fingerPermision = true;
	bool disabledPointing;

	void Awake () 
	{
		_inputCamera = Camera.main;
	} // Awake Function



	void Start () 
	{
	} // Start Function



	void Update () 
	{
		// Hold path. isSelected is cleared at once, so it fires once per selection. Example: with
		// startClickTime = 3.2 it starts from Time.time 3.7.
		if (isSelected && Time.time - startClickTime >= 0.5f && 
		    !isInDragCard && !disabledPointing && dragPermission&&GameManager.Instance.CanPlay () && GameManager.Instance.CanDrag (card)) 
		{
			
			isSelected = false;
			
			GameManager.Instance.isPlacedOnSlot = false;
			GameManager.Instance.lastCardSelectedHandsCardIndex = card.handsCardIndex;
			GameManager.Instance.lastItemSelectedFirstPosition = transform.position;
			GameManager.Instance.lastCardSelected = card;
			GameManager.Instance.lastSelectedCardGameObject = gameObject;
			isInDragCard = true;
			GameManager.Instance.isInDragging = true;
			GameManager.Instance.dragCard = card;
			GameManager.Instance.BoldCard (card);
			card.EnableDragMode ();

			// CanPlaceCard decides whether CardSlot.OnDrop will accept this card; if not, noPic is
			// shown and dropPermision is left false.
			if (GameManager.Instance.CanPlaceCard(card))
			{
				GameManager.Instance.dropPermision = true;
			} // if
			else
			{ 
				GameManager.Instance.noPic.SetActive(true);
				GameManager.Instance.dropPermision = false;
			} // else
	
			transform.position = lastTouchPosition;
		} // if
	} // Update Function



	public void OnBeginDrag (PointerEventData eventData)
	{
		if (GameManager.Instance.CanPlay () && GameManager.Instance.CanDrag (card) && dragPermission) 
		{
			_z = transform.position.z;
			isBeginDrag = true;
		} // if
	} // OnBeginDrag Function



	public void OnDrag (PointerEventData eventData)
	{
		// lastTouchPosition is updated even when dragging is not allowed, so a later hold can
		// still move the card to the finger. z is copied from the card so that the converted point
		// does not change the card's depth.
		lastTouchPosition = _inputCamera.ScreenToWorldPoint(eventData.position);
		lastTouchPosition.z = transform.position.z;
		
		if (GameManager.Instance.CanPlay () && GameManager.Instance.CanDrag (card) && dragPermission && canDrag) 
		{
			_tempPos = _inputCamera.ScreenToWorldPoint(eventData.position);
			_tempPos.z = transform.position.z;
			// The first allowed drag frame does the same setup as the hold path in Update.
			if (!isInDragCard) 
			{
				GameManager.Instance.dragCard = card;
				GameManager.Instance.isInDragging = true;
				isInDragCard = true;
				GameManager.Instance.BoldCard (card);
				card.EnableDragMode ();
				
				if (GameManager.Instance.CanPlaceCard(card))
					GameManager.Instance.dropPermision = true;
				else
				{
					GameManager.Instance.dropPermision = false;
					GameManager.Instance.noPic.SetActive (true);
				} // else
				
				GameManager.Instance.isPlacedOnSlot = false;
				canDrag = true;
				GameManager.Instance.lastCardSelectedHandsCardIndex = card.handsCardIndex;
				GameManager.Instance.lastItemSelectedFirstPosition = transform.position;
				GameManager.Instance.lastCardSelected = card;
				GameManager.Instance.lastSelectedCardGameObject = gameObject;
				firstTouchPosition = _inputCamera.ScreenToWorldPoint (eventData.position);

			} // if

			if (isInDragCard) {
				transform.position = _tempPos;
			}
				
		} // if 
	} // OnDrag Function



	public void OnEndDrag (PointerEventData eventData)
	{
		DisableDrag ();
	} // OnEndDrag Function



	/// <summary>
	/// Always clears isSelected and hides noPic. If the drag was permitted, a card that is being
	/// dragged and was not placed on a slot gets its parent back and returns to its start position,
	/// and then the shared drag state is cleared.
	/// </summary>
	public void DisableDrag()
	{
		isSelected = false;
		
		GameManager.Instance.noPic.SetActive (false);
		
		if (canDrag && dragPermission) 
		{
			if (!GameManager.Instance.isPlacedOnSlot && isInDragCard) {
				card.DisableDragMode();
			}

			if (isInDragCard && !GameManager.Instance.isPlacedOnSlot)
				transform.position = GameManager.Instance.lastItemSelectedFirstPosition;
			else
				myprint ("select");

			isInDragCard = false;
			isBeginDrag = false;
			myprint ("!");
			
			GameManager.Instance.dragCard = null;
			GameManager.Instance.isInDragging = false;
		} // if
	}



	public void GoGuardToHandPlayer1(int guardIndex, float _delayTime)
	{
	} // GoGuardToHandPlayer1 FUnction



	

	public void OnPointerDown (PointerEventData eventData)
	{
		// Second finger: revokes this handler's permission and clears isFingerDown. If a drag is
		// running, it moves GameManager's drag card, which may belong to another handler, back to
		// its start.
		if (GameManager.Instance.isFingerDown)
		{
			dragPermission = false;
			GameManager.Instance.isFingerDown = false;
			if (GameManager.Instance.isInDragging)
			{
				GameManager.Instance.DisableAllDrag();
				myprint ("EE");
				isSelected = false;
				GameManager.Instance.dragCard.transform.position = GameManager.Instance.lastItemSelectedFirstPosition;
				GameManager.Instance.dragCard = null;
				GameManager.Instance.isInDragging = false;
				isInDragCard = false;
			} // if
			return;
		} // if
		// First finger: sets isFingerDown, then grants permission only when CanPlay is true and no
		// drag is already running.
		fingerPermision = true;
		GameManager.Instance.isFingerDown = true;
		// A long press that never moves is moved by Update to the point pressed.
		lastTouchPosition = _inputCamera.ScreenToWorldPoint(eventData.position);
		lastTouchPosition.z = transform.position.z;
		
		disabledPointing = false;
		myprint("Q");
		isInDragCard = false;
		if (!GameManager.Instance.CanPlay())
		{
			dragPermission = false;
			return;
		} // if
		else
		{
			dragPermission = true;
		} // else 
		
		if (GameManager.Instance.isInDragging)
		{
			dragPermission = false;
			return;
		} // if
		
	} // OnPointerDown Function
	
	public void OnPointerUp (PointerEventData eventData)
	{
		// If isFingerDown has already been cleared, for example by the second-finger path, the
		// release is ignored.
		if (fingerPermision && GameManager.Instance.isFingerDown) {
			GameManager.Instance.isFingerDown = false;
			fingerPermision = true;
		} // if
		else {
			return;
		} // else
		// A long press released without moving gets no end-drag event.
		if (isInDragCard && !isBeginDrag)
			DisableDrag ();
		myprint(canDrag);
		myprint(GameManager.Instance.CanPlay());

		myprint ("ops8");
		
	} // OnPointerUp Function




	
	public void myprint(string s)
	{
	} // myprint FUnction



	public void myprint(int s)
	{
	} // myprint FUnction
	
	

	public void myprint(bool s)
	{
	} // myprint FUnction

} // DragHandler Class
