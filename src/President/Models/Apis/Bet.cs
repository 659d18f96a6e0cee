/*
 * Posts a chip bet on one team in a multi area. The constructor fills the public fields that
 * become post parameters, and the reply is read as None.
 */
namespace President.Models.Apis
{
	[Networking.EntryPoint( "/user-multi-areas/bet" )]
	public class Bet : Networking.Api<None>
	{
		//リクエストパラメータ
		[Networking.PostParam( "multiAreaId" )]
		public int multiAreaId;
		[Networking.PostParam( "teamId" )]
		public int teamId;
		[Networking.PostParam( "chip" )]
		public long chip;
		

		public Bet(int multiAreaId,int teamId,long chip)
		{
			this.multiAreaId = multiAreaId;
			this.teamId = teamId;
			this.chip = chip;
		}
	}
}
