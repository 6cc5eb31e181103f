/// <summary>
/// Kinds of comment: a plain comment, a tutorial, a goal or a badge.
/// </summary>
public enum CommentType {
	COMMENT,
	TUTORIAL,
	GOAL,
	BADGE
}
