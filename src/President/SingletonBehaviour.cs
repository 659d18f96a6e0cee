using UnityEngine;

namespace President
{
	/// <summary>
	/// A MonoBehaviour of which the scene holds one; Instance finds it, and finds it again once it
	/// has been destroyed.
	/// </summary>
	public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T s_instance;

		public static T Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = FindObjectOfType(typeof(T)) as T;
				}
				return s_instance;
			}
		}

		/// <summary>
		/// Whether the scene holds one.
		/// </summary>
		public static bool hasInstance { get { return Instance != null; } }
	}
}
