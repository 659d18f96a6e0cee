/*
 * Reports to the multi-area endpoint that the PvP tutorial is finished; there are no parameters,
 * and the reply is read as None.
 */
namespace President.Models.Apis
{
	[Networking.EntryPoint( "/user-multi-areas/finish-pvp-tutorial" )]
	public class FinishPvpTutorial : Networking.Api<None>
	{

		#region constructor
		#endregion	// constructor
	}
}
