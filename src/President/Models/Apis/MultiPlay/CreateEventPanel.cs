//----------------------------------------------------------
//
//			CreateEventPanelModel.cs
//
//----------------------------------------------------------

//-----------------------------------------------
// ルームイベントでパネル作成用Model
//-----------------------------------------------
namespace President.Models.Apis.MultiPlay
{
	/// <summary>
	/// ルームイベントのパネル作成api
	/// </summary>
	[Networking.EntryPoint( "/user-multi-areas/create-event-panel" )]
	public class CreateEventPanel : Networking.Api<EventPanel>
	{
	}
}
