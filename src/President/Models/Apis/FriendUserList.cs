/*
 * Parameterless request to the friends index endpoint; the reply is read as FriendUserModel.
 */
namespace President.Models.Apis
{
	[Networking.EntryPoint( "/user-friends/index" )]
	/// <summary>
	/// フレンドのusrIdと、gameUserId, gameFriendを知るためのリクエスト
	/// </summary>
	public class FriendUserList : Networking.Api<FriendUserModel>
	{
		#region constructor


		public FriendUserList()
		{
		}
		
		#endregion	// constructor


	}
}
