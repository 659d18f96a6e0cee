/*
 * Two small response payloads that each wrap one serialized integer: the command value in
 * LayoutUpdateModel and the status value in LayoutCheckStatusModel, both readable and writable
 * through plain properties.
 */
namespace President.Models.Apis.Responses
{
	public class LayoutUpdateModel
	{
		[SerializableField( "command" )]
		private int m_command;

		public int command
		{
			get { return m_command; }
			set { m_command = value; }
		}
	}

	public class LayoutCheckStatusModel
	{
		[SerializableField( "status" )]
		private int m_status;

		public int status
		{
			get { return m_status; }
			set { m_status = value; }
		}
	}

}
