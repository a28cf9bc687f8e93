/*
 * Chooses plays for a computer-controlled seat in a card game built around a hokm type, two joker
 * types and scoring card numbers (hasScore). getNextCardToPlaceIndex is the entry point for a
 * turn. It reads the player, friend and opponents hands together with GameManager.Instance state
 * (hokm, fieldCards, maxOfCards, typesGone, hokmPlayer), branches on diff and on how many cards
 * lie on the field, and hands each case to a find* helper. Each helper returns an index into the
 * searched hand's pcards, or -1. chooseHokm, GetAIScore and Swap are separate decisions that read
 * the same fields, so every field must be assigned before any call; no method checks them for
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI {

	
	/// <summary>
	/// Hand this AI plays from; the index getNextCardToPlaceIndex returns refers to player.pcards,
	/// and Swap builds its 12-card result from it.
	/// </summary>
	public Player player;
	/// <summary>
	/// The friend's hand is read directly. Its cards at maxOfCards, the types it lacks and whether
	/// it holds hokm all steer the lead and follow choices.
	/// </summary>
	public Player friend;
	/// <summary>
	/// Two opponents, indexed 0 and 1. Their hands are searched to see which types each still
	/// holds, and the Hard branch of chooseHokm is written to read their first cards.
	/// </summary>
	public Player[] opponents;
	/// <summary>
	/// Selects the Easy, Normal or Hard branch of getNextCardToPlaceIndex; any other value falls
	/// through to -1.
	/// </summary>
	public AIDiff diff;
    public bool hokmlazem;

    public AI() {
    }

	/// <summary>
	/// Returns the index of the highest-numbered card of the given type in p's hand, or -1 if p
	/// holds none. Because the test is strict, the first of two equal numbers wins; starting from
	/// -1 lets even a card numbered 0 be taken.
	/// </summary>
	public int findstrongestindex(CardType type,Player p) {
		int strong = -1;
		int strongIndex = -1;
		for (int i = 0; i < p.pcards.Count; i++) {
			if(p.pcards[i].type==type && p.pcards[i].number>strong) {
				strong = p.pcards[i].number;
				strongIndex = i;
			}
		}
		return strongIndex;
	}
    /// <summary>
    /// Walks p's cards of the given type while keeping a running pick in strong, and uses
    /// Card.bigger for every comparison with n and with the pick. Once a real card is held, the
    /// branches leave the lowest card that beats n, or the lowest card when none does. The result
    /// is -1 when p has none of the type.
    /// </summary>
    public int findweakeststrongindex(CardType type,Player p, Card n)
    {
        Card strong = new Card();
        strong.number = -1; strong.type = CardType.None;
        int strongIndex = -1;
        for (int i = 0; i < p.pcards.Count; i++)
        {
            if (p.pcards[i].type == type)
            {
                // Both the pick and this card beat n, and this card is lower, so the cheaper
                // winner replaces the pick.
                if (strong.bigger(p.pcards[i]) && strong.bigger(n) && p.pcards[i].bigger(n))
                {
                    strong = p.pcards[i];
                    strongIndex = i;
                }

          

                else if(p.pcards[i].bigger(strong) && n.bigger(strong) && p.pcards[i].bigger(n))
                {
                    // The held card loses to n but this card beats it, so a winner always
                    // displaces a losing pick.
                    strong = p.pcards[i];
                    strongIndex = i;

                }
                else if(strong.type == CardType.None)
                {
                    // Only while the starting placeholder is held: the first card of the type
                    // becomes the pick whatever its rank, so later cards have a real card to be
                    // compared with.
                    strong = p.pcards[i];
                    strongIndex = i;
                }
                else if (strong.bigger(p.pcards[i]) && n.bigger(p.pcards[i]) && n.bigger(strong))
                {
                    // Neither card beats n, so the lower of the two is kept as the cheaper card to
                    // give up.
                    strong = p.pcards[i];
                    strongIndex = i;
                }

            }
        }
        return strongIndex;
    }

    /// <summary>
    /// Same running search as findweakeststrongindex, but hasScore biases the two lowering
    /// branches. Among cards that beat n, a scoring card is preferred; among cards that lose to n,
    /// a non-scoring card is preferred. Points therefore go onto a trick this hand takes and are
    /// held back from one it loses.
    /// </summary>
    public int findweakeststrongindexforwin(CardType type, Player p, Card n)
    {
        Card strong = new Card();
        strong.number = -1; strong.type = CardType.None;
        int strongIndex = -1;
        for (int i = 0; i < p.pcards.Count; i++)
        {
            if (p.pcards[i].type == type)
            {
                if (strong.bigger(p.pcards[i]) && strong.bigger(n) && p.pcards[i].bigger(n))
                {
                    // A lower winner replaces the pick only if it scores or the pick does not, so
                    // a scoring winner is kept against a lower non-scoring one. On success,
                    // continue skips the remaining branches; on failure the card still goes
                    // through them.
                    if(hasScore(p.pcards[i].number) || !hasScore(strong.number) ) { 
                       strong = p.pcards[i];
                        strongIndex = i;
                        continue;
                    }
                }

                // A card the lowering branch did not take is tested against the same raise,
                // placeholder and discard branches as in findweakeststrongindex.
                if (p.pcards[i].bigger(strong) && n.bigger(strong) && p.pcards[i].bigger(n))
                {
                    strong = p.pcards[i];
                    strongIndex = i;

                }
                else if (strong.type == CardType.None)
                {
                    strong = p.pcards[i];
                    strongIndex = i;
                }
                else if (strong.bigger(p.pcards[i]) && n.bigger(p.pcards[i]) && n.bigger(strong))
                {
                    // Both cards lose to n. The lower card is taken only if it does not score or
                    // the pick already does, so a non-scoring card is kept over a lower scoring
                    // one.
                    if (!hasScore(p.pcards[i].number) || hasScore(strong.number))
                    {
                        strong = p.pcards[i];
                        strongIndex = i;
                    }
                    
                        
                   
                }

            }
        }
        return strongIndex;
    }

    /// <summary>
    /// Keeps only the two branches of findweakeststrongindex in which the card beats n, so any pick
    /// it makes beats n. The result is the lowest card of the type, by Card.bigger, that beats n,
    /// or -1 when none is taken. Normal uses it for the cheapest winning hokm card; Hard uses it on
    /// opponents' hands to test whether they can beat fieldCards[0].
    /// </summary>
    public int findweakestbeatingindex(CardType type, Player p, Card n)
    {
        Card strong = new Card();
        strong.number = -1; strong.type = CardType.None;
        int strongIndex = -1;
        for (int i = 0; i < p.pcards.Count; i++)
        {
            if (p.pcards[i].type == type)
            {
                if (strong.bigger(p.pcards[i]) && strong.bigger(n) && p.pcards[i].bigger(n))
                {
                        strong = p.pcards[i];
                        strongIndex = i;
                }

                else if (p.pcards[i].bigger(strong) && n.bigger(strong) && p.pcards[i].bigger(n))
                {
                    strong = p.pcards[i];
                    strongIndex = i;

                }
            }
        }
        return strongIndex;
    }

    /// <summary>
    /// Returns the lowest non-scoring card of the type in p's hand, or the lowest scoring card when
    /// all of them score, and -1 when p has none of the type. Callers also use the -1 result as a
    /// test of whether a hand lacks a type.
    /// </summary>
    public int findweakestindex(CardType type,Player p) {
        int weak = 40;
        int weakIndex = -1;
        for (int i = 0; i < p.pcards.Count; i++) {
            if(p.pcards[i].type == type) {
                // Example with 3, 5 and 12, where 3 and 12 score: 3 replaces 40 because 40 counts
                // as scoring; 5 is higher but replaces the scoring 3; 12 is neither lower nor
                // non-scoring, so 5 is returned. A card equal to the pick never replaces it.
                if (p.pcards[i].number < weak && ((!hasScore(p.pcards[i].number)) || hasScore(weak))
                    || (p.pcards[i].number > weak && !hasScore(p.pcards[i].number) && hasScore(weak)))
                {
                    weak = p.pcards[i].number;
                    weakIndex = i;
                }
            }
        }
        return weakIndex;
    }


    /// <summary>
    /// Numbers 3, 8, 12 and 14 count as scoring. 40 is listed too, which makes the 40 that the weak
    /// searches start from behave as a scoring pick, so any lower card can replace it.
    /// </summary>
    public bool hasScore(int num)
    {
        return (num == 3 || num == 8 || num == 12 || num == 14 || num == 40);
    }

	/// <summary>
	/// Same rule as findweakestindex(type, p), applied to this AI's own hand.
	/// </summary>
	public int findweakestindex(CardType type) {
		int weak = 40;
		int weakIndex = -1;
		for (int i = 0; i < player.pcards.Count; i++) {

            if (player.pcards[i].type == type) {
				//which one is weaker
				if ( (player.pcards[i].number < weak && ((!hasScore(player.pcards[i].number)) || hasScore(weak)))
                    || (player.pcards[i].number > weak && !hasScore(player.pcards[i].number) && hasScore(weak)) ) {
					weak = player.pcards[i].number;
					weakIndex = i;
				}
			}
		}
		return weakIndex;
	}

    /// <summary>
    /// Opposite preference to findweakestindex: returns the lowest scoring card of the type when
    /// there is one, else the lowest non-scoring card, and -1 when there is none. A scoring card
    /// replaces a non-scoring pick or a higher scoring one. A non-scoring card replaces only a
    /// higher non-scoring pick or the starting 40, so once a scoring card is held it stays.
    /// </summary>
    public int findweakestindexforwin(CardType type)
    {
        int weak = 40;
        int weakIndex = -1;
        for (int i = 0; i < player.pcards.Count; i++)
        {

            if (player.pcards[i].type == type)
            {
                //which one is weaker
                if ((hasScore(player.pcards[i].number) && (!hasScore(weak) || (hasScore(weak) && weak>player.pcards[i].number)))
                    || (player.pcards[i].number < weak && !hasScore(player.pcards[i].number) && (!hasScore(weak) || weak==40)))
                {
                    // Example with 12 then 7: 12 scores and is below the starting 40, so it is
                    // taken; 7 is lower but does not score and the pick is no longer 40, so 12 is
                    // returned.
                    weak = player.pcards[i].number;
                    weakIndex = i;
                }
            }
        }
        return weakIndex;
    }

    /// <summary>
    /// Picks a card to lead. The type search prefers the non-hokm type with the fewest cards (the
    /// first one on ties) for which neither opponent has nadare set, then any non-hokm type, then
    /// hokm. That type's lowest card is kept only if it is 9 or below and the hand also holds hokm.
    /// Otherwise the lowest non-hokm card in the hand is taken, and last the lowest card of any
    /// type.
    /// </summary>
    public int findweakestcardstart()
    {
        CardType type = CardType.None;
        int[] types = player.numOfTypes();

        int currentTypeCount = 0;
        for (int i = 0; i < 4; i++)
        {
            // A currentTypeCount of 0 means no type has been chosen yet, so the first type with
            // cards is taken outright and later types only if they hold strictly fewer.
            if (!opponents[0].nadare[i] && !opponents[1].nadare[i] && (int)GameManager.Instance.hokm != i)
            {
                if (types[i] != 0 && currentTypeCount == 0)
                {
                    currentTypeCount = types[i];
                    type = (CardType)i;
                }
                else if (types[i] != 0 && currentTypeCount > types[i])
                {
                    currentTypeCount = types[i];
                    type = (CardType)i;
                }
            }
        }

        // The second pass drops the nadare filter; currentTypeCount is still 0 here, since no type
        // passed the first filter.
        if (type == CardType.None)
        {
            for (int i = 0; i < 4; i++)
            {
                if ((int)GameManager.Instance.hokm != i)
                {
                    if (types[i] != 0 && currentTypeCount == 0)
                    {
                        currentTypeCount = types[i];
                        type = (CardType)i;
                    }
                    else if (types[i] != 0 && currentTypeCount > types[i])
                    {
                        currentTypeCount = types[i];
                        type = (CardType)i;
                    }
                }
            }
        }
        if (type == CardType.None)
        {
            type = GameManager.Instance.hokm;
        }
        // Lowest card of the chosen type by number alone, with no scoring preference.
        int weak = 40;
        int weakIndex = -1;
        for (int i = 0; i < player.pcards.Count; i++)
        {

            if (player.pcards[i].type == type)
            {
                //which one is weaker
                if (player.pcards[i].number < weak)
                {
                    weak = player.pcards[i].number;
                    weakIndex = i;
                }
            }
        }
        // Example: if the chosen type's lowest card is 11, or the hand holds no hokm card, the
        // pick is cleared and weak goes back to 40, so the fallback loops search from scratch.
        if (weak > 9 || types[(int)GameManager.Instance.hokm]==0)
        {
            weakIndex = -1;
            weak = 40;
        }
        if (weakIndex == -1)
        {
            for (int i = 0; i < player.pcards.Count; i++)
            {
                // Fallback: the lowest non-hokm card across all types, jokers included, again with
                // no scoring preference.
                if (player.pcards[i].type != GameManager.Instance.hokm && player.pcards[i].number < weak)
                {
                    weak = player.pcards[i].number;
                    weakIndex = i;
                }
            }
        }
        if (weakIndex == -1)
        {
            // Last resort, reached when only hokm cards are left: the lowest card of any type.
            for (int i = 0; i < player.pcards.Count; i++)
            {
                if (player.pcards[i].number < weak)
                {
                    weak = player.pcards[i].number;
                    weakIndex = i;
                }
            }
        }
        return weakIndex;

    }

    /// <summary>
    /// The discard choice used by most follow and fallback paths. It picks the shortest non-hokm
    /// type as findweakestcardstart does, without the nadare filter. It keeps that type's lowest
    /// card only when the card is 9 or below, does not score and the hand holds hokm. Otherwise it
    /// searches the non-hokm cards, then all cards, preferring non-scoring cards.
    /// </summary>
    public int findweakestcard()
    {
        CardType type = CardType.None;
        int[] types = player.numOfTypes();

        int currentTypeCount = 0;
        for (int i = 0; i < 4; i++)
        {
            if ((int)GameManager.Instance.hokm != i)
            {
                if (types[i] != 0 && currentTypeCount == 0)
                {
                    currentTypeCount = types[i];
                    type = (CardType)i;
                }
                else if (types[i] != 0 && currentTypeCount > types[i])
                {
                    currentTypeCount = types[i];
                    type = (CardType)i;
                }
            }
        }
        if (type == CardType.None)
        {
            type = GameManager.Instance.hokm;
        }
        int weak = 40;
        int weakIndex = -1;
        for (int i = 0; i < player.pcards.Count; i++)
        {

            if (player.pcards[i].type == type)
            {
                //which one is weaker
                if (player.pcards[i].number < weak)
                {
                    weak = player.pcards[i].number;
                    weakIndex = i;
                }
            }
        }
        // Example: the chosen type's lowest card is 8, which is not above 9 but scores, so the
        // pick is dropped, weak returns to 40 and the fallbacks run.
        if (weak > 9 || hasScore(weak) || types[(int)GameManager.Instance.hokm] == 0)
        {
            weakIndex = -1;
            weak = 40;
        }
        if (weakIndex == -1)
        {
            for (int i = 0; i < player.pcards.Count; i++)
            {
                // Same preference as findweakestindex: the lowest non-scoring non-hokm card, or
                // the lowest scoring one when all of them score.
                if (player.pcards[i].type != GameManager.Instance.hokm)
                {
                    if (
                        ((player.pcards[i].number < weak) && ((!hasScore(player.pcards[i].number)) || hasScore(weak)))
                        || ((player.pcards[i].number >weak)
                        && !hasScore(player.pcards[i].number) && hasScore(weak)))
                    {
                        weak = player.pcards[i].number;
                        weakIndex = i;
                    }
                }
            }
        }
        if (weakIndex == -1)
        {
            for (int i = 0; i < player.pcards.Count; i++)
            {
                // With the outer number < weak test, a card replaces the pick only when it is
                // lower and either does not score or the pick does. Example with hokm cards 14, 6
                // and 3 in that order: 14 replaces 40, 6 replaces the scoring 14, and 3 is lower
                // but scores while 6 does not, so 6 is returned.
                if (player.pcards[i].number < weak)
                {
                    if (
                        ((player.pcards[i].number < weak) && ((!hasScore(player.pcards[i].number)) || hasScore(weak)))
                        || ((player.pcards[i].number >weak)
                        && !hasScore(player.pcards[i].number) && hasScore(weak)))
                    {
                        weak = player.pcards[i].number;
                        weakIndex = i;
                    }
                }
            }
        }
        return weakIndex;

    }

    /// <summary>
    /// Returns the scoring card that the first two loops pick (the first passes over hokm cards, the
    /// second takes every card), so points go onto a trick that this side takes. Without one, the
    /// weak search below picks; its type and fallback order match findweakestcardstart, without
    /// the nadare filter.
    /// </summary>
    public int findweakestcardforwin()
    {
        CardType type = CardType.None;
        int[] types = player.numOfTypes();

        int currentTypeCount = 0;
        int weakScoreNum = -1;
        int weakScoreIndex = -1;
        // First pass, non-hokm cards only. The first scoring card becomes the pick. A later
        // scoring card replaces it unless the pick is 12, and a held 12 is kept only against a 14
        // from a type with at least as many cards in the hand.
        for (int i = 0; i < player.pcards.Count; i++)
        {
            if (player.pcards[i].type== GameManager.Instance.hokm)
            {
                continue;
            }
            if(weakScoreIndex == -1 && hasScore(player.pcards[i].number))
            {
                weakScoreIndex = i;
                weakScoreNum = player.pcards[i].number;
            }
            else if (hasScore(player.pcards[i].number))
            {
                // Example: with 8 held, a later 14 takes over because the pick is not 12. With 12
                // held, a 3 of a longer type fails this test, but 12 > 3, so the 3 takes over in
                // the branch below.
                if (types[(int)player.pcards[i].type] < types[(int)player.pcards[weakScoreIndex].type]
                    || (weakScoreNum == 8 && player.pcards[i].number == 12) ||
                            weakScoreNum != 12)
                {

                    weakScoreIndex = i;
                    weakScoreNum = player.pcards[i].number;
                }
                else if(weakScoreNum > player.pcards[i].number || player.pcards[i].number == 12)
                {

                    weakScoreIndex = i;
                    weakScoreNum = player.pcards[i].number;
                }
            }
        }

        // The second pass applies the same rule to every card, hokm included. It starts from
        // whatever the first pass held, so a scoring hokm card later in the hand can replace a
        // non-hokm pick.
        for (int i = 0; i < player.pcards.Count; i++)
        {
            if (weakScoreIndex == -1 && hasScore(player.pcards[i].number))
            {
                weakScoreIndex = i;
                weakScoreNum = player.pcards[i].number;
            }
            else if (hasScore(player.pcards[i].number))
            {
                if (types[(int)player.pcards[i].type] < types[(int)player.pcards[weakScoreIndex].type]
                    || (weakScoreNum == 8 && player.pcards[i].number == 12) ||
                            weakScoreNum != 12)
                {
                    
                    weakScoreIndex = i;
                    weakScoreNum = player.pcards[i].number;
                }
                else if (weakScoreNum > player.pcards[i].number || player.pcards[i].number == 12)
                {

                    weakScoreIndex = i;
                    weakScoreNum = player.pcards[i].number;
                }
            }
        }
        // A scoring card found in either pass is returned at once; only a hand without scoring
        // cards reaches the weak search below.
        if (weakScoreIndex != -1)
            return weakScoreIndex;

        for (int i = 0; i < 4; i++)
        {
            if ((int)GameManager.Instance.hokm != i)
            {
                if (types[i] != 0 && currentTypeCount == 0)
                {
                    currentTypeCount = types[i];
                    type = (CardType)i;
                }
                else if (types[i] != 0 && currentTypeCount > types[i])
                {
                    currentTypeCount = types[i];
                    type = (CardType)i;
                }
            }
        }
        if (type == CardType.None)
        {
            type = GameManager.Instance.hokm;
        }
        int weak = 40;
        int weakIndex = -1;

        for (int i = 0; i < player.pcards.Count; i++)
        {

            if (player.pcards[i].type == type)
            {
                //which one is weaker
                if (player.pcards[i].number < weak)
                {
                    weak = player.pcards[i].number;
                    weakIndex = i;
                }
            }
        }
        if (weak > 9 || types[(int)GameManager.Instance.hokm] == 0)
        {
            weakIndex = -1;
            weak = 40;
        }
        if (weakIndex == -1)
        {
            for (int i = 0; i < player.pcards.Count; i++)
            {
                if (player.pcards[i].type != GameManager.Instance.hokm && player.pcards[i].number < weak)
                {
                    weak = player.pcards[i].number;
                    weakIndex = i;
                }
            }
        }
        if (weakIndex == -1)
        {
            for (int i = 0; i < player.pcards.Count; i++)
            {
                if (player.pcards[i].number < weak)
                {
                    weak = player.pcards[i].number;
                    weakIndex = i;
                }
            }
        }
        return weakIndex;

    }



    /// <summary>
    /// True for hokm cards and both jokers; getNextCardToPlaceIndex splits hands into sar and sade
    /// lists with it.
    /// </summary>
    public bool isCardSar(Card c) {
		return (c.type == GameManager.Instance.hokm || c.type == CardType.RedJoker || c.type == CardType.BlackJoker);
	}

	/// <summary>
	/// True for either joker type; the Normal follow branch uses it to separate a led joker from a
	/// led ordinary type.
	/// </summary>
	public bool isJoker(Card c) {
		return (c.type == CardType.RedJoker || c.type == CardType.BlackJoker);
	}

	/// <summary>
	/// Returns the index in player.pcards of the card to play this turn, or -1 when no branch
	/// applies. The field count selects the branch: 0 means this hand leads, and otherwise
	/// fieldCards[0].type is the type to follow. Most paths end in one of the find* helpers above.
	/// </summary>
	public int getNextCardToPlaceIndex() {
		//First round no one took
		if(GameManager.Instance.hokm==CardType.None) {
			// No hokm chosen yet: count the four ordinary types and lead the strongest card of the
			// most common one.
			int[] typeCounts= new int[4];
			for (int i = 0; i < 4; i++) {
				typeCounts[i] = 0;
			}
			for (int i = 0; i < player.pcards.Count; i++) {
				// Jokers are skipped here because typeCounts has only the four ordinary type slots.
				if (player.pcards[i].type < CardType.BlackJoker)
                {
					typeCounts[(int)player.pcards[i].type]++;
				}
			}
			int max = 0;
			int index = -1;
			for (int i = 0; i < 4; i++) {
				// The <= test lets a later type win ties. If only jokers are held, every count is
				// 0, index ends at 3, and findstrongestindex can then return -1.
				if(max<= typeCounts[i]) {
					max = typeCounts[i];
					index = i;
				}
			}
			return findstrongestindex((CardType)index,player);
		}
		//Normal turn

		List<Card> sadeCards = new List<Card>();
		// sar holds hokm and joker cards and sade holds the rest; the same split is made for the
		// friend's hand, which the lead logic reads.
		List<Card> sarCards = new List<Card>();

		List<Card> friendSadeCards= new List<Card>();
		List<Card> friendSarCards= new List<Card>();

		for (int i = 0; i < player.pcards.Count; i++) {
			if(isCardSar(player.pcards[i])) {
				sarCards.Add(player.pcards[i]);
			}
			else {
				sadeCards.Add(player.pcards[i]);
			}
		}
		for (int i = 0; i < friend.pcards.Count; i++) {
			if(isCardSar(friend.pcards[i])) {
				friendSarCards.Add(friend.pcards[i]);
			}
			else {
				friendSadeCards.Add(friend.pcards[i]);
			}
		}
		// Easy. When leading, play the first card equal to maxOfCards for its type, else a random
		// card. When following, play a led-type card equal to maxOfCards, else the first led-type
		// card, else a random card. Random.Range with int arguments excludes the upper bound, so
		// the random index stays below pcards.Count.
		if(diff==AIDiff.Easy) {
			if(GameManager.Instance.fieldCards.Count==0) {
                for(int i = 0; i < player.pcards.Count; i++)
                {
                    if(player.pcards[i].number == GameManager.Instance.maxOfCards[(int)player.pcards[i].type])
                    {
                        Debug.Log("Here");
                        return i;
                    }
                }
                Debug.Log("Here");
                return Random.Range(0,player.pcards.Count);
			}
			else {
				List<Card> typeCards= new List<Card>();
				for (int i = 0; i < player.pcards.Count; i++) {
					if(player.pcards[i].type == GameManager.Instance.fieldCards[0].type) {
						typeCards.Add(player.pcards[i]);
					}
				}
				if(typeCards.Count>0) {
                    //Try to find the max in the type your player has
                    for(int i = 0; i < typeCards.Count; i++)
                    {
                        if(typeCards[i].number == GameManager.Instance.maxOfCards[(int)typeCards[i].type])
                        {
                            Debug.Log("Here");
                            return player.pcards.IndexOf(typeCards[i]);
                        }
                    }
                    //Return the first card in the Type
                    Debug.Log("Here");
                    return player.pcards.IndexOf(typeCards[0]);
				}
				else {
                    //Return a random card index
                    Debug.Log("Here");
                    return Random.Range(0,player.pcards.Count);
				}
			}
		}
		// Normal, leading. Steps in order: a sade card equal to maxOfCards; half the time, a card
		// on the friend's maxOfCards type; with no sade cards left, a hokm card at maxOfCards or a
		// joker; a type the friend lacks but both opponents hold; last, findweakestcard.
		if(diff==AIDiff.Normal) {
			//First round no one took
			if(GameManager.Instance.fieldCards.Count==0) {
                //throw normal one
                for (int i = 0; i < sadeCards.Count; i++)
                {
                    if (sadeCards[i].number == GameManager.Instance.maxOfCards[(int)sadeCards[i].type])
                    {
                        Debug.Log("Here");
                        return player.pcards.IndexOf(sadeCards[i]);
                    }
                }
                //throw friend card
                if (Random.Range(0,2)==0){                   
                    // Random.Range(0, 2) gives 0 or 1, so this step runs about half the time. For
                    // each friend sade card equal to maxOfCards, this hand plays its lowest
                    // scoring card of that type, or its lowest card when none score.
                    for (int i = 0; i < friendSadeCards.Count; i++)
                    {
                        if (friendSadeCards[i].number == GameManager.Instance.maxOfCards[(int)friendSadeCards[i].type])
                        {
                            int index = findweakestindexforwin(friendSadeCards[i].type);
                            if (index!=-1)
                            {
                                Debug.Log("Here");
                                return index;
                            }
                            
                        }
                    }
                }
                //no normals left for me
                if (sadeCards.Count == 0)
                {
                    // Only sar cards remain. A hokm card equal to maxOfCards is led. A non-hokm
                    // sar card is a joker: the red joker is led at once, while the black joker is
                    // led only when it is the sole sar card.
                    for (int i = 0; i < sarCards.Count; i++)
                    {
                        if (sarCards[i].type==GameManager.Instance.hokm)
                        {
                            if (sarCards[i].number == GameManager.Instance.maxOfCards[(int)sarCards[i].type])
                            {
                                Debug.Log("Here");
                                return player.pcards.IndexOf(sarCards[i]);
                            }
                        }
                        else
                        {
                            if (sarCards[i].type == CardType.RedJoker)
                            {
                                Debug.Log("Here");
                                return player.pcards.IndexOf(sarCards[i]);
                            }
                            else if (sarCards.Count==1)
                            {
                                Debug.Log("Here");
                                return player.pcards.IndexOf( sarCards[i]);
                            }
                        }
                    }
                }

                // Runs only when the friend holds hokm. past starts true for every type. It
                // becomes false for a non-hokm type the friend holds none of, and goes back to
                // true if either opponent lacks that type. A false entry therefore marks a type
                // missing from the friend's hand but held by both opponents.
                int hokmindex = findweakestindex(GameManager.Instance.hokm, friend);
                if (hokmindex != -1) {
                    bool[] past = new bool[4];
                    for (int i = 0; i < 4; i++)
                    {
                        past[i] = true;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        if(i != (int)GameManager.Instance.hokm) { 
                            if (findweakestindex((CardType)i, friend)== -1)
                            {                        
                                past[i] = false;
                            } 
                        }
                    }
                    // Example: the friend has no type 2 and both opponents hold type 2, so past[2]
                    // stays false and this hand leads its lowest scoring type-2 card, or its
                    // lowest type-2 card when none score.
                    for (int i = 0; i < 4; i++)
                    {
                        if (findweakestindex((CardType)i, opponents[0]) == -1)
                        {                   
                            past[i] = true;
                        
                        }
                        else if (findweakestindex((CardType)i, opponents[1]) == -1)
                        {                   
                            past[i] = true;
                        
                        }
                    }
                    // Types are tried in index order. A type this hand also lacks gives -1, and
                    // the next type is tried.
                    for (int i = 0; i < 4; i++)
                    {
                        if (!past[i])
                        {                   
                            int index = findweakestindexforwin((CardType)i);
                            if (index != -1)
                            {
                                Debug.Log("Here");
                                return index;
                            }

                        }
                    }

                }
                else {
                    Debug.Log("Here");
                    // Without hokm in the friend's hand the type search is skipped and
                    // findweakestcard chooses the lead.
                    return findweakestcard();
                }
                //No friend card with 0 and no one has hokm so throw weak card
                Debug.Log("Here");
                return findweakestcard();
			}
			//Turn but someone already took
			else {
				// Normal, following: typeCards collects this hand's cards of the led type.
				List<Card> typeCards= new List<Card>();
				for (int i = 0; i < player.pcards.Count; i++) {
					if(player.pcards[i].type == GameManager.Instance.fieldCards[0].type) {
						typeCards.Add(player.pcards[i]);
					}
				}
				if(typeCards.Count>0) {
					// checkFriend and lastHand come from the field count. With three cards,
					// fieldCards[1] not beating both others sends the hand straight to
					// findweakeststrongindexforwin against the strongest field card. With two,
					// checkFriend is set when fieldCards[0] does not beat fieldCards[1] or its
					// number is at most maxOfCards for its type. With one, it is always set.
					bool checkFriend = false;
                    bool lastHand = false;
                    if(GameManager.Instance.fieldCards.Count==3)
                    {
                        lastHand = true;
                        if(!GameManager.Instance.fieldCards[1].bigger(GameManager.Instance.fieldCards[0]) ||
                           !GameManager.Instance.fieldCards[1].bigger(GameManager.Instance.fieldCards[2])) {
                            checkFriend = true;
                            Debug.Log("Here");
                            return findweakeststrongindexforwin(typeCards[0].type,player, GameManager.Instance.findStrongestFieldCard());
                        }
                    }
                    else if(GameManager.Instance.fieldCards.Count == 2)
                    {
                        lastHand = true;
                        if (!GameManager.Instance.fieldCards[0].bigger(GameManager.Instance.fieldCards[1]) ||
                            GameManager.Instance.maxOfCards[(int)GameManager.Instance.fieldCards[0].type] >= GameManager.Instance.fieldCards[0].number)
                        {
                            checkFriend = true;
                        }
                    }
                    else if(GameManager.Instance.fieldCards.Count == 1)
                    {
                        checkFriend = true;
                    }                  
					if(checkFriend) {
						int friendStrongestCardIndex = findstrongestindex(typeCards[0].type,friend);
						int myStrongestCardIndex = findstrongestindex(typeCards[0].type,player);
                        // When even the strongest led-type card cannot beat the strongest field
                        // card, myStrongestCardIndex becomes the lowest non-scoring led-type card
                        // instead.
                        if (myStrongestCardIndex!=-1 && !player.pcards[myStrongestCardIndex].bigger(GameManager.Instance.findStrongestFieldCard()))
                        {
                            myStrongestCardIndex = findweakestindex(typeCards[0].type,player);
                        }

                        if (lastHand)
                        {
                            if (GameManager.Instance.fieldCards.Count == 3) { 
                                Debug.Log("Here");
                                return findweakeststrongindexforwin(typeCards[0].type, player, GameManager.Instance.findStrongestFieldCard());
                            }
                            else
                            {
                                // Two field cards: play the strongest led-type card if it beats
                                // the field, otherwise the lowest non-scoring one, as chosen
                                // above.
                                if (myStrongestCardIndex != -1)
                                {
                                    Debug.Log("Here");
                                    return myStrongestCardIndex;
                                }
                                else
                                {
                                    Debug.Log("Here");
                                    return findweakestcard();
                                }
                            }
                        }
                        else
                        {
                            // One field card and the friend lacks the led type. If the friend
                            // holds hokm, this hand plays low while opponents[0] still holds the
                            // led type, and otherwise plays myStrongestCardIndex. Without hokm in
                            // the friend's hand it plays myStrongestCardIndex as well.
                            if (friendStrongestCardIndex == -1)
                            {
                                if (findweakestindex(GameManager.Instance.hokm, friend) != -1)
                                {
                                    if (findweakestindex(typeCards[0].type, opponents[0]) != -1)
                                    {
                                        Debug.Log("Here");
                                        return findweakestindex(typeCards[0].type, player);
                                    }
                                    else if (myStrongestCardIndex != -1)
                                    {
                                        Debug.Log("Here");
                                        return myStrongestCardIndex;
                                    }
                                    else
                                    {
                                        Debug.Log("Here");
                                        return findweakestcard();
                                    }
                                }

                                else if (myStrongestCardIndex != -1)
                                {
                                    Debug.Log("Here");
                                    return myStrongestCardIndex;
                                }
                                else
                                {
                                    Debug.Log("Here");
                                    return findweakestcard();
                                }
                            }
                            else
                            {
                                // The friend holds the led type. Play low when the friend's best
                                // equals maxOfCards, or when its number is higher than this hand's
                                // best. Otherwise play the strongest led-type card, read again
                                // with findstrongestindex because myStrongestCardIndex may have
                                // been lowered above.
                                if (friend.pcards[friendStrongestCardIndex].number == GameManager.Instance.maxOfCards[(int)typeCards[0].type])
                                { 
                                    Debug.Log("Here");
                                    return findweakestindex(typeCards[0].type);
                                }
                                else if (myStrongestCardIndex == -1 || player.pcards[myStrongestCardIndex].number < friend.pcards[friendStrongestCardIndex].number)
                                {
                                    Debug.Log("Here");
                                    return findweakestindex(typeCards[0].type);
                                }
                                else
                                {
                                    Debug.Log("Here");
                                    return findstrongestindex(typeCards[0].type, player);
                                }
                            }
                        }
                        

					}
					else {
                        // Reached with three field cards when fieldCards[1] beats both others, or
                        // with two when fieldCards[0] beats fieldCards[1] and its number is above
                        // maxOfCards for its type. The lowest non-scoring led-type card is played.
                        Debug.Log("Here");
                        return findweakestindex(typeCards[0].type);
					}
				}
				else {
					if(GameManager.Instance.fieldCards[0].type != GameManager.Instance.hokm && !isJoker(GameManager.Instance.fieldCards[0])) {
					
                        // Lowest hokm card that beats the strongest field card, or -1; shared by
                        // the three-, two- and one-card cases below.
                        int hokmStrongestIndex = findweakestbeatingindex(GameManager.Instance.hokm, player, GameManager.Instance.findStrongestFieldCard());

                        if (GameManager.Instance.fieldCards.Count == 3) {
						    // Three field cards. If fieldCards[1] beats both others,
						    // findweakestcardforwin puts a scoring card down when one is held.
						    // Otherwise the order is: a hokm card that beats fieldCards[0] and
						    // [2], the red joker, the black joker, then a discard.
						    if(GameManager.Instance.fieldCards[1].bigger(GameManager.Instance.fieldCards[0]) && GameManager.Instance.fieldCards[1].bigger(GameManager.Instance.fieldCards[2])) {
                                Debug.Log("Here");
                                return findweakestcardforwin();

                        }
                            else if(hokmStrongestIndex != -1 && player.pcards[hokmStrongestIndex].bigger(GameManager.Instance.fieldCards[0]) && player.pcards[hokmStrongestIndex].bigger(GameManager.Instance.fieldCards[2]))
                            {
                                Debug.Log("Here");
                                return hokmStrongestIndex;
                            }
                            else if(player.HasCardWithType(CardType.RedJoker))
                            {
                                Debug.Log("Here");
                                return findweakestindex(CardType.RedJoker,player);
                            }
                            else if (player.HasCardWithType(CardType.BlackJoker))
                            {
                                Debug.Log("Here");
                                return findweakestindex(CardType.BlackJoker, player);
                            }
                            else
                            {
                                Debug.Log("Here");
                                return findweakestcard();
                            }


						}
						// Two field cards: discard when fieldCards[0] beats fieldCards[1].
						// Otherwise try hokm, the red joker, then the black joker under the rule
						// below, before the discard.
						if(GameManager.Instance.fieldCards.Count == 2) {
						    if(GameManager.Instance.fieldCards[0].bigger(GameManager.Instance.fieldCards[1])) {
                                Debug.Log("Here");
                                return findweakestcard();
						    }
						    else if(hokmStrongestIndex != -1 && player.pcards[hokmStrongestIndex].bigger(GameManager.Instance.fieldCards[1])) {
                                Debug.Log("Here");
                                return hokmStrongestIndex;
						    }
							else if(player.HasCardWithType(CardType.RedJoker))
                            {
                                Debug.Log("Here");
                                return findweakestindex(CardType.RedJoker,player);
                            }
                            else if (player.HasCardWithType(CardType.BlackJoker))
                            {
                                // Once the red joker is gone the black joker is played outright;
                                // otherwise it is played one time in four, since Random.Range(0,
                                // 4) returns 0 to 3.
                                if(GameManager.Instance.typesGone[(int)CardType.RedJoker]==1)
                                {
                                    Debug.Log("Here");
                                    return findweakestindex(CardType.BlackJoker, player);
                                }
                                else if(Random.Range(0,4)==0) {
                                    Debug.Log("Here");
                                    return findweakestindex(CardType.BlackJoker, player);
                                }
                            }
                            Debug.Log("Here");
                            return findweakestcard();

						}
						// One field card: the same order, with hokm tested against fieldCards[0]
						// only.
						if(hokmStrongestIndex!=-1 && player.pcards[hokmStrongestIndex].bigger(GameManager.Instance.fieldCards[0])) {
                            Debug.Log("Here");
                            return hokmStrongestIndex;
						}
						else if(player.HasCardWithType(CardType.RedJoker))
                        {
                            Debug.Log("Here");
                            return findweakestindex(CardType.RedJoker,player);
						}
						else if (player.HasCardWithType(CardType.BlackJoker))
                        {
                            if (GameManager.Instance.typesGone[(int)CardType.RedJoker] == 1)
                            {
                                Debug.Log("Here");
                                return findweakestindex(CardType.BlackJoker, player);
                            }
                            else if (Random.Range(0, 4) == 0)
                            {
                                Debug.Log("Here");
                                return findweakestindex(CardType.BlackJoker, player);
                            }
                        }
                        Debug.Log("Here");
                        return findweakestcard();
					}
                    //OPPONENTS HOKMED
					else {
                        // A hokm or joker was led and this hand has none of the led type. The red
                        // joker is played if held. The black joker is played when typesGone for
                        // the red joker is 1, otherwise one time in four. Else the card comes from
                        // findweakestcard.
                        if (player.HasCardWithType(CardType.RedJoker))
                        {
                            Debug.Log("Here");
                            return findweakestindex(CardType.RedJoker,player);
						}
						else if (player.HasCardWithType(CardType.BlackJoker))
                        {
                            if (GameManager.Instance.typesGone[(int)CardType.RedJoker] == 1)
                            {
                                Debug.Log("Here");
                                return findweakestindex(CardType.BlackJoker, player);
                            }
                            else if (Random.Range(0, 4) == 0)
                            {
                                Debug.Log("Here");
                                return findweakestindex(CardType.BlackJoker, player);
                            }
                        }
                        Debug.Log("Here");
                        return findweakestcard();
                    }
				}
			}
		}
		// Hard. typeCards and type come from fieldCards[0] when a card has been led; type stays
		// None when leading. Card.biggest() on fieldCards[1] (with three cards) or fieldCards[0]
		// (with two) decides whether to add points instead of competing.
		if(diff==AIDiff.Hard) {
            List<Card> typeCards = new List<Card>();
            CardType type = CardType.None;
            CardType hokmType = GameManager.Instance.hokm;
            if (GameManager.Instance.fieldCards.Count != 0)
            {
                for (int i = 0; i < player.pcards.Count; i++)
                {
                    if (player.pcards[i].type == GameManager.Instance.fieldCards[0].type)
                    {
                        typeCards.Add(player.pcards[i]);
                    }
                }
                type = GameManager.Instance.fieldCards[0].type;
            }
            if (GameManager.Instance.fieldCards.Count == 3)
            {
                if (typeCards.Count>0)
                {
                    // fieldCards[1] is judged biggest, so this hand follows with its lowest
                    // scoring led-type card, or its lowest one when none score.
                    if (GameManager.Instance.fieldCards[1].biggest())
                    {
                        Debug.Log("Here");
                        return findweakestindexforwin(type);
                    }
                    else
                    {
                        // Otherwise the stronger of fieldCards[0] and [2] is the card to beat;
                        // fieldCards[1] is left out of the comparison.
                        Card strongestFieldCard = GameManager.Instance.fieldCards[0];
                        if(GameManager.Instance.fieldCards[2].bigger(strongestFieldCard))
                        {
                            strongestFieldCard = GameManager.Instance.fieldCards[2];
                        }

                        // If the best led-type card beats it, the cheapest winner is played,
                        // scoring when possible; otherwise the lowest non-scoring led-type card.
                        if (player.pcards[findstrongestindex(type,player)].bigger(strongestFieldCard))
                        {
                            Debug.Log("Here");
                            return findweakeststrongindexforwin(type, player, strongestFieldCard);
                        }
                        else
                        {
                            Debug.Log("Here");
                            return findweakestindex(type);
                        }
                    }

                }
               else
                {
                    // No led-type card: add points with findweakestcardforwin when fieldCards[1]
                    // is biggest.
                    if (GameManager.Instance.fieldCards[1].biggest())
                    {
                        Debug.Log("Here");
                        return findweakestcardforwin();
                    }
                    else if (type == hokmType)
                    {
                        // Hokm was led and this hand has none. The black joker is tried before the
                        // red one here, the reverse of the Normal order.
                        if (player.HasCardWithType(CardType.BlackJoker))
                        {
                            Debug.Log("Here");
                            return findweakestindex(CardType.BlackJoker, player);
                        }
                        else if (player.HasCardWithType(CardType.RedJoker))
                        {
                            Debug.Log("Here");
                            return findweakestindex(CardType.RedJoker, player);
                        }
                        else
                        {
                            Debug.Log("Here");
                            return findweakestcard();
                        }
                    }
                    else
                    {
                        // With hokm in hand, when the field's best card is hokm, the cheapest
                        // winning hokm card is played only if the strongest hokm card beats it.
                        // When the best card is not hokm, the lowest scoring hokm card is played,
                        // or the lowest hokm card when none score.
                        if (player.HasCardWithType(hokmType)) {
                            Card strongestFieldCard = GameManager.Instance.fieldCards[0];
                            if (GameManager.Instance.fieldCards[2].bigger(strongestFieldCard))
                            {
                                strongestFieldCard = GameManager.Instance.fieldCards[2];
                            }
                            if(strongestFieldCard.type == hokmType)
                            {
                                if (player.pcards[findstrongestindex(hokmType, player)].bigger(strongestFieldCard))
                                {
                                    Debug.Log("Here");
                                    return findweakeststrongindexforwin(hokmType, player, strongestFieldCard);
                                }
                                else
                                {
                                    Debug.Log("Here");
                                    return findweakestcard();
                                }
                            }
                            else
                            {
                                Debug.Log("Here");
                                return findweakestindexforwin(hokmType);
                            }
                        }
                        else if (player.HasCardWithType(CardType.BlackJoker))
                        {
                            Debug.Log("Here");
                            return findweakestindex(CardType.BlackJoker, player);
                        }
                        else if (player.HasCardWithType(CardType.RedJoker))
                        {
                            Debug.Log("Here");
                            return findweakestindex(CardType.RedJoker, player);
                        }
                        else
                        {
                            Debug.Log("Here");
                            return findweakestcard();
                        }
                    }
                }
            }
            else if (GameManager.Instance.fieldCards.Count == 2)
            {

                if (typeCards.Count > 0)
                {
                    //if friend hasnt got hokm/opponents have type this card of 3 or 11 good
                    int strongestOpponentsWeakIndex = findweakestbeatingindex(typeCards[0].type, opponents[0], GameManager.Instance.fieldCards[0]);
                    // Each opponent's lowest led-type card that beats fieldCards[0] is found, and
                    // is -1 when there is none.
                    int strongestOpponentsweakIndex1 = findweakestbeatingindex(typeCards[0].type, opponents[1], GameManager.Instance.fieldCards[0]);

                    // The test passes for an opponent with no such card, or whose card has a lower
                    // number than fieldCards[0] although bigger ranks it higher. When it passes
                    // for both opponents, this hand puts down its lowest scoring led-type card.
                    if ((strongestOpponentsWeakIndex != -1 && opponents[0].pcards[strongestOpponentsWeakIndex].number < GameManager.Instance.fieldCards[0].number || strongestOpponentsWeakIndex == -1)
                        && (strongestOpponentsweakIndex1 != -1 && opponents[1].pcards[strongestOpponentsweakIndex1].number < GameManager.Instance.fieldCards[0].number || strongestOpponentsweakIndex1 == -1))
                    {
                        Debug.Log("Here");
                        return findweakestindexforwin(typeCards[0].type);
                    }
                    else
                    {
                        // Otherwise the best led-type card is compared with fieldCards[1] only: it
                        // is played if it beats that card, else the lowest non-scoring one.
                        Card strongestCard = player.pcards[findstrongestindex(type, player)];
                        if (!strongestCard.bigger(GameManager.Instance.fieldCards[1]))
                        {
                            Debug.Log("Here");
                            return findweakestindex(typeCards[0].type, player);
                        }
                        else
                        {
                            Debug.Log("Here");
                            return findstrongestindex(type, player);
                        }
                    }

                }
                else
                {
                    // No led-type card: add points when fieldCards[0] is biggest. Otherwise try
                    // hokm, then the red joker, then the black joker under the one-in-four rule,
                    // then a discard.
                    if (GameManager.Instance.fieldCards[0].biggest())
                    {
                        Debug.Log("Here");
                        return findweakestcardforwin();
                    }
                    else if (player.HasCardWithType(hokmType)) {
                        // The cheapest winning hokm card is played only when the strongest hokm
                        // card beats fieldCards[1]; fieldCards[0] is not compared.
                        int strongestHokmIndex = findstrongestindex(hokmType,player);
                        if (player.pcards[strongestHokmIndex].bigger(GameManager.Instance.fieldCards[1]))
                        {
                            Debug.Log("Here");
                            return findweakeststrongindexforwin(hokmType, player, GameManager.Instance.fieldCards[1]);
                        }
                        else
                        {
                            Debug.Log("Here");
                            return findweakestcard();
                        }
                    }
                    else if (player.HasCardWithType(CardType.RedJoker))
                    {
                        return findweakestindex(CardType.RedJoker,player);
                    }
                    else if (player.HasCardWithType(CardType.BlackJoker))
                    {
                        if (GameManager.Instance.typesGone[(int)CardType.RedJoker] == 1)
                        {
                            Debug.Log("Here");
                            return findweakestindex(CardType.BlackJoker, player);
                        }
                        else if (Random.Range(0, 4) == 0)
                        {
                            Debug.Log("Here");
                            return findweakestindex(CardType.BlackJoker, player);
                        }
                        else
                        {
                            Debug.Log("Here");
                            return findweakestcard();
                        }
                    }
                    else
                    {
                        Debug.Log("Here");
                        return findweakestcard();
                    }

                }

            }
            else if (GameManager.Instance.fieldCards.Count == 1)
            {
                // One field card: a led-type card equal to maxOfCards is played only if it beats
                // fieldCards[0].
                for (int i = 0; i < typeCards.Count; i++)
                {
                    if (typeCards[i].number == GameManager.Instance.maxOfCards[(int)typeCards[i].type])
                    {
                        
                        Debug.Log("Here");
                        if (typeCards[i].bigger(GameManager.Instance.fieldCards[0]))
                        {
                            return player.pcards.IndexOf(typeCards[i]);
                        }
                    }
                }
                // No winning led-type card at maxOfCards: follow with the lowest non-scoring
                // led-type card.
                if (typeCards.Count>0)
                {
                    Debug.Log("Here");
                    return findweakestindex(type);
                }
                else if(GameManager.Instance.fieldCards[0].type==CardType.RedJoker) {
                    Debug.Log("Here");
                    return findweakestcard();
				}
                else if(GameManager.Instance.fieldCards[0].type == CardType.BlackJoker)
                {
                    // The black joker was led: the red joker is played over it if held, else a
                    // discard. After a red joker lead the hand discards straight away.
                    int redJokerIndex = findweakestindexforwin(CardType.RedJoker);
                    if(redJokerIndex == -1)
                    {
                        Debug.Log("Here");
                        return findweakestcard();
                    }
                    else
                    {
                        Debug.Log("Here");
                        return redJokerIndex;
                    }

                }
                else if (!player.HasCardWithType(hokmType))
                {
                    Debug.Log("Here");
                    return findweakestcard();
                }
                else
                {
                    // An ordinary type this hand lacks was led and it holds hokm: play the lowest
                    // scoring hokm card, or the lowest hokm card when none score.
                    Debug.Log("Here");
                    return findweakestindexforwin(hokmType);
                }
            }
            else if (GameManager.Instance.fieldCards.Count == 0)
            {
                // Leading as hokmPlayer: with hokm in hand and at least one opponent still holding
                // hokm, lead the strongest hokm card. The Normal lead order follows, except that
                // the friend step always runs.
                if (GameManager.Instance.hokmPlayer== player) 
                {
                    if (player.HasCardWithType(hokmType))
                    {
                        if (opponents[0].HasCardWithType(hokmType) || opponents[1].HasCardWithType(hokmType)) {
                            Debug.Log("Here");
                            return findstrongestindex(hokmType, player);
                        }
                    }


                    //throw normal one
                    for (int i = 0; i < sadeCards.Count; i++)
                    {
                        if (sadeCards[i].number == GameManager.Instance.maxOfCards[(int)sadeCards[i].type])
                        {
                            Debug.Log("Here");
                            return player.pcards.IndexOf(sadeCards[i]);
                        }
                    }
                    //throw friend max
                  

                       
                        for (int i = 0; i < friendSadeCards.Count; i++)
                        {
                            if (friendSadeCards[i].number == GameManager.Instance.maxOfCards[(int)friendSadeCards[i].type])
                            {
                                int index = findweakestindexforwin(friendSadeCards[i].type);
                                if (index != -1)
                                {
                                    Debug.Log("Here");
                                    return index;
                                }

                            }
                        }

                    
                    //no normals left for me
                    if (sadeCards.Count == 0)
                    {
                        // With no sade cards left, any sar card equal to maxOfCards for its type
                        // is led, jokers included, with no special case for the red joker.
                        for (int i = 0; i < sarCards.Count; i++)
                        {
                            if (sarCards[i].number == GameManager.Instance.maxOfCards[(int)sarCards[i].type])
                            {
                                Debug.Log("Here");
                                return player.pcards.IndexOf(sarCards[i]);
                            }
                        }
                    }

                    // Same type search as the Normal lead: a type the friend holds none of while
                    // both opponents hold it is led with this hand's lowest scoring card of that
                    // type.
                    int hokmindex = findweakestindex(GameManager.Instance.hokm, friend);
                    if (hokmindex != -1)
                    {
                        bool[] past = new bool[4];
                        for (int i = 0; i < 4; i++)
                        {
                            past[i] = true;
                        }
                        for (int i = 0; i < 4; i++)
                        {
                            if (i != (int)GameManager.Instance.hokm)
                            {
                                if (findweakestindex((CardType)i, friend) == -1)
                                {
                                    past[i] = false;
                                }
                            }
                        }
                        for (int i = 0; i < 4; i++)
                        {
                            if (findweakestindex((CardType)i, opponents[0]) == -1)
                            {
                                past[i] = true;

                            }
                            else if (findweakestindex((CardType)i, opponents[1]) == -1)
                            {
                                past[i] = true;

                            }
                        }
                        for (int i = 0; i < 4; i++)
                        {
                            if (!past[i])
                            {
                                int index = findweakestindexforwin((CardType)i);
                                if (index != -1)
                                {
                                    Debug.Log("Here");
                                    return index;
                                }

                            }
                        }

                    }
                    else
                    {
                        Debug.Log("Here");
                        return findweakestcard();
                    }
                    //No friend card with 0 and no one has hokm so throw weak card
                    Debug.Log("Here");
                    return findweakestcard();
                }
                else
                {
                    //throw normal one
                    for (int i = 0; i < sadeCards.Count; i++)
                    {
                        // Leading while not hokmPlayer: the same order as the hokmPlayer lead,
                        // without the opening hokm step.
                        if (sadeCards[i].number == GameManager.Instance.maxOfCards[(int)sadeCards[i].type])
                        {
                            Debug.Log("Here");
                            return player.pcards.IndexOf(sadeCards[i]);
                        }
                    }
                    //throw friend max
                    for (int i = 0; i < friendSadeCards.Count; i++)
                    {
                        if (friendSadeCards[i].number == GameManager.Instance.maxOfCards[(int)friendSadeCards[i].type])
                        {
                            int index = findweakestindexforwin(friendSadeCards[i].type);
                            if (index != -1)
                            {
                                Debug.Log("Here");
                                return index;
                            }

                        }
                    }
                    //no normals left for me
                    if (sadeCards.Count == 0)
                    {
                        for (int i = 0; i < sarCards.Count; i++)
                        {
                            if (sarCards[i].number == GameManager.Instance.maxOfCards[(int)sarCards[i].type])
                            {
                                Debug.Log("Here");
                                return player.pcards.IndexOf(sarCards[i]);
                            }
                        }
                    }

                    int hokmindex = findweakestindex(GameManager.Instance.hokm, friend);
                    if (hokmindex != -1)
                    {
                        bool[] past = new bool[4];
                        for (int i = 0; i < 4; i++)
                        {
                            past[i] = true;
                        }
                        for (int i = 0; i < 4; i++)
                        {
                            if (i != (int)GameManager.Instance.hokm)
                            {
                                if (findweakestindex((CardType)i, friend) == -1)
                                {
                                    past[i] = false;
                                }
                            }
                        }
                        for (int i = 0; i < 4; i++)
                        {
                            if (findweakestindex((CardType)i, opponents[0]) == -1)
                            {
                                past[i] = true;

                            }
                            else if (findweakestindex((CardType)i, opponents[1]) == -1)
                            {
                                past[i] = true;

                            }
                        }
                        for (int i = 0; i < 4; i++)
                        {
                            if (!past[i])
                            {
                                int index = findweakestindexforwin((CardType)i);
                                if (index != -1)
                                {
                                    Debug.Log("Here");
                                    return index;
                                }

                            }
                        }

                    }
                    else
                    {
                        Debug.Log("Here");
                        return findweakestcard();
                    }
                    //No friend card with 0 and no one has hokm so throw weak card
                    Debug.Log("Here");
                    return findweakestcard();

                }

            }
        }
        // Reached only when diff is not Easy, Normal or Hard, or under Hard when fieldCards holds
        // more than three cards; callers then receive -1.
        Debug.Log("Here");
        return -1;
    }

	/// <summary>
	/// Returns the type with the most cards among the first five of the hand; ties keep the lower
	/// type index because the max test is strict. Under Hard, when player is
	/// GameManager.Instance.players[1] or [3], one more card is counted.
	/// </summary>
	public CardType chooseHokm() {
		int[] nofcards= new int[4]; 
		for (int i = 0; i < 4; i++) {
			nofcards[i] = 0;
		}
		for (int i = 0; i < 5; i++) {
			// Needs at least five cards in the hand, each of one of the four types that nofcards
			// has slots for.
			nofcards[(int)player.pcards[i].type]++;
		}
		if(diff==AIDiff.Hard) {
            if (player == GameManager.Instance.players[1] || player == GameManager.Instance.players[3])
            {
                // Random.Range with int arguments excludes its upper bound, so num is 0: the loop
                // counts only the card at index 5, and the friend and opponent loops run zero
                // times.
                int num = Random.Range(0, 1);
                for (int i = 5; i < 6 + num; i++)
                {
                    nofcards[(int)player.pcards[i].type]++;
                }
                for (int i = 0; i < num; i++)
                {
                    nofcards[(int)friend.pcards[i].type]++;
                }
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < num; j++)
                    {
                        nofcards[(int)opponents[i].pcards[j].type]--;
                    }
                }
            }

		}
		// Example: counts 2, 2, 1, 1 return type 0, because type 1 only ties and never exceeds
		// max.
		int max = nofcards[0];
		int maxIndex=0;
		for (int i = 1; i < 4; i++) {
			if(nofcards[i]>max) {
				maxIndex = i;
				max = nofcards[i];
			}
		}
		return (CardType)maxIndex;
	}
	
	
	/// <summary>
	/// Rates the hand as one number. A black joker adds 15 and a red joker 20, cards of the best
	/// type add 1.5 × number + 2, and other cards add their number; the float total is truncated.
	/// The best type has the most cards, with a tie going to the type whose card numbers add up
	/// higher.
	/// </summary>
	public int GetAIScore() {
	    float score = 0.0f;
		int[] nofcards = player.numOfTypes();
		int bestType =0;
        for (int i = 1; i < nofcards.Length; i++)
        {
            if (nofcards[bestType] < nofcards[i])
            {
                bestType = i;
            }
        }
		// Tie-break: for any type with the same count as bestType, the sums of card numbers
		// decide. When i equals bestType the sums are equal, so nothing changes.
		for (int i = 1; i < nofcards.Length; i++)
		{
			if (nofcards[bestType] == nofcards[i])
			{
				int numOfBT = 0;
				int numOfi = 0;
				for (int j = 0; j < player.pcards.Count; j++)
				{
					if ((int)player.pcards[j].type == bestType)
						numOfBT += player.pcards[j].number;
					else if ((int)player.pcards[j].type == i)
						numOfi += player.pcards[j].number;
				}
				if (numOfBT < numOfi)
					bestType = i;
			}
		}

        // Example: best-type 3 and 12 plus a red joker give 6.5 + 20 + 20 = 46.5, returned as 46.
        for (int i = 0; i < player.pcards.Count; i++)
        {
            if (player.pcards[i].type == CardType.BlackJoker)
                score += 15.0f;
            else if (player.pcards[i].type == CardType.RedJoker)
                score += 20.0f;
            else if ((int)player.pcards[i].type == bestType)
                score +=(float) (player.pcards[i].number * 1.5) + 2;
            else
                score += player.pcards[i].number;
        }
        Debug.Log(score);
        return (int)score;
	}


    /// <summary>
    /// Builds a 12-card hand from player.pcards plus the field cards and returns the difference:
    /// hand cards it drops, followed by field cards it takes in. The worst type is dropped except
    /// for its 12s. Then scoring cards outside the best type are removed, then high cards, until 12
    /// remain.
    /// </summary>
    public List<Card> Swap()
    {
        List<Card> removed = new List<Card>();
        List<Card> allCards = new List<Card>();
        List<Card> kept = new List<Card>();
        // allCards lists the hand first and then the field cards, and the removal scans below run
        // from the end of that order.
        allCards.AddRange(player.pcards);
        allCards.AddRange(GameManager.Instance.fieldCards);

        int[] types = new int[7];
        int[] points = new int[7];
        for (int i = 0; i < 4; i++)
        {
            types[i] = 0;
            points[i] = 0;
        }
        // Each card's type is used as an index, jokers included; best and worst are chosen among
        // the four suits alone.
        for (int i = 0; i < allCards.Count; i++)
        {
            types[(int)allCards[i].type]++;
            points[(int)allCards[i].type] += allCards[i].number;
        }
        int max = 0;
        int min = 0;
        for (int i = 1; i < 4; i++)
        {
            // Example: counts 4, 4, 2, 0 with number sums 30 and 35 for the first two make type 1
            // best and type 3 worst, even though type 3 has no cards.
            if (types[i] > types[max] || (types[i] == types[max] && points[i] > points[max]))
                max = i;
            if (types[i] < types[min] || (types[i] == types[min] && points[i] < points[min]))
                min = i;
        }
        CardType best = (CardType)max;
        CardType worst = (CardType)min;

        //add everything except worst
        for (int i = 0; i < allCards.Count; i++)
        {
            // Every card of the worst type except its 12s is dropped here, so kept may already
            // hold fewer than 12 cards.
            if (allCards[i].type != worst || allCards[i].number == 12)
            {
                kept.Add(allCards[i]);

            }
        }

        Debug.Log(kept.Count);
        //remove the rest
        while (kept.Count > 12)
        {
            // Each round first removes, from the end of kept, scoring cards outside the best type,
            // stopping as soon as 12 remain. Only a round that removes none of them falls back to
            // removing a single card.
            bool removedCardWithS = false;
            //remove all srands
            for (int i = kept.Count - 1; i >= 0; i--)
            {
                if (kept[i].type != best && hasScore(kept[i].number))
                {
                    Debug.Log("rem1");
                    kept.RemoveAt(i);
                    removedCardWithS = true;
                    if (kept.Count == 12)
                    {
                        break;
                    }
                }
            }

            //remove the smaller one
            if (!removedCardWithS)
            {
                // Removes the highest-numbered card outside the best type. Because the scan runs
                // backwards and replaces only on a strictly higher number, the card nearer the end
                // wins ties.
                int worstCardIndex = -1;
                for (int i = kept.Count - 1; i >= 0; i--)
                {
                    if (kept[i].type != best)
                    {
                        if (worstCardIndex == -1 || kept[worstCardIndex].number < kept[i].number)
                        {
                            worstCardIndex = i;
                        }
                    }
                }
                if (worstCardIndex != -1)
                {
                    Debug.Log("rem2");
                    kept.RemoveAt(worstCardIndex);
                }
                else
                {
                    // Every kept card is of the best type, so the highest-numbered card of all is
                    // removed under the same tie rule.
                    for (int i = kept.Count - 1; i >= 0; i--)
                    {

                        if (worstCardIndex == -1 || kept[worstCardIndex].number < kept[i].number)
                        {
                            worstCardIndex = i;
                        }
                    }
                    Debug.Log("rem2");
                    kept.RemoveAt(worstCardIndex);
                }
            }
        }
        // Thrown when dropping the worst type left fewer than 12 cards, since the loop above only
        // shrinks kept. Example: 12 hand cards plus 4 field cards, with a worst type holding five
        // cards and no 12, leaves 11.
        if (kept.Count < 12)
            throw new PlayerPrefsException("Dahanet2");

        // removed lists hand cards that were not kept, then kept cards that were not in the hand,
        // taken from the field. Membership uses IndexOf, so it follows Card's equality.
        for (int i = 0; i < player.pcards.Count; i++)
        {
            if (kept.IndexOf(player.pcards[i]) == -1)
            {
                removed.Add(player.pcards[i]);
            }
        }
        for (int i = 0; i < kept.Count; i++)
        {
            if (player.pcards.IndexOf(kept[i]) == -1)
            {
                removed.Add(kept[i]);
            }
        }
        return removed;
    }

    
}
