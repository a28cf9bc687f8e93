using System.IO;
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
		Start(data);
		Assert.False(User.hasMusic);
		Assert.False(SoundManager.Instance.musicSource.isPlaying);
		Main.SFXButton();
		int played = Effects.played.Count;
		Main.DisableSetting();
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
	}

	[Fact]
	public void M3_FreeCoins()
	{
		string data = Start();
		EngineHost.Run(15);
		Assert.Equal("2/200", Main.addCoinText.text);
		Start(data);
		Assert.Equal(2, User.addedCoin);
		Main.GetAddCoin();
		Assert.Equal("2002", Main.coinText.text);
		Assert.Equal("0/200", Main.addCoinText.text);
		Start(data);
		Assert.Equal(2002, User.coin);
		Assert.Equal("0/200", Main.addCoinText.text);
		User.isFull = true;
		Main.GetAddCoin();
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
		Assert.True(Toast(2));
		Assert.True(Main.buyDialog.activeSelf);
		Assert.False(User.isGameWithJoker);
		Main.DisableBuy();
		Main.PlayGame(2);
		Main.WithoutJokerGame();
		Assert.True(RunUntil(() => Game != null));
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
		Assert.Equal(1500, PlayerPrefs.GetInt("coin"));
		Assert.Equal(1, PlayerPrefs.GetInt("cuurentField"));
		Assert.True(Main.fieldTik.activeSelf);
		Main.RightField();
		Assert.False(Main.fieldTik.activeSelf);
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
		Assert.False(Main.buyDialog.activeSelf);
		Assert.Equal(6, Main.sceneState);
		Assert.False(User.isFull);
		Assert.True(User.hasAdd);
		Assert.Equal(2000, User.coin);
		User.hasAdd = false;
		Main.EnableBuy();
		Main.BuyButton(4);
		Assert.True(Toast(1));
	}

	[Fact]
	public void M8_Result()
	{
		Start();
		User.win = true;
		User.gameDifficulty = 2;
		EngineHost.LoadScene("Main");
		EngineHost.Frame();
		Assert.True(Main.resultPanel.activeSelf);
		Assert.Equal("1000", Main.resultCoinText.text);
		Assert.Equal(SoundManager.Instance.cheersClip, Effects.played[Effects.played.Count - 1]);
		Main.DisableResultPanel();
		Assert.False(Main.resultPanel.activeSelf);

		User.lose = true;
		EngineHost.LoadScene("Main");
		EngineHost.Frame();
		Assert.Equal("0", Main.resultCoinText.text);
		Assert.False(User.lose);
		Assert.Contains(SoundManager.Instance.rahimClip, Effects.played);
	}

	[Fact]
	public void M9_BackKey()
	{
		Start();
		EngineHost.PressBack();
		EngineHost.Frame();
		Assert.True(Toast(2));
		Main.ShopButton();
		Main.EnableBuyField();
		EngineHost.PressBack();
		EngineHost.Frame();
		Assert.True(Main.shopCanvas.activeSelf);
		Assert.False(Main.fieldCanvas.activeSelf);
		EngineHost.PressBack();
		EngineHost.Frame();
		Assert.True(Main.mainCanvas.activeSelf);
		Main.EnableSetting();
		EngineHost.PressBack();
		EngineHost.Frame();
		Assert.False(Main.settingDialog.activeSelf);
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
		Main.EnableVideoPanel();
		Assert.True(Main.videoPanel.activeSelf);
		Main.VideoButton();
		Assert.False(Main.videoPanel.activeSelf);
		Assert.False(Main.videoButton.activeSelf);
		Main.addFullPanel.SetActive(true);
		Main.FullAdClicked();
		Assert.False(Main.addFullPanel.activeSelf);
		EngineHost.Run(60);
		Assert.False(Main.DownAdsCanvas.gameObject.activeSelf);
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
		Assert.Equal(-1, Main.ReadCoin());
	}
}
