// Stand-in for the Unity engine (the Android bridge): there is no Java here, so every call reaches nothing and returns the type's default;
// a Java object it returns (the phone's current activity) is an object that reaches nothing too.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) => Nothing<T>(methodName);
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) => Nothing<T>(methodName);
		public T Get<T>(string fieldName) => Nothing<T>(fieldName);
		public T GetStatic<T>(string fieldName) => Nothing<T>(fieldName);
		public void Dispose() { }

		static T Nothing<T>(string name) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default(T);
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
