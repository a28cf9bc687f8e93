public enum PlayState {
} // PlayState Enum
