/// <summary>
/// The four suits by index 0-3, then the two jokers; None marks no hokm yet.
/// </summary>
public enum CardType {
	Del,
	Khaj,
	Khesht,
	Pik,
	BlackJoker,
	RedJoker,
	None
} // CardType Enum
