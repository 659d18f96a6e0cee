/*
 * Read-only debug user entry whose fields are filled by a serializer through the id, comment and
 * folder keys.
 */
namespace President.Models
{
	public class DebugUserDataModel
	{
		public DebugUserDataModel()
		{
		}

		[SerializableField("id")]
		protected XorInt m_id;

		public int id
		{
			// The XorInt is converted to a plain int on read.
			get { return m_id;}
		}

		[SerializableField("comment")]
		protected string m_comment;

		public string comment
		{
			get { return m_comment;}
		}

		[SerializableField("folder")]
		protected string m_folder;

		public string folder
		{
			get { return m_folder;}
		}
	}
}
