/*
 * xUnit tests for the card game's rules, its AI card pickers and its menu, shop, toast, text and
 * sound managers. Each test builds state through the Play helpers: Table for a game with or
 * without jokers, Hand to give cards to a player, Start for the menu and saved data. It then sets
 * GameManager, AI or User fields directly, calls one method and asserts on fields or panel
 * visibility. Coroutines only advance while EngineHost.Run or RunUntil drives engine time, so
 * every coroutine test runs the host before it asserts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The rules, branches and error paths that the jobs rest on, on a "Game" table that runs no hand
/// or in the menu.
/// </summary>
public class RuleTests
{
	/// <summary>
	/// Cards are written as a suit letter and a number, with R and B for the jokers. The rows show
	/// R beats B, either joker beats hokm, hokm D0 beats led P12, higher numbers win within a suit,
	/// and led P0 beats off-suit K12.
	/// </summary>
	[Theory]
	[InlineData("R", "B", true)]
	[InlineData("B", "R", false)]
	[InlineData("B", "D12", true)]
	[InlineData("D0", "P12", true)]
	[InlineData("P12", "D0", false)]
	[InlineData("P5", "P3", true)]
	[InlineData("P0", "K12", true)]
	[InlineData("K12", "P0", false)]
	[InlineData("D12", "B", false)]
	[InlineData("P12", "R", false)]
	public void Bigger_ranks_jokers_then_hokm_then_led_suit(string a, string b, bool expected)
	{
		// Hokm is Del, and Pik was led.
		GameManager gm = Table(true);
		// This field card makes Pik the led suit for the comparison.
		gm.fieldCards = Hand(gm.players[3], "P1");
		// Both cards go to one player, so only their suits and numbers decide.
		List<Card> two = Hand(gm.players[1], a + " " + b);
		Assert.Equal(expected, two[0].bigger(two[1]));
	}

	[Fact]
	public void Biggest_is_the_card_no_other_field_card_beats()
	{
		GameManager gm = Table();
		// The table's hokm holds here too: D0 beats both Pik cards, and P10, though the highest
		// Pik, is not biggest.
		gm.fieldCards = Hand(gm.players[1], "P3 P10 D0");
		Assert.True(gm.fieldCards[2].biggest());
		Assert.False(gm.fieldCards[1].biggest());
	}

	/// <summary>
	/// Rows: any card may be placed during the exchange or on an empty field. Holding P2 forbids K5
	/// on a led Pik, while a Pik-void hand may play K5.
	/// </summary>
	[Theory]
	[InlineData(true, "P3", "K5 P2", true)]
	[InlineData(false, "", "K5 P2", true)]
	[InlineData(false, "P3", "P2 K5", true)]
	[InlineData(false, "P3", "K5 P2", false)]
	[InlineData(false, "P3", "K5 D2", true)]
	public void CanPlaceCard_follows_the_led_suit_unless_void(bool exchange, string field, string hand, bool expected)
	{
		GameManager gm = Table();
		gm.isInChangeCard = exchange;
		// An empty string means no card has been led.
		gm.fieldCards = field.Length > 0 ? Hand(gm.players[1], field) : new List<Card>();
		Assert.Equal(expected, gm.CanPlaceCard(Hand(gm.players[0], hand)[0]));
	}

	/// <summary>
	/// Seat i plays card i. In row two, D9 from seat 3 outranks both Pik cards as hokm. In row
	/// four, R from seat 2 beats B.
	/// </summary>
	[Theory]
	[InlineData("P3 P10 K12 P5", 1)]
	[InlineData("P10 D4 P12 D9", 3)]
	[InlineData("P3 D12 B P5", 2)]
	[InlineData("B P3 R P4", 2)]
	public void CalculateTurn_gives_the_trick_to_the_best_card(string field, int winner)
	{
		GameManager gm = Table(true);
		string[] cards = field.Split(' ');
		gm.fieldCards = new List<Card>();
		for (int i = 0; i < 4; i++)
			gm.fieldCards.Add(Hand(gm.players[i], cards[i])[0]);
		gm.StartCoroutine(gm.CalculateTurn());
		// The coroutine advances only while the host runs, so it gets 3 units before the checks.
		EngineHost.Run(3);
		Assert.Equal(winner, gm.currentPlayerNumber);
		// Even seats count for team 1 and odd seats for team 2, and exactly one trick is added.
		Assert.Equal(1, winner % 2 == 0 ? gm.team1Dast : gm.team2Dast);
		Assert.Equal(0, winner % 2 == 0 ? gm.team2Dast : gm.team1Dast);
		Assert.Empty(gm.fieldCards);
	}

	/// <summary>
	/// The last trick of a hand goes to team 1, which then holds tricks13 tricks and the bonus
	/// cards of the suits named in bonus1 (the rest go to team 2).
	/// </summary>
	[Theory]
	[InlineData(false, 0, 120, 13, "0123", 165, -165)]
	[InlineData(true, 0, 120, 13, "0123", 200, -200)]
	[InlineData(false, 0, 100, 10, "01", 100, 65)]
	[InlineData(false, 0, 120, 10, "01", -120, 65)]
	[InlineData(false, 1, 100, 10, "01", 100, -100)]
	public void Hand_settles_from_the_bidders_side(bool joker, int bidder, int bid, int tricks1, string bonus1, int score1, int score2)
	{
		GameManager gm = Table(joker);
		gm.hokmPlayer = gm.players[bidder];
		gm.gameFinalScore = bid;
		// The winning last trick adds one, so team 1 ends with tricks1 and the two counts total
		// 13.
		gm.team1Dast = tricks1 - 1;
		gm.team2Dast = 13 - tricks1;
		// Cards 3, 8 and 12 of each suit go to team 1 if the suit's digit is in bonus1, otherwise
		// to team 2.
		for (int suit = 0; suit < 4; suit++)
			foreach (int n in new[] { 3, 8, 12 })
				(bonus1.Contains(suit.ToString()) ? gm.team1WinCards : gm.team2WinCards).Add(C((CardType)suit, n));
		if (joker)
			gm.team1WinCards.AddRange(new[] { C(CardType.BlackJoker, 14), C(CardType.RedJoker, 14) });
		gm.fieldCards = new List<Card>();
		for (int i = 0; i < 4; i++)
			gm.fieldCards.Add(Hand(gm.players[i], "P" + (i == 0 ? 4 : i - 1))[0]);
		gm.StartCoroutine(gm.CalculateTurn());
		// The host runs 15 units so the trick and the settlement both finish.
		EngineHost.Run(15);
		Assert.True(gm.isGameFinished);
		Assert.Equal(score1, gm.team1GameScore);
		Assert.Equal(score2, gm.team2GameScore);
		// Row three: team 1's take with bid 100 scores exactly 100, but the same take against 120
		// gives -120, so a side short of its bid is charged the bid. Team 2 keeps 65 in both rows.
		Assert.Equal(score2.ToString(), gm.team2GameScoreText.text);
	}

	/// <summary>
	/// The opening bid is cut to 165 without jokers or 200 with them. A bid of 120 under the cap is
	/// kept as offered.
	/// </summary>
	[Theory]
	[InlineData(false, 170, 165)]
	[InlineData(true, 210, 200)]
	[InlineData(true, 120, 120)]
	public void FirstOfferButton_caps_the_opening_bid(bool joker, int offer, int expected)
	{
		GameManager gm = Table(joker);
		gm.FirstOfferButton(offer);
		Assert.Equal(expected, gm.gameFinalScore);
	}

	/// <summary>
	/// Bidding ends at the cap for the joker setting, or once three players have passed. A score of
	/// 165 is not enough with jokers.
	/// </summary>
	[Theory]
	[InlineData(false, 165, 0, true)]
	[InlineData(true, 165, 0, false)]
	[InlineData(true, 200, 0, true)]
	[InlineData(false, 100, 3, true)]
	[InlineData(false, 100, 2, false)]
	public void CheckScoreQustion_ends_bidding_at_the_cap_or_three_passes(bool joker, int score, int passed, bool expected)
	{
		GameManager gm = Table(joker);
		gm.gameFinalScore = score;
		for (int i = 0; i < passed; i++)
			gm.players[i].isSkiped = true;
		Assert.Equal(expected, gm.CheckScoreQustion());
	}

	/// <summary>
	/// The examples of the finders' own comments; the result is the number of the chosen card,
	/// -1 for none.
	/// </summary>
	[Theory]
	[InlineData("weakest", "P5 P3 P8", "", 5)]
	[InlineData("weakest", "P12 P8", "", 8)]
	[InlineData("weakest", "K5", "", -1)]
	[InlineData("weakestOwn", "P5 P3 P8", "", 5)]
	[InlineData("weakestForWin", "P5 P3 P12", "", 3)]
	[InlineData("weakestCardForWin", "P2 P8 K4", "", 8)]
	[InlineData("weakestStrong", "P2 P6 P10", "P5", 6)]
	[InlineData("weakestStrong", "P2 P6 P10", "P11", 2)]
	[InlineData("weakestBeating", "P2 P6 P10", "P11", -1)]
	[InlineData("weakestBeating", "P2 P10 P6", "P5", 6)]
	[InlineData("weakestStrongForWin", "P10 P8 P6", "P5", 8)]
	[InlineData("weakestStrongForWin", "P2 P3 P4", "P11", 2)]
	public void AI_finders_pick_as_their_comments_say(string finder, string hand, string n, int expected)
	{
		GameManager gm = Table();
		AI ai = gm.players[1].ai;
		ai.player = gm.players[1];
		Hand(ai.player, hand);
		// With no n, the field list holds a null card.
		Card against = n.Length > 0 ? Hand(gm.players[2], n)[0] : null;
		gm.fieldCards = new List<Card> { against };
		int index;
		switch (finder)
		{
			case "weakest": index = ai.findweakestindex(CardType.Pik, ai.player); break;
			case "weakestOwn": index = ai.findweakestindex(CardType.Pik); break;
			case "weakestForWin": index = ai.findweakestindexforwin(CardType.Pik); break;
			case "weakestCardForWin": index = ai.findweakestcardforwin(); break;
			// Against P5 the pick is P6, the lowest card above it. Against P11 nothing beats it,
			// so this finder falls back to P2, while weakestBeating returns -1.
			case "weakestStrong": index = ai.findweakeststrongindex(CardType.Pik, ai.player, against); break;
			case "weakestBeating": index = ai.findweakestbeatingindex(CardType.Pik, ai.player, against); break;
			default: index = ai.findweakeststrongindexforwin(CardType.Pik, ai.player, against); break;
		}
		// The index is mapped to a card number, so the rows don't depend on hand order.
		Assert.Equal(expected, index < 0 ? -1 : ai.player.pcards[index].number);
	}

	[Fact]
	public void GetAIScore_weighs_the_longest_type_and_the_jokers()
	{
		GameManager gm = Table(true);
		AI ai = gm.players[1].ai;
		ai.player = gm.players[1];
		// Pik is the best type: 1.5 x 7 + 2 and 1.5 x 6 + 2, then 5 for Khaj and 20 for the red joker.
		Hand(ai.player, "P7 P6 K5 R");
		// The terms in the comment add to 48.5, and the asserted score is 48.
		Assert.Equal(48, ai.GetAIScore());
	}

	[Theory]
	[InlineData(false, "D0 D1 D2 K3 K4 K5 H6 H7 H8 P9 P10 P11", "D3 K6 H9 P12")]
	[InlineData(true, "D0 D1 D2 K3 K4 K5 H6 H7 H8 P9 B P11", "D3 K6 H9 P12 R P1")]
	public void Swap_keeps_twelve_of_hand_and_field(bool joker, string hand, string field)
	{
		GameManager gm = Table(joker);
		AI ai = gm.players[1].ai;
		ai.player = gm.players[1];
		List<Card> held = Hand(ai.player, hand);
		gm.fieldCards = Hand(gm.players[3], field);
		// The first half of the result comes from the hand and the second half from the field, in
		// equal numbers.
		List<Card> swap = ai.Swap();
		int half = swap.Count / 2;
		Assert.Equal(0, swap.Count % 2);
		Assert.All(swap.Take(half), c => Assert.Contains(c, held));
		Assert.All(swap.Skip(half), c => Assert.Contains(c, gm.fieldCards));
		// Taking away the given cards and adding the taken ones must still leave 12 distinct
		// cards.
		Assert.Equal(12, held.Except(swap.Take(half)).Concat(swap.Skip(half)).Count());
	}

	[Theory]
	[InlineData(0, 0, false, true)]
	[InlineData(1, 199, false, false)]
	[InlineData(1, 200, false, true)]
	[InlineData(2, 599, false, false)]
	[InlineData(2, 100, true, true)]
	public void PlayGame_asks_the_difficulty_s_coins_but_in_the_full_version(int difficulty, int coin, bool full, bool opens)
	{
		Start();
		User.coin = coin;
		User.isFull = full;
		// The play panel is opened before a difficulty is chosen.
		Main.PlayGameButton();
		Main.PlayGame(difficulty);
		Assert.Equal(opens, Main.selectGameTypePanel.activeSelf);
		Assert.Equal(!opens, Main.buyDialog.activeSelf);
		Assert.Equal(!opens, Toast(2));
	}

	[Fact]
	public void WithJokerGame_in_the_full_version_charges_and_deals_jokers()
	{
		Start();
		User.isFull = true;
		Main.PlayGameButton();
		Main.PlayGame(2);
		Main.WithJokerGame();
		// Start gives 2000 coins (2000 - 300 = 1700 in the ChangeCoin test), so the joker game
		// took 600 here.
		Assert.Equal(1400, User.coin);
		Assert.True(User.isGameWithJoker);
		// RunUntil drives the host until the game table exists.
		Assert.True(RunUntil(() => Game != null));
	}

	/// <summary>
	/// The third table or back (1000 coins) with 999 coins: refused unless already owned.
	/// </summary>
	[Theory]
	[InlineData(false, false)]
	[InlineData(false, true)]
	[InlineData(true, false)]
	[InlineData(true, true)]
	public void Shop_refuses_too_few_coins_and_selects_what_is_owned(bool back, bool owned)
	{
		Start();
		User.coin = 999;
		// The ownership flag is written straight into PlayerPrefs under the item's stored key.
		PlayerPrefs.SetInt(back ? User.backDBNames[2] : User.fieldDBNames[2], owned ? 1 : 0);
		Main.ShopButton();
		if (back)
			Main.EnableBuyBack();
		else
			Main.EnableBuyField();
		// Two Left presses bring up the item at index 2, the one the assertions expect.
		for (int i = 0; i < 2; i++)
			if (back)
				Main.LeftBackCard();
			else
				Main.LeftField();
		if (back)
			Main.SelectBackCard();
		else
			Main.SelectField();
		// Coins stay at 999 whether the item is selected or refused.
		Assert.Equal(999, User.coin);
		Assert.Equal(owned ? 2 : 0, back ? User.currentBack : User.currentField);
		Assert.Equal(!owned, Main.buyDialog.activeSelf);
	}

	/// <summary>
	/// A short line length puts a line break into the result, and a longer one keeps the text on a
	/// single line.
	/// </summary>
	[Theory]
	[InlineData("نام شما", 3, "\uFEE1\uFE8E\uFEE7\n\uFE8E\uFEE4\uFEB7")]
	[InlineData("نام شما", 7, "\uFE8E\uFEE4\uFEB7 \uFEE1\uFE8E\uFEE7")]
	[InlineData("خرید", 2, "\uFEAA\uFBFE\uFEAE\uFEA7")]
	public void GetPersianTextWithEnter_wraps_joins_and_reverses(string text, int lineLength, string expected)
	{
		Start();
		Assert.Equal(expected, TextManager.Instance.GetPersianTextWithEnter(text, lineLength));
	}

	[Fact]
	public void A_newer_toast_replaces_the_one_showing()
	{
		Start();
		ToastManager.Instance.ShowToast("یک", 1, 2);
		EngineHost.Run(1);
		ToastManager.Instance.ShowToast("دو", 2, 2);
		// At 2.5 units the first toast's time has passed, yet the second one still shows with its
		// own text.
		EngineHost.Run(1.5f);
		Assert.True(Toast(2));
		// Toast text goes through the same wrapping at a line length of 30.
		Assert.Equal(TextManager.Instance.GetPersianTextWithEnter("دو", 30), ToastManager.Instance.toastText.text);
		EngineHost.Run(1);
		// After one more unit the newer toast hides on its own schedule.
		Assert.False(ToastManager.Instance.toast.activeSelf);
	}

	[Fact]
	public void ChangeCoin_shows_and_keeps_the_balance()
	{
		// Start returns the saved data, and Start(data) restarts from it, so the 1700 balance must
		// survive the reload.
		string data = Start();
		User.ChangeCoin(-300);
		Assert.Equal("1700", Main.coinText.text);
		Start(data);
		Assert.Equal(1700, User.coin);
	}

	[Theory]
	[InlineData(false, true, 1)]
	[InlineData(true, false, 7)]
	public void SoundManager_honours_the_sound_and_voice_settings(bool sfx, bool rahim, int played)
	{
		Start();
		User.hasSFX = sfx;
		User.isRahim = rahim;
		// Only the difference is counted, since Start may already have played sounds.
		int before = Effects.played.Count;
		SoundManager s = SoundManager.Instance;
		s.StartButtonSound();
		s.PlayShoveSound();
		s.PlayPlaceSound();
		s.PlayHokmSound();
		s.PlayCheersSound();
		s.StartShuffleSound();
		s.StartImpactSound();
		s.PlayRahimSound();
		Assert.Equal(played, Effects.played.Count - before);
	}
}
