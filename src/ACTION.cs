/// <summary>
/// Kinds of action; MAX_NUM comes last, so its value, 6, equals the count of the members before it.
/// </summary>
public enum ACTION
{
	MOVE,
	TALK,
	SCALE,
	VIBRATE,
	FADE,
	END,
	MAX_NUM
}
