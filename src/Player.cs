using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One seat at the table: its hand, the cards it won this hand, and the types it showed it has
/// none of. id is the seat index, 0 being the human.
/// </summary>
public class Player : MonoBehaviour {

	public int id;
	public List<Card> pcards = new List<Card> ();
	public List<Card> rafte = new List<Card> ();
	public bool[] nadare = new bool[7];
	public bool isSkiped;
	public AI ai = new AI ();

	/// <summary>
	/// How many cards of each type index the hand holds, jokers and None included.
	/// </summary>
	public int[] numOfTypes()
	{
		int[] types = new int[7];
		for (int i = 0; i < pcards.Count; i++)
		{
			types [(int)pcards [i].type]++;
		} // for i
		return types;
	} // numOfTypes Function

	public bool HasCardWithType(CardType type)
	{
		for (int i = 0; i < pcards.Count; i++)
		{
			if (pcards [i].type == type)
				return true;
		} // for i
		return false;
	} // HasCardWithType Function

} // Player Class
