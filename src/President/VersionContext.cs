namespace President
{
	/// <summary>
	/// The compatibility version the game runs under (App.Env.compatibilityVersion, sent to the
	/// server as ACV): the rules added at version N apply once it is N or later.
	/// </summary>
	public static class VersionContext
	{
		public static bool IsCompatibleWith(int version)
		{
			return App.Env.compatibilityVersion >= version;
		}

		/// <summary>
		/// Whether this application can show content made for the given application version.
		/// </summary>
		public static bool IsApplicationCompatibleWith(int applicationCompatibleVersion)
		{
			return App.Env.compatibilityVersion >= applicationCompatibleVersion;
		}
	}
}
