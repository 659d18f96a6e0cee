/*
 * Requests the event shop items for one category group, posted as categoryGroupId; the reply is
 * read as a list of EventStoreModel.
 */
using System.Collections.Generic;

namespace President.Models.Apis
{
	/// <summary>
	/// イベントショップの商品を取得する
	/// </summary>
	[Networking.EntryPoint("/event-information/shop")]
	public class GetEventStoreItems : Networking.Api<List<EventStoreModel>>
	{
		#region member
		/// <summary>
		/// カテゴリグループID
		/// </summary>
		[Networking.PostParam( "categoryGroupId" )]
		public int m_categoryGroupId;
		#endregion	// member
		
		#region constructor
		public GetEventStoreItems(){}
		#endregion	// constructor
	}
}
