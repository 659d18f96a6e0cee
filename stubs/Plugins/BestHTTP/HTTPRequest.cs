// Stands in for BestHTTP's HTTPRequest, as far as a WebSocket's opening request uses it: the headers it is to send.
using System.Collections.Generic;

namespace BestHTTP
{
	public class HTTPRequest
	{
		internal readonly Dictionary<string, string> Headers = new Dictionary<string, string>();

		/// <summary>
		/// Sets a header, replacing one of that name.
		/// </summary>
		public void SetHeader(string name, string value)
		{
			Headers[name] = value;
		}
	}
}
