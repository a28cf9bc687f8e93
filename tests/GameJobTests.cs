/*
 * Drives whole matches through the static Play helpers. Each test restarts the player on a new
 * data folder with Start, enters a match with Match or WinBid, then moves game time forward with
 * RunUntil, which only runs frames, or PlayUntil, which also answers the player's panels and plays
 * a legal card before each frame. The tests then assert on GameManager's public fields. Cases the
 * shuffle may not give, such as bidding first or winning the bid, are retried over whole matches,
 * and each failed match is left with Leave. At 0.02 s a frame, the 120 s and 600 s limits allow
 * 6000 and 30000 frames.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The jobs of the "Game" scene, G1-G11, from a match started in the menu, with frames run in
/// game time and the player's cards dragged as a touch drags them.
/// </summary>
public class GameJobTests
{
	/// <summary>
	/// 4 field cards fit a 52-card deal (4 seats × 12 + 4), and 6 fit the 54 cards of a joker game
	/// (48 + 6).
	/// </summary>
	static bool Dealt(GameManager gm, int field)
	{
		return gm.fieldCards.Count == field && gm.players.All(p => p.pcards.Count == 12);
	}

	[Fact]
	public void G1_Opening()
	{
		Start();
		GameManager gm = Match();
		// Each seat's turned card lands at x = its seat.
		for (int i = 0; i < 4; i++)
			gm.firstPlayerPlacePositionForHokm[i].position = new Vector3(i, 0, 0);
		Card last = null;
		float seat = -1;
		Assert.True(RunUntil(() =>
		{
			// RunUntil calls this before every frame and once more at the end. last therefore
			// holds the top of shuffeledCards from the final frame before "..." appears in
			// hadsFinalText.
			if (gm.hadsFinalText.text == "" && gm.shuffeledCards.Count > 0)
			{
				last = gm.shuffeledCards[0];
				seat = last.transform.position.x;
			}
			return gm.hadsFinalText.text == "...";
		}));
		Assert.True(last.number == 12 || last.number == 14);
		Assert.Equal(seat, gm.offerPlayerNumber);
		string[] names = gm.names.Select(t => t.text).ToArray();
		Assert.Equal("Ali", names[0]);
		Assert.Equal(4, names.Distinct().Count());
	}

	[Fact]
	public void G2_Deal()
	{
		Start();
		GameManager gm = Match();
		Assert.True(RunUntil(() => Dealt(gm, 4)));
		// Distinct over all hands plus the field proves that no card is dealt twice and none is
		// missing.
		Assert.Equal(52, gm.players.SelectMany(p => p.pcards).Concat(gm.fieldCards).Distinct().Count());
		foreach (Player p in gm.players)
			for (int i = 1; i < 12; i++)
			{
				Card a = p.pcards[i - 1], b = p.pcards[i];
				// Each hand must be sorted by type ascending, and by number descending within a
				// type. For example, (type 0, 14) comes before (type 0, 5), which comes before any
				// type-1 card.
				Assert.True(a.type < b.type || a.type == b.type && a.number > b.number);
				Assert.Equal(p, b.player);
			}
	}

	[Fact]
	public void G3_Bidding()
	{
		Start();
		GameManager gm = Match();
		Assert.True(PlayUntil(() => gm.changeScorePanel.activeSelf));
		int bid = gm.gameFinalScore;
		gm.BetterOfferButton();
		// One press of BetterOfferButton raises the bid by exactly 5.
		Assert.Equal(bid + 5, gm.gameFinalScore);
		Assert.Same(gm.players[0], gm.hokmPlayer);
		Assert.True(PlayUntil(() => gm.isChangeCardFinished || gm.isInChangeCard || gm.hokm != CardType.None));
		// Bidding must have stopped either because at least three seats passed or because the bid
		// reached the 165 cap.
		Assert.True(gm.players.Count(p => p.isSkiped) >= 3 || gm.gameFinalScore >= 165);
		Assert.False(gm.hokmPlayer.isSkiped);
		Assert.Equal(gm.gameFinalScore.ToString(), gm.hadsText[gm.hokmPlayer.id].text);
	}

	/// <summary>
	/// A match in which the player bids first: an opening at the cap ends the bidding, and no seat
	/// is asked after it.
	/// </summary>
	[Fact]
	public void G3_An_opening_at_the_cap_ends_the_bidding()
	{
		Start();
		// The opening seat depends on the deal, so up to 40 fresh matches are tried until the
		// player's offer panel is the one that opens.
		for (int tries = 0; tries < 40; tries++)
		{
			GameManager gm = Match();
			Assert.True(RunUntil(() => gm.beforeShowOffersPanel.activeSelf || gm.changeScorePanel.activeSelf || gm.isGameStarted));
			if (gm.beforeShowOffersPanel.activeSelf)
			{
				gm.DisableBeforeShowOffers();
				Assert.True(RunUntil(() => gm.firstSetScorePanel.activeSelf));
				gm.FirstOfferButton(165);
				Assert.True(RunUntil(() => gm.changeSlotPanel.activeSelf));
				// No seat can have passed, because bidding stopped at the player's opening bid
				// before any other seat was asked.
				Assert.DoesNotContain(gm.players, p => p.isSkiped);
				return;
			}
			Leave(gm);
		}
		throw new System.Exception("the player never bid first");
	}

	[Fact]
	public void G4_Exchange()
	{
		Start();
		GameManager gm = WinBid();
		Card mine = gm.players[0].pcards[0];
		Card taken = gm.fieldCards[2];
		// Swaps hand index 0 with field slot 2, as the two assertions after it confirm.
		Program.Drag(0, "2");
		Assert.Same(mine, gm.fieldCards[2]);
		Assert.Contains(taken, gm.players[0].pcards);
		Assert.True(RunUntil(() => !gm.lockPanel.activeSelf));
		gm.FinishChangeButton();
		Assert.True(RunUntil(() => gm.fieldSlot.activeSelf));
		Assert.Equal(1, gm.team1Dast);
		Assert.Contains(mine, gm.players[0].rafte);
		Assert.Equal(12, gm.players[0].pcards.Count);
		Assert.True(gm.CanPlay());
	}

	[Fact]
	public void G5_Hokm()
	{
		Start();
		User.isFull = true;
		GameManager gm = WinBid(true);
		gm.FinishChangeButton();
		Assert.True(RunUntil(() => gm.CanPlay() && !gm.isInChangeCard));
		// The red joker is put in the player's hand to lead it.
		Card joker = gm.allCards[53];
		Card given = gm.players[0].pcards[0];
		if (joker.player != null && joker.player != gm.players[0])
		{
			// When another seat holds the joker, that seat gets the player's first card in the
			// joker's place, so both hands stay at 12 cards.
			joker.player.pcards[joker.player.pcards.IndexOf(joker)] = given;
			given.player = joker.player;
		}
		gm.players[0].pcards.Remove(joker);
		gm.players[0].pcards[0] = joker;
		joker.player = gm.players[0];
		joker.isActive = true;
		// The start command waits for the panel, then for the joker to leave the hand.
		Program.Drag(0, "field");
		Program.Settle();
		Assert.True(gm.hokmPanel.activeSelf);
		gm.HokmButton(2);
		Program.Settle();
		Assert.DoesNotContain(joker, gm.players[0].pcards);
		Assert.Equal(CardType.Khesht, gm.hokm);
		Assert.Equal(gm.hokmImagesSource[2], gm.hokmImage.sprite);

		Start();
		gm = WinBid();
		gm.FinishChangeButton();
		Assert.True(RunUntil(() => gm.CanPlay() && !gm.isInChangeCard));
		// Without jokers, the suit of the card led from hand index 5 must become the hokm.
		CardType led = gm.players[0].pcards[5].type;
		Program.Drag(5, "field");
		Assert.True(RunUntil(() => gm.hokm != CardType.None));
		Assert.Equal(led, gm.hokm);
	}

	[Fact]
	public void G6_Tricks()
	{
		Start();
		GameManager gm = Match();
		// A card off the led suit stays in the hand while the hand holds that suit.
		List<Card> hand = null;
		Card off = null;
		// The assignments inside the condition keep the hand and the off-suit card from the frame
		// on which the condition first held.
		Assert.True(PlayUntil(() => gm.CanPlay() && !gm.isInChangeCard && gm.fieldCards.Count > 0 && (hand = gm.players[0].pcards).Exists(c => c.type == gm.fieldCards[0].type)
			&& (off = hand.Find(c => c.type != gm.fieldCards[0].type)) != null));
		int field = gm.fieldCards.Count;
		Program.Drag(hand.IndexOf(off), "field");
		// 1 s is 50 frames, which gives a refused drag time to return the card before the hand and
		// field are compared.
		EngineHost.Run(1);
		Assert.Contains(off, gm.players[0].pcards);
		Assert.Equal(field, gm.fieldCards.Count);
		Assert.True(PlayUntil(() => gm.firstPlace && gm.fieldCards.Count == 4));
		Card best = gm.findStrongestFieldCard();
		int tricks = gm.team1Dast + gm.team2Dast;
		Assert.True(PlayUntil(() => gm.team1Dast + gm.team2Dast == tricks + 1));
		Assert.Equal(best.player.id, gm.currentPlayerNumber);
		// The won trick goes to the rafte of the winner's team: seats 0 and 2 use players[0],
		// seats 1 and 3 use players[1].
		Assert.Contains(best, gm.players[best.player.id % 2].rafte);
	}

	[Fact]
	public void G7_HandEnd()
	{
		Start();
		GameManager gm = Match();
		Assert.True(RunUntil(() => gm.hadsFinalText.text == "..."));
		int offer = gm.offerPlayerNumber;
		Assert.True(PlayUntil(() => gm.isGameFinished));
		int sum1 = gm.team1SumOfScore, sum2 = gm.team2SumOfScore, bid = gm.gameFinalScore;
		bool ours = gm.hokmPlayer.id % 2 == 0;
		Assert.Equal(165, sum1 + sum2);
		Assert.True(PlayUntil(() => !gm.isGameFinished));
		int bidders = ours ? sum1 : sum2, others = ours ? sum2 : sum1;
		// Example: with a bid of 120, the bidding team scores 130 if it took 130, or -120 if it
		// took only 100. If it took all 165, it gets 165 and the other team gets -165.
		int expected = bidders == 165 ? 165 : bidders >= bid ? bidders : -bid;
		Assert.Equal(expected, ours ? gm.team1GameScore : gm.team2GameScore);
		Assert.Equal(bidders == 165 ? -165 : others, ours ? gm.team2GameScore : gm.team1GameScore);
		Assert.Equal(gm.team1GameScore.ToString(), gm.team1GameScoreText.text);
		// The opening seat moves one place on, wrapping around: seat 3 passes to seat 0.
		Assert.Equal((offer + 1) % 4, gm.offerPlayerNumber);
		Assert.True(RunUntil(() => Dealt(gm, 4)));
	}

	/// <summary>
	/// The "rate" key before the match (-1 for none), the rate dialog's button (null when it is
	/// not asked) and the key after.
	/// </summary>
	[Theory]
	[InlineData(-1, "RateSkip", 0)]
	[InlineData(0, "RateOk", 1)]
	[InlineData(-1, "RateCancel", 1)]
	[InlineData(1, null, 1)]
	public void G8_MatchEnd(int rate, string button, int rateAfter)
	{
		Start();
		if (rate >= 0)
			PlayerPrefs.SetInt("rate", rate);
		GameManager gm = Match();
		Assert.True(PlayUntil(() => gm.firstPlace));
		// Setting the game score to 2000 during the first hand makes the player's team win the
		// match when the hand ends.
		gm.team1GameScore = 2000;
		Assert.True(PlayUntil(() => gm.rateDialog.activeSelf || Main != null));
		Assert.True(User.win);
		// 2000, the coins a new data folder starts with (see MainJobTests M3), plus the 100 that
		// the result panel shows.
		Assert.Equal(2100, User.coin);
		Assert.Equal(button == null, Main != null);
		if (button != null)
			typeof(GameManager).GetMethod(button).Invoke(gm, null);
		Assert.True(PlayerPrefs.HasKey("rate"));
		Assert.Equal(rateAfter, PlayerPrefs.GetInt("rate"));
		Assert.True(RunUntil(() => Main != null));
		// One more frame lets the newly loaded menu run its Start and Update before its result
		// panel is read.
		EngineHost.Frame();
		Assert.True(Main.resultPanel.activeSelf);
		Assert.Equal("100", Main.resultCoinText.text);
		Assert.Equal("2100", Main.coinText.text);
	}

	[Fact]
	public void G9_BackKey()
	{
		Start();
		GameManager gm = Match();
		EngineHost.Run(1);
		EngineHost.PressBack();
		EngineHost.Frame();
		Assert.True(gm.backPanel.activeSelf);
		gm.DisableBackPanel();
		Assert.False(gm.backPanel.activeSelf);
		EngineHost.PressBack();
		EngineHost.Frame();
		gm.BackPanelOK();
		EngineHost.Frame();
		EngineHost.Frame();
		Assert.True(Main.resultPanel.activeSelf);
		// Leaving through the back panel counts as a loss, so the result shows 0 coins.
		Assert.Equal("0", Main.resultCoinText.text);
	}

	[Fact]
	public void G10_JokerGame()
	{
		Start();
		User.isFull = true;
		GameManager gm = Match(0, true);
		Assert.True(User.isGameWithJoker);
		Assert.True(RunUntil(() => Dealt(gm, 6)));
		Assert.Equal(54, gm.players.SelectMany(p => p.pcards).Concat(gm.fieldCards).Distinct().Count());
		Assert.True(PlayUntil(() => gm.isGameFinished));
		// With jokers, the two teams' points for a hand must add up to 200 instead of 165.
		Assert.Equal(200, gm.team1SumOfScore + gm.team2SumOfScore);
	}

	[Theory]
	[InlineData(false, 0.55f)]
	[InlineData(true, 0.3f)]
	public void G11_FastMode(bool fast, float sp)
	{
		Start();
		User.isFast = fast;
		GameManager gm = Match();
		Assert.True(RunUntil(() => gm.hadsFinalText.text == "..."));
		float start = Time.time;
		Assert.True(RunUntil(() => Dealt(gm, 4)));
		// 36 bot cards and 4 field cards move in 0.2 sp each, the player's 12 also turn over in
		// two halves of 0.1 sp; each of the 76 waits ends on a frame.
		Assert.InRange(Time.time - start, 12.8f * sp, 12.8f * sp + 76 * EngineHost.FrameTime);
	}
}
