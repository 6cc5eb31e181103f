/// <summary>
/// How a label breaks or shortens its text; the pause captions use WordWrap.
/// </summary>
public enum GUILineBreakMode {
	Clip,
	WordWrap,
	CharacterWrap,
	HeadTruncation,
	TailTruncation,
	MiddleTruncation,
	DavesSpecialExceptionSauce
}
