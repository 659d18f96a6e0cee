using System;
using System.Collections;
using UnityEngine;

namespace President.Networking
{
	/// <summary>
	/// Scene object that sends the plain HTTP requests (RequestQueue) and hosts the coroutines of
	/// the request helpers (ApiRequestRetryer). Each request waits its delay, goes out with the
	/// game's headers (HTTPEntry) and calls back once the reply is in.
	/// </summary>
	public class HTTP : SingletonBehaviour<HTTP>
	{
		public YieldInstruction Request(string url, byte[] postParams, Action<Error, WWW> callback, float delay, int context)
		{
			var entry = new HTTPEntry(url, postParams, delay, context, callback);
			return StartCoroutine(Process(entry));
		}

		IEnumerator Process(HTTPEntry entry)
		{
			if (entry.delay > 0)
			{
				yield return new WaitForSeconds(entry.delay);
			}

			entry.Start();

			while (!entry.www.isDone)
			{
				yield return null;
			}

			entry.Finish(true);
		}
	}
}
