namespace President
{
	/// <summary>
	/// A page of the game's web site shown in the in-game web view: its path on the API host,
	/// the title of the panel, the panel prefab, and whether it is an activity page.
	/// </summary>
	public interface IWebPage
	{
		string path { get; }
		string title { get; }
		string panelPrefab { get; }
		bool activity { get; }
	}
}
