/// <summary>
/// Creates its view on demand: reading View while null calls LoadView first.
/// </summary>
public class GUIViewController {
	GUIView m_view;

	public GUIViewController() { }

	public GUIView View {
		get {
			if (m_view == null) {
				LoadView();
			}
			return m_view;
		}
		set {
			m_view = value;
		}
	}

	public virtual void LoadView() {

	}
}
