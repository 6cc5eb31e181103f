/// <summary>
/// Where a view or its text is anchored: one horizontal and one vertical flag, combined.
/// </summary>
[System.Flags]
public enum GUIAnchor {
	None = 0,
	Left = 1,
	HCenter = 2,
	Right = 4,
	Top = 8,
	VCenter = 16,
	Bottom = 32,
	TopLeft = Top | Left,
	TopCenter = Top | HCenter,
	TopRight = Top | Right,
	LeftCenter = VCenter | Left,
	Middle = VCenter | HCenter,
	RightCenter = VCenter | Right,
	BottomLeft = Bottom | Left,
	BottomCenter = Bottom | HCenter,
	BottomRight = Bottom | Right
}
