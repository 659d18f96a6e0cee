using System;
using System.Collections;
using UnityEngine;
using President.Models.Defs;

namespace President.Networking
{
	/// <summary>
	/// Sends one HTTP request (an HTTPEntry with the game's headers) after its delay and reports
	/// its end to the callback; a request that takes longer than ConstantsDef.wwwTimeout fails.
	/// </summary>
	public class HTTP : SingletonBehaviour<HTTP>
	{
		public void Request(string url, byte[] postParams, Action<Error, WWW> callback, float delay, int context)
		{
			StartCoroutine(_Request(new HTTPEntry(url, postParams, delay, context, callback)));
		}

		IEnumerator _Request(HTTPEntry entry)
		{
			if (entry.delay > 0)
				yield return new WaitForSeconds(entry.delay);

			entry.Start();
			var timeout = ConstantsDef.Instance.wwwTimeout.TotalSeconds;
			var startedAt = Time.realtimeSinceStartup;
			while (!entry.www.isDone)
			{
				if (Time.realtimeSinceStartup - startedAt > timeout)
				{
					entry.Finish(false);
					yield break;
				}
				yield return null;
			}
			entry.Finish(true);
		}
	}
}
