/*
 * Same request as GetRandomItem but sent to the multiplayer active-skill endpoint; it posts the
 * building parameter reference and reads the reply as GetRandomRewardResponse.
 */
using President.Models.Defs;

namespace President.Models.Apis
{
	[Networking.EntryPoint( "/active-skill-multi/get-random-item" )]
	/// <summary>
	/// マルチプレイ中のアクティブスキルによるランダムアイテム獲得
	/// </summary>
	public class GetRandomItemMulti : Networking.Api<GetRandomRewardResponse>
	{
		#region member
		[Networking.PostParam( "buildingParamId" )]
		public Def<BuildingParameterDef>.Ref buildingParamId;
		#endregion	// member
		#region constructor
		
		/// <summary>
		/// 獲得リクエスト
		/// </summary>
		public GetRandomItemMulti(BuildingParameterDef def)
		{
			// Only the definition's Reference is kept, and it is posted as buildingParamId.
			buildingParamId = def.Reference;
		}
		#endregion	// constructor
	}
}
