/*
 * Creates a hunt by posting its ID; the reply is read as HuntingModel.
 */
namespace President.Models.Apis
{
	/// <summary>
	/// ハントを作成する
	/// </summary>
	[Networking.EntryPoint( "/hunt/create", "ハントを作成する" )]
	public class CreateHunt : Networking.Api<HuntingModel>
	{

		#region member

		/// <summary>
		/// ハントID
		/// </summary>
		[Networking.PostParam( "huntId" )]
		protected int m_huntId;
		#endregion	// member

		#region constructor

		/// <summary>
		/// When no ID is passed, huntId is 1; the huntId property can change it before sending.
		/// </summary>
		public CreateHunt(int id = 1)
		{
			this.m_huntId = id;
		}
		#endregion	// constructor

		#region properties
		
		public int huntId{
			get { return this.m_huntId; }
			set { this.m_huntId = value; }
		}

		#endregion	// properties
	}
}
