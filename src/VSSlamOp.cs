/// <summary>
/// The op codes of a loaded IGSlamInstruction, as IGSlamRuntime plays them.
/// </summary>
public static class VSSlamOp {
	public const int Return = IGSlamInstruction.OP_EOF;
	public const int SetImage = IGSlamInstruction.OP_IMAGE;
	public const int SetTransform = IGSlamInstruction.OP_ATTRIBUTES;
	public const int HideImage = IGSlamInstruction.OP_CLEAR;
	public const int PlaySound = IGSlamInstruction.OP_SOUND;
}
