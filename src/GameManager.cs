/*
 * Runs one table of a four-seat trick-taking card game in a Unity scene: dealing, bidding, the bid
 * winner's swap with the leftover field cards, trick play, round scoring and the end of the match.
 * Control runs as a chain of coroutines: Start picks the first bidder in IStartGameFirst, and
 * IStartGame deals, takes bids, runs the swap and hands the lead to the bidder. After that, each
 * PlaceCard call ends in GoToNextPlayer, which resolves a full trick with CalculateTurn and then
 * starts the next turn, the next round or the end of the match. UI buttons set flags such as
 * isScoreSetted, isChangeCardFinished, isBeforeShowOfferFinished and firstPlace, and the waiting
 * coroutines poll them every 0.1–0.2 s, so a panel left open without its button setting the flag
 * stalls the flow. Seats 0 and 2 score as team 1 and seats 1 and 3 as team 2, and seat 0 is the
 * one the local user plays (isOurTurn, CanDrag).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// The type that outranks the led type in CalculateTurn. It is reset to None at every round
    /// start and set by the first card played or by SelectHokm.
    /// </summary>
    public CardType hokm = CardType.None;

    public GameObject lockPanel;
    public GameObject resPanel;
    public Transform resParent;
    public ResultPositions respos1;
    public ResultPositions respos2;

    public GameObject[] hadsParent;
    public Text[] hadsText;

    /// <summary>
    /// One entry per seat. A value of -1 shows "..." in SetHadsTexts; any other value marks the
    /// seat holding the current highest bid, as set by SetBetterOffer.
    /// </summary>
    public int[] hadsState;

    public Text hadsFinalText;

    public GameObject firstSetScorePanel;
    public GameObject firstSetScorePanelWithJoker;

    public GameObject changeScorePanel;

    public GameObject changeSlotPanel;
    public GameObject changeSlotPanelWithJoker;

    public GameObject beforeShowOffersPanel;

    public GameObject fieldSlot;
    
    public bool firstPlace = false;

    public Text changeScoreButtonText;

     

    public bool isScoreSetted = false;
    public bool isInChangeCard = false;

    public bool isChangeFinished = false;

    public bool isBeforeShowOfferFinished = false;


    /// <summary>
    /// The current bid. FirstOfferButton sets the opening value, capped at 165 (or 200 with
    /// jokers), and BetterOfferAction raises it in steps of 5. The bidder's team must reach it in
    /// CalculateTurn.
    /// </summary>
    public int gameFinalScore = 0;
    /// <summary>
    /// Round points, computed only once all tricks are done: 5 per dast plus card bonuses. They are
    /// zeroed at each round start.
    /// </summary>
    public int team1SumOfScore = 0;
    public int team2SumOfScore = 0;

    /// <summary>
    /// True while the local card is animating and while a trick is resolved. CanPlay refuses input
    /// whenever it is set.
    /// </summary>
    public bool gameLock;

    public Transform adTransform;
    public GameObject rateDialog;
    public GameObject backPanel;
    public Text team1GameScoreText;
    public Text team2GameScoreText;
    public Text[] names;
    public Image[] tajs;
    public Transform resultDownPanel;
    public Transform upPanel;
    public Transform downPanel;

    public AdadPlugin adad;

    /// <summary>
    /// Hand layouts by hand size: handCardsPositionN holds the N slots used when a seat holds N
    /// cards. GetHandPosition picks the array.
    /// </summary>
    public Transform[] handCardsPosition1;
    public Transform[] handCardsPosition2;
    public Transform[] handCardsPosition3;
    public Transform[] handCardsPosition4;
    public Transform[] handCardsPosition5;
    public Transform[] handCardsPosition6;
    public Transform[] handCardsPosition7;
    public Transform[] handCardsPosition8;
    public Transform[] handCardsPosition9;
    public Transform[] handCardsPosition10;
    public Transform[] handCardsPosition11;
    public Transform[] handCardsPosition12;
    public Transform[] handCardsPosition13;

    public bool isChangeCardFinished = false; 
    public CameraFix cameraScript;
    public Transform player1CardPositionsParent;

    public GameObject noPic;

    /// <summary>
    /// Awake overwrites this on every awake, so the most recently awakened GameManager is the one
    /// Instance returns.
    /// </summary>
    private static GameManager _instance = null;

    public static GameManager Instance
    {
        get
        {
            return _instance;
        }
    }

    
    /// <summary>
    /// Indexed by that team's dast count minus one in GetResultPosition, so each captured pile
    /// lands on the next slot.
    /// </summary>
    public Transform[] team1ResultPositions;
    public Transform[] team2ResultPositions;

    /// <summary>
    /// Indexed by (int)CardType in SelectHokmAnimation, so the sprites must follow the enum order.
    /// </summary>
    public Sprite[] hokmImagesSource;
    public Image hokmImage;
    public Transform hokmPlace;
    public MoveScript hokmImageMove;

    public bool isGameStarted = false;

    public Transform[] player1CardPositions;

    public PlayerSlots slots;


    #region DragMan
    public int lastCardSelectedHandsCardIndex;

    public Vector3 lastItemSelectedFirstPosition;

    public Card lastCardSelected;
    public GameObject lastSelectedCardGameObject;

    public Card dragCard;
    public Transform dragLastParent;
    public Transform dragParent;

    public bool isPlacedOnSlot = false;

    public bool isFingerDown = false;
    #endregion
    #region GameManager
    public PlayState playState;
    public int turnNumber;

    public Player[] players;
    public Player hokmPlayer;
    public Player offerPlayer;
    public int team1Score = 0;
    public int team2Score = 0;
    /// <summary>
    /// Match totals across rounds. Only IStartGameFirst zeroes them, while IStartGame leaves them
    /// alone so they accumulate until one reaches 1165.
    /// </summary>
    public int team1GameScore = 0;
    public int team2GameScore = 0;

    /// <summary>
    /// Piles taken this round. This includes the leftover field pile the bidder collects in
    /// IStartGame, so the round ends when the two counts together reach 13.
    /// </summary>
    public int team1Dast = 0;
    public int team2Dast = 0;

    /// <summary>
    /// The seat that bids first and is dealt to first. CalculateTurn advances it by one seat after
    /// every round.
    /// </summary>
    public int offerPlayerNumber = 0;
    public int hokmPlayerNumber = 0;
    public Player currentPlayer;

    public bool isGameFinished = false;
    public int currentPlayerNumber = 0;
    /// <summary>
    /// The cards on the table: first the leftover deal cards during bidding and the swap, then the
    /// cards of the current trick.
    /// </summary>
    public List<Card> fieldCards;

    /// <summary>
    /// Every card a team captured this round. CalculateTurn reads them to add card bonuses, and
    /// IStartGame clears them.
    /// </summary>
    public List<Card> team1WinCards;
    public List<Card> team2WinCards;

    public bool isOurTurn = false;
    public List<Card> rafte = new List<Card>();

    #endregion
    #region DataMan

    /// <summary>
    /// Deck order matters: Start and ShuffelCards treat indices 52 and 53 as the two jokers.
    /// </summary>
    public Card[] allCards;
    public List<Card> shuffeledCards;

    public Transform[] firstPlayerPlacePositionForHokm;
    public Transform[] firstPlayerPlacePositionForHokmWithJoker;

    public Transform[] firstPlayerHandPositionForHokm;

    #endregion
    private Vector3 _v;


    public bool isInDragging = false;

    public GameObject hokmPanel;
    public Transform fieldParent;

    public bool dropPermision = false;

    /// <summary>
    /// Seven slots indexed by (int)CardType. maxOfCards holds the highest number of that type still
    /// unplayed, starting at 12, and typesGone counts cards of that type played this round.
    /// </summary>
    public int[] maxOfCards = new int[7];
    public int[] typesGone = new int[7];

    public Image back;

    public ParticleSystem particle;

    public Image DownAdsImage;

    public Canvas DownAdsCanvas;  
    public Ananas DownAds;
    #region MonoBehavior

    /// <summary>
    /// Tells whether seat 0 may play a card. It is always allowed during the swap or on an empty
    /// field. Otherwise the card must follow the led type, unless seat 0 holds none of that type;
    /// the check looks at players[0]'s hand whatever the card's owner is.
    /// </summary>
    public bool CanPlaceCard(Card card)
    {
        myprint(":|1");
        if (isInChangeCard)
            return true;
        myprint(":|2");
        if (fieldCards.Count == 0)
            return true;
        myprint(":|3");
        if (fieldCards[0].type == card.type)
            return true;
        if (fieldCards[0].type != card.type && !players[0].HasCardWithType(fieldCards[0].type))
            return true;
        myprint(":|4");
        myprint(":|5");
        return false;
    }
    public void DisableAllDrag()
    {
    }

    public void Awake()
    {
        // Registers the singleton before any Start runs and keeps the device screen on for the
        // whole match.
        _instance = this;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        back.sprite = UserData.Instance.fieldSprite[UserData.Instance.currentField];
    }
    void Start()
    {
        // Without jokers the two joker objects are hidden, and ShuffelCards also leaves them out
        // of the deck.
        if (UserData.Instance.isGameWithJoker == false)
        {
            allCards[52].gameObject.SetActive(false);
            allCards[53].gameObject.SetActive(false);
        }
        shuffeledCards = new List<Card>();
        team1WinCards = new List<Card>();
        team2WinCards = new List<Card>();

        // sp scales every dealing and trick animation duration below: fast mode uses 0.3 and
        // normal mode 0.55.
        if (UserData.Instance.isFast == true)
        {
            sp = 0.3f;
        }
        else
        {
            sp = 0.55f;
        }

        StartCoroutine(IStartGameFirst());
    }

     float sp = 1f;
    /// <summary>
    /// Input from the local user is accepted only after setup finishes, on seat 0's turn, and while
    /// no animation holds gameLock.
    /// </summary>
    public bool CanPlay()
    {
        if (isGameStarted == false || isOurTurn == false || gameLock == true)
            return false;
        return true;
    }

    /// <summary>
    /// Only active cards owned by seat 0 may be dragged. PlaceCard deactivates a card once it is
    /// played.
    /// </summary>
    public bool CanDrag(Card card)
    {

        if (!card.isActive)
            return false;

        if (card.player == players[0])
            return true;

        return false;
    }


    public void BoldCard(Card inCard)
    {
    }

  

   

    /// <summary>
    /// Builds the deck (52 cards, or 54 with jokers) in shuffeledCards and marks each card active.
    /// It then mixes the deck with 100 random pair swaps, skipping draws that pick the same index
    /// twice, and deals in consecutive blocks of 13.
    /// </summary>
    public void ShuffelCards()
    {
        shuffeledCards.Clear();

        for (int i = 0; i < allCards.Length; i++)
        {
            if (UserData.Instance.isGameWithJoker == false && i == 52)
                break;

            shuffeledCards.Add(allCards[i]);
            allCards[i].isActive = true;
        }
        int ran1;
        int ran2;

        Card tempCard;
        for (int i = 0; i < 100; i++)
        {
            ran1 = UnityEngine.Random.Range(0, shuffeledCards.Count);
            ran2 = UnityEngine.Random.Range(0, shuffeledCards.Count);

            if (ran1 == ran2)
                continue;

            tempCard = shuffeledCards[ran1];
            shuffeledCards[ran1] = shuffeledCards[ran2];
            shuffeledCards[ran2] = tempCard;

        }
        // Seat i gets shuffled indices i*13 to i*13+12, for example seat 2 gets 26–38. Each card
        // is turned face down and tagged with its owner.
        for (int i = 0; i < 4; i++)
        {
            players[i].pcards = new List<Card>();
            for (int j = 0; j < 13; j++)
            {
                players[i].pcards.Add(shuffeledCards[j + i * 13]);
                shuffeledCards[j + i * 13].RotateToBack();
                shuffeledCards[j + i * 13].player = players[i];
            }
        }
        // With jokers, seat 0 also receives indices 52 and 53 and holds 15 cards. IStartGame later
        // moves three of them to the field, so every hand ends at 12.
        if (UserData.Instance.isGameWithJoker == true)
        {
            players[0].pcards.Add(shuffeledCards[52]);
            shuffeledCards[52].RotateToBack();
            shuffeledCards[52].player = players[0];

            players[0].pcards.Add(shuffeledCards[53]);
            shuffeledCards[53].RotateToBack();
            shuffeledCards[53].player = players[0];
        }


    }




    public void Update()
    {
        // Escape, the back button on Android, only opens the quit confirmation. BackPanelOK does
        // the leaving.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            EnableBackPanel();
        }

    }


    public void AddCardToWinCardsPlayer(Player p)
    {
        // Copies the whole current field into the capturing team's list. It must run before
        // fieldCards is cleared.
        if (p == players[0] || p == players[2])
            for (int i = 0; i < fieldCards.Count; i++)
                team1WinCards.Add(fieldCards[i]);

        else
            for (int i = 0; i < fieldCards.Count; i++)
                team2WinCards.Add(fieldCards[i]);
    }

    /// <summary>
    /// Moves the field pile to a team's result spot in three phases: gather at the origin, flip
    /// face down, then shrink onto the pile slot. Each phase starts every card but waits only for
    /// the last one, which works because all of them share the same duration.
    /// </summary>
    public IEnumerator FieldCardToPlayer(Player p)
    {
        for (int i = 0; i < fieldCards.Count - 1; i++)
        {
            StartCoroutine(fieldCards[i].GoToPositionWithScale(Vector3.zero, fieldCards[0].transform.localScale.x, 0.5f * sp, 0));
        }
        yield return StartCoroutine(fieldCards[fieldCards.Count - 1].GoToPositionWithScale(Vector3.zero, fieldCards[0].transform.localScale.x, 0.5f * sp, 0));

        // Partners are mapped to seats 0 and 1 because GetResultPosition only tells team 1 by
        // players[0].
        if (p == players[2])
            p = players[0];
        if (p == players[3])
            p = players[1];

        // GetResultPosition reads dast minus one, so the caller must have already counted this
        // pile.
        Transform _t = GetResultPosition(p);

        for (int i = 0; i < fieldCards.Count; i++)
        {
            fieldCards[i].transform.SetParent(_t);
        }
        SoundManager.Instance.PlayShoveSound();
        for (int i = 0; i < fieldCards.Count - 1; i++)
        {
            StartCoroutine(fieldCards[i].RotateToBackAnimation(0.5f * sp));
        }

        yield return StartCoroutine(fieldCards[fieldCards.Count - 1].RotateToBackAnimation(0.5f * sp));

        for (int i = 0; i < fieldCards.Count - 1; i++)
        {
            StartCoroutine(fieldCards[i].GoToPositionWithScale(_t.position, 0.3f, 0.5f * sp, _t.eulerAngles.z));
        }

        yield return StartCoroutine(fieldCards[fieldCards.Count - 1].GoToPositionWithScale(_t.position, 0.3f, 0.5f * sp, _t.eulerAngles.z));
    }

    /// <summary>
    /// Sets up a new match. It picks three other names, resets the match totals, and deals
    /// face-down cards one at a time to find the first bidder before handing over to IStartGame.
    /// </summary>
    public IEnumerator IStartGameFirst()
    {
        names[0].text = UserData.Instance.username;

        // Each redraw repeats until the name differs from the ones already shown, so allnames must
        // hold at least three entries distinct from the username and from each other.
        names[1].text = UserData.Instance.allnames[UnityEngine.Random.Range(0, UserData.Instance.allnames.Length)];
        while (names[1].text == names[0].text)
        {
            names[1].text = UserData.Instance.allnames[UnityEngine.Random.Range(0, UserData.Instance.allnames.Length)];
        }
        names[2].text = UserData.Instance.allnames[UnityEngine.Random.Range(0, UserData.Instance.allnames.Length)];
        while (names[2].text == names[0].text || names[2].text == names[1].text)
        {
            names[2].text = UserData.Instance.allnames[UnityEngine.Random.Range(0, UserData.Instance.allnames.Length)];
        }
        names[3].text = UserData.Instance.allnames[UnityEngine.Random.Range(0, UserData.Instance.allnames.Length)];
        while (names[3].text == names[0].text || names[3].text == names[1].text || names[3].text == names[2].text)
        {
            names[3].text = UserData.Instance.allnames[UnityEngine.Random.Range(0, UserData.Instance.allnames.Length)];
        }

        hokmImage.gameObject.SetActive(false);
        isGameStarted = false;

        ShuffelCards();
        yield return new WaitForSeconds(0.1f);
        SoundManager.Instance.StartShuffleSound();

        upPanel.position = firstPlayerHandPositionForHokm[2].position;
        downPanel.position = firstPlayerHandPositionForHokm[0].position;
        resultDownPanel.position = firstPlayerHandPositionForHokm[0].position;
        adTransform.position = firstPlayerHandPositionForHokm[2].position;
        yield return new WaitForSeconds(1f);
        player1CardPositionsParent.position = firstPlayerPlacePositionForHokm[0].position;
        team1GameScore = 0;
        team2GameScore = 0;



        team1SumOfScore = 0;
        team2SumOfScore = 0;

        team1Dast = 0;
        team2Dast = 0;

        hokm = CardType.None;

        for (int i = 0; i < shuffeledCards.Count; i++)
        {
            _v.x = 0.8f;
            _v.y = 0.8f;
            _v.z = 0.8f;
            shuffeledCards[i].transform.localScale = _v;
            shuffeledCards[i].transform.position = Vector3.zero;
        }

        // Dealing starts at a random seat and moves round the table. The top card of
        // shuffeledCards is placed and then removed, so the next pass uses the following card.
        int current = UnityEngine.Random.Range(0, 4);
        int counter = 0;
        while (true)
        {
            shuffeledCards[0].transform.SetParent(slots.slots[(counter / 4)]);
            counter++;
            SoundManager.Instance.PlayShoveSound();
            yield return StartCoroutine(shuffeledCards[0].PutCardToSetHokm(firstPlayerPlacePositionForHokm[current].position, 1, 0.2f * sp));

            yield return new WaitForSeconds(0.1f * sp);

            // The first card with number 12, or any joker, stops the deal. That seat both bids
            // first and is the provisional bidder. For example, a start at seat 3 with the third
            // card matching gives seat 1.
            if (shuffeledCards[0].number == 12 || shuffeledCards[0].type == CardType.BlackJoker || shuffeledCards[0].type == CardType.RedJoker)
            {
                hokmPlayer = players[current];
                hokmPlayerNumber = current;

                offerPlayer = players[current];
                offerPlayerNumber = current;

                break;
            }
            current++;
            if (current == 4)
                current = 0;

            shuffeledCards.RemoveAt(0);
        }

        // The first round runs its setup before the ad loop starts, so ads begin only once trick
        // play is under way.
        yield return StartCoroutine(IStartGame());
        if (UserData.Instance.hasAdd == true)
        StartCoroutine(HandleDownAds());
    }

    /// <summary>
    /// Waits for the ad source to load, then shows each Special ad in the bottom canvas for 40 s
    /// with 10 s gaps, and finally switches to banner ads. If no ads are ready, it goes straight to
    /// the banner.
    /// </summary>
    public IEnumerator HandleDownAds()
    {
        yield return StartCoroutine(DownAds.StartShowingAds());
        List<int> specialAds = new List<int>();
        if (DownAds.adsReady == true)
        {
            for (int i = 0; i < Ananas.ads.Count; i++)
            {
                if (Ananas.ads[i].type == AdType.Special)
                {
                    specialAds.Add(i);
                }
            }

            for (int i = 0; i < specialAds.Count; i++)
            {
                DownAdsCanvas.gameObject.SetActive(true);
                DownAds.currentAd = i;
                DownAdsImage.sprite = Ananas.ads[specialAds[i]].image;
                yield return new WaitForSeconds(40f);

                DownAdsCanvas.gameObject.SetActive(false);
                yield return new WaitForSeconds(10f);
            }

        }



        adad.EnableBannerAds();
    }


    /// <summary>
    /// Linear scan of the field. A later card replaces the current best only when Card.bigger says
    /// so; with an empty field, indexing the first card throws.
    /// </summary>
    public Card findStrongestFieldCard()
    {
        Card temp = fieldCards[0];
        for (int i = 1; i < fieldCards.Count; i++)
        {
            if (fieldCards[i].bigger(temp))
            {
                temp = fieldCards[i];
            }
        }
        return temp;
    }

    /// <summary>
    /// Runs one round's setup: reset, deal, bidding, the bidder's swap, then giving the lead to the
    /// bidder. It returns as soon as trick play is enabled.
    /// </summary>
    public IEnumerator IStartGame()
    {
        gameFinalScore = 0;
        team1WinCards.Clear();
        team2WinCards.Clear();
        // Clearing firstPlace makes the first card played this round fix hokm in PlaceCard.
        firstPlace = false;
        hadsFinalText.text = "...";

        for (int i = 0; i < players.Length; i++)
        {
            players[i].isSkiped = false;
            hadsParent[i].SetActive(true);
            hadsState[i] = -1;
        }
        SetHadsTexts();

        fieldSlot.SetActive(false);

        isChangeCardFinished = false;
        for (int i = 0; i < 7; i++)
        {
            print(i);
            maxOfCards[i] = 12;
            typesGone[i] = 0;
        }
        // Per-seat AI memory is wiped: nadare marks types a seat has shown it lacks, and PlaceCard
        // sets them.
        for (int i = 0; i < 4; i++)
        {
            players[i].ai.hokmlazem = false;
            players[i].rafte.Clear();
            for (int j = 0; j < 7; j++)
            {
                players[i].nadare[j] = false;
            }
        }

        // Seats are arranged clockwise by index: opponents sit one and three seats on, the partner
        // two seats on. Seat 1 gets opponents 2 and 0 and friend 3.
        for (int i = 0; i < players.Length; i++)
        {
            players[i].ai.player = players[i];
            players[i].ai.opponents = new Player[2];
            players[i].ai.opponents[0] = players[(i + 1) % 4];
            players[i].ai.friend = players[(i + 2) % 4];
            players[i].ai.opponents[1] = players[(i + 3) % 4];
        }


        // Seat 2, seat 0's partner, always plays Hard. Only the two opponents follow the chosen
        // difficulty, and any value other than 0 or 1 makes them Hard.
        if (UserData.Instance.gameDifficulty == 0)
        {
            players[1].ai.diff = AIDiff.Easy;
            players[2].ai.diff = AIDiff.Hard;
            players[3].ai.diff = AIDiff.Easy;
        }
        else if (UserData.Instance.gameDifficulty == 1)
        {
            players[1].ai.diff = AIDiff.Normal;
            players[2].ai.diff = AIDiff.Hard;
            players[3].ai.diff = AIDiff.Normal;
        }
        else
        {
            players[1].ai.diff = AIDiff.Hard;
            players[2].ai.diff = AIDiff.Hard;
            players[3].ai.diff = AIDiff.Hard;
        }


        isGameFinished = false;


        team1Score = 0;
        team2Score = 0;


        team1SumOfScore = 0;
        team2SumOfScore = 0;

        team1Dast = 0;
        team2Dast = 0;

        hokmImage.gameObject.SetActive(false);
        isGameStarted = false;

        hokm = CardType.None;

        // A fresh shuffle and deal into hands. Every card is then reset to the origin, unrotated,
        // under fieldParent, before the animated deal moves them out.
        ShuffelCards();

        for (int i = 0; i < shuffeledCards.Count; i++)
        {
            _v.x = 0.8f;
            _v.y = 0.8f;
            _v.z = 0.8f;
            shuffeledCards[i].transform.localScale = _v;
            shuffeledCards[i].transform.eulerAngles = Vector3.zero;
            shuffeledCards[i].transform.position = Vector3.zero;
            shuffeledCards[i].transform.SetParent(fieldParent);
        }

        // Dealing starts with the first bidder. After four steps current is back to
        // offerPlayerNumber, which the bidding loop below depends on.
        int current = offerPlayerNumber;
        currentPlayerNumber = current;
        currentPlayer = players[currentPlayerNumber];

        hokmPlayer = players[current];
        hokmPlayerNumber = current;
        // Animates the first 12 cards of each hand. The shared player1CardPositionsParent is moved
        // to the seat's anchor before every card, so the positions read from player1CardPositions
        // belong to that seat's layout.
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 12; j++)
            {
                if (current == 0)
                {
                    players[current].pcards[j].transform.SetParent(slots.slots[j]);
                    player1CardPositionsParent.position = firstPlayerHandPositionForHokm[current].position;
                    player1CardPositionsParent.eulerAngles = firstPlayerHandPositionForHokm[current].eulerAngles;

                    yield return StartCoroutine(players[current].pcards[j].PutCardToHand(player1CardPositions[j].position, 1, 0.2f * sp, player1CardPositions[j].eulerAngles.z));
                    

                }
                else
                {
                    players[current].pcards[j].transform.SetParent(slots.slots[j]);
                    player1CardPositionsParent.position = firstPlayerHandPositionForHokm[current].position;
                    player1CardPositionsParent.eulerAngles = firstPlayerHandPositionForHokm[current].eulerAngles;
                    SoundManager.Instance.PlayShoveSound();
                    yield return StartCoroutine(players[current].pcards[j].GoToPositionWithScale(player1CardPositions[j].position, 1, 0.2f * sp, player1CardPositions[j].eulerAngles.z));
                  
                }
                
            }
            current++;
            if (current == 4)
                current = 0;
            currentPlayerNumber = current;
            currentPlayer = players[currentPlayerNumber];
        }
        // Card 12 of each hand is moved to the field, leaving 12 per seat and 4 field cards. The
        // joker branch does the same with its own spots, then takes two more from seat 0, ending
        // with 6 field cards.
        if (UserData.Instance.isGameWithJoker == false)
        {
            for (int j = 0; j < 4; j++)
            {
                fieldCards.Add(players[j].pcards[12]);
                players[j].pcards[12].player = null;
                players[j].pcards[12].transform.SetParent(fieldParent);
                if (current == 0)
                {
                    SoundManager.Instance.PlayShoveSound();
                    yield return StartCoroutine(players[j].pcards[12].GoToPositionWithScale(firstPlayerPlacePositionForHokm[j].position, 1, 0.2f * sp));
                    players[j].pcards.Remove(players[j].pcards[12]);
                }
                else
                {
                    SoundManager.Instance.PlayShoveSound();
                    yield return StartCoroutine(players[j].pcards[12].GoToPositionWithScale(firstPlayerPlacePositionForHokm[j].position, 1, 0.2f * sp));
                    players[j].pcards.Remove(players[j].pcards[12]);
                }
           }
        }
        else
        {
            for (int j = 0; j < 4; j++)
            {
                
                fieldCards.Add(players[j].pcards[12]);
                players[j].pcards[12].player = null;
                players[j].pcards[12].transform.SetParent(fieldParent);
                if (current == 0)
                {

                    SoundManager.Instance.PlayShoveSound();
                    yield return StartCoroutine(players[j].pcards[12].GoToPositionWithScale(firstPlayerPlacePositionForHokmWithJoker[j].position, 1, 0.2f * sp));
                    players[j].pcards.Remove(players[j].pcards[12]);
                }
                else
                {
                    SoundManager.Instance.PlayShoveSound();
                    yield return StartCoroutine(players[j].pcards[12].GoToPositionWithScale(firstPlayerPlacePositionForHokmWithJoker[j].position, 1, 0.2f * sp));
                    players[j].pcards.Remove(players[j].pcards[12]);
                }
                
            }

            fieldCards.Add(players[0].pcards[12]);
            players[0].pcards[12].player = null;
            players[0].pcards[12].transform.SetParent(fieldParent);

            SoundManager.Instance.PlayShoveSound();
            yield return StartCoroutine(players[0].pcards[12].GoToPositionWithScale(firstPlayerPlacePositionForHokmWithJoker[4].position, 1, 0.2f * sp));
            players[0].pcards.Remove(players[0].pcards[12]);

            fieldCards.Add(players[0].pcards[12]);
            players[0].pcards[12].player = null;
            players[0].pcards[12].transform.SetParent(fieldParent);

            SoundManager.Instance.PlayShoveSound();
            yield return StartCoroutine(players[0].pcards[12].GoToPositionWithScale(firstPlayerPlacePositionForHokmWithJoker[5].position, 1, 0.2f * sp));
            players[0].pcards.Remove(players[0].pcards[12]);


        }  

        // Sorting needs exactly 12 cards per hand, which is only true after the field cards are
        // removed.
        SortHandCards();

        // When seat 0 bids first, the user first sees the pre-offer panel, whose close sets the
        // flag polled here, and then the opening-bid panel. AI seats open through AISetFirstScore.
        if (current == 0)
        {
            EnableBeforeShowOffers();
            isBeforeShowOfferFinished = false;
            while (true)
            {
                if (isBeforeShowOfferFinished == false)
                    yield return new WaitForSeconds(0.1f);
                else
                    break;
            }
            yield return StartCoroutine(IEnableFirstSetScorePanel());
        }
        else
            yield return StartCoroutine(AISetFirstScore());

        // Bidding goes round from the first bidder. Seat 0 is asked only until it passes, while AI
        // seats answer through AIChangeScore. The loop stops once the bid reaches the maximum or
        // three seats have passed.
        while (CheckScoreQustion() == false)
        {
            current++;
            if (current == 4)
                current = 0;
            currentPlayerNumber = current;
            currentPlayer = players[currentPlayerNumber];
            if (current == 0)
            {
                myprint("boro amoo !!?");
                if (players[0].isSkiped == false)

                {
                    myprint("boro amoo ?" + currentPlayerNumber);
                    yield return StartCoroutine(IEnableChangeScore());
                }

                myprint("khoobi amoo ?");

            }
            else
            {
                myprint("khoobi amoo ?");
                yield return StartCoroutine(AIChangeScore());
            }
            if (CheckScoreQustion() == true)
                break;
        }
        myprint("khoobi amoo ?" + current);

        // hokmPlayer was last changed by BetterOfferAction. If nobody raised, it is still the
        // first bidder set above.
        current = hokmPlayer.id;

        myprint("khoobi amoo ?" + current);
        currentPlayerNumber = current;
        currentPlayer = players[currentPlayerNumber];

        // The leftover field cards now belong to the bidder, so the swap treats them as his.
        for (int i = 0; i < fieldCards.Count; i++)
        {
            fieldCards[i].player = currentPlayer;
        }
        myprint("khoobi amoo ?" + current);
        // If seat 0 won, the field cards are turned up and drag is enabled in swap mode until
        // FinishChanging. An AI bidder swaps automatically instead.
        if (current == 0)
        {
            for (int i = 0; i < fieldCards.Count - 1; i++)
            {
                StartCoroutine(fieldCards[i].RotateToShowAnimation(0.3f));
            }

            yield return StartCoroutine(fieldCards[fieldCards.Count - 1].RotateToShowAnimation(0.3f));
            if (currentPlayerNumber == 0)
            {
                isOurTurn = true;
                isInChangeCard = true;
                isGameStarted = true;
            }

            yield return StartCoroutine(IEnableChangeCardPanel());
        }
        else
        {
            yield return StartCoroutine(IWaitToChangeOtherPlayers());
        }
        isGameStarted = false;
        isInChangeCard = false;


        myprint(current);
        myprint(hokmPlayerNumber);
        // The leftover pile counts as one dast for the bidder's team. With 12 tricks to follow,
        // that makes the 13 that CalculateTurn waits for.
        if (currentPlayer == players[0] || currentPlayer == players[2])
        {
            team1Dast++;
            players[0].rafte.AddRange(fieldCards);
        }
        else
        {
            team2Dast++;
            players[1].rafte.AddRange(fieldCards);
        }

        hadsFinalText.text = gameFinalScore.ToString();

        yield return new WaitForSeconds(1f);
        for (int i = 0; i < players.Length; i++)
        {
            hadsParent[i].SetActive(false);


        }

        myprint(current);
        myprint(hokmPlayerNumber);

        // The animation reads dast minus one, so the pile must be counted first. fieldCards must
        // still be full when AddCardToWinCardsPlayer copies it.
        yield return StartCoroutine(FieldCardToPlayer(currentPlayer));
    AddCardToWinCardsPlayer(currentPlayer);
        
        fieldCards.Clear();
        // The shared hand anchor is returned to seat 0 and hands are re-laid after the swap
        // changed the bidder's cards.
        player1CardPositionsParent.position = firstPlayerHandPositionForHokm[0].position;
        player1CardPositionsParent.eulerAngles = firstPlayerHandPositionForHokm[0].eulerAngles;
        SortHandCards();

        myprint(current);
        myprint(hokmPlayerNumber);

        currentPlayerNumber = current;
        currentPlayer = players[currentPlayerNumber];
        for (int i = 0; i < tajs.Length; i++)
        {
            tajs[i].gameObject.SetActive(false);

        }

        myprint(current);
        myprint(hokmPlayerNumber);

        // Shows the crown and a particle burst only over the bidder's seat.
        tajs[hokmPlayerNumber].gameObject.SetActive(true);
        particle.transform.position = tajs[hokmPlayerNumber].transform.position;
        particle.Play();
        // The bidder leads the first trick. An AI bidder's play is started here because
        // GoToNextPlayer is not involved yet.
        if (currentPlayerNumber == 0)
        {
            isOurTurn = true;
        }
        else
        {
            isOurTurn = false;
            StartCoroutine(SampleAIAction());
        }

        fieldSlot.SetActive(true);
        isGameStarted = true;
        yield return null;
    }

    #region StartGame

    /// <summary>
    /// For each seat, it first bubble-sorts the 12 cards by number, highest first. It then regroups
    /// them by type in the order Del, Khaj, Khesht, Pik, BlackJoker, RedJoker, keeping the
    /// descending order inside each group, and snaps them into place without animation.
    /// </summary>
    public void SortHandCards()
    {
        for (int p = 0; p < 4; p++)
        {
            CardType t = CardType.Pik;
            for (int j = 1; j < 12; j++)
            {
                for (int i = 0; i < 11; i++)
                {

                    if (players[p].pcards[i + 1].number > players[p].pcards[i].number)
                    {

                        Card tempCard = players[p].pcards[i];
                        players[p].pcards[i] = players[p].pcards[i + 1];
                        players[p].pcards[i + 1] = tempCard;
                    }
                }
            }

            // Every card's type must be one of these six, or newCards ends up with fewer than 12
            // entries for the copy below.
            List<Card> newCards = new List<Card>();

            for (int j = 0; j < 6; j++)
            {
                switch (j)
                {
                    case 0:
                        t = CardType.Del;
                        break;
                    case 1:
                        t = CardType.Khaj;
                        break;
                    case 2:
                        t = CardType.Khesht;
                        break;
                    case 3:
                        t = CardType.Pik;
                        break;
                    case 4:
                        t = CardType.BlackJoker;
                        break;
                    case 5:
                        t = CardType.RedJoker;
                        break;
                }
                for (int i = 0; i < 12; i++)
                {
                    if (players[p].pcards[i].type == t)
                    {
                        newCards.Add(players[p].pcards[i]);
                    }
                }
            }
            players[p].pcards.Clear();
            for (int i = 0; i < 12; i++)
            {
                players[p].pcards.Add(newCards[i]);
            }

            for (int i = 0; i < 12; i++)
            {
                players[p].pcards[i].transform.SetParent(slots.slots[i]);
                player1CardPositionsParent.position = firstPlayerHandPositionForHokm[p].position;
                player1CardPositionsParent.eulerAngles = firstPlayerHandPositionForHokm[p].eulerAngles;

                players[p].pcards[i].transform.position = player1CardPositions[i].position;
                players[p].pcards[i].transform.eulerAngles = player1CardPositions[i].eulerAngles;
            }
        }
    }

    /// <summary>
    /// Button indices map as 0 Del, 1 Pik, 2 Khesht, 3 Khaj. Any other index does nothing.
    /// </summary>
    public void HokmButton(int index)
    {
        switch (index)
        {
            case 0:
                StartCoroutine(SelectHokm(CardType.Del));
                break;

            case 1:
                StartCoroutine(SelectHokm(CardType.Pik));
                break;

            case 2:
                StartCoroutine(SelectHokm(CardType.Khesht));
                break;

            case 3:
                StartCoroutine(SelectHokm(CardType.Khaj));
                break;

        }
    }
    /// <summary>
    /// hokm and firstPlace are set only after the animation, so PlaceCard, which polls firstPlace
    /// after a joker lead, waits for it to finish.
    /// </summary>
    public IEnumerator SelectHokm(CardType ct)
    {
        DisableHokmPanel();
        yield return StartCoroutine(SelectHokmAnimation(ct));
        hokm = ct;
        firstPlace = true;
    }
    /// <summary>
    /// The image starts at the origin, doubled in size, and shrinks into hokmPlace over 0.2 s,
    /// unaffected by sp.
    /// </summary>
    public IEnumerator SelectHokmAnimation(CardType ct)
    {
        hokmImage.gameObject.SetActive(true);
        hokmImage.transform.position = Vector3.zero;
        hokmImage.transform.localScale = 2 * Vector3.one;
        myprint(ct);

        hokmImage.sprite = hokmImagesSource[(int)ct];
        SoundManager.Instance.PlayHokmSound();
        yield return StartCoroutine(hokmImageMove.GoToPositionWithScale(hokmPlace.position, 1, 0.2f));
    }
    public void FinishChangeButton()
    {
        FinishChanging();
    }
    /// <summary>
    /// Releases IEnableChangeCardPanel's polling loop and closes whichever swap panel is open.
    /// </summary>
    public void FinishChanging()
    {
        isChangeCardFinished = true;
        DisableChangeSlotPanel();

    }

    public IEnumerator ISetFirstScoreAI()
    {
        yield return new WaitForSeconds(1f);
        isChangeFinished = true;
    }

    /// <summary>
    /// Opens the opening-bid panel for the current mode and blocks until FirstOfferButton sets
    /// isScoreSetted.
    /// </summary>
    public IEnumerator IEnableFirstSetScorePanel()
    {
        if (UserData.Instance.isGameWithJoker == false)
            firstSetScorePanel.SetActive(true);
        else
            firstSetScorePanelWithJoker.SetActive(true);
        isScoreSetted = false;
        while (true)
        {
            if (isScoreSetted == false)
                yield return new WaitForSeconds(0.2f);
            else
                break;
        }

    }
    /// <summary>
    /// Shared by the user's pass button and AIChangeScore. It marks whoever currentPlayerNumber
    /// points at and releases the waiting bid prompt.
    /// </summary>
    public void SkipButton()
    {
        players[currentPlayerNumber].isSkiped = true;
        isScoreSetted = true;
        SetHadsTexts();
        DisableChangeScorePanel();

    }

    /// <summary>
    /// A passed seat shows a fixed Persian label from TextManager. A seat with state -1 shows
    /// "...", and the one remaining seat shows the current bid.
    /// </summary>
    public void SetHadsTexts()
    {
        for (int i = 0; i < 4; i++)
        {
            if (players[i].isSkiped)
            {
                hadsText[i].text = TextManager.Instance.GetPersianTextWithEnter("پاس", 30);

            }
            else if (hadsState[i] == -1)
                hadsText[i].text = "...";
            else
                hadsText[i].text = gameFinalScore.ToString();

        }
    }

    /// <summary>
    /// Leaves the bid marker only on the seat that just bid, so the other seats fall back to "..."
    /// or to their pass label.
    /// </summary>
    public void SetBetterOffer()
    {
        for (int i = 0; i < 4; i++)
        {
            if (i == currentPlayerNumber)
                hadsState[i] = gameFinalScore;
            else
                hadsState[i] = -1;
        }
    }

    public void BetterOfferButton()
    {
        BetterOfferAction(5);
    }

    /// <summary>
    /// Raises the bid (by 5 by default), makes the current seat the bidder, moves ownership of the
    /// field cards to that seat, refreshes the labels, and releases the waiting prompt.
    /// </summary>
    public void BetterOfferAction(int num = 5)
    {
        gameFinalScore += num;

        hokmPlayerNumber = currentPlayerNumber;
        hokmPlayer = players[currentPlayerNumber];
        SetAllFieldCardPlayerToHokmPlayer();
        SetBetterOffer();
        SetHadsTexts();

        isScoreSetted = true;
        DisableChangeScorePanel();
    }
    public void SetAllFieldCardPlayerToHokmPlayer()
    {
        for (int i = 0; i < fieldCards.Count; i++)
        {
            fieldCards[i].player = hokmPlayer;
        }
    }
    /// <summary>
    /// Caps the opening bid at the round's maximum: with jokers, s = 210 becomes 200. It does not
    /// change the bidder, which IStartGame has already set to the first bidder.
    /// </summary>
    public void FirstOfferButton(int s)
    {
        int jokerBonus = 0;
        if (UserData.Instance.isGameWithJoker)
            jokerBonus = 35;
        if (s > 165 + jokerBonus)
            s = 165 + jokerBonus;
        gameFinalScore = s;
        isScoreSetted = true;

        SetBetterOffer();
        SetHadsTexts();
        DisableFirstSetScorePanel();
    }
    /// <summary>
    /// Bidding ends when the bid reaches the maximum (165, or 200 with jokers) or when at least
    /// three of the four seats have passed.
    /// </summary>
    public bool CheckScoreQustion()
    {
        int jokerBonus = 0;
        if (UserData.Instance.isGameWithJoker)
            jokerBonus = 35;
        if (gameFinalScore >= 165 + jokerBonus)
            return true;
        int passCount = 0;
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].isSkiped)
                passCount++;
        }
        if (passCount >= 3)
            return true;
        return false;
    }
    public void DisableFirstSetScorePanel()
    {
        firstSetScorePanel.SetActive(false);
        firstSetScorePanelWithJoker.SetActive(false);
    }

    /// <summary>
    /// The button label shows the next legal bid, the current one plus 5, which matches
    /// BetterOfferButton's step.
    /// </summary>
    public IEnumerator IEnableChangeScore()
    {
        yield return new WaitForSeconds(1f * sp);
        changeScorePanel.SetActive(true);
        changeScoreButtonText.text = (gameFinalScore + 5).ToString();

        isScoreSetted = false;

        while (true)
        {
            if (isScoreSetted == false)
                yield return new WaitForSeconds(0.2f);
            else
            {
                myprint("breaked");
                break;
            }
        }
    }

    public void DisableChangeScorePanel()
    {

        changeScorePanel.SetActive(false);

    }


    /// <summary>
    /// Opens the swap panel and blocks until FinishChanging sets the flag.
    /// </summary>
    public IEnumerator IEnableChangeCardPanel()
    {
        EnableChangeCardPanel();
        isChangeCardFinished = false;
        while (true)
        {
            if (isChangeCardFinished == false)
                yield return new WaitForSeconds(0.2f);
            else
                break;
        }
    }


    public void DisableHokmPanel()
    {
        hokmPanel.SetActive(false);
    }
    public void EnableHokmPanel()
    {
        hokmPanel.SetActive(true);
    }

    /// <summary>
    /// Runs after every card. It advances the seat; on the fourth card it resolves the trick, and
    /// CalculateTurn resets currentPlayerNumber to the trick winner. Then it starts the next turn,
    /// the next round or the end of the match.
    /// </summary>
    public IEnumerator GoToNextPlayer()
    {
        currentPlayerNumber++;
        if (currentPlayerNumber == 4)
            currentPlayerNumber = 0;
        currentPlayer = players[currentPlayerNumber];



        if (fieldCards.Count == 4)
        {
            gameLock = true;
            yield return StartCoroutine(CalculateTurn());
            gameLock = false;

        }

        if (isGameFinished == false)
        {
            if (currentPlayerNumber == 0)
            {
                isOurTurn = true;
            }
            else
            {
                isOurTurn = false;
                StartCoroutine(SampleAIAction());
            }
        }
        else
        {
            // The match ends once either team's total reaches 1165. If both do, the bidder's team
            // decides: with seat 0's team bidding the user wins, otherwise the user loses.
            if (team1GameScore >= 1165 || team2GameScore >= 1165)
            {
                if (hokmPlayer == players[0] || hokmPlayer == players[2])
                {
                    if (team1GameScore >= 1165)
                    {
                        UserData.Instance.win = true;
                        UserData.Instance.lose = false;
                    }
                    else
                    {
                        UserData.Instance.lose = true;
                        UserData.Instance.win = false;
                    }
                }
                else
                {
                    if (team2GameScore >= 1165)
                    {
                        UserData.Instance.lose = true;
                        UserData.Instance.win = false;
                    }
                    else
                    {
                        UserData.Instance.win = true;
                        UserData.Instance.lose = false;
                    }
                }


                // A win pays 100, 400 or 1000 coins for difficulty 0, 1 or 2.
                if (UserData.Instance.win == true)
                {
                    if (UserData.Instance.gameDifficulty == 0)
                        UserData.Instance.ChangeCoin(100);
                    else if (UserData.Instance.gameDifficulty == 1)
                        UserData.Instance.ChangeCoin(400);
                    else if (UserData.Instance.gameDifficulty == 2)
                        UserData.Instance.ChangeCoin(1000);
                }


                // The rate prompt appears after every match until "rate" is set to 1. The first
                // time it also creates the key with 0.
                if (!PlayerPrefs.HasKey("rate"))
                {
                    PlayerPrefs.SetInt("rate", 0);
                    PlayerPrefs.Save();
                    EnableRatePanel();
                }
                else if (PlayerPrefs.GetInt("rate") == 0)
                {
                    EnableRatePanel();
                }
                else
                    FadeManager.Instance.FadeToScene("Main");
            }
            else
            {
                // A finished round that is not the end of the match deals again. offerPlayerNumber
                // has already moved on one seat.
                StartCoroutine(IStartGame());
            }
        }
    }

    /// <summary>
    /// The AI returns an index into its own current hand, which is then played like any card.
    /// </summary>
    public IEnumerator SampleAIAction()
    {
        int id = players[currentPlayerNumber].ai.getNextCardToPlaceIndex();
        print(id);
        yield return StartCoroutine(PlaceCard(players[currentPlayerNumber].pcards[id]));
    }

    /// <summary>
    /// Resolves a four-card trick. A later scan overrides an earlier one, so a red joker beats a
    /// black joker, which beats any hokm card. Without jokers the highest hokm wins, or else the
    /// highest card of the led type. For example, with Pik as hokm and a trick of Del 5, Del 9, Pik
    /// 2, Del 12, Pik 2 wins.
    /// </summary>
    public IEnumerator CalculateTurn()
    {
        bool hasHokm = false;
        bool hasBlackJoker = false;
        bool hasRedJoker = false;
        Card bestCard = fieldCards[0];
        for (int i = 0; i < 4; i++)
        {
            if (fieldCards[i].type == hokm)
            {
                hasHokm = true;
                bestCard = fieldCards[i];
                break;
            }
        }

        for (int i = 0; i < 4; i++)
        {
            if (fieldCards[i].type == CardType.BlackJoker)
            {
                hasBlackJoker = true;
                bestCard = fieldCards[i];
                break;
            }
        }
        for (int i = 0; i < 4; i++)
        {
            if (fieldCards[i].type == CardType.RedJoker)
            {
                hasRedJoker = true;
                bestCard = fieldCards[i];
                break;
            }
        }

        if (!hasRedJoker && !hasBlackJoker)
        {
            if (hasHokm)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (fieldCards[i].type == hokm)
                    {
                        if (fieldCards[i].number > bestCard.number)
                        {
                            bestCard = fieldCards[i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    if (fieldCards[i].type == fieldCards[0].type)
                    {
                        if (fieldCards[i].number > bestCard.number)
                        {
                            bestCard = fieldCards[i];
                        }
                    }
                }

            }
        }
        myprint(bestCard.player.name + "win turn");

        // Team piles are kept on seats 0 and 1. The winner's seat then leads the next trick
        // through currentPlayerNumber.
        Player p;
        if (bestCard.player == players[0] || bestCard.player == players[2])
        {
            team1Dast++;
            p = players[0];
        }
        else
        {
            team2Dast++;
            p = players[1];
        }
        p.rafte.AddRange(fieldCards);

        for (int i = 0; i < 4; i++)
        {
            if (bestCard.player == players[i])
                currentPlayerNumber = i;
        }
        // Cards are recorded before the animation because fieldCards is cleared only at the end of
        // this method.
        AddCardToWinCardsPlayer(p);
        yield return StartCoroutine(FieldCardToPlayer(p));
        // Scores the round once all 13 piles are taken. Each pile is worth 5; a captured number 3
        // adds 5, 8 or 12 adds 10, a black joker 15 and a red joker 20. With one 3, 8 and 12 per
        // type across four types, the total is 65 + 100 = 165, or 200 with both jokers.
        if (team1Dast + team2Dast >= 13)
        {

            isGameFinished = true;
            print(team1SumOfScore);
            print(team2SumOfScore);

            team1SumOfScore += (5 * team1Dast);
            team2SumOfScore += (5 * team2Dast);



            print(team1WinCards.Count);
            print(team2WinCards.Count);
            print(team1SumOfScore);
            print(team2SumOfScore);
            for (int i = 0; i < team1WinCards.Count; i++)
            {
                if (team1WinCards[i].number == 3)
                {
                    team1SumOfScore += 5;
                }
                else if (team1WinCards[i].number == 8 || team1WinCards[i].number == 12)
                {
                    team1SumOfScore += 10;
                }
                else if (team1WinCards[i].type == CardType.BlackJoker)
                {
                    team1SumOfScore += 15;
                }
                else if (team1WinCards[i].type == CardType.RedJoker)
                {
                    team1SumOfScore += 20;
                }
            }

            print(team1SumOfScore);
            print(team2SumOfScore);

            for (int i = 0; i < team2WinCards.Count; i++)
            {
                if (team2WinCards[i].number == 3)
                {
                    team2SumOfScore += 5;
                }
                else if (team2WinCards[i].number == 8 || team2WinCards[i].number == 12)
                {
                    team2SumOfScore += 10;
                }
                else if (team2WinCards[i].type == CardType.BlackJoker)
                {
                    team2SumOfScore += 15;
                }
                else if (team2WinCards[i].type == CardType.RedJoker)
                {
                    team2SumOfScore += 20;
                }
            }



            print(team1SumOfScore);
            print(team2SumOfScore);

            int jokerBonus = 0;

            if (UserData.Instance.isGameWithJoker)
            {
                jokerBonus = 35;
            }
            
            // If the bidder's team takes every point it gains the maximum and the other side loses
            // the same. If it only makes its bid, both teams add their points. If it misses, it
            // loses the bid while the other team still adds. Example: bid 120 with 100 taken gives
            // −120 and +65.
            if (hokmPlayer == players[0] || hokmPlayer == players[2])
            {
                if (team1SumOfScore >= 165 + jokerBonus)
                {
                    team1GameScore += (165 + jokerBonus);
                    team2GameScore -= (165 + jokerBonus);
                }
                else if (team1SumOfScore >= gameFinalScore)
                {
                    team1GameScore += team1SumOfScore;
                    team2GameScore += team2SumOfScore;
                }
                else
                {
                    team1GameScore -= gameFinalScore;
                    team2GameScore += team2SumOfScore;
                }

            }
            else
            {

                if (team2SumOfScore >= 165 + jokerBonus)
                {
                    team2GameScore += (165 + jokerBonus);
                    team1GameScore -= (165 + jokerBonus);
                }
                else if (team2SumOfScore >= gameFinalScore)
                {
                    team2GameScore += team2SumOfScore;
                    team1GameScore += team1SumOfScore;
                }
                else
                {
                    team2GameScore -= gameFinalScore;
                    team1GameScore += team1SumOfScore;
                }
            }


            // From here on, team1ShownScore and team2ShownScore only replay the totals on the result
            // panel. They rebuild the same tricks × 5 plus bonuses but never feed back into the game
            // scores.
            respos1.text.text = "0";
            respos2.text.text = "0";

            yield return new WaitForSeconds(0.5f);

            EnableResultPanel();

            yield return new WaitForSeconds(0.5f);

            int team1ShownScore = 0;
            int team2ShownScore = 0;

            team1ShownScore += (5 * team1Dast);
            team2ShownScore += (5 * team2Dast);



            respos1.text.text = team1ShownScore.ToString();
            respos2.text.text = team2ShownScore.ToString();


            // Lays out the two teams' captured cards in pairs, index by index, and the longer list
            // continues alone. respos1 and respos2 need a slot for every captured card. Each
            // scoring card gets a bold pulse before its bonus is added to the shown total.
            for (int i = 0; i < Mathf.Max(players[0].rafte.Count, players[1].rafte.Count); i++)
            {
                if (i < players[0].rafte.Count && i < players[1].rafte.Count)
                {
                    players[0].rafte[i].transform.SetParent(resParent);
                    StartCoroutine(players[0].rafte[i].PutCardToHand(respos1.positions[i].position, 0.5f, 0.05f, respos1.positions[i].eulerAngles.z));
                    players[1].rafte[i].transform.SetParent(resParent);
                    yield return StartCoroutine(players[1].rafte[i].PutCardToHand(respos2.positions[i].position, 0.5f, 0.05f, respos2.positions[i].eulerAngles.z));

                    if (players[0].rafte[i].number == 3)
                    {
                        yield return StartCoroutine(players[0].rafte[i].BoldCard(1f, 0.3f));
                        team1ShownScore += 5;
                    }
                    else if (players[0].rafte[i].number == 8 || players[0].rafte[i].number == 12)
                    {
                        yield return StartCoroutine(players[0].rafte[i].BoldCard(1f, 0.3f));

                        team1ShownScore += 10;
                    }
                    else if (players[0].rafte[i].type == CardType.BlackJoker)
                    {
                        print("1111");
                        yield return StartCoroutine(players[0].rafte[i].BoldCard(1f, 0.3f));
                        team1ShownScore += 15;
                    }
                    else if (players[0].rafte[i].type == CardType.RedJoker)
                    {
            print("2222");
                        yield return StartCoroutine(players[0].rafte[i].BoldCard(1f, 0.3f));

                        team1ShownScore += 20;
                    }

                    if (players[1].rafte[i].number == 3)
                    {
                        yield return StartCoroutine(players[1].rafte[i].BoldCard(1f, 0.3f));

                        team2ShownScore += 5;
                    }
                    else if (players[1].rafte[i].number == 8 || players[1].rafte[i].number == 12)
                    {
                        yield return StartCoroutine(players[1].rafte[i].BoldCard(1f, 0.3f));
                        team2ShownScore += 10;
                    }
                    else if (players[1].rafte[i].type == CardType.BlackJoker)
                    {
                        print("3333");
                        yield return StartCoroutine(players[1].rafte[i].BoldCard(1f, 0.3f));

                        team2ShownScore += 15;
                    }
                    else if (players[1].rafte[i].type == CardType.RedJoker)
                    {
                        print("4444");
                        yield return StartCoroutine(players[1].rafte[i].BoldCard(1f, 0.3f));

                        team2ShownScore += 20;
                    }
                    respos1.text.text = team1ShownScore.ToString();
                    respos2.text.text = team2ShownScore.ToString();
                }
                else if (i < players[0].rafte.Count)
                {
                    players[0].rafte[i].transform.SetParent(resParent);
                    yield return StartCoroutine(players[0].rafte[i].PutCardToHand(respos1.positions[i].position, 0.5f, 0.05f, respos1.positions[i].eulerAngles.z));
                    if (players[0].rafte[i].number == 3)
                    {
                        yield return StartCoroutine(players[0].rafte[i].BoldCard(1f, 0.3f));
                        team1ShownScore += 5;
                    }
                    else if (players[0].rafte[i].number == 8 || players[0].rafte[i].number == 12)
                    {
                        yield return StartCoroutine(players[0].rafte[i].BoldCard(1f, 0.3f));
                        team1ShownScore += 10;
                    }
                    else if (players[0].rafte[i].type == CardType.BlackJoker)
                    {
                        print("5555");
                        yield return StartCoroutine(players[0].rafte[i].BoldCard(1f, 0.3f));
                        team1ShownScore += 15;
                    }
                    else if (players[0].rafte[i].type == CardType.RedJoker)
                    {
                        print("6666");
                        yield return StartCoroutine(players[0].rafte[i].BoldCard(1f, 0.3f));
                        team1ShownScore += 20;
                    }
                    respos1.text.text = team1ShownScore.ToString();
                }
                else
                {
                    players[1].rafte[i].transform.SetParent(resParent);
                    yield return StartCoroutine(players[1].rafte[i].PutCardToHand(respos2.positions[i].position, 0.5f, 0.05f, respos2.positions[i].eulerAngles.z));
                    if (players[1].rafte[i].number == 3)
                    {
                        yield return StartCoroutine(players[1].rafte[i].BoldCard(1f, 0.3f));
                        team2ShownScore += 5;
                    }
                    else if (players[1].rafte[i].number == 8 || players[1].rafte[i].number == 12)
                    {
                        yield return StartCoroutine(players[1].rafte[i].BoldCard(1f, 0.3f));
                        team2ShownScore += 10;
                    }
                    else if (players[1].rafte[i].type == CardType.BlackJoker)
                    {
                        print("3333");
                        yield return StartCoroutine(players[1].rafte[i].BoldCard(1f, 0.3f));
                        team2ShownScore += 15;
                    }
                    else if (players[1].rafte[i].type == CardType.RedJoker)
                    {
                        print("4444");
                        yield return StartCoroutine(players[1].rafte[i].BoldCard(1f, 0.3f));
                        team2ShownScore += 20;
                    }
                    respos2.text.text = team2ShownScore.ToString();
                }
            }

            yield return new WaitForSeconds(2f);

            DisableResultPanel();

            team1GameScoreText.text = team1GameScore.ToString();
            team2GameScoreText.text = team2GameScore.ToString();


            // The first bid moves one seat on for the next round.
            offerPlayerNumber++;

            if (offerPlayerNumber == 4)
                offerPlayerNumber = 0;
            yield return new WaitForSeconds(2f);
        }
        // The trick's cards are moved off the field so the next trick starts from an empty
        // fieldCards.
        rafte.AddRange(fieldCards);
        fieldCards.Clear();
    }
    public void EnableResultPanel()
    {
        resPanel.SetActive(true);
    }
    public void DisableResultPanel()
    {
        resPanel.SetActive(false);
    }

    public void EnableLock()
    {
        lockPanel.SetActive(true);
    }
    public void DisableLock()
    {
        lockPanel.SetActive(false);
    }

    /// <summary>
    /// Plays a card for whichever seat is current. The first card of a round fixes hokm: a joker
    /// lead opens the hokm panel and waits for a choice, any other card makes its own type hokm.
    /// The card then moves to the field, the hand is re-laid, and play passes on.
    /// </summary>
    public IEnumerator PlaceCard(Card card)
    {
        if (firstPlace == false)
        {
            if (card.type == CardType.BlackJoker || card.type == CardType.RedJoker)
            {
                EnableHokmPanel();

                while (firstPlace == false)
                {
                    yield return new WaitForSeconds(0.1f);
                }
            }
            else
            {
                hokm = card.type;
                StartCoroutine(SelectHokm(card.type));
                firstPlace = true;
            }
        }

        // The card leaves its owner's hand here, so the AI and CanPlaceCard see the updated hand
        // from now on.
        fieldCards.Add(card);

        card.transform.SetParent(fieldParent);



        card.isActive = false;
        card.player.pcards.Remove(card);
        StartCoroutine(CorrectHandsCardAfterPlace(currentPlayerNumber, 0.5f * sp));
        if (isOurTurn == true)
        {
            // The camera shakes when a hokm card takes the lead: on an empty field, or over a
            // non-hokm lead with no higher hokm card on the table. It never shakes when hokm was
            // led. Any joker always shakes it.
            if (card.type == hokm)
            {
                bool shake = true;
                if (fieldCards.Count > 1)
                {
                    if (fieldCards[0].type != hokm)
                    {
                        for (int i = 0; i < fieldCards.Count; i++)
                        {
                            if (fieldCards[i].type == hokm && fieldCards[i].number > card.number)
                            {
                                shake = false;
                                break;
                            }
                        }
                    }
                    else
                        shake = false;
                }

                if (shake == true)
                {
                    StartCoroutine(cameraScript.ShakeCamera());

                }
            }
            else if (card.type == CardType.BlackJoker || card.type == CardType.RedJoker)
            {
                StartCoroutine(cameraScript.ShakeCamera());
            }
            SoundManager.Instance.PlayPlaceSound();
            // This lock keeps the local user from playing again until the end of this method. The
            // tilt comes from the integer overload of Random.Range, so it is a whole number from
            // −7 to 6.
            gameLock = true;
            yield return StartCoroutine(card.GoToPositionWithScale(card.transform.position, 1f, 0.2f, UnityEngine.Random.Range(-7, 7)));
        }
        else
        {

            // AI cards land at a random point in a box facing their seat. The wide default box is
            // used for seat 0.
            float minx = -1.3f;
            float maxx = 1.3f;
            float miny = -1.5f;
            float maxy = 2f;
            if (currentPlayerNumber == 1)
            {
                minx = 0.2f;
                maxy = 0.5f;
                miny = -0.5f;
            }
            else if (currentPlayerNumber == 2)
            {
                minx = -0.5f;
                maxx = 0.5f;
                miny = 1f;
            }

            else if (currentPlayerNumber == 3)
            {
                maxx = -0.2f;
                maxy = 0.5f;
                miny = -0.5f;
            }
            Vector3 _v;

            _v.x = UnityEngine.Random.Range(minx, maxx);
            _v.y = UnityEngine.Random.Range(miny, maxy);
            _v.z = card.transform.position.z;

            if (card.type == hokm)
            {
                bool shake = true;
                if (fieldCards.Count > 1)
                {
                    if (fieldCards[0].type != hokm)
                    {
                        for (int i = 0; i < fieldCards.Count; i++)
                        {
                            if (fieldCards[i].type == hokm && fieldCards[i].number > card.number)
                            {
                                shake = false;
                                break;
                            }
                        }
                    }
                    else
                        shake = false;
                }

                if (shake == true)
                {
                    StartCoroutine(cameraScript.ShakeCamera());
                }
            }
            else if (card.type == CardType.BlackJoker || card.type == CardType.RedJoker)
            {
                StartCoroutine(cameraScript.ShakeCamera());
            }

            yield return StartCoroutine(card.PlaceCardFromOtherPlayer(_v, 1, 0.2f * sp));

            SoundManager.Instance.PlayPlaceSound();
        }

        // When the highest unplayed number of this type is played, the next highest is found
        // across all four hands. If none is left, the value becomes -1.
        if (maxOfCards[(int)card.type] == card.number)
        {

            List<Card> allCard = new List<Card>();
            allCard.AddRange(players[0].pcards);
            allCard.AddRange(players[1].pcards);
            allCard.AddRange(players[2].pcards);
            allCard.AddRange(players[3].pcards);
            int max = -1;
            for (int i = 0; i < allCard.Count; i++)
            {
                if (allCard[i].type == card.type && allCard[i].number > max)
                {
                    max = allCard[i].number;
                }
            }
            maxOfCards[(int)card.type] = max;
        }

        // A seat that does not follow the led type is marked as lacking it, and jokers count as
        // not following.
        if (fieldCards.Count > 1 && card.type != fieldCards[0].type)
            {
               card.player.nadare[(int)fieldCards[0].type] = true;
        }

        typesGone[(int)card.type]++;

        // The half-second pause comes before unlocking. GoToNextPlayer is started, not awaited, so
        // this coroutine ends right away.
        yield return new WaitForSeconds(0.5f);

        gameLock = false;
        StartCoroutine(GoToNextPlayer());
    }

    /// <summary>
    /// Only players[0] selects team 1, so callers pass seat 0 or 1. A dast count of 1 picks slot 0.
    /// </summary>
    public Transform GetResultPosition(Player p)
    {
        Transform t;

        if (p == players[0])
        {
            t = team1ResultPositions[team1Dast - 1];
        }

        else
        {
            t = team2ResultPositions[team2Dast - 1];

        }
        return t;
    }

    /// <summary>
    /// Re-lays a seat's remaining cards using the layout for the new hand size, all moving in
    /// parallel, and waits once for their shared duration. An empty hand is left alone.
    /// </summary>
    public IEnumerator CorrectHandsCardAfterPlace(int playerCounter, float _delayTime)
    {
        if (players[playerCounter].pcards.Count > 0)
        {
            player1CardPositionsParent.position = firstPlayerHandPositionForHokm[playerCounter].position;
            player1CardPositionsParent.eulerAngles = firstPlayerHandPositionForHokm[playerCounter].eulerAngles;


            for (int i = players[playerCounter].pcards.Count - 1; i >= 0; i--)
            {


                Transform handPosition = GetHandPosition(players[playerCounter].pcards.Count, i);


                StartCoroutine(players[playerCounter].pcards[i].GoToPositionWithScale(handPosition.position, players[playerCounter].pcards[i].transform.localScale.x, _delayTime, handPosition.eulerAngles.z));


            }
            yield return new WaitForSeconds(_delayTime);
        }
    }
    /// <summary>
    /// Hand sizes 1 to 13 each have their own layout. Any other size falls back to the single slot
    /// of the one-card layout.
    /// </summary>
    public Transform GetHandPosition(int handLength, int index)
    {
        switch (handLength)
        {
            case 1:
                return handCardsPosition1[index];
            case 2:
                return handCardsPosition2[index];
            case 3:
                return handCardsPosition3[index];
            case 4:
                return handCardsPosition4[index];
            case 5:
                return handCardsPosition5[index];
            case 6:
                return handCardsPosition6[index];
            case 7:
                return handCardsPosition7[index];
            case 8:
                return handCardsPosition8[index];
            case 9:
                return handCardsPosition9[index];
            case 10:
                return handCardsPosition10[index];
            case 11:
                return handCardsPosition11[index];
            case 12:
                return handCardsPosition12[index];
            case 13:
                return handCardsPosition13[index];
            default:
                return handCardsPosition1[0];


        }
    }
    public void EnableBackPanel()
    {
        backPanel.SetActive(true);
    }

    public void DisableBackPanel()
    {
        SoundManager.Instance.StartButtonSound();
        backPanel.SetActive(false);
    }

    /// <summary>
    /// Leaving mid-match counts as a loss. It hides the banner and loads Main directly, without the
    /// fade used elsewhere.
    /// </summary>
    public void BackPanelOK()
    {

        SoundManager.Instance.StartButtonSound();

        UserData.Instance.lose = true;
        adad.DisableBannerAds();

        Application.LoadLevel("Main");
    }

    public void EnableRatePanel()
    {
        rateDialog.SetActive(true);
    }

    /// <summary>
    /// Rating or cancelling stores 1, so the prompt never returns. RateSkip leaves the key alone,
    /// so the prompt shows again after the next match.
    /// </summary>
    public void RateOk()
    {
        SoundManager.Instance.StartButtonSound();
        AndroidBridge.Instance.Rate("https://cafebazaar.ir/app/com.allalix.shelem/?l=fa");
        PlayerPrefs.SetInt("rate", 1);
        PlayerPrefs.Save();

        FadeManager.Instance.FadeToScene("Main");
    }

    public void RateSkip()
    {
        SoundManager.Instance.StartButtonSound();

        FadeManager.Instance.FadeToScene("Main");
    }
    public void RateCancel()
    {
        SoundManager.Instance.StartButtonSound();
        FadeManager.Instance.FadeToScene("Main");
        PlayerPrefs.SetInt("rate", 1);
        PlayerPrefs.Save();

    }

    public void EnableChangeCardPanel()
    {
        if (UserData.Instance.isGameWithJoker == false)
            changeSlotPanel.SetActive(true);
        else
            changeSlotPanelWithJoker.SetActive(true);
    }

    public void DisableChangeSlotPanel()
    {
        if (UserData.Instance.isGameWithJoker == false)
            changeSlotPanel.SetActive(false);
        else
            changeSlotPanelWithJoker.SetActive(false);
    }

    public void EnableBeforeShowOffers()
    {
        beforeShowOffersPanel.SetActive(true);
    }
    /// <summary>
    /// Setting the flag releases the polling loop in IStartGame that waits before the opening-bid
    /// panel.
    /// </summary>
    public void DisableBeforeShowOffers()
    {
        beforeShowOffersPanel.SetActive(false);
        isBeforeShowOfferFinished = true;
    }

    /// <summary>
    /// An opening bid below 95 uses the AI estimate rounded down to a multiple of 5, so 123 becomes
    /// 120. Any other bid is the current one plus 5.
    /// </summary>
    public IEnumerator AISetFirstScore()
    {
        yield return new WaitForSeconds(1f);
        if (gameFinalScore < 95)
            FirstOfferButton((players[currentPlayerNumber].ai.GetAIScore() / 5) * 5);
        else
            FirstOfferButton(gameFinalScore + 5);
    }


    /// <summary>
    /// The AI raises by 5 while the bid is below its own estimate and passes otherwise.
    /// </summary>
    public IEnumerator AIChangeScore()
    {
        yield return new WaitForSeconds(1f * sp);
        if (gameFinalScore < players[currentPlayerNumber].ai.GetAIScore())
            BetterOfferAction();
        else
            SkipButton();
    }

    /// <summary>
    /// Swap returns hand cards in its first half and field cards in its second, paired by position.
    /// A list of 4 swaps entries 0 with 2 and 1 with 3, one pair at a time.
    /// </summary>
    public IEnumerator IWaitToChangeOtherPlayers()
    {

        myprint("khoobi amoo ?" + 11);
        List<Card> swp = currentPlayer.ai.Swap();
        print(swp.Count);

        for (int i = 0; i < swp.Count / 2; i++)
        {
            print(swp[i + (swp.Count / 2)]);
            print(swp[i]);


         yield return StartCoroutine(SwapCard(swp[i], swp[i + (swp.Count / 2)]));
        }
        myprint("khoobi amoo ?" + 12);
    }

    /// <summary>
    /// Exchanges a hand card (card1) with a field card (card2) for the bidder. Each card takes the
    /// other's list slot, and card2 moves to the 12-card hand layout at card1's old index. The lock
    /// panel stays up until both moves finish.
    /// </summary>
    public IEnumerator SwapCard(Card card1, Card card2)
    {
        card1.player = hokmPlayer;
        card2.player = hokmPlayer;
        player1CardPositionsParent.position = firstPlayerHandPositionForHokm[currentPlayerNumber].position;
        player1CardPositionsParent.eulerAngles = firstPlayerHandPositionForHokm[currentPlayerNumber].eulerAngles;

        int fieldIndex = 0;
        int handIndex = 0;
        Player p = card1.player;
        for (int i = 0; i < fieldCards.Count; i++)
        {
            if (fieldCards[i] == card2)
            {
                fieldIndex = i;
                break;
            }
        }
        for (int i = 0; i < card1.player.pcards.Count; i++)
        {
            if (p.pcards[i] == card1)
            {
                handIndex = i;
                break;
            }
        }
        print(handIndex);
        print(fieldIndex);
        fieldCards[fieldIndex] = card1;


        p.pcards[handIndex] = card2;

        Transform _parent = slots.slots[handIndex];
        Transform handPosition = GetHandPosition(12, handIndex);

        card1.transform.SetParent(card2.transform.parent);
        card2.transform.SetParent(_parent);
        Coroutine c1 = StartCoroutine(card1.GoToPositionWithScale(card2.transform.position, 1, 0.5f * sp, 0));
        Coroutine c2 = StartCoroutine(card2.GoToPositionWithScale(handPosition.position, players[0].pcards[handIndex].transform.localScale.x, 0.5f * sp, handPosition.eulerAngles.z));
        EnableLock();
        yield return c1;  yield return c2;

        DisableLock();
    }
    #endregion

    /// <summary>
    /// Thin wrappers over print for the three value kinds logged above.
    /// </summary>
    public void myprint(string s)
    {
        print(s);
    }

    public void myprint(int s)
    {
        print(s);
    }

    public void myprint(CardType s)
    {
        print(s);
    }
    #endregion


}
