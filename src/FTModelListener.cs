/// <summary>
/// Registered with FTModel.AddListener.
/// </summary>
public interface FTModelListener {
}
