/*
 * Response payload carrying two integers, sendCount and delayTime, each read and written through a
 * plain property over its serialized field.
 */
namespace President.Models.Apis.Responses
{
	public class LayoutStartModel
	{
		[SerializableField( "sendCount" )]
		private int m_sendCount;

		public int sendCount
		{
			get { return m_sendCount; }
			set { m_sendCount = value; }
		}

		[SerializableField( "delayTime" )]
		private int m_delayTime;

		public int delayTime
		{
			get { return m_delayTime; }
			set { m_delayTime = value; }
		}
	}
}
