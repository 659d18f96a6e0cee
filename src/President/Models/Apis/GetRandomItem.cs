/*
 * Asks for a random item granted by an active skill, posting the reference of the building
 * parameter definition; the reply is read as GetRandomRewardResponse.
 */
using President.Models.Defs;

namespace President.Models.Apis
{
	[Networking.EntryPoint( "/active-skill/get-random-item" )]
	/// <summary>
	/// アクティブスキルによるランダムアイテム獲得
	/// </summary>
	public class GetRandomItem : Networking.Api<GetRandomRewardResponse>
	{
		#region member
		[Networking.PostParam( "buildingParamId" )]
		public Def<BuildingParameterDef>.Ref buildingParamId;
		#endregion	// member
		#region constructor

		/// <summary>
		/// 獲得リクエスト
		/// </summary>
		public GetRandomItem(BuildingParameterDef def)
		{
			// Only the definition's Reference is kept, and it is posted as buildingParamId.
			buildingParamId = def.Reference;
		}
		#endregion	// constructor
	}
}
