/// <summary>
/// Locales in LocaleModel's row order.
/// </summary>
public enum LocaleType {
	en,
	de,
	fr
}
