/*
 * Runs the main menu of a card game. On Start it loads the settings, the coin balance and the
 * chosen card back and table from PlayerPrefs, writing defaults on first launch. It then shows any
 * win or loss result left in UserData and starts coroutines for the timed free-coin counter and
 * for ads. Navigation switches canvases and records the current screen in sceneState, so Update
 * can map Escape to the matching back action. The back-card and table shops share one flow: browse
 * an index, redraw it with SetBackPanel or SetFieldPanel, then charge coins and store the choice
 * with SelectBackCard or SelectField. Starting a match passes a coin check in PlayGame, and
 * WithJokerGame or WithoutJokerGame deducts the stake before loading the Game scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using System;

/// <summary>
/// Main-menu controller and the single instance reached through Instance; Awake sets it, so other
/// objects may read it only from Start onward. sceneState decides what Escape does: 0 main, 1 play
/// menu, 2 table shop, 3 card-back shop, 4 settings, 5 buy dialog, 6 shop, 7 card canvas.
/// </summary>
public class MainManager : MonoBehaviour
{
	
	public GameObject selectGameTypePanel;
	
	public GameObject video200Coin;
	
	public bool isTapsellFirstShow;
	
	public GameObject resumePanel;
	
	/// <summary>
	/// One entry per match difficulty; PlayGameButton hides them all when the full flag is set.
	/// </summary>
	public GameObject[] gameCoinPanel;
	
	/// <summary>
	/// Shown instead of gameCoinPanel entries when the full flag is set.
	/// </summary>
	public GameObject[] gameCoinFreeText;
	
	/// <summary>
	/// Each label is set to "-" in full mode; otherwise the text set in the Inspector is kept.
	/// </summary>
	public Text[] gameCoinRewardText;
	
	public GameObject resultCoinObject;
	
	public Image addFullPanelImage;
	
	public GameObject addFullPanel;
	
	public GameObject exitPanel;
	
	public GameObject resultPanel;
	
	public Text resultText;
	
	public Text resultCoinText;
	
	public AdadPlugin adad;
	
	public Sprite checkSprite, uncheckSprite;
	
	public Image musicCheckbox, sfxCheckbox, fastCheckbox, rahimCheckbox;

	public Text coinText, addCoinText;

	public Image backCardImage, fieldCardImage;
	
	/// <summary>
	/// Index currently browsed in the back-card or table shop. It is separate from
	/// UserData.currentBack and currentField, which hold the selected item and change only through
	/// SelectBackCard or SelectField.
	/// </summary>
	public int currentBackIndex, currentFieldIndex;
	
	private static MainManager _instance = null;
	public static MainManager Instance { get { return _instance; } }

	/// <summary>
	/// lastSceneState is written only by EnableBuy and read only by DisableBuy, so closing the buy
	/// dialog returns to the screen that opened it.
	/// </summary>
	public int sceneState, lastSceneState;

	public InputField nameField;

	public GameObject nameDialog, buyDialog, settingDialog;

	public RectTransform upRect, downRect;

	public Transform upMain, downMain, upTransform, downTransform;
	
	public GameObject mainCanvas, 
	shopCanvas,
	gameCanvas, 
	fieldCanvas, 
	aroundCanvas, 
	cardCanvas, 
	backCanvas;
	
	public Text backButtonText;
	
	public GameObject fieldTik, 
	fieldLock, 
	fieldCostPanel, 
	fieldRightButton, 
	fieldLeft, 
	fieldBackButton, 
	fieldSelectButton;
	
	public Text fieldButtonText;
	
	public Text fieldCost;
	
	public GameObject buyFieldDialog;
	
	public GameObject backCardTik, 
	backCardLock, 
	backCardCostPanel, 
	backCardRightButton, 
	backCardLeft, 
	backCardBackButton, 
	backCardSelectButton;
	
	public Text backCardCost;
	
	public GameObject buyBackCardDialog;

	
	/// <summary>
	/// Anchor transforms shared by the back-card and table shop widgets; ISetScreen moves both sets
	/// onto the same anchors.
	/// </summary>
	public Transform placeTik, 
	placeLock, 
	placeCostPanel, 
	placeRightButton, 
	placeLeft, 
	placeBackButton, 
	placeSelectButton;
	
	public Image DownAdsImage;
	public Canvas DownAdsCanvas;
	public Ananas DownAds;
	
	public GameObject videoPanel, videoButton;
	
	public void Awake ()
	{
		_instance = this;
	}
	/// <summary>
	/// Copies the raw UTF-16 code units, two bytes per char with no encoding step, so "ab" becomes
	/// 4 bytes.
	/// </summary>
	static byte[] GetBytes(string str)
	{
	    byte[] bytes = new byte[str.Length * sizeof(char)];
	    System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
	    return bytes;
	}

	/// <summary>
	/// Reverses GetBytes. The byte count must be even, because BlockCopy throws when bytes.Length
	/// exceeds the char buffer's byte size.
	/// </summary>
	static string GetString(byte[] bytes)
	{
	    char[] chars = new char[bytes.Length / sizeof(char)];
	    System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
	    return new string(chars);
	}
	
	/// <summary>
	/// Writes the coin count as one text line; any I/O failure is swallowed, and a write that fails
	/// after the file is opened leaves it empty.
	/// </summary>
	public void SaveCoin()
	{
		try
		{
			// Same file that ReadCoin parses: one integer on the first line.
			string path = Application.persistentDataPath + "/h.bin";
			
			using (StreamWriter writer = new StreamWriter(path))
				writer.WriteLine(UserData.Instance.coin.ToString());
		}
		catch
		{
		}
	}
	
	/// <summary>
	/// Returns the coin count stored by SaveCoin, or -1 when the file is missing, the value is
	/// above 2000, or reading or parsing throws. A null first line makes int.Parse throw, and that
	/// is caught too. Values of 2000 or less, negatives included, are returned unchanged.
	/// </summary>
	public int ReadCoin()
	{
		try
		{
			string path = Application.persistentDataPath + "/h.bin";
			if(File.Exists(path))
			{
				int coin;
				using (StreamReader r = new StreamReader(path))
					coin = int.Parse(r.ReadLine());
				if(coin <= 2000)
				{
					return coin;
				}
				else
				{
					return -1;
				}
			}
			else
			{
				return -1;
			}
		}
		catch
		{
		}
		return -1;
	}
	

	
	void Start ()
	{
		
		// With no saved name, the name dialog opens and stays open until NameOK accepts a
		// non-empty name.
		if(PlayerPrefs.HasKey("name"))
		{
			UserData.Instance.username = PlayerPrefs.GetString("name");
		}
		else
		{
			EnableNameDialog();
		}
		
		// Each setting key below follows one pattern: when the key is missing, write the default
		// and save; otherwise any non-zero value means true. Defaults: full 0, music 1, sfx 1,
		// fast 0, adv 1, rahim 1.
		if(!PlayerPrefs.HasKey("full"))
		{
			UserData.Instance.isFull = false;
			PlayerPrefs.SetInt("full",0);
			PlayerPrefs.Save();
		}
		else
		{
			if(PlayerPrefs.GetInt("full")==0)
			{
				UserData.Instance.isFull = false;
			}
			else
			{
				UserData.Instance.isFull = true;
			}
		}
		
		if(!PlayerPrefs.HasKey("music"))
		{
			UserData.Instance.hasMusic = true;
			PlayerPrefs.SetInt("music",1);
			PlayerPrefs.Save();
			// Music is started only when the setting is on, both on first launch and from a stored
			// 1.
			SoundManager.Instance.StartMusic();
		}
		else
		{
			if(PlayerPrefs.GetInt("music")==0)
			{
				UserData.Instance.hasMusic = false;
			}
			else
			{
				UserData.Instance.hasMusic = true;
				SoundManager.Instance.StartMusic();
			}
		}
		
		if(!PlayerPrefs.HasKey("sfx"))
		{
			UserData.Instance.hasSFX = true;
			PlayerPrefs.SetInt("sfx",1);
			PlayerPrefs.Save();
		}
		else
		{
			if(PlayerPrefs.GetInt("sfx")==0)
			{
				UserData.Instance.hasSFX = false;
			}
			else
			{
				UserData.Instance.hasSFX = true;
			}
		}

		if(!PlayerPrefs.HasKey("fast"))
		{
			UserData.Instance.isFast = false;
			PlayerPrefs.SetInt("fast",0);
			PlayerPrefs.Save();
		}
		else
		{
			if(PlayerPrefs.GetInt("fast")==0)
			{
				UserData.Instance.isFast = false;
			}
			else
			{
				UserData.Instance.isFast = true;
			}
		}

		if(!PlayerPrefs.HasKey("adv"))
		{
			UserData.Instance.hasAdd = true;
			PlayerPrefs.SetInt("adv",1);
			PlayerPrefs.Save();
		}
		else
		{
			if(PlayerPrefs.GetInt("adv")==0)
			{
				UserData.Instance.hasAdd = false;
			}
			else
			{
				UserData.Instance.hasAdd = true;
			}
		}
		
		if(!PlayerPrefs.HasKey("rahim"))
		{
			UserData.Instance.isRahim = true;
			PlayerPrefs.SetInt("rahim",1);
			PlayerPrefs.Save();
		}
		else
		{
			if(PlayerPrefs.GetInt("rahim")==0)
			{
				UserData.Instance.isRahim = false;
			}
			else
			{
				UserData.Instance.isRahim = true;
			}
		}

		// The key spelling "cuurentBack" must match the one written by SelectBackCard, or the
		// saved choice would not be found.
		if(!PlayerPrefs.HasKey("cuurentBack"))
		{
			PlayerPrefs.SetInt("cuurentBack",0);
			PlayerPrefs.Save();
			UserData.Instance.currentBack = 0;
		}
		else
		{
			UserData.Instance.currentBack = PlayerPrefs.GetInt("cuurentBack");
		}
		
		if(!PlayerPrefs.HasKey("cuurentField"))
		{
			PlayerPrefs.SetInt("cuurentField",0);
			PlayerPrefs.Save();
			UserData.Instance.currentField = 0;
		}
		else
		{
			UserData.Instance.currentField = PlayerPrefs.GetInt("cuurentField");
		}

		
		// First launch grants 2000 coins. In full mode the balance is still loaded but shown as
		// "-".
		if(!PlayerPrefs.HasKey("coin"))
		{
		    int _coin = 2000;
			PlayerPrefs.SetInt("coin",_coin);
			PlayerPrefs.Save();
			if(!UserData.Instance.isFull)
			{
				coinText.text = _coin.ToString();
			}
			else
			{
				coinText.text = "-";
			}
		    UserData.Instance.coin = _coin;
		}
		else
		{
			if(!UserData.Instance.isFull)
			{
				coinText.text = PlayerPrefs.GetInt("coin").ToString();
			}
			else
			{
				coinText.text = "-";
			}
			UserData.Instance.coin = PlayerPrefs.GetInt("coin");
		}
		
		// Only the truncated integer is stored, so any fractional progress of addedCoinReal is
		// dropped on restart; a stored 57 resumes at 57.0.
		if(!PlayerPrefs.HasKey("addCoin"))
		{
			PlayerPrefs.SetInt("addCoin",0);
			PlayerPrefs.Save();
			if(!UserData.Instance.isFull)
			{
				addCoinText.text = "0/200";
			}
			else
			{
				addCoinText.text = "-";
			}
		    UserData.Instance.addedCoin = 0;
		    UserData.Instance.addedCoinReal = 0;
		}
		else
		{
			if(!UserData.Instance.isFull)
			{
				addCoinText.text = PlayerPrefs.GetInt("addCoin").ToString() + "/" + 200;
			}
			else
			{
				addCoinText.text = "-";
			}
		    UserData.Instance.addedCoin = PlayerPrefs.GetInt("addCoin");
		    UserData.Instance.addedCoinReal = PlayerPrefs.GetInt("addCoin");
		}
		
		// Result flags are cleared before the panel is shown, so reloading the menu does not show
		// it again. Rewards by difficulty: 0 gives 100, 1 gives 400, 2 gives 1000. Any other
		// difficulty shows nothing.
		if(UserData.Instance.win)
		{
			UserData.Instance.win = false;
			if(UserData.Instance.gameDifficulty == 0)
			{
				EnableResultPanel(100);
			}
			if(UserData.Instance.gameDifficulty == 1)
			{
				EnableResultPanel(400);
			}
			if(UserData.Instance.gameDifficulty == 2)
			{
				EnableResultPanel(1000);
			}
		}
		
		if(UserData.Instance.lose)
		{
			UserData.Instance.lose = false;
			// Passing 0 selects the loss text and sound in EnableResultPanel.
			EnableResultPanel(0);
		}
		
		// Redraws the balance once more, after the result handling above.
		if(!UserData.Instance.isFull)
		{
			coinText.text = UserData.Instance.coin.ToString();
		}
		else
		{
			coinText.text = "-";
		}
		
		// The free-coin counter runs only outside full mode. It starts once per Start and is never
		// stopped here.
		if(!UserData.Instance.isFull)
		{
			StartCoroutine(CalculateAddCoin());
		}

		// Both ad coroutines start only while the adv setting is on.
		if(UserData.Instance.hasAdd)
		{
			//ad
			StartCoroutine(HandleDownAds());
			StartCoroutine(HandleVideoAd());
		}
	}
	
	/// <summary>
	/// Waits for DownAds to finish StartShowingAds. The full-screen panel opens only if ads are
	/// ready and the full-screen list is non-empty; its sprite is taken at
	/// DownAds.currentFullScreenAd after RandomAds runs.
	/// </summary>
	public IEnumerator HandleFullAdd()
	{
		yield return StartCoroutine(DownAds.StartShowingAds());
		if (DownAds.adsReady)
		{
			if (Ananas.fullscreenads.Count > 0)
			{
				addFullPanel.SetActive(true);
				DownAds.RandomAds();
				addFullPanelImage.sprite = Ananas.fullscreenads[DownAds.currentFullScreenAd].image;
			}
		}
	}

	/// <summary>
	/// Shows a random bottom banner once DownAds is ready. The sprite is read at DownAds.currentAd
	/// after each RandomAds call.
	/// </summary>
	public IEnumerator HandleDownAds()
	{
		yield return StartCoroutine(DownAds.StartShowingAds());
		if (DownAds.adsReady)
		{
			if (Ananas.ads.Count > 0)
			{
				DownAdsCanvas.gameObject.SetActive(true);
				DownAds.RandomAds();
				DownAdsImage.sprite = Ananas.ads[DownAds.currentAd].image;
			}

			// Cycles the banner while there are ads: 40 s visible, 10 s hidden, then a new random ad.
			while (Ananas.ads.Count > 0)
			{
				yield return new WaitForSeconds(40f);
				
				DownAdsCanvas.gameObject.SetActive(false);
				
				yield return new WaitForSeconds(10f);
				DownAdsCanvas.gameObject.SetActive(true);
				DownAds.RandomAds();
				DownAdsImage.sprite = Ananas.ads[DownAds.currentAd].image;
			}
		}
	}
	
	/// <summary>
	/// Adds 0.1388889 to the free-coin accumulator every second, which is about 200 per 1440 s, or
	/// 24 minutes. The check stops adding once one more step would reach 201, so the shown integer
	/// tops out at 200. For example, after 8 s the real value is about 1.11 and addedCoin is 1.
	/// Each step is saved to PlayerPrefs immediately.
	/// </summary>
	public IEnumerator CalculateAddCoin()
	{
		for(;;)
		{
			if(UserData.Instance.addedCoinReal+0.1388889f<201)
			{
				UserData.Instance.addedCoinReal += 0.1388889f;
				UserData.Instance.addedCoin = (int)UserData.Instance.addedCoinReal;
				if(!UserData.Instance.isFull)
				{
					addCoinText.text = UserData.Instance.addedCoin.ToString() + "/" + 200;
				}
				else
				{
					addCoinText.text = "-";
				}
				PlayerPrefs.SetInt("addCoin", UserData.Instance.addedCoin);
				PlayerPrefs.Save();
			}
			// The wait also runs when the cap is reached, so the loop keeps polling once per
			// second and resumes after GetAddCoin resets the accumulator.
			yield return new WaitForSeconds(1);
		}
	}
	

	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Values 0 to 6 each have an action; case 0 only shows a toast, and other values such
			// as 7 do nothing on Escape.
			switch(sceneState)
			{
			case 0:
				ToastManager.Instance.ShowToast("برای خروج دکمه خروج را بزنید", 2, 2);
				break;
			case 1:
				PlayGameBackButton();
				break;
			case 2:
				DisableBuyField();
		        break;
		    case 3:
				DisableBuyBack();
				break;
			case 4:
				DisableSetting();
				break;
			case 5:
				DisableBuy();
				break;
			case 6:
				ShopBackButton();
				break;
			}
		}
	}
	
	public void SetScreen()
	{
		StartCoroutine(ISetScreen());
	}
	
	/// <summary>
	/// Waits 0.1 s, then snaps the top and bottom groups to their main anchors and moves both
	/// shops' navigation widgets onto the shared place anchors.
	/// </summary>
	public IEnumerator ISetScreen()
	{
		yield return new WaitForSeconds(0.1f);
		upTransform.position = upMain.position;
		downTransform.position = downMain.position;
		backCardTik.transform.position = placeTik.position;
		backCardLock.transform.position = placeLock.position;
		backCardRightButton.transform.position = placeRightButton.position;
		backCardLeft.transform.position = placeLeft.position;
		backCardBackButton.transform.position = placeBackButton.position;
		backCardSelectButton.transform.position = placeSelectButton.position;
		fieldTik.transform.position = placeTik.position;
		fieldLock.transform.position = placeLock.position;
		fieldRightButton.transform.position = placeRightButton.position;
		fieldLeft.transform.position = placeLeft.position;
		fieldBackButton.transform.position = placeBackButton.position;
		fieldSelectButton.transform.position = placeSelectButton.position;
	}
	
	/// <summary>
	/// Saves the current screen before switching to 5, so DisableBuy can restore it whether the
	/// dialog was opened from the menu, a shop or the play menu.
	/// </summary>
	public void EnableBuy()
	{
		SoundManager.Instance.StartButtonSound();
		lastSceneState = sceneState;
		sceneState = 5;
		buyDialog.SetActive(true);
	}
		
	public void DisableBuy()
	{
		SoundManager.Instance.StartButtonSound();
		sceneState = lastSceneState;
		buyDialog.SetActive(false);
	}

	/// <summary>
	/// Redraws all four checkboxes from UserData before showing the dialog, so it always reflects
	/// the stored settings.
	/// </summary>
	public void EnableSetting()
	{
		SoundManager.Instance.StartButtonSound();
		if(UserData.Instance.hasMusic)
		{
			musicCheckbox.sprite = checkSprite;
		}
		else
		{
			musicCheckbox.sprite = uncheckSprite;
		}
		
		if(UserData.Instance.hasSFX)
		{
			sfxCheckbox.sprite = checkSprite;
		}
		else
		{
			sfxCheckbox.sprite = uncheckSprite;
		}

		if(UserData.Instance.isFast)
		{
			fastCheckbox.sprite = checkSprite;
		}
		else
		{
			fastCheckbox.sprite = uncheckSprite;
		}

		if(UserData.Instance.isRahim)
		{
			rahimCheckbox.sprite = checkSprite;
		}
		else
		{
			rahimCheckbox.sprite = uncheckSprite;
		}


		sceneState = 4;
		settingDialog.SetActive(true);
	}

	/// <summary>
	/// Always returns to state 0, the main screen, not to a saved state.
	/// </summary>
	public void DisableSetting()
	{
		SoundManager.Instance.StartButtonSound();
		sceneState = 0;
		settingDialog.SetActive(false);
	}

	/// <summary>
	/// Each toggle below flips a UserData flag, writes it to PlayerPrefs as 0 or 1, saves at once
	/// and swaps the checkbox sprite. The music toggle also starts or stops playback.
	/// </summary>
	public void MusicButton()
	{
		SoundManager.Instance.StartButtonSound();
		if(UserData.Instance.hasMusic)
		{
			PlayerPrefs.SetInt("music",0);
			PlayerPrefs.Save();
			UserData.Instance.hasMusic = false;
			SoundManager.Instance.StopMusic();
			musicCheckbox.sprite = uncheckSprite;
		}
		else
		{
			PlayerPrefs.SetInt("music",1);
			PlayerPrefs.Save();
			UserData.Instance.hasMusic = true;
			SoundManager.Instance.StartMusic();
			musicCheckbox.sprite = checkSprite;
		}
	}
	
	public void SFXButton()
	{
		SoundManager.Instance.StartButtonSound();
		if(UserData.Instance.hasSFX)
		{
			PlayerPrefs.SetInt("sfx",0);
			PlayerPrefs.Save();
			UserData.Instance.hasSFX = false;
			sfxCheckbox.sprite = uncheckSprite;
		}
		else
		{
			PlayerPrefs.SetInt("sfx",1);
			PlayerPrefs.Save();
			UserData.Instance.hasSFX = true;
			sfxCheckbox.sprite = checkSprite;
		}
	}
	
	public void RahimButton()
	{
		SoundManager.Instance.StartButtonSound();
		if(UserData.Instance.isRahim)
		{
			PlayerPrefs.SetInt("rahim",0);
			PlayerPrefs.Save();
			UserData.Instance.isRahim = false;
			rahimCheckbox.sprite = uncheckSprite;
		}
		else
		{
			PlayerPrefs.SetInt("rahim",1);
			PlayerPrefs.Save();
			UserData.Instance.isRahim = true;
			rahimCheckbox.sprite = checkSprite;
			// Plays the sound once when the option is turned on; turning it off is silent.
			SoundManager.Instance.PlayRahimSound();
		}
	}

	public void FastButton()
	{
		SoundManager.Instance.StartButtonSound();
		if(UserData.Instance.isFast)
		{
			PlayerPrefs.SetInt("fast",0);
			PlayerPrefs.Save();
			UserData.Instance.isFast = false;
			fastCheckbox.sprite = uncheckSprite;
		}
		else
		{
			PlayerPrefs.SetInt("fast",1);
			PlayerPrefs.Save();
			UserData.Instance.isFast = true;
			fastCheckbox.sprite = checkSprite;
		}
	}

	public void NameButton()
	{
		SoundManager.Instance.StartButtonSound();
		EnableNameDialog();
	}

	/// <summary>
	/// Ids 4 and 5 are one-time purchases. They are refused with a toast when already owned: id 4
	/// when the adv setting is off, id 5 when the full flag is set. These two pass false as
	/// DoPurchase's second argument, and every other id passes true. The id indexes
	/// UserData.bazaarSKUNames directly.
	/// </summary>
	public void BuyButton(int id)
	{
		if((id == 4 && !UserData.Instance.hasAdd) || (id == 5 && UserData.Instance.isFull))
		{
			ToastManager.Instance.ShowToast("قبلا خریداری شده", 1, 2);
		}
		else
		{
			SoundManager.Instance.StartButtonSound();
			if(id == 4 || id == 5)
			{
				AndroidBridge.Instance.DoPurchase(UserData.Instance.bazaarSKUNames[id], false);
			}
			else
			{
				AndroidBridge.Instance.DoPurchase(UserData.Instance.bazaarSKUNames[id], true);
			}
		}
		// Runs on both branches, so the buy dialog always closes and sceneState returns to
		// lastSceneState.
		DisableBuy();
	}

	/// <summary>
	/// Checks the coin threshold only (200 for difficulty 1, 600 for difficulty 2, skipped in full
	/// mode); nothing is deducted until a game type is chosen. On failure gameDifficulty keeps its
	/// previous value.
	/// </summary>
	public void PlayGame(int id)
	{
		SoundManager.Instance.StartButtonSound();
		 switch(id)
		 {
		case 0: 
			UserData.Instance.gameDifficulty = id;
			EnableSelectGameTypePanel();
			break;
		case 1: 
			if(UserData.Instance.coin >= 200 || UserData.Instance.isFull)
			{
				EnableSelectGameTypePanel();
				UserData.Instance.gameDifficulty = id;
			}
			else
			{
				ToastManager.Instance.ShowToast("سکه کافی نیست", 2, 2);
				EnableBuy();
			}
			break;
		case 2: 
			if(UserData.Instance.coin >= 600 || UserData.Instance.isFull)
			{
				EnableSelectGameTypePanel();
				UserData.Instance.gameDifficulty = id;
			}
			else
			{
				ToastManager.Instance.ShowToast("سکه کافی نیست", 2, 2);
				EnableBuy();
			}
			break;
			}
	}
	
	/// <summary>
	/// Each time the table shop opens, browsing restarts at index 0.
	/// </summary>
	public void EnableBuyField()
	{
		SoundManager.Instance.StartButtonSound();
		sceneState = 2;
		currentFieldIndex = 0;
		SetFieldPanel();
		fieldCanvas.SetActive(true);
		fieldCardImage.gameObject.SetActive(true);
		shopCanvas.SetActive(false);
	}
	
	public void EnableBuyBack()
	{
		SoundManager.Instance.StartButtonSound();
		sceneState = 3;
		currentBackIndex = 0;
		SetBackPanel();
		backCanvas.SetActive(true);
		shopCanvas.SetActive(false);
	}
	
	/// <summary>
	/// On the first view of an item, writes its ownership key: 1 if its price is 0, else 0. The
	/// right arrow is hidden at index 0 and the left at the last index, matching RightBackCard
	/// decrementing and LeftBackCard incrementing. An item shows as locked with its price only when
	/// its key is 0 and the full flag is off. The tick marks the item stored in
	/// UserData.currentBack.
	/// </summary>
	public void SetBackPanel()
	{
		print(currentBackIndex);
		print(UserData.Instance.backDBNames[currentBackIndex]);
		if(!PlayerPrefs.HasKey(UserData.Instance.backDBNames[currentBackIndex]))
		{
			if(UserData.Instance.backPrices[currentBackIndex] == 0)
			{
				PlayerPrefs.SetInt(UserData.Instance.backDBNames[currentBackIndex], 1);
				PlayerPrefs.Save();
			}
			else
			{
				PlayerPrefs.SetInt(UserData.Instance.backDBNames[currentBackIndex], 0);
				PlayerPrefs.Save();
			}
		}
		
		if(currentBackIndex == 0)
		{
			backCardRightButton.SetActive(false);
		}
		else
		{
			backCardRightButton.SetActive(true);
		}
		
		if(currentBackIndex == UserData.Instance.backDBNames.Length - 1)
		{
			backCardLeft.SetActive(false);
		}
		else
		{
			backCardLeft.SetActive(true);
		}
		
		if(PlayerPrefs.GetInt(UserData.Instance.backDBNames[currentBackIndex]) == 0 && !UserData.Instance.isFull)
		{
			backCardLock.SetActive(true);
			backCardCostPanel.SetActive(true);
			backCardCost.text = UserData.Instance.backPrices[currentBackIndex].ToString();
			backButtonText.text = TextManager.Instance.GetPersianTextWithEnter("خرید", 30);
		}
		else
		{
			backCardLock.SetActive(false);
			backCardCostPanel.SetActive(false);
			backButtonText.text = TextManager.Instance.GetPersianTextWithEnter("انتخاب", 30);
		}
		
		if(UserData.Instance.currentBack == currentBackIndex)
		{
			backCardTik.SetActive(true);
		}
		else
		{
			backCardTik.SetActive(false);
		}
		
		
		backCardImage.sprite = UserData.Instance.backSprite[currentBackIndex];
	}
	
	/// <summary>
	/// Same steps as SetBackPanel, applied to the table arrays, widgets and UserData.currentField.
	/// </summary>
	public void SetFieldPanel()
	{
		print(currentFieldIndex);
		print(UserData.Instance.fieldDBNames[currentFieldIndex]);
		if(!PlayerPrefs.HasKey(UserData.Instance.fieldDBNames[currentFieldIndex]))
		{
			if(UserData.Instance.fieldPrices[currentFieldIndex] == 0)
			{
				PlayerPrefs.SetInt(UserData.Instance.fieldDBNames[currentFieldIndex], 1);
				PlayerPrefs.Save();
			}
			else
			{
				PlayerPrefs.SetInt(UserData.Instance.fieldDBNames[currentFieldIndex], 0);
				PlayerPrefs.Save();
			}
		}
		
		if(currentFieldIndex == 0)
		{
			fieldRightButton.SetActive(false);
		}
		else
		{
			fieldRightButton.SetActive(true);
		}
		
		if(currentFieldIndex == UserData.Instance.fieldDBNames.Length - 1)
		{
			fieldLeft.SetActive(false);
		}
		else
		{
			fieldLeft.SetActive(true);
		}
		
		if(PlayerPrefs.GetInt(UserData.Instance.fieldDBNames[currentFieldIndex]) == 0 && !UserData.Instance.isFull)
		{
			fieldLock.SetActive(true);
			fieldCostPanel.SetActive(true);
			fieldCost.text = UserData.Instance.fieldPrices[currentFieldIndex].ToString();
			fieldButtonText.text = TextManager.Instance.GetPersianTextWithEnter("خرید", 30);
		}
		else
		{
			fieldLock.SetActive(false);
			fieldCostPanel.SetActive(false);
			fieldButtonText.text = TextManager.Instance.GetPersianTextWithEnter("انتخاب", 30);
		}
		
		if(UserData.Instance.currentField == currentFieldIndex)
		{
			fieldTik.SetActive(true);
		}
		else
		{
			fieldTik.SetActive(false);
		}
		
		fieldCardImage.sprite = UserData.Instance.fieldSprite[currentFieldIndex];
	}
	
	/// <summary>
	/// Unlike the other shop pages, this one does not reset a browse index.
	/// </summary>
	public void EnableBuyCard()
	{
		SoundManager.Instance.StartButtonSound();
		sceneState = 7;
		cardCanvas.SetActive(true);
		shopCanvas.SetActive(false);
	}
	
	public void DisableBuyField()
	{
		SoundManager.Instance.StartButtonSound();
		sceneState = 6;
		fieldCanvas.SetActive(false);
		fieldCardImage.gameObject.SetActive(false);
		shopCanvas.SetActive(true);
	}
	
	public void DisableBuyBack()
	{
		SoundManager.Instance.StartButtonSound();
		sceneState = 6;
		backCanvas.SetActive(false);
		shopCanvas.SetActive(true);
	}

	public void DisableBuyCard()
	{
		SoundManager.Instance.StartButtonSound();
		sceneState = 6;
		cardCanvas.SetActive(false);
		// aroundCanvas is re-enabled here, although EnableBuyCard does not disable it.
		aroundCanvas.SetActive(true);
		shopCanvas.SetActive(true);
	}

	/// <summary>
	/// No bounds check here; SetFieldPanel hides the arrow at each end, which keeps the index
	/// within the arrays.
	/// </summary>
	public void RightField()
	{
		SoundManager.Instance.StartButtonSound();
		currentFieldIndex--;
		SetFieldPanel();
	}
	
	public void LeftField()
	{
		SoundManager.Instance.StartButtonSound();
		currentFieldIndex++;
		SetFieldPanel();
	}
	
	public void EnableBuyFieldDialog()
	{
		buyFieldDialog.SetActive(true);
	}
	
	public void DisableBuyFieldDialog()
	{
		buyFieldDialog.SetActive(false);
	}
	
	/// <summary>
	/// For a locked item (key 0, full flag off) with enough coins: deducts the price through
	/// ChangeCoin, marks it owned, selects it and saves. For example, a price of 500 with 800 coins
	/// leaves 300. Without enough coins it shows a toast and opens the buy dialog. An owned item,
	/// or any item in full mode, is selected with no charge.
	/// </summary>
	public void SelectField()
	{
		if(PlayerPrefs.GetInt(UserData.Instance.fieldDBNames[currentFieldIndex]) == 0 && !UserData.Instance.isFull)
		{
			if(UserData.Instance.coin >= UserData.Instance.fieldPrices[currentFieldIndex])
			{
				UserData.Instance.ChangeCoin(-UserData.Instance.fieldPrices[currentFieldIndex]);
				PlayerPrefs.SetInt(UserData.Instance.fieldDBNames[currentFieldIndex], 1);
				PlayerPrefs.SetInt("cuurentField", currentFieldIndex);
				PlayerPrefs.Save();
				UserData.Instance.currentField = currentFieldIndex;
				SetFieldPanel();
			}
			else
			{
				ToastManager.Instance.ShowToast("سکه کافی ندارید", 2, 2);
				EnableBuy();
			}
		}
		else
		{
			UserData.Instance.currentField = currentFieldIndex;
			PlayerPrefs.SetInt("cuurentField",currentFieldIndex);
			PlayerPrefs.Save();
			SetFieldPanel();
		}
	}
	
	public void RightBackCard()
	{
		SoundManager.Instance.StartButtonSound();
		currentBackIndex--;
		SetBackPanel();
	}
	
	public void LeftBackCard()
	{
		SoundManager.Instance.StartButtonSound();
		currentBackIndex++;
		SetBackPanel();
	}
	
	public void EnableBuyBackCardDialog()
	{
		buyBackCardDialog.SetActive(true);
	}
	
	public void DisableBuyBackCardDialog()
	{
		buyBackCardDialog.SetActive(false);
	}
	
	/// <summary>
	/// Same purchase-or-select rules as SelectField, applied to card backs.
	/// </summary>
	public void SelectBackCard()
	{
		SoundManager.Instance.StartButtonSound();
		if(PlayerPrefs.GetInt(UserData.Instance.backDBNames[currentBackIndex]) == 0 && !UserData.Instance.isFull)
		{
			if(UserData.Instance.coin >= UserData.Instance.backPrices[currentBackIndex])
			{
				UserData.Instance.ChangeCoin(-UserData.Instance.backPrices[currentBackIndex]);
				PlayerPrefs.SetInt(UserData.Instance.backDBNames[currentBackIndex], 1);
				PlayerPrefs.SetInt("cuurentBack", currentBackIndex);
				PlayerPrefs.Save();
				UserData.Instance.currentBack = currentBackIndex;
				SetBackPanel();
			}
			else
			{
				ToastManager.Instance.ShowToast("سکه کافی ندارید", 2, 2);
				EnableBuy();
			}
		}
		else
		{
			UserData.Instance.currentBack = currentBackIndex;
			PlayerPrefs.SetInt("cuurentBack",currentBackIndex);
			PlayerPrefs.Save();
			SetBackPanel();
		}
	}
	
	public void FieldOK()
	{
		SoundManager.Instance.StartButtonSound();
	}
	
	public void BackCardOK()
	{
		SoundManager.Instance.StartButtonSound();
	}

	/// <summary>
	/// Moves the whole accumulated free-coin amount into the balance and resets the counter; for
	/// example, 750 coins plus 137 saved gives 887 and "0/200". This writes PlayerPrefs directly
	/// instead of going through UserData.ChangeCoin. In full mode only a toast is shown, and the
	/// label ends as "-".
	/// </summary>
	public void GetAddCoin()
	{
		if(!UserData.Instance.isFull)
		{
			SoundManager.Instance.StartButtonSound();

			UserData.Instance.coin += UserData.Instance.addedCoin;
			UserData.Instance.addedCoin = 0;
			UserData.Instance.addedCoinReal = 0;

			PlayerPrefs.SetInt("coin", UserData.Instance.coin);
			PlayerPrefs.SetInt("addCoin", 0);
			PlayerPrefs.Save();

			coinText.text = UserData.Instance.coin.ToString();
			addCoinText.text = UserData.Instance.addedCoin.ToString() + "/" + 200;
		}
		else
		{
			addCoinText.text = "∞";
			addCoinText.text = "-";
			ToastManager.Instance.ShowToast("از نسخه کامل بازی استفاده می کنید. نیازی به سکه ندارید!", 1, 2);
		}
	}

	/// <summary>
	/// Shows the play menu. In full mode the coin panels are swapped for free labels and reward
	/// texts are blanked; otherwise their Inspector state is left as is.
	/// </summary>
	public void PlayGameButton()
	{
		SoundManager.Instance.StartButtonSound();
		sceneState = 1;
		if(UserData.Instance.isFull)
		{
			for(int i=0;i<gameCoinPanel.Length;i++)
			{
				gameCoinPanel[i].SetActive(false);
			}
			
			for(int i=0;i<gameCoinFreeText.Length;i++)
			{
				gameCoinFreeText[i].SetActive(true);
			}
			
			for(int i=0;i<gameCoinRewardText.Length;i++)
			{
				gameCoinRewardText[i].text = "-";
			}

		}
		gameCanvas.SetActive(true);
		mainCanvas.SetActive(false);
	}

	public void ShopButton()
	{
		SoundManager.Instance.StartButtonSound();
		sceneState = 6;
		shopCanvas.SetActive(true);
		mainCanvas.SetActive(false);
	}

	public void ExitButton()
	{
		SoundManager.Instance.StartButtonSound();
		EnableExitPanel();
	}
	
	public void ShopBackButton()
	{
		SoundManager.Instance.StartButtonSound();
		sceneState = 0;
		shopCanvas.SetActive(false);
		mainCanvas.SetActive(true);
	}

	public void PlayGameBackButton()
	{
		SoundManager.Instance.StartButtonSound();
		sceneState = 0;
		gameCanvas.SetActive(false);
		mainCanvas.SetActive(true);
	}

	/// <summary>
	/// An empty name is rejected; any non-empty text is saved, including whitespace only.
	/// </summary>
	public void NameOK()
	{
		SoundManager.Instance.StartButtonSound();
		if(nameField.text.Length == 0)
		{
			ToastManager.Instance.ShowToast("نام شما نمی تواند خالی باشد.", 2, 2);
		}
		else
		{
			PlayerPrefs.SetString("name",nameField.text);
			PlayerPrefs.Save();
			UserData.Instance.username = nameField.text;

			DisableNameDialog();
		}
	}
	
	public void EnableNameDialog()
	{
		nameDialog.SetActive(true);
	}

	public void DisableNameDialog()
	{
		SoundManager.Instance.StartButtonSound();
		nameDialog.SetActive(false);
	}

	/// <summary>
	/// coins is the reward to display; 0 doubles as the loss signal, choosing the loss text and sound.
	/// </summary>
	public void EnableResultPanel(int coins)
	{
		if(UserData.Instance.isFull)
		{
			resultCoinText.text = string.Empty;
			resultCoinObject.SetActive(false);
		}
		else
		{
			resultCoinText.text = coins.ToString();
		}
		resultPanel.SetActive(true);
		if(coins == 0)
		{
			SoundManager.Instance.PlayRahimSound();
			resultText.text = TextManager.Instance.GetPersianTextWithEnter("شکست", 10);
		}
		else
		{
			SoundManager.Instance.PlayCheersSound();
			resultText.text = TextManager.Instance.GetPersianTextWithEnter("پیروزی", 15);
		}
	}

	/// <summary>
	/// Closing the result opens the full-screen ad flow when the adv setting is on.
	/// </summary>
	public void DisableResultPanel()
	{
		SoundManager.Instance.StartButtonSound();
		resultPanel.SetActive(false);
		if(UserData.Instance.hasAdd)
		{
			StartCoroutine(HandleFullAdd());
		}
	}
	public void EnableExitPanel()
	{
		exitPanel.SetActive(true);
	}
	
	public void ExitButtonOk()
	{
		SoundManager.Instance.StartButtonSound();
		Application.Quit();
	}

	public void RateButton()
	{
		SoundManager.Instance.StartButtonSound();
		AndroidBridge.Instance.Rate("https://cafebazaar.ir/app/com.allalix.shelem/?l=fa");
	}
	
	public void DisableAddFullPanel()
	{
		addFullPanel.SetActive(false);
	}
	
	public void FullAdClicked()
	{
		DisableAddFullPanel();
		DownAds.FullScreenAdClicked();
	}
	
	public void ShareButton()
	{
		// Passes the app's own package id.
		AndroidBridge.Instance.SendAPK("com.allalix.shelem");
	}
	
	/// <summary>
	/// Hides the button before requesting the ad; nothing in this class shows it again.
	/// </summary>
	public void VideoButton()
	{
		videoButton.SetActive(false);
		DisableVideoPanel();
		AndroidBridge.Instance.ShowAd(0);
	}
	
	/// <summary>
	/// Requests ad 0 after a delay. The first run waits 2 s and sets the flag; later runs wait
	/// longer the higher the balance. Thresholds are 2 s below 301 coins, 5 s below 601, 10 s below
	/// 801, 20 s below 1001, 40 s below 1201, 60 s below 1801, 90 s below 2501, and 120 s above
	/// that; for example, 700 coins waits 10 s.
	/// </summary>
	public IEnumerator HandleVideoAd()
	{
		if(!isTapsellFirstShow)
		{
			isTapsellFirstShow = true;
			yield return new WaitForSeconds(2f);
		}
		else
		{
			if(UserData.Instance.coin < 301)
			{
				yield return new WaitForSeconds(2f);
			}
			else if(UserData.Instance.coin < 601)
			{
				yield return new WaitForSeconds(5f);
			}
			else if(UserData.Instance.coin < 801)
			{
				yield return new WaitForSeconds(10f);
			}
			else if(UserData.Instance.coin < 1001)
			{
				yield return new WaitForSeconds(20f);
			}
			else if(UserData.Instance.coin < 1201)
			{
				yield return new WaitForSeconds(40f);
			}
			else if(UserData.Instance.coin < 1801)
			{
				yield return new WaitForSeconds(60f);
			}
			else if(UserData.Instance.coin < 2501)
			{
				yield return new WaitForSeconds(90f);
			}
			else
			{
				yield return new WaitForSeconds(120f);
			}
		}
		AndroidBridge.Instance.requestAd(0, true);
	}

	public void EnableVideoPanel()
	{
		SoundManager.Instance.StartButtonSound();
		videoPanel.SetActive(true);
	}


	public void DisableVideoPanel()
	{
		videoPanel.SetActive(false);
		SoundManager.Instance.StartButtonSound();
	}
	
	public void EnableSelectGameTypePanel()
	{
		selectGameTypePanel.SetActive(true);
	}
	
	public void DisableSelectGameTypePanel()
	{
		selectGameTypePanel.SetActive(false);
	}
	
	/// <summary>
	/// Only available in full mode, yet it still deducts the stake by difficulty: 200 for 1, 600
	/// for 2, nothing otherwise. Outside full mode it closes the type panel and opens the buy
	/// dialog.
	/// </summary>
	public void WithJokerGame()
	{
		if(UserData.Instance.isFull)
		{
			UserData.Instance.isGameWithJoker = true;
			switch(UserData.Instance.gameDifficulty)
			{
			default: 
				break;
			case 1: 
				UserData.Instance.ChangeCoin(-200);
				break;
			case 2:
				UserData.Instance.ChangeCoin(-600);
			    break;
			}
			FadeManager.Instance.FadeToScene("Game");
		}
		else
		{
			ToastManager.Instance.ShowToast("برای استفاده از این قابلیت نسخه کامل را خریداری کنید", 2, 3f);
			DisableSelectGameTypePanel();
			EnableBuy();
		}
	}
	
	/// <summary>
	/// Deducts the same stake as WithJokerGame, but with no full-mode requirement. Coins were
	/// checked earlier only in PlayGame, and that check is skipped in full mode.
	/// </summary>
	public void WithoutJokerGame()
	{
		switch(UserData.Instance.gameDifficulty)
		{
		default: 
			break;
		case 1: 
		    UserData.Instance.ChangeCoin(-200);
				break;
		case 2:
		    UserData.Instance.ChangeCoin(-600);
		    break;
			}
		UserData.Instance.isGameWithJoker = false;
		FadeManager.Instance.FadeToScene("Game");
	}
}
