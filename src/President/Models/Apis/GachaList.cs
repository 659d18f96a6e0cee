/*
 * Parameterless request for the box gacha list; the reply is read as GachaListModel.
 */
namespace President.Models.Apis
{
	/// <summary>
	/// ガチャ一覧
	/// </summary>
	[Networking.EntryPoint( "/box-gacha/list" )]
	public class GachaList : Networking.Api<GachaListModel>
	{
		#region contruct
		public GachaList(){}
		#endregion
	}
}
