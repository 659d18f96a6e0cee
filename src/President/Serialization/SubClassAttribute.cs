using System;

namespace President
{
	/// <summary>
	/// Tags a subclass with the enum value that selects it under its base's SuperClassAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public class SubClassAttribute : Attribute
	{
		public enum Label
		{
			NONE,
			LARGE,
		}

		public SubClassAttribute(object value)
		{
			this.value = value;
		}

		public object value { get; private set; }

		public Label label { get; set; }
	}
}
