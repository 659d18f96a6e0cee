/*
 * Request that creates an area. There is no explicit constructor, so areaId and hash are set
 * through the properties before sending and are posted as areaId and hash; the reply is read as
 * OpenAreaModel.
 */
namespace President.Models.Apis
{
	/// <summary>
	/// ゲーム開始時のエリア作成api
	/// </summary>
	[Networking.EntryPoint("/users/create-area")]
	public class AreaCreate : Networking.Api<OpenAreaModel>
	{
		#region member
		
		/// <summary>
		/// エリアID
		/// </summary>
		[Networking.PostParam("areaId")]
		protected int m_areaId;
		
		/// <summary>
		/// ハッシュ
		/// </summary>
		[Networking.PostParam("hash")]
		protected string m_hash;
		
		#endregion	// member
		
		#region properties
		
		public int areaId{
			get{ return m_areaId;}
			set{ m_areaId = value;}
		}
		public string hash{
			get{ return m_hash;}
			set{ m_hash = value;}
		}
		
		
		#endregion	// properties
	}
}
