/*
 * Local notification data made of a translated message, a fixed ID of 1 and an invokeDate derived
 * from an end time minus a lead time in seconds.
 */
namespace President.Models
{
	public class MultiLocalNotificationModel : ILocalNotification
	{
		[SerializableField( "message", "通知の内容" )]
		protected TranslateModel m_translateMessage;

		/// <summary>
		/// 通知の内容
		/// </summary>
		public string message
		{
			get { return m_translateMessage.Value; }
		}

		/// <summary>
		/// リーダーボードが見れるページ
		/// </summary>
		public string url
		{
			get { return "coloplscs://president.example/multi"; }
		}

		[Optional]
		[SerializableField( "invokeDate", "保存するのに使う" )]
		protected System.DateTime m_invokeDate;		

		[SerializableField( "time", "終了何秒前に通知するか" )]
		protected int m_time = 600;
		
		public int id
		{
			get { return 1; }
		}
		
		public System.DateTime invokeDate
		{
			get { return m_invokeDate; }
		}

		/// <summary>
		/// マルチ終了時刻からmTimeで指定した分引いた時間を通知時刻としてセットする
		/// </summary>
		public void SetEndTime( System.DateTime endTime )
		{
			// Subtracts m_time seconds, 600 unless the payload gives another value, so an end time
			// of 21:00:00 gives 20:50:00; invokeDate keeps its default until this is called.
			m_invokeDate = endTime - System.TimeSpan.FromSeconds( m_time );
		}
	}
}
