/// <summary>
/// Stages of a view's state machine; FillerGoals and FillerPause are built in SETUP.
/// </summary>
public enum BaseState {
	SETUP,
	ENTERING,
	IDLE,
	EXITING,
	GONE
}
