/*
 * Calls the accept-all present endpoint with no parameters; the reply is read as AcceptModel.
 */
namespace President.Models.Apis
{
	/// <summary>
	/// プレゼントを全て受け取る
	/// </summary>
	[Networking.EntryPoint( "/user-present/accept-all" )]
	public class AcceptAllPresent : Networking.Api<AcceptModel>
	{
		#region constructor

		public AcceptAllPresent()
		{
		}
		#endregion	// constructor
	}
}
