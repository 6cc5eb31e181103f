/// <summary>
/// Stages of a glow: growing, idle, shrinking or gone.
/// </summary>
public enum GlowState {
	GROWING,
	IDLE,
	SHRINKING,
	GONE
}
