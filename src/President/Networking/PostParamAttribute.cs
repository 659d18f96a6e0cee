/*
 * Serializable field attribute whose name and optional description go to the base; name reads back
 * the stored fieldName.
 */
namespace President.Networking
{
	public class PostParamAttribute : SerializableFieldAttribute, IHasDescriptionAttribute
	{
		public PostParamAttribute( string name )
			: base( name )
		{ }

		public PostParamAttribute( string name, string description )
			: base( name, description )
		{ }

		public string name { get { return fieldName; } }
	}
}
