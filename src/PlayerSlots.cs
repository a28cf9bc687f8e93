using UnityEngine;

/// <summary>
/// The parents that the cards are put under while they are dealt and sorted.
/// </summary>
public class PlayerSlots : MonoBehaviour {

	public Transform[] slots;

} // PlayerSlots Class
