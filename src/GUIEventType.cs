/// <summary>
/// Mouse and focus events for GUI views.
/// </summary>
public enum GUIEventType {
	MouseDown,
	MouseDragged,
	MouseUp,
	MouseEnter,
	MouseExit,
	GainedFocus,
	LostFocus
}
