// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour and ScriptableObject.
namespace UnityEngine
{
	public class Component : Object
	{
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class ScriptableObject : Object
	{
	}
}
