/*
 * Creates a surprise by posting its ID; the reply is read as SurpriseModel.
 */
namespace President.Models.Apis
{
	/// <summary>
	/// サプライズを作る
	/// </summary>
	[Networking.EntryPoint( "/surprise/create", "サプライズを作成する" )]
	public class CreateSurprise : Networking.Api<SurpriseModel>
	{

		#region member

		/// <summary>
		/// サプライズID
		/// </summary>
		[Networking.PostParam( "surpriseId" )]
		protected int m_surpriseId;
		#endregion	// member
		
		#region constructor
		
		/// <summary>
		/// When no ID is passed, surpriseId is 1; the surpriseId property can change it before
		/// sending.
		/// </summary>
		public CreateSurprise(int id = 1)
		{
			this.m_surpriseId = id;
		}
		#endregion	// constructor
		
		#region properties
		
		public int surpriseId{
			get { return this.m_surpriseId; }
			set { this.m_surpriseId = value; }
		}

		#endregion	// properties
	}
}
