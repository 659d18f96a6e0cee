/*
 * Posts the chosen Language to the set-language endpoint; the reply is read as UpdateModel.
 */
namespace President.Models.Apis
{
	[Networking.EntryPoint( "/user-settings/set-language" )]
	public class AssignLanguage : Networking.Api<UpdateModel>
	{
		#region member
		
		/// <summary>
		/// 言語
		/// </summary>
		[Networking.PostParam( "language" )]
		protected Language m_language;
		#endregion	// member
		
		#region constructor
		
		/// <summary>
		/// The value is sent under the language post parameter.
		/// </summary>
		public AssignLanguage(Language langage)
		{
			this.m_language = langage;
		}

		#endregion	// constructor
	}
}
