/*
 * Keeps one loaded asset holder for a location and reports changes through OnUpdateHolder. Setting
 * asset releases the old holder, reports null and starts a load through AssetLoader. m_context
 * numbers the requests, so a callback from an outdated load releases its holder instead of storing
 * it.
 */
using System;

namespace President
{
	public class AssetRequester : IRequester
	{
		static Logger logger = new Logger("assets");

		int m_context;
		AssetHolder m_holder;
		AssetLocation m_location;
		int m_timeout;
		event Action<AssetHolder> m_onUpdateHolder;

		public class Generator : IRequesterGenerator
		{
			AssetLocation m_loc;

			public Generator(AssetLocation loc)
			{
				m_loc = loc;
			}

			public IRequester Generate()
			{
				return new AssetRequester(m_loc);
			}
		}

		public AssetRequester(int timeout = 0)
		{
			// Starts with an empty handler so the event can be invoked without a null check.
			m_onUpdateHolder = x => { };

			m_timeout = timeout;
		}

		public AssetRequester(AssetLocation loc, int timeout = 0) : this(timeout)
		{
			asset = loc;
		}

		public event Action<AssetHolder> OnUpdateHolder
		{
			add
			{
				m_onUpdateHolder += value;
			}
			remove
			{
				m_onUpdateHolder -= value;
			}
		}

		public AssetHolder holder
		{
			get
			{
				return m_holder;
			}
		}

		public AssetLocation asset
		{
			get
			{
				return m_location;
			}
			set
			{
				// Setting the same location again does nothing, so no reload happens.
				if (m_location != null && m_location.Equals(value)) return;

				if (m_holder != null)
				{
					Dispose();

					m_onUpdateHolder(null);
				}

				m_location = value;

				RequestLoad();
			}
		} 

		private void RequestLoad()
		{
			++m_context;
			
			int currentContext = m_context;
			SingletonBehaviour<AssetLoader>.Instance.LoadAsset(m_location, (holder) => {
				// Example: set A, then B before A finishes; m_context is then 2, so A's callback,
				// captured with 1, releases its holder.
				if (currentContext == m_context)
				{
					m_holder = holder;
					m_onUpdateHolder(m_holder);
				}
				else
				{
					holder.RequestRelease("requester");
				}
			}, "requester", m_timeout);
		}

		public void Dispose()
		{
			if (m_holder != null)
			{
				m_holder.RequestRelease("requester");
			}

			m_location = null;
			m_holder = null;
			++m_context;
		}
	}
}
