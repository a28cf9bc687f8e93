using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Makes Persian text ready for the engine's Text, which draws left to right and joins no
/// letters. Kept across scene loads, since both scenes call it.
/// </summary>
public class TextManager : MonoBehaviour {

	private static TextManager _instance = null;
	public static TextManager Instance
	{
		get {return _instance;}
	} // Instance Function

	// First presentation form of each letter; its forms follow in the order isolated, final,
	// initial, medial. The Arabic letters' forms stand one after another from U+FE80.
	static readonly Dictionary<char, int> firstForm = new Dictionary<char, int> ();
	// Letters that join only the letter before them, and so have two forms; hamza joins neither.
	const string rightJoining = "آأؤإادذرزژوةى";

	static TextManager ()
	{
		int form = 0xFE80;
		foreach (char c in "ءآأؤإئابةتثجحخدذرزسشصضطظعغفقكلمنهوىي")
		{
			firstForm [c] = form;
			form += FormCount (c);
		} // foreach
		firstForm ['پ'] = 0xFB56;
		firstForm ['چ'] = 0xFB7A;
		firstForm ['ژ'] = 0xFB8A;
		firstForm ['ک'] = 0xFB8E;
		firstForm ['گ'] = 0xFB92;
		firstForm ['ی'] = 0xFBFC;
	} // TextManager Function

	static int FormCount(char c)
	{
		if (c == 'ء')
			return 1;
		if (rightJoining.IndexOf (c) >= 0)
			return 2;
		return 4;
	} // FormCount Function

	void Awake ()
	{
		if (_instance != null && _instance != this) {
			Destroy (gameObject);
			return;
		} // if
		_instance = this;
		DontDestroyOnLoad (gameObject);
	} // Awake Function

	/// <summary>
	/// Wraps the words into lines of at most lineLength characters (a longer word stays whole),
	/// gives each letter its joined form, reverses each line and joins the lines with "\n".
	/// </summary>
	public string GetPersianTextWithEnter(string text, int lineLength)
	{
		List<string> lines = new List<string> ();
		string line = "";
		foreach (string word in text.Split (' '))
		{
			if (line.Length > 0 && line.Length + 1 + word.Length > lineLength)
			{
				lines.Add (line);
				line = word;
			} // if
			else if (line.Length > 0)
				line += " " + word;
			else
				line = word;
		} // foreach
		lines.Add (line);
		for (int i = 0; i < lines.Count; i++)
		{
			char[] shaped = Shape (lines [i]).ToCharArray ();
			System.Array.Reverse (shaped);
			lines [i] = new string (shaped);
		} // for i
		return string.Join ("\n", lines);
	} // GetPersianTextWithEnter Function

	static string Shape(string s)
	{
		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < s.Length; i++)
		{
			if (!firstForm.ContainsKey (s [i]))
			{
				sb.Append (s [i]);
				continue;
			} // if
			bool joinsPrevious = i > 0 && FormCount (s [i]) > 1 && firstForm.ContainsKey (s [i - 1]) && FormCount (s [i - 1]) == 4;
			bool joinsNext = i < s.Length - 1 && FormCount (s [i]) == 4 && firstForm.ContainsKey (s [i + 1]) && FormCount (s [i + 1]) > 1;
			// 0 isolated, 1 final, 2 initial, 3 medial.
			int form = joinsPrevious ? (joinsNext ? 3 : 1) : (joinsNext ? 2 : 0);
			sb.Append ((char)(firstForm [s [i]] + form));
		} // for i
		return sb.ToString ();
	} // Shape Function

} // TextManager Class
