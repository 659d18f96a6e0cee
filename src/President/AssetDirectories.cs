namespace President
{
	/// <summary>
	/// Directories of the asset host that the code names.
	/// </summary>
	public static class AssetDirectories
	{
		/// <summary>
		/// The sprite atlases of the UI.
		/// </summary>
		public const string ImageAtlas = "ImageAtlas";
	}
}
