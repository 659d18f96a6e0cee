/*
 * Holds a one-line comment text that serializes as a plain string. When no text has been set,
 * Value and the implicit string conversion fall back to a fixed localized phrase. Empty() instead
 * stores an empty string, so its Value stays empty rather than showing that phrase.
 */
using Message;

namespace President.Models
{
	[Describe("一言コメント用")]
	public class CommentModel : IObjSerializable, IObjDeserializable
	{
		protected		string		m_value;

		public CommentModel (string text)
		{
			m_value = text;
		}

		public	CommentModel()
		{
		}



		#region IObjDeserializable members
		void IObjDeserializable.Deserialize( SerializationContext ctx, object o )
		{
			// Non-string input is ignored, leaving m_value as it was.
			if( o is string )
			{
				m_value = (o as string);
			}
		}
		#endregion

		#region IObjSerializable implementation

		object IObjSerializable.Serialize (SerializationContext ctx)
		{
			return this.Value;
		}

		#endregion
		

		public string Value
		{
			get{	return	m_value ?? GameString.GetString( Common_msg.COMMENT_FIXED_PHRASE );	}
		}

		public	static	CommentModel	Empty()
{
			return	new CommentModel( string.Empty );
		}

		public	static object GetSchema()
		{
			return	typeof(string);
		}

		public static implicit operator string (CommentModel model)
		{
			if (model == null) {
				return GameString.GetString (Common_msg.COMMENT_FIXED_PHRASE);
			}
			return model.Value;
		}
	}
}
