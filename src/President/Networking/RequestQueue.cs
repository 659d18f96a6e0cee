/*
 * Serializes HTTP requests so only one is in flight: Request enqueues an entry and returns a
 * coroutine that ends once that entry's callback has run. Tick sends the next entry only while
 * nothing is processing, and the completion handler clears the flag and ticks again, so three
 * requests queued together go out one after another.
 */
namespace President.Networking
{
	using UnityEngine;
	using System;
	using System.Collections;
	using System.Collections.Generic;

	public class RequestQueue
	{
		private class RequestEntry
		{
			public string url;
			public byte[] postParams;
			public Action<Error, WWW> callback;
			public int context;
			public float delay;
			
			public bool finished
			{
				get; private set;
			}

			public void Finish()
			{
				finished = true;
			}
		}

		private bool m_processing;
		private Queue<RequestEntry> m_queue = new Queue<RequestEntry>();
		protected string m_label;

		public RequestQueue( string label )
		{
			m_label = label;
		}

		/// <summary>
		/// True while a request is in flight or waiting in the queue.
		/// </summary>
		public bool isWorking
		{
			get
			{
				return m_processing || m_queue.Count > 0;
			}
		}

		public YieldInstruction Request(string url, byte[] postParams, Action<Error, WWW> callback, float delay, int context)
		{
			var entry = new RequestEntry();
			entry.url = url;
			entry.postParams = postParams;
			entry.callback = callback;
			entry.context = context;
			entry.delay = delay;
			m_queue.Enqueue( entry );
			Tick();
			return HTTP.Instance.StartCoroutine( WaitForComplete( entry ) );
		}

		IEnumerator WaitForComplete(RequestEntry e)
		{
			while(!e.finished)
				yield return null;
			
			// 次のリクエストなどの処理なのでnonWaitで
			Tick();
		}

		private void Tick()
		{
			if(!m_processing && 0 < m_queue.Count)
			{
				var entry = m_queue.Dequeue();
				m_processing = true;
				HTTP.Instance.Request(entry.url, entry.postParams, OnComplete(entry), entry.delay, entry.context);
			}
		}
		private Action<Error, WWW> OnComplete(RequestEntry entry)
		{
			return (error, www) =>
			{
				m_processing=false;
				try
				{
					if(entry.callback != null)
					{
						entry.callback(error, www);
					}
				}
				finally
				{
					// Runs in finally so a throwing callback still marks the entry done and lets
					// the next request start.
					entry.Finish();
					Tick();
				}
			};
		}
	}
}
