using System;

namespace President
{
	/// <summary>
	/// Marks a field that ObjSerializer reads from and writes to the object tree under fieldName.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
	public class SerializableFieldAttribute : Attribute, IHasDescriptionAttribute
	{
		public SerializableFieldAttribute(string fieldName)
		{
			this.fieldName = fieldName;
		}

		public SerializableFieldAttribute(string fieldName, string description) : this(fieldName)
		{
			this.description = description;
		}

		public string fieldName { get; private set; }

		public string description { get; private set; }
	}
}
