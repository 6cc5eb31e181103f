/// <summary>
/// Animations in AnimalView's row order.
/// </summary>
public enum Anim {
	STATIC_LOOP,
	IDLE_LOOP,
	EATING_SINGLE,
	HAPPY_LOOP,
	SAD_SINGLE
}
