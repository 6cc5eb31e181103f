/// <summary>
/// Told by a ButtonView when it is pressed.
/// </summary>
public interface ButtonListener {
	void ButtonPressed(ButtonView button);
}
