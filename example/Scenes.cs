// The engine's part of the example: builds the scenes "Main" and "Game" as their scene files
// would, setting every field that the code reads. Art and sounds are blank placeholders.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	// The engine types that a scene gives each empty field of, named after the field.
	static readonly Type[] filled = { typeof(Transform), typeof(RectTransform), typeof(Text), typeof(Image), typeof(InputField), typeof(Canvas), typeof(ParticleSystem), typeof(AdadPlugin), typeof(Ananas) };

	/// <summary>
	/// The exchange slots that ChangeSlots builds under changeSlotPanel (4) and
	/// changeSlotPanelWithJoker (6); Program.Drag picks the array by UserData.isGameWithJoker and
	/// indexes it with the typed number.
	/// </summary>
	public static CardSlot[] changeSlots;
	public static CardSlot[] changeSlotsWithJoker;

	/// <summary>
	/// Starts the player as a phone would: a fresh engine with its data in dataPath, then "Main".
	/// </summary>
	public static void Start(string dataPath)
	{
		EngineHost.Reset(dataPath);
		EngineHost.RegisterScene("Main", BuildMain);
		EngineHost.RegisterScene("Game", BuildGame);
		EngineHost.LoadScene("Main");
	}

	// Panels, dialogs and canvases start hidden, but for the main canvas.
	public static bool IsPanel(string name)
	{
		// The match is case-sensitive: "settingDialog", "fieldCostPanel" and "gameCanvas" count,
		// and so does "mainCanvas", which is why Fill makes an exception for it.
		return name.Contains("Panel") || name.Contains("Dialog") || name.EndsWith("Canvas");
	}

	static T Make<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	/// <summary>
	/// Each item is named after name plus its index: Many("Player", 4, ...) makes Player0 to
	/// Player3.
	/// </summary>
	static T[] Many<T>(string name, int n, Func<string, T> make)
	{
		T[] a = new T[n];
		for (int i = 0; i < n; i++)
			a[i] = make(name + i);
		return a;
	}

	static Transform[] Transforms(string name, int n) { return Many(name, n, s => new GameObject(s).transform); }

	static Sprite[] Sprites(string name, int n) { return Many(name, n, s => new Sprite(s)); }

	/// <summary>
	/// Fill sets only public fields that are still null, so whatever a builder assigns before
	/// calling it survives. Arrays are not generic types, so they stay null here and must be
	/// assigned by hand first.
	/// </summary>
	static void Fill(object o)
	{
		foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(o) != null)
				continue;
			Type t = f.FieldType;
			object v = null;
			if (t == typeof(GameObject))
			{
				GameObject go = new GameObject(f.Name);
				// For example, "lockPanel" starts inactive, while "mainCanvas" and "noPic" start
				// active.
				go.SetActive(!IsPanel(f.Name) || f.Name == "mainCanvas");
				v = go;
			}
			else if (Array.IndexOf(filled, t) >= 0)
			{
				GameObject go = new GameObject(f.Name);
				go.SetActive(!IsPanel(f.Name));
				// Every GameObject already carries its Transform, so that field takes the existing
				// one rather than adding a second.
				v = t == typeof(Transform) ? go.transform : go.AddComponent(t);
			}
			else if (t == typeof(Sprite))
				v = new Sprite(f.Name);
			else if (t == typeof(AudioClip))
				v = new AudioClip(f.Name);
			else if (t.IsGenericType && typeof(IList).IsAssignableFrom(t))
				v = Activator.CreateInstance(t);
			// Fields of any other type, such as bool, Color or another MonoBehaviour, are left
			// null or at their default.
			if (v != null)
				f.SetValue(o, v);
		}
	}

	static void Camera(bool isGameScene)
	{
		CameraFix fix = Make<Camera>("Main Camera").gameObject.AddComponent<CameraFix>();
		fix.isGameScene = isGameScene;
		fix.fixedWidth = 10;
		fix.zoomWidth = 10;
		fix.timeDuration = 1;
		Fill(Make<FadeManager>("FadeManager"));
		Make<AndroidBridge>("AndroidBridge");
	}

	static void BuildMain()
	{
		Camera(false);
		UserData user = Make<UserData>("UserData");
		// The sprite arrays are sized from the key arrays, so each back or table index has a
		// sprite: four keys give back0 to back3.
		user.backSprite = Sprites("back", user.backDBNames.Length);
		user.fieldSprite = Sprites("field", user.fieldDBNames.Length);
		SoundManager sound = Make<SoundManager>("SoundManager");
		// AudioSource is not in filled, so Fill would leave these fields null.
		sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
		sound.sfxSource = sound.gameObject.AddComponent<AudioSource>();
		Fill(sound);
		Make<TextManager>("TextManager");
		ToastManager toast = Make<ToastManager>("ToastManager");
		Fill(toast);
		// Fill made toast active because its name is not panel-like; hiding it keeps Program.Print
		// from showing a toast before ShowToast runs.
		toast.toast.SetActive(false);
		toast.noticeColor = new Color(0.2f, 0.6f, 0.2f, 1);
		toast.warningColor = new Color(0.8f, 0.2f, 0.2f, 1);
		MainManager main = Make<MainManager>("MainManager");
		main.gameCoinPanel = Many("gameCoinPanel", 3, s => new GameObject(s));
		main.gameCoinFreeText = Many("gameCoinFreeText", 3, s => new GameObject(s));
		foreach (GameObject go in main.gameCoinFreeText)
			go.SetActive(false);
		main.gameCoinRewardText = Many("gameCoinRewardText", 3, s => Make<Text>(s));
		Fill(main);
		// Each text, picture and cost panel sits on its canvas or panel.
		On(main.gameCanvas, main.gameCoinRewardText);
		On(main.settingDialog, main.musicCheckbox, main.sfxCheckbox, main.fastCheckbox, main.rahimCheckbox);
		On(main.fieldCanvas, main.fieldCardImage, main.fieldButtonText, main.fieldCostPanel.transform);
		On(main.fieldCostPanel, main.fieldCost);
		On(main.backCanvas, main.backCardImage, main.backButtonText, main.backCardCostPanel.transform);
		On(main.backCardCostPanel, main.backCardCost);
		On(main.resultPanel, main.resultText, main.resultCoinText);
	}

	static void BuildGame()
	{
		Camera(true);
		GameManager gm = Make<GameManager>("GameManager");
		gm.cameraScript = EngineHost.Find<CameraFix>();
		// The four seats get ids 0 to 3.
		gm.players = Many("Player", 4, s => Make<Player>(s));
		for (int i = 0; i < 4; i++)
			gm.players[i].id = i;
		gm.slots = Make<PlayerSlots>("slots");
		gm.slots.slots = Transforms("slot", 14);
		gm.respos1 = Result("respos1");
		gm.respos2 = Result("respos2");
		gm.hadsParent = Many("hadsParent", 4, s => new GameObject(s));
		gm.hadsText = Many("hadsText", 4, s => Make<Text>(s));
		for (int i = 0; i < 4; i++)
			On(gm.hadsParent[i], gm.hadsText[i]);
		gm.hadsState = new int[4];
		gm.names = Many("names", 4, s => Make<Text>(s));
		gm.tajs = Many("tajs", 4, s => Make<Image>(s));
		for (int n = 1; n <= 13; n++)
			typeof(GameManager).GetField("handCardsPosition" + n).SetValue(gm, Transforms("handCardsPosition" + n + "_", n));
		gm.team1ResultPositions = Transforms("team1ResultPositions", 13);
		gm.team2ResultPositions = Transforms("team2ResultPositions", 13);
		gm.hokmImagesSource = Sprites("hokm", 4);
		gm.hokmImage = Make<Image>("hokmImage");
		gm.hokmImageMove = gm.hokmImage.gameObject.AddComponent<MoveScript>();
		gm.player1CardPositions = Transforms("player1CardPositions", 13);
		gm.firstPlayerPlacePositionForHokm = Transforms("firstPlayerPlacePositionForHokm", 4);
		gm.firstPlayerPlacePositionForHokmWithJoker = Transforms("firstPlayerPlacePositionForHokmWithJoker", 6);
		gm.firstPlayerHandPositionForHokm = Transforms("firstPlayerHandPositionForHokm", 4);
		gm.allCards = new Card[54];
		for (int i = 0; i < 54; i++)
		{
			Card card = Make<Card>("card" + i);
			card.id = i;
			// For i = 27: type 27 / 13 = 2 (Khesht) and number 27 % 13 = 1, which Program.Name
			// prints as "Khesht 3". Card 52 is BlackJoker and card 53 is RedJoker, both with
			// number 14.
			card.type = i < 52 ? (CardType)(i / 13) : i == 52 ? CardType.BlackJoker : CardType.RedJoker;
			card.number = i < 52 ? i % 13 : 14;
			card.image = card.gameObject.AddComponent<Image>();
			card.image.sprite = new Sprite(card.type + " " + card.number);
			card.back = Make<Image>("back" + i);
			// With the back parented under its card, the back shows and hides with that card.
			card.back.transform.SetParent(card.transform);
			card.gameObject.AddComponent<DragHandler>().card = card;
			gm.allCards[i] = card;
		}
		// This is set before Fill, which would otherwise give the field a bare object without the
		// CardSlot that Program.Drag reads from it.
		gm.fieldSlot = Make<CardSlot>("fieldSlot").gameObject;
		Fill(gm);
		On(gm.changeScorePanel, gm.changeScoreButtonText);
		// This runs after Fill, which creates the panels; the slots are named after their panel,
		// as changeSlotPanelSlot0.
		changeSlots = ChangeSlots(gm.changeSlotPanel, 4);
		changeSlotsWithJoker = ChangeSlots(gm.changeSlotPanelWithJoker, 6);
		gm.noPic.SetActive(false);
	}

	static void On(GameObject panel, params Component[] items)
	{
		foreach (Component c in items)
			c.transform.SetParent(panel.transform);
	}

	static ResultPositions Result(string name)
	{
		ResultPositions r = Make<ResultPositions>(name);
		r.text = Make<Text>(name + "Text");
		r.positions = Transforms(name + "Position", 54);
		return r;
	}

	static CardSlot[] ChangeSlots(GameObject panel, int n)
	{
		CardSlot[] a = Many(panel.name + "Slot", n, s => Make<CardSlot>(s));
		for (int i = 0; i < n; i++)
		{
			a[i].isBase = true;
			// ID is the slot's index from 0 to n-1, the same index that Program.Drag takes.
			a[i].ID = i;
		}
		On(panel, a);
		return a;
	}
}
