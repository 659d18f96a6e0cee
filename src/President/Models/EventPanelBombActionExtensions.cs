/*
 * Works out which buildings a bomb affects and applies the destruction. The two selectors lazily
 * turn overlapping buildings into SetBuildingAbility entries holding a building reference and a
 * new hash; BrokenBuildings then resolves each entry against the user's buildings, cancels any
 * latest buyout on it, and calls Bomb. Because the selectors are iterators, collision checks and
 * hash generation run only when the sequence is enumerated.
 */
namespace President.Models
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using Def = Defs;
	
	/// <summary>
	/// 爆弾使用時用のマナこうアクション
	/// </summary>
	internal static class EventPanelBombActionExtensions
	{
		/// <summary>
		/// 爆弾爆発の対象となる建物か
		/// ※道路と本社は破壊できない
		/// </summary>
		public static bool IsBombTargetBuilding (this Def::BuildingDef def)
		{
			return !(def.isKindOfRoad || def.type.isHead);
		}

		public static IEnumerable<SetBuildingAbility> GetBrokenBuildings (
		                                                this IEnumerable<BuildingModel> buildings,
		                                                Session session,
		                                                RectArea area)
		{
			var deleteList = buildings
				.Where (x => x.def.IsBombTargetBuilding ())
				.Where (x => x.GetArea ().IsCollided (area));
			
			foreach (var delete in deleteList) {
				yield return new SetBuildingAbility (new CollectionManager<BuildingModel>.Ref (delete), HashGenerator.defaultGenerator.Generate ());
			}
		}
		
		/// <summary>
		/// 姿照会
		/// </summary>
		/// <param name="building">計算の起点になる建物</param>
		public static IEnumerable<SetBuildingAbility> GetBombInvolvedBuildingAbilities (
		                                                this IEnumerable<BuildingModel> buildings,
		                                                BuildingModel building,
		                                                Session currentSession,
		                                                int expandSize)
		{
			var hashGenerator = HashGenerator.defaultGenerator;
			foreach (var x in buildings) {
				var area = x.GetArea ();
				// Unlike GetBrokenBuildings there is no road or head filter here, so every
				// building overlapping the origin's area grown by expandSize is yielded.
				if (area.IsCollided (building.GetArea ().GetExpandedArea (expandSize))) {
					yield return new SetBuildingAbility (x.Reference (), hashGenerator.Generate ());
				}
			}
		}
		
		/// <summary>
		/// 引数で指定した範囲と接触している建物を消す
		/// </summary>
		public static void BrokenBuildings (this IEnumerable<SetBuildingAbility> buildings, UserModel user, Session session)
		{
			foreach (var x in buildings) {
				var building = x.buildingHash.GetValue (user.buildings);
				// Entries whose hash no longer resolves in the user's buildings are skipped.
				if (building == null) {
					continue;
				}
				
				var buyout = session.buyouts.GetLatestBuyoutModel (building);
				if (buyout != null) {
					var action = new CancelBuyoutAction (user.buildings, buyout, user);
					
					// The buyout is cancelled directly through ExecuteImpl with the session's self
					// set, then RestoreVersion is called, rather than going through
					// UserActionExecutions.Execute.
					action.self = session.self;
					action.ExecuteImpl (user);
					action.RestoreVersion ();
				}
				
				user.buildings.Bomb (building, x.abilityHash);
			}
		}
	}
}
