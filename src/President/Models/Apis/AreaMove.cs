/*
 * Posts the ID of the area to move to and reads a SuccessModel reply; the constructor sets the ID,
 * and areaId can change it before sending.
 */
namespace President.Models.Apis
{
	[Networking.EntryPoint("/users/move-area")]
	public class AreaMove : Networking.Api<SuccessModel>
	{
		#region member
		
		/// <summary>
		/// エリアID
		/// </summary>
		[Networking.PostParam("areaId")]
		protected int m_areaId;
		#endregion	// member
		
		#region constructor
		public AreaMove(int areaId)
		{
			this.m_areaId = areaId;
		}

		#endregion	// constructor	
		#region properties
		public int areaId{
			get{ return m_areaId;}
			set{ m_areaId = value;}
		}
		#endregion	// properties
	}
}
