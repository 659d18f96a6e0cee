using UnityEngine;

namespace President
{
	public static class WWWHelper
	{
		/// <summary>
		/// A download of the url. The version names the copy wanted; the server is asked for the
		/// url as it stands, which serves the latest.
		/// </summary>
		public static WWW Create(string url, int version)
		{
			return new WWW(url);
		}
	}
}
