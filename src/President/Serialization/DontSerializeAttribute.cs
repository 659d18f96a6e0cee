using System;

namespace President
{
	/// <summary>
	/// A SerializableField that is read from the data but left out when writing.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class DontSerializeAttribute : Attribute
	{
	}
}
