/// <summary>
/// The slot of one of the level's three current goals.
/// </summary>
public enum GoalType {
}
