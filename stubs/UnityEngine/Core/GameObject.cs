// Stand-in for the Unity engine (UnityEngine.GameObject).
namespace UnityEngine
{
	public sealed class GameObject : Object
	{
	}
}
