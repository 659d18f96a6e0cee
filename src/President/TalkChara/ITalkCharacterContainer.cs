namespace President.TalkChara
{
	/// <summary>
	/// A view that talking characters stand in: the world x of its left and right edges.
	/// </summary>
	public interface ITalkCharacterContainer
	{
		float GetRightEdge();

		float GetLeftEdge();
	}
}
