public enum AIDiff {
	Easy,
	Normal,
	Hard
} // AIDiff Enum
