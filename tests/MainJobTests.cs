/*
 * Checks the menu by calling MainManager's button methods directly on Play.Main, then reading back
 * its panels, texts, sprites, PlayerPrefs and the engine log. Persistence is tested by passing the
 * folder that Start returns to a later Start. That call resets the engine and rereads PlayerPrefs
 * from the folder, so a value seen afterwards must have been saved, not just held in memory. A new
 * folder starts with 2000 coins, and the coin figures below build on that.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The jobs of the "Main" scene, M1-M11, through MainManager's buttons as a press calls them.
/// </summary>
public class MainJobTests
{
	[Fact]
	public void M1_Name()
	{
		string data = Start();
		Assert.True(Main.nameDialog.activeSelf);
		// An empty name is refused: a warning toast (type 2) appears and the dialog stays open.
		Main.NameOK();
		Assert.True(Toast(2));
		Assert.True(Main.nameDialog.activeSelf);
		Main.nameField.text = "Ali";
		Main.NameOK();
		Assert.False(Main.nameDialog.activeSelf);

		Start(data);
		Assert.False(Main.nameDialog.activeSelf);
		Assert.Equal("Ali", User.username);
		Main.NameButton();
		Assert.True(Main.nameDialog.activeSelf);
	}

	[Fact]
	public void M2_Settings()
	{
		string data = Start();
		Assert.True(SoundManager.Instance.musicSource.isPlaying);
		Main.EnableSetting();
		Assert.True(Main.settingDialog.activeSelf);
		Main.MusicButton();
		Assert.False(SoundManager.Instance.musicSource.isPlaying);
		Assert.Equal(Main.uncheckSprite, Main.musicCheckbox.sprite);
		// Each Start(data) restarts on the same folder, so each assertion after it proves that the
		// previous toggle was saved.
		Start(data);
		Assert.False(User.hasMusic);
		Assert.False(SoundManager.Instance.musicSource.isPlaying);
		Main.SFXButton();
		int played = Effects.played.Count;
		Main.DisableSetting();
		// With sound effects off, closing the dialog must not add to the effects source's played
		// list.
		Assert.Equal(played, Effects.played.Count);
		Start(data);
		Assert.False(User.hasSFX);
		Main.FastButton();
		Assert.Equal(Main.checkSprite, Main.fastCheckbox.sprite);
		Start(data);
		Assert.True(User.isFast);
		Main.RahimButton();
		Start(data);
		Assert.False(User.isRahim);
		Main.MusicButton();
		Assert.True(SoundManager.Instance.musicSource.isPlaying);
		Main.EnableSetting();
		// Music was turned off and then on again, SFX off, fast on, and Rahim off, which gives
		// check, uncheck, check, uncheck.
		Assert.Equal(new[] { Main.checkSprite, Main.uncheckSprite, Main.checkSprite, Main.uncheckSprite },
			new[] { Main.musicCheckbox.sprite, Main.sfxCheckbox.sprite, Main.fastCheckbox.sprite, Main.rahimCheckbox.sprite });
	}

	[Fact]
	public void M3_FreeCoins()
	{
		string data = Start();
		// After 15 s of play, the free-coin counter has reached 2 of 200.
		EngineHost.Run(15);
		Assert.Equal("2/200", Main.addCoinText.text);
		Start(data);
		Assert.Equal(2, User.addedCoin);
		Main.GetAddCoin();
		// Collecting adds the 2 free coins to the starting 2000.
		Assert.Equal("2002", Main.coinText.text);
		Assert.Equal("0/200", Main.addCoinText.text);
		Start(data);
		Assert.Equal(2002, User.coin);
		Assert.Equal("0/200", Main.addCoinText.text);
		User.isFull = true;
		Main.GetAddCoin();
		// Once User.isFull is set, the counter shows "-" and collecting gives only a notice toast.
		Assert.Equal("-", Main.addCoinText.text);
		Assert.True(Toast(1));
	}

	[Fact]
	public void M4_StartMatch()
	{
		Start();
		Main.PlayGameButton();
		Assert.True(Main.gameCanvas.activeSelf);
		Main.PlayGameBackButton();
		Assert.True(Main.mainCanvas.activeSelf);
		Main.PlayGameButton();
		Main.PlayGame(2);
		Assert.True(Main.selectGameTypePanel.activeSelf);
		Main.WithJokerGame();
		// A joker game without the full version is refused with a warning toast and opens the buy
		// dialog. No coins are spent and the joker flag stays off.
		Assert.True(Toast(2));
		Assert.True(Main.buyDialog.activeSelf);
		Assert.False(User.isGameWithJoker);
		Main.DisableBuy();
		Main.PlayGame(2);
		Main.WithoutJokerGame();
		Assert.True(RunUntil(() => Game != null));
		// Difficulty 2 costs 600 of the 2000 coins. The amount is saved to PlayerPrefs at once,
		// not only at the match's end.
		Assert.Equal(1400, User.coin);
		Assert.Equal(1400, PlayerPrefs.GetInt("coin"));
	}

	[Fact]
	public void M5_TableShop()
	{
		Start();
		Main.ShopButton();
		Main.EnableBuyField();
		Assert.True(Main.fieldCanvas.activeSelf);
		Assert.False(Main.fieldLock.activeSelf);
		Main.LeftField();
		Assert.True(Main.fieldLock.activeSelf);
		Assert.Equal("500", Main.fieldCost.text);
		Main.SelectField();
		// The locked table costs 500, so 2000 becomes 1500. The key is read under the spelling the
		// code uses.
		Assert.Equal(1500, PlayerPrefs.GetInt("coin"));
		Assert.Equal(1, PlayerPrefs.GetInt("cuurentField"));
		Assert.True(Main.fieldTik.activeSelf);
		Main.RightField();
		Assert.False(Main.fieldTik.activeSelf);
		// The bought table stays in use even after browsing right again: the match's background
		// uses sprite 1.
		Assert.Equal(User.fieldSprite[1], Match().back.sprite);
	}

	[Fact]
	public void M6_CardBackShop()
	{
		Start();
		Main.ShopButton();
		Main.EnableBuyBack();
		Assert.True(Main.backCanvas.activeSelf);
		Main.LeftBackCard();
		Assert.True(Main.backCardLock.activeSelf);
		Main.SelectBackCard();
		Assert.Equal(1500, PlayerPrefs.GetInt("coin"));
		Assert.Equal(1, PlayerPrefs.GetInt("cuurentBack"));
		Main.RightBackCard();
		Assert.Equal(0, Main.currentBackIndex);
		GameManager gm = Match();
		// currentBackIndex is only the browsed position. The cards still use the bought back saved
		// under "cuurentBack".
		Assert.All(gm.allCards, c => Assert.Equal(User.backSprite[1], c.back.sprite));
	}

	[Fact]
	public void M7_Store()
	{
		Start();
		Main.ShopButton();
		Main.EnableBuy();
		Assert.True(Main.buyDialog.activeSelf);
		Main.BuyButton(5);
		Main.EnableBuy();
		Main.BuyButton(0);
		Assert.Contains("AndroidBridge: fullversion not paid", Log.ToString());
		Assert.Contains("AndroidBridge: coin1 not paid", Log.ToString());
		Assert.False(Main.buyDialog.activeSelf);
		// Both purchase attempts end at the shop screen, sceneState 6, with the dialog closed.
		Assert.Equal(6, Main.sceneState);

		// What is owned is not asked for again: a notice instead.
		User.hasAdd = false;
		User.isFull = true;
		foreach (int id in new[] { 4, 5 })
		{
			EngineHost.Run(3);
			Main.EnableBuy();
			Main.BuyButton(id);
			Assert.True(Toast(1));
		}
		Assert.DoesNotContain("removeads", Log.ToString());
		// Only the first BuyButton(5) reaches the bridge. With isFull set, the second press shows
		// a notice instead, so exactly one log line names the full version.
		Assert.Single(Log.ToString().Split('\n'), l => l.Contains("fullversion"));
	}

	[Fact]
	public void M8_Result()
	{
		Start();
		User.win = true;
		User.gameDifficulty = 2;
		EngineHost.LoadScene("Main");
		EngineHost.Frame();
		// A win at difficulty 2 pays 1000 coins and plays the cheers clip.
		Assert.True(Main.resultPanel.activeSelf);
		Assert.Equal("1000", Main.resultCoinText.text);
		Assert.Equal(SoundManager.Instance.cheersClip, Effects.played[Effects.played.Count - 1]);
		Main.DisableResultPanel();
		Assert.False(Main.resultPanel.activeSelf);

		User.lose = true;
		EngineHost.LoadScene("Main");
		EngineHost.Frame();
		Assert.Equal("0", Main.resultCoinText.text);
		// The loss result clears User.lose once the result is shown, and plays the Rahim clip.
		Assert.False(User.lose);
		Assert.Contains(SoundManager.Instance.rahimClip, Effects.played);
	}

	/// <summary>
	/// The buttons that open a screen (sceneState 0 to 7), then what is open after the back key.
	/// </summary>
	[Theory]
	[InlineData("", "mainCanvas", 0)]
	[InlineData("PlayGameButton", "mainCanvas", 0)]
	[InlineData("ShopButton EnableBuyField", "shopCanvas", 6)]
	[InlineData("ShopButton EnableBuyBack", "shopCanvas", 6)]
	[InlineData("EnableSetting", "mainCanvas", 0)]
	[InlineData("ShopButton EnableBuy", "shopCanvas", 6)]
	[InlineData("ShopButton", "mainCanvas", 0)]
	[InlineData("ShopButton EnableBuyCard", "cardCanvas", 7)]
	public void M9_BackKey(string buttons, string open, int state)
	{
		Start();
		Main.nameField.text = "Ali";
		Main.NameOK();
		foreach (string b in buttons.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
			typeof(MainManager).GetMethod(b).Invoke(Main, null);
		EngineHost.PressBack();
		EngineHost.Frame();
		// Joins, in GetFields order, the names of the GameObject fields that Scenes.IsPanel
		// accepts and that are active. The result must be exactly the one screen expected.
		Assert.Equal(open, string.Join(" ", typeof(MainManager).GetFields().Where(f => f.FieldType == typeof(GameObject) && Scenes.IsPanel(f.Name)
			&& ((GameObject)f.GetValue(Main)).activeSelf).Select(f => f.Name)));
		Assert.Equal(state, Main.sceneState);
		// Back on the bare main menu shows a warning toast. Every other row just closes its screen
		// without one.
		Assert.Equal(buttons == "", Toast(2));
	}

	[Fact]
	public void M9_ExitButton()
	{
		Start();
		Main.ExitButton();
		Assert.True(Main.exitPanel.activeSelf);
		Main.ExitButtonOk();
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void M10_RateShareAds()
	{
		Start();
		Main.RateButton();
		Main.ShareButton();
		Assert.Contains("AndroidBridge: would open https://", Log.ToString());
		Assert.Contains("AndroidBridge: would share ", Log.ToString());
		Main.EnableVideoPanel();
		Assert.True(Main.videoPanel.activeSelf);
		Main.VideoButton();
		Assert.False(Main.videoPanel.activeSelf);
		Assert.False(Main.videoButton.activeSelf);
		Assert.Contains("AndroidBridge: no video ad to show", Log.ToString());
		Main.addFullPanel.SetActive(true);
		Main.FullAdClicked();
		Assert.False(Main.addFullPanel.activeSelf);
		Assert.Contains("Ananas: full-screen ad clicked", Log.ToString());
		// With ads on, the first video ad is asked for 2 s after the menu starts.
		Assert.DoesNotContain("no video ad for zone 0", Log.ToString());
		EngineHost.Run(2);
		// Start has already run 0.5 s. Two more seconds carry the menu past the 2 s mark at which
		// the first video ad is requested.
		Assert.Contains("no video ad for zone 0", Log.ToString());
	}

	[Fact]
	public void M11_CoinFile()
	{
		Start();
		User.coin = 1234;
		Main.SaveCoin();
		Assert.Equal(1234, Main.ReadCoin());
	}

	[Theory]
	[InlineData(null)]
	[InlineData("coins")]
	[InlineData("2001")]
	public void ReadCoin_gives_minus_one_when_missing_unreadable_or_over_2000(string content)
	{
		string data = Start();
		if (content != null)
			File.WriteAllText(Path.Combine(data, "h.bin"), content);
		// Covers three cases: no h.bin file, a file that is not a number, and 2001, one over the
		// 2000 limit. Each must give -1.
		Assert.Equal(-1, Main.ReadCoin());
	}
}
