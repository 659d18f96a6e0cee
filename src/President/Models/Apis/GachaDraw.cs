using System.Collections.Generic;

namespace President.Models.Apis
{
	/// <summary>
	/// ガチャを引く
	/// </summary>
	[Networking.EntryPoint( "/box-gacha/exe" )]
	public class GachaDraw : Networking.Api<GachaDrawModel>
	{
		#region member
		/// <summary>
		/// ガチャID
		/// </summary>
		[Networking.PostParam( "id" )]
		public int m_gachaId;
		
		/// <summary>
		/// 引く枚数
		/// </summary>
		[Networking.PostParam( "setId" )]
		public List<int> m_setIds;
		
		/// <summary>
		/// 現在のゴールド
		/// </summary>
		[Networking.PostParam( "nowGold" )]
		public int m_nowGold;

		/// <summary>
		/// 必要なゴールド
		/// </summary>
		[Networking.PostParam( "needGold" )]
		public int m_needGold;
		#endregion	// member

		#region constructor
		/// <summary>
		/// Every field starts at its default, so setIds is null and both gold values are 0. Set
		/// them through the properties before sending. The current and required gold are posted
		/// together.
		/// </summary>
		public GachaDraw(){}
		#endregion	// constructor

		#region properties
		/// <summary>
		/// ガチャのID
		/// </summary>
		public int gachaId
		{
			get { return this.m_gachaId; }
			set { this.m_gachaId = value; }
		}
		/// <summary>
		/// 引く枚数
		/// </summary>
		public List<int> setIds
		{
			get { return this.m_setIds; }
			set { this.m_setIds = value; }
		}
		/// <summary>
		/// 現在のゴールド
		/// </summary>
		public int nowGold
		{
			get { return this.m_nowGold; }
			set { this.m_nowGold = value; }
		}
		/// <summary>
		/// 必要なゴールド
		/// </summary>
		public int needGold
		{
			get { return this.m_needGold; }
			set { this.m_needGold = value; }
		}
		#endregion	// properties
	}
}
