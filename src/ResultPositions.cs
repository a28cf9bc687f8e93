using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One team's side of the result panel: its running total and where its won cards are laid out.
/// </summary>
public class ResultPositions : MonoBehaviour {

	public Text text;
	public Transform[] positions;

} // ResultPositions Class
