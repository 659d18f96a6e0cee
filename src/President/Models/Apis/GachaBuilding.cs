/*
 * Draws a building from the gacha; the reply is read directly as a BuildingDef.
 */
using President.Models.Defs;

namespace President.Models.Apis
{
	/// <summary>
	/// ガチャから建物を生成する用
	/// </summary>
	[Networking.EntryPoint( "/gacha/drow-building" )]
	public class GachaBuilding : Networking.Api<BuildingDef>
	{
		#region member

		/// <summary>
		/// utcのunixタイムスタンプ
		/// </summary>
		[Networking.PostParam( "datetime" )]
		protected int m_datetime;

		#endregion	// member

		#region constructor

		public GachaBuilding()
		{
		}

		#endregion	// constructor

		#region properties

		/// <summary>
		/// Per the field comment this is a UTC Unix timestamp in seconds. It is held as int and
		/// stays 0 unless it is set.
		/// </summary>
		public int datetime
		{
			get { return m_datetime; }
			set { m_datetime = value; }
		}
		#endregion	// properties

	}
}
