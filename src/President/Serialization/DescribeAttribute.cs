using System;

namespace President
{
	/// <summary>
	/// A human-readable description of a class or member.
	/// </summary>
	public class DescribeAttribute : Attribute, IHasDescriptionAttribute
	{
		public DescribeAttribute(string description)
		{
			this.description = description;
		}

		public string description { get; private set; }
	}
}
