using System;

namespace President
{
	/// <summary>
	/// Marks a class whose IStaticSerializable.Deserialize is written by hand.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public class StaticSerializableAttribute : Attribute
	{
	}
}
