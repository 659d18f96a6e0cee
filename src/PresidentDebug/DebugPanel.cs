using UnityEngine;

namespace PresidentDebug
{
	/// <summary>
	/// A debug window drawn with the immediate GUI, one of each kind in the scene (Instance), laid
	/// out on a virtual screen 480 units high and as wide as the screen's aspect gives.
	/// </summary>
	public abstract class DebugPanel<T> : MonoBehaviour where T : DebugPanel<T>
	{
		public static T Instance { get; private set; }

		protected float virtualHeight { get { return 480f; } }

		protected float virtualWidth { get { return Screen.width / ((float)Screen.height / virtualHeight); } }

		protected virtual void Awake()
		{
			Instance = (T)this;
		}

		protected virtual void OnDestroy()
		{
			if (Instance == this)
			{
				Instance = null;
			}
		}

		protected virtual void OnGUI()
		{
		}
	}
}
