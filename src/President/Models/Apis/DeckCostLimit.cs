/*
 * Posts a list of building hashes to the stock-capacity endpoint and reads the reply as
 * DeckCostLimitModel.
 */
using System.Collections.Generic;

//-------------------------------------------------
// 設定中の敷地内の建物コスト、保管建物の取得
//-------------------------------------------------
namespace President.Models.Apis
{
	[Networking.EntryPoint( "/user-matchings/stock-capacity" )]
	public class DeckCostLimit : Networking.Api<DeckCostLimitModel>
	{
		#region definitions
		#endregion	// definitions
		
		#region constant
		#endregion	// constant

		/// <summary>
		/// There is no constructor that fills this list, so it stays null unless the caller assigns
		/// it before sending.
		/// </summary>
		[Networking.PostParam( "buildingHashes" )]
		public List<string> m_hashList;

		#region constructor
		#endregion	// constructor
	}
}
