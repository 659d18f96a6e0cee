using System;

namespace President
{
	/// <summary>
	/// Marks a field that ObjSerializer reads from and writes to the object tree under fieldName.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
	public class SerializableFieldAttribute : Attribute, IHasDescriptionAttribute
	{
		/// <summary>
		/// The description is given as direction (or, in some files, as remarks).
		/// </summary>
		public SerializableFieldAttribute(string fieldName, string direction = null, string remarks = null)
		{
			this.fieldName = fieldName;
			this.description = direction ?? remarks;
		}

		public string fieldName { get; private set; }

		public string description { get; private set; }
	}
}
