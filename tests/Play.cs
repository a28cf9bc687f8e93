using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its objects in static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the player as the example does, each test with its own data folder, and plays the
/// human seat the way a cautious player would.
/// </summary>
static class Play
{
	public static MainManager Main { get { return MainManager.Instance; } }
	public static GameManager Game { get { return GameManager.Instance; } }
	public static UserData User { get { return UserData.Instance; } }
	public static AudioSource Effects { get { return SoundManager.Instance.sfxSource; } }

	// The engine's log since the last start: Debug.Log, and what the stand-ins say they hand on.
	public static StringWriter Log;

	// The engine logs an exception thrown in Awake, Start, Update or a coroutine and goes on; here
	// it fails the test that ran the frame.
	class EngineLog : StringWriter
	{
		public override void WriteLine(object value)
		{
			if (value is Exception)
				throw new Exception("the engine logged " + value);
			base.WriteLine(value);
		}
	}

	/// <summary>
	/// A start of the program on data (a new folder when null), run until the menu has faded in.
	/// </summary>
	public static string Start(string data = null)
	{
		data = data ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		EngineHost.Log = Log = new EngineLog();
		Scenes.Start(data);
		EngineHost.Run(0.5f);
		return data;
	}

	public static bool Toast(int type)
	{
		ToastManager t = ToastManager.Instance;
		return t.toast.activeSelf && t.toastBackground.color.Equals(type == 1 ? t.noticeColor : t.warningColor);
	}

	public static bool RunUntil(Func<bool> done, float seconds = 120)
	{
		for (int i = 0; i < seconds / EngineHost.FrameTime && !done(); i++)
			EngineHost.Frame();
		return done();
	}

	/// <summary>
	/// From the menu into a match at the difficulty, with or without jokers.
	/// </summary>
	public static GameManager Match(int difficulty = 0, bool joker = false)
	{
		Main.nameField.text = "Ali";
		Main.NameOK();
		Main.PlayGameButton();
		Main.PlayGame(difficulty);
		if (joker)
			Main.WithJokerGame();
		else
			Main.WithoutJokerGame();
		Assert.True(RunUntil(() => Game != null));
		return Game;
	}

	/// <summary>
	/// One frame, after answering what asks the player: it opens at 100 and passes, keeps its
	/// cards, names Del on a joker lead and plays the first card it may place.
	/// </summary>
	public static void Step()
	{
		GameManager gm = Game;
		if (gm == null || gm.lockPanel.activeSelf)
		{ }
		else if (gm.beforeShowOffersPanel.activeSelf)
			gm.DisableBeforeShowOffers();
		else if (gm.firstSetScorePanel.activeSelf || gm.firstSetScorePanelWithJoker.activeSelf)
			gm.FirstOfferButton(100);
		else if (gm.changeScorePanel.activeSelf)
			gm.SkipButton();
		else if (gm.changeSlotPanel.activeSelf || gm.changeSlotPanelWithJoker.activeSelf)
			gm.FinishChangeButton();
		else if (gm.hokmPanel.activeSelf)
			gm.HokmButton(0);
		else if (gm.CanPlay() && !gm.isInChangeCard && gm.players[0].pcards.Exists(gm.CanPlaceCard))
			Program.Drag(gm.players[0].pcards.FindIndex(gm.CanPlaceCard), "field");
		EngineHost.Frame();
	}

	public static bool PlayUntil(Func<bool> done, float seconds = 600)
	{
		for (int i = 0; i < seconds / EngineHost.FrameTime && !done(); i++)
			Step();
		return done();
	}

	/// <summary>
	/// From the menu, a match in which the player wins the bid at the cap and so holds the
	/// exchange; a match that a bot wins first is left for a new one.
	/// </summary>
	public static GameManager WinBid(bool joker = false)
	{
		for (int tries = 0; tries < 20; tries++)
		{
			GameManager gm = Match(0, joker);
			Assert.True(RunUntil(() => gm.beforeShowOffersPanel.activeSelf || gm.changeScorePanel.activeSelf || gm.isGameStarted));
			if (gm.beforeShowOffersPanel.activeSelf)
			{
				gm.DisableBeforeShowOffers();
				Assert.True(RunUntil(() => gm.firstSetScorePanel.activeSelf || gm.firstSetScorePanelWithJoker.activeSelf));
				gm.FirstOfferButton(500);
			}
			else if (gm.changeScorePanel.activeSelf)
				gm.BetterOfferAction((joker ? 200 : 165) - gm.gameFinalScore);
			if (RunUntil(() => gm.changeSlotPanel.activeSelf || gm.changeSlotPanelWithJoker.activeSelf || gm.isGameStarted && gm.hokmPlayer != gm.players[0]) && gm.hokmPlayer == gm.players[0])
				return gm;
			Leave(gm);
		}
		throw new Exception("the player never won the bid");
	}

	/// <summary>
	/// Leaves the match as a loss and waits until the menu has faded in.
	/// </summary>
	public static void Leave(GameManager gm)
	{
		gm.BackPanelOK();
		Assert.True(RunUntil(() => Main != null));
		EngineHost.Run(0.5f);
	}

	/// <summary>
	/// The "Game" scene built but its manager switched off, so no hand runs: the rules alone.
	/// </summary>
	public static GameManager Table(bool joker = false)
	{
		Start();
		User.isGameWithJoker = joker;
		EngineHost.LoadScene("Game");
		Game.enabled = false;
		Game.hokm = CardType.Del;
		return Game;
	}

	public static Card C(CardType type, int number)
	{
		return Array.Find(Game.allCards, c => c.type == type && c.number == number);
	}

	/// <summary>
	/// Gives the seat the hand "P5 K3 ..." (type letter D, K, H for Khesht, P, B and R jokers,
	/// then the number).
	/// </summary>
	public static List<Card> Hand(Player p, string cards)
	{
		p.pcards = new List<Card>();
		foreach (string s in cards.Split(' '))
		{
			Card c = C((CardType)"DKHPBR".IndexOf(s[0]), s.Length > 1 ? int.Parse(s.Substring(1)) : 14);
			c.player = p;
			p.pcards.Add(c);
		}
		return p.pcards;
	}
}
