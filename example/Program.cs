// The example: the host program that a phone would be. It starts the player on "Main", passes
// each typed command to the open scene, runs the frames until the game waits for the player, and
// prints what the screen shows. The engine's log goes to standard error.
using System;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	// The card of the last drop onto the field that took, until PlaceCard takes it from the hand.
	static Card placed;

	public static int Main(string[] args)
	{
		string dataPath = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "card-game-example");
		Directory.CreateDirectory(dataPath);
		Console.OutputEncoding = Encoding.UTF8;
		Scenes.Start(dataPath);
		Settle();
		Print();
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(' ', 2);
			if (w[0].Length == 0)
				continue;
			Console.WriteLine("> " + line.Trim());
			try { Do(w[0], w.Length > 1 ? w[1] : null); }
			catch (Exception e) { Console.WriteLine("cannot: " + e.Message); }
			Settle();
			Print();
		}
		return 0;
	}

	static object Manager()
	{
		if (MainManager.Instance != null)
			return MainManager.Instance;
		return GameManager.Instance;
	}

	static void Do(string command, string arg)
	{
		if (command == "wait")
			EngineHost.Run(float.Parse(arg));
		else if (command == "back")
			EngineHost.PressBack();
		else if (command == "name")
			MainManager.Instance.nameField.text = arg ?? "";
		else if (command == "drag")
		{
			string[] a = arg.Split(' ');
			Drag(int.Parse(a[0]), a[1]);
		}
		else
		{
			object m = Manager();
			MethodInfo method = m.GetType().GetMethod(command, BindingFlags.Public | BindingFlags.Instance);
			if (method == null)
				throw new ArgumentException("no button calls " + command);
			method.Invoke(m, method.GetParameters().Length == 1 ? new object[] { int.Parse(arg) } : null);
		}
	}

	/// <summary>
	/// Drags a hand card onto the field or an exchange slot with the pointer events in the
	/// engine's order.
	/// </summary>
	public static void Drag(int handIndex, string target)
	{
		GameManager gm = GameManager.Instance;
		if (gm == null)
			throw new InvalidOperationException("no match is open");
		Card card = gm.players[0].pcards[handIndex];
		DragHandler drag = card.GetComponent<DragHandler>();
		CardSlot slot = target == "field" ? gm.fieldSlot.GetComponent<CardSlot>()
			: (UserData.Instance.isGameWithJoker ? Scenes.changeSlotsWithJoker : Scenes.changeSlots)[int.Parse(target)];
		// As in the engine, only a slot that is showing takes a drop.
		if (!Showing(slot.transform))
			throw new InvalidOperationException("that slot is not showing");
		PointerEventData e = new PointerEventData();
		e.position = card.transform.position;
		drag.OnPointerDown(e);
		drag.OnBeginDrag(e);
		drag.OnDrag(e);
		slot.OnDrop(e);
		placed = drag.isInDragCard && gm.isPlacedOnSlot && target == "field" ? card : null;
		drag.OnEndDrag(e);
		drag.OnPointerUp(e);
	}

	/// <summary>
	/// Runs frames until the game waits for the player, or for 60 s of game time.
	/// </summary>
	public static void Settle()
	{
		for (int i = 0; i < 60 / EngineHost.FrameTime; i++)
		{
			EngineHost.Frame();
			if (EngineHost.QuitRequested || Waiting())
				return;
		}
	}

	static bool Waiting()
	{
		FadeManager fade = FadeManager.Instance;
		if (EngineHost.LoadPending || fade != null && (fade.newFadeIn || fade.isInFadeIn || fade.isInFadeOut))
			return false;
		GameManager gm = GameManager.Instance;
		if (gm == null)
			return true;
		if (gm.lockPanel.activeSelf)
			return false;
		// A card that you dropped is on its way until it leaves the hand: a led joker waits for
		// the hokm panel below, then for PlaceCard's next check.
		if (!gm.players[0].pcards.Contains(placed))
			placed = null;
		if (gm.CanPlay() && !gm.isInChangeCard && placed == null)
			return true;
		foreach (GameObject p in new[] { gm.beforeShowOffersPanel, gm.firstSetScorePanel, gm.firstSetScorePanelWithJoker, gm.changeScorePanel, gm.changeSlotPanel, gm.changeSlotPanelWithJoker, gm.hokmPanel, gm.rateDialog, gm.backPanel })
			if (p.activeSelf)
				return true;
		return false;
	}

	// As in the engine, an object shows only while it and all that it sits on are active.
	static bool Showing(Transform t)
	{
		for (; t != null; t = t.parent)
			if (!t.gameObject.activeSelf)
				return false;
		return true;
	}

	static string Name(Card c)
	{
		return c.number == 14 ? c.type.ToString() : c.type + " " + "23456789TJQKA"[c.number];
	}

	static void Print()
	{
		object m = Manager();
		if (m == null)
			return;
		StringBuilder open = new StringBuilder("open:");
		StringBuilder shown = new StringBuilder();
		foreach (FieldInfo f in m.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			object v = f.GetValue(m);
			Component[] items = v as Component[] ?? (v is Component ? new[] { (Component)v } : new Component[0]);
			foreach (Component c in items)
			{
				if (c == null || !Showing(c.transform))
					continue;
				if (c is Text && ((Text)c).text.Length > 0)
					shown.AppendLine("  " + c.name + ": " + ((Text)c).text);
				else if (c is Image && ((Image)c).sprite != null)
					shown.AppendLine("  " + c.name + ": " + ((Image)c).sprite.name);
			}
			GameObject go = v as GameObject;
			if (go != null && Showing(go.transform) && Scenes.IsPanel(f.Name))
				open.Append(" " + f.Name);
		}
		Console.WriteLine(open);
		Console.Write(shown);
		if (ToastManager.Instance != null && ToastManager.Instance.toast.activeSelf)
			Console.WriteLine("  toast: " + ToastManager.Instance.toastText.text);
		GameManager gm = m as GameManager;
		if (gm != null)
		{
			StringBuilder hand = new StringBuilder("  hand:");
			for (int i = 0; i < gm.players[0].pcards.Count; i++)
				hand.Append("  " + i + ":" + Name(gm.players[0].pcards[i]));
			Console.WriteLine(hand);
			Console.WriteLine("  field: " + string.Join(", ", gm.fieldCards.ConvertAll(Name)) + "   hokm: " + gm.hokm + "   bid: " + gm.gameFinalScore + "   turn: " + (gm.CanPlay() ? "yours" : "seat " + gm.currentPlayerNumber));
		}
	}
}
