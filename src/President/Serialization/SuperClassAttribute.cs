using System;

namespace President
{
	/// <summary>
	/// On a base class whose concrete subclass is named in the data: the field fieldName holds a
	/// value of enumType, written as its name (STRING) or its number (INT); each subclass carries
	/// the matching SubClassAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public class SuperClassAttribute : Attribute
	{
		public enum Type
		{
			STRING,
			INT,
		}

		public SuperClassAttribute(System.Type enumType, string fieldName, Type type)
		{
			this.enumType = enumType;
			this.fieldName = fieldName;
			this.type = type;
		}

		public System.Type enumType { get; private set; }
		public string fieldName { get; private set; }
		public Type type { get; private set; }
	}
}
