/*
 * Resets a box gacha by posting its ID under gachaId; the reply is read as None.
 */
namespace President.Models.Apis
{
	/// <summary>
	/// ガチャリセット状態
	/// </summary>
	[Networking.EntryPoint( "/box-gacha/reset" )]
	public class GachaReset : Networking.Api<None>
	{
		#region member
		/// <summary>
		/// ガチャID
		/// </summary>
		[Networking.PostParam( "gachaId" )]
		public int m_gachaId;
		#endregion	// member

		#region properties
		/// <summary>
		/// ガチャID
		/// </summary>
		public int gachaId
		{
			// There is no constructor that takes the ID, so it must be set here before sending.
			get { return m_gachaId; }
			set { m_gachaId = value; }
		}
		#endregion	// properties
	}
}
