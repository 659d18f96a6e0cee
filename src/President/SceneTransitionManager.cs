using Core;

namespace President
{
	/// <summary>
	/// Holds the UI still while a scene changes or server actions are shown.
	/// </summary>
	public class SceneTransitionManager : Singleton<SceneTransitionManager>
	{
		/// <summary>
		/// Counts the requests to block the UI; input is blocked while any is open.
		/// </summary>
		public class BlockState
		{
			private int m_count;

			public void StartBlocking()
			{
				if (m_count++ == 0)
				{
					LockExtensions.Lock(SingletonBehaviour<Views.PanelManager>.Instance);
				}
			}

			public void StopBlocking()
			{
				if (m_count > 0 && --m_count == 0)
				{
					LockExtensions.Unlock(SingletonBehaviour<Views.PanelManager>.Instance);
				}
			}
		}

		private BlockState m_uiBlockState = new BlockState();

		public BlockState UIBlockState
		{
			get { return m_uiBlockState; }
		}
	}
}
