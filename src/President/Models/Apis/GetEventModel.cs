/*
 * Requests event information by posting an event ID and event type, both public fields set before
 * sending; the reply is read as EventModel.
 */
using President.Models.Defs;

namespace President.Models.Apis
{
	/// <summary>
	/// イベント情報を取得する
	/// </summary>
	[Networking.EntryPoint("/event-information")]
	public class GetEventModel : Networking.Api<EventModel>
	{
		#region member
		/// <summary>
		/// イベントID
		/// </summary>
		[Networking.PostParam( "eventId" )]
		public int m_eventId;

		[Networking.PostParam( "eventType" )]
		public string m_eventType;
		#endregion	// member
		
		#region constructor
		public GetEventModel(){}
		#endregion	// constructor
	}
}
