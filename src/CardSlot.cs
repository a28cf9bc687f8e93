/*
 * A drop target for dragged cards. When the card dropped is both GameManager's selected card and
 * its drag card, and a drop is allowed, a base slot starts a swap with the field card at this
 * slot's ID, and any other slot starts a normal placement. Either way the shared drag state is
 * then cleared. Awake creates the card stack.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class CardSlot : MonoBehaviour, IDropHandler {

	public int playerID;
	public int ID;
	public Stack<Card> cards;
	public Card currentCard;
	public bool hasCard;
	public float enchantmentHeight;
	public bool isDownSlot;
	public Player player;
	public bool isBase;
	public Vector3 firstPosition;
	public Vector3 targetPosition;
	public bool isInCorrect;
	public float co_x;
	public float co_y;
	Vector3 _tempPosition;
	public GameObject border;
	int _sign;
	Vector3 _temp;
	Transform _transform;
	
	void Awake () 
	{
		cards = new Stack<Card> ();
		_transform = transform;
	} // Awake Function
	
	void Update () 
	{
		
	} // Update Function



	public void OnDrop (PointerEventData eventData)
	{
		// Every condition is nested, and if any fails nothing changes here, which leaves the card
		// for DragHandler.DisableDrag to send back.
		if (GameManager.Instance.lastCardSelected != null && GameManager.Instance.CanPlay ()) 
		{
			
			if (GameManager.Instance.isInDragging &&
			    GameManager.Instance.dragCard != null && GameManager.Instance.dragCard == GameManager.Instance.lastCardSelected) 
			{
				
				if (GameManager.Instance.isInDragging &&
				    GameManager.Instance.dropPermision)
				{
					if (isBase) 
					{
						// For base slots ID indexes GameManager.fieldCards, so it must be within
						// that list.
						GameManager.Instance.DisableAllDrag ();
						StartCoroutine (GameManager.Instance.SwapCard (GameManager.Instance.lastCardSelected, GameManager.Instance.fieldCards [ID]));
						GameManager.Instance.dragCard = null;
						GameManager.Instance.isInDragging = false;
						// The event system sends the drop before the end-drag, so setting
						// isPlacedOnSlot here stops DisableDrag from moving the card back to its
						// start.
						GameManager.Instance.isPlacedOnSlot = true;
						GameManager.Instance.isFingerDown = false;
					} // if
					else
					{
						GameManager.Instance.DisableAllDrag ();
						StartCoroutine (GameManager.Instance.PlaceCard (GameManager.Instance.lastCardSelected));
						GameManager.Instance.dragCard = null;
						GameManager.Instance.isInDragging = false;
						GameManager.Instance.isPlacedOnSlot = true;
						GameManager.Instance.isFingerDown = false;
					}
				} // if
			} // if 
		} // if
	}  // OnDrop Function
	
	public void print222(string s)
	{
	}
	
} // CardSlot Class
