using UnityEngine;

namespace President.Views
{
	static class DynamicScrollContentExtensions
	{
		public static object GetDynamicScrollContext(this GameObject obj)
		{
			// Requires a DynamicScrollContent component on obj and returns its context as stored.
			return obj.GetComponent<DynamicScrollContent>().context;
		}
	}
}
