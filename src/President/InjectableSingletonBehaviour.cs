/*
 * Instance returns an injected IT. When none is set, or when the held Unity object has been
 * destroyed, it looks up a scene object of type T instead.
 */
using UnityEngine;

namespace President {
	public class InjectableSingletonBehaviour<T, IT> : MonoBehaviour where T : MonoBehaviour where IT : class {
		static IT _instance;
		public static IT Instance {
			get {
				if (_instance == null || (_instance is T && (_instance as T) == null)) {
					_instance = FindObjectOfType(typeof(T)) as IT;
				}
				return _instance;
			}
		}

		static public void Inject(IT instance) {
			_instance = instance;
		}
	}
}
