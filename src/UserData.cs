using UnityEngine;

/// <summary>
/// What the player chose and owns, kept across scene loads: "Game" reads what the menu chose and
/// "Main" reads win and lose on return. The copy that "Main" builds again removes itself.
/// </summary>
public class UserData : MonoBehaviour {

	private static UserData _instance = null;
	public static UserData Instance
	{
		get {return _instance;}
	} // Instance Function

	public string username;
	public int coin;
	public int addedCoin;
	public float addedCoinReal;
	public bool isFull;
	public bool hasAdd;
	public bool hasMusic;
	public bool hasSFX;
	public bool isFast;
	public bool isRahim;
	public int currentBack;
	public int currentField;
	public int gameDifficulty;
	public bool isGameWithJoker;
	public bool win;
	public bool lose;

	// The bots' names; IStartGameFirst draws three unlike the player's.
	public string[] allnames = {"علی", "رضا", "مریم", "سارا", "حسین", "زهرا", "محمد", "نازنین", "امیر", "لیلا"};

	// PlayerPrefs key and price of each card back and table; the first of each is free, so owned.
	public string[] backDBNames = {"back0", "back1", "back2", "back3"};
	public int[] backPrices = {0, 500, 1000, 1500};
	public string[] fieldDBNames = {"field0", "field1", "field2", "field3"};
	public int[] fieldPrices = {0, 500, 1000, 1500};
	public Sprite[] backSprite;
	public Sprite[] fieldSprite;

	// The store's products for BuyButton: 0-3 coin packs, 4 ad removal, 5 full version.
	public string[] bazaarSKUNames = {"coin1", "coin2", "coin3", "coin4", "removeads", "fullversion"};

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
	/// Adds to the balance and stores it under "coin"; while the menu is open its coin text shows
	/// the new balance as MainManager.Start shows it.
	/// </summary>
	public void ChangeCoin(int amount)
	{
		coin += amount;
		PlayerPrefs.SetInt ("coin", coin);
		PlayerPrefs.Save ();
		if (MainManager.Instance != null)
		{
			if (!isFull)
				MainManager.Instance.coinText.text = coin.ToString ();
			else
				MainManager.Instance.coinText.text = "-";
		} // if
	} // ChangeCoin Function

} // UserData Class
