/*
 * Tracks renovation (promotion) of buildings. The base building holds the running
 * BuildingPromotionModel in its own field. A material building finds that model through its
 * parent's promotingBuildings list for the same user, by looking for its own hash among the
 * promotion's materials. LevelUpStart or PromotionStart begins a promotion. Moving the start time
 * back speeds it up. PromotionComplete swaps the building parameter and clears both the promotion
 * and its context. The status properties here come from these two lookups, and the storing,
 * pricing and buyout checks elsewhere in the class read them.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using Core;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// 改装
	/// </summary>
	public partial class BuildingModel
	{
		private PromotionContext m_promotionContext;

		/// <summary>
		/// 改装の実行情報
		/// </summary>
		public PromotionContext promotionContext {
			get {
				return m_promotionContext;
			}
			// Emits a plain change event only when the context goes from null to set or from set
			// to null; swapping one non-null context for another emits nothing.
			set {
				var last = m_promotionContext;
				m_promotionContext = value;
				if (last == null && m_promotionContext != null)
					Emit();
				if (last != null && m_promotionContext == null)
					Emit();
			}
		}

		[SerializableField("promotion", "実行中の昇格データ"), Optional]
		private BuildingPromotionModel m_promotion;

		/// <summary>
		/// 実行中の改装(素材として使われている場合は改装元の改装)
		/// </summary>
		public BuildingPromotionModel promotion {
			// A building's own promotion wins. Otherwise a material searches its owner's promoting
			// buildings for the first promotion whose materials include this hash. Without a
			// parent the result is null.
			get {
				if (m_promotion != null)
					return m_promotion;

				if (parent == null)
					return null;

				return parent.promotingBuildings[user]
					.Select(b => b.m_promotion)
					.FirstOrDefault(p => p != null && p.GetMaterials(parent).Any(m => m.hash == hash));
			}
			private set {
				m_promotion = value;
			}
		}

		public int partialDemandingValue { get; set; }

		/// <summary>
		/// 指定した素材で改装できる配置か否か
		/// </summary>
		public bool TestPromotion(List<BuildingModel> materials) {
			// Works on a copy so the caller's list is not changed, and adds this building so the
			// base itself can meet a combine condition.
			var candidates = materials.ToList();
			candidates.Add(this);

			// Only normal promotions have combine conditions; a level-up promotion or no promotion
			// at all passes straight to true.
			var normal = promotion as NormalBuildingPromotionModel;
			if (normal != null) {
				// The target building's shape, rotated as the promotion asks and placed at this
				// building's position; every matched material must lie inside it.
				var area = new RectArea(pos, normal.def.to.GetTemporary().GetShape(normal.rotation));
				foreach (var condition in normal.def.combines) {
					// A material matches when it sits at the condition's offset from this
					// building, has the required parameter and is complete. Example: this building
					// at (4,7) and a condition at (1,0) need a material at (5,7).
					var material = candidates.FirstOrDefault(m => m.pos == pos + condition.pos && m.buildingParam == condition.building && m.completed);
					if (material == null)
						return false;
					if (!area.Contains(BuildingGeometryExtensions.GetArea(material)))
						return false;
					// Removing the match keeps one building from meeting two conditions.
					candidates.Remove(material);
				}
			}
			return true;
		}

		/// <summary>
		/// 改装元として改装中か否か
		/// </summary>
		public bool toBePromoted {
			get {
				// Reads the field, not the property, so material buildings report false here.
				return m_promotion != null;
			}
		}

		/// <summary>
		/// 改装の素材として使われているか否か
		/// </summary>
		public bool toBePromotedAsMaterial {
			get {
				// True only for materials: a promoting building lists this one, but it holds no
				// promotion of its own.
				return basePromotionModel != null && m_promotion == null;
			}
		}

		public bool isPromoting {
			get {
				return promotion != null;
			}
		}

		/// <summary>
		/// 改装元の建物
		/// </summary>
		public BuildingModel basePromotionModel {
			get {
				if (m_promotion != null)
					return this;

				// Unlike promotion, this also returns null when the parent has no
				// promotingBuildings.
				if (parent == null || parent.promotingBuildings == null)
					return null;

				return parent.promotingBuildings[user].FirstOrDefault(pb =>
					pb.m_promotion != null && pb.m_promotion.GetMaterials(parent).Any(b => b.hash == hash));
			}
		}

		public bool toBePromotedOrRemoved {
			get {
				return toBePromoted || toBePromotedAsMaterial;
			}
		}

		public bool isPromotionCompletable {
			get {
				// Becomes true once the remaining time reaches zero or goes negative.
				return promotion != null && promotion.GetRemainingTime(this) <= TimeSpan.Zero;
			}
		}

		public TimeSpan promotionTimeRemainings {
			get {
				if (promotion == null)
					return TimeSpan.Zero;
				// Need time minus elapsed time with no clamp, so the value goes negative once the
				// promotion is overdue.
				return promotion.GetNeedTime(this) - promotion.elapsedTime;
			}
		}

		public PromotionContext GetNextContext(UserModel userModel)
		{
			// Creates a candidate promotion from every promotion definition for this building's
			// definition and drops the nulls. It returns the first executable candidate, or else
			// the first candidate, or null when there are none.
			var list = new List<BuildingPromotionDef>(BuildingPromotionDef.GetAll(this.def))
				.Select(p => p.CreatePromotion(userModel.buildings, this))
				.NotNull()
				.ToList();
			PromotionContext result = list.FirstOrDefault(x => x.executable);
			return result ?? list.FirstOrDefault();
		}

		public void LevelUpStart(UserModel user) {
			// The promotion starts at the current time and is stored in this building's own field,
			// which makes it the base building.
			promotion = new LevelUpPromotionModel(TimeProvider.time);
			Emit(EventType.PROMOTION_START);
		}

		public void PromotionStart(UserModel user, BuildingPromotionDef promotion, List<BuildingModel> materials, bool rotation) {
			this.promotion = new NormalBuildingPromotionModel(promotion, TimeProvider.time, materials, rotation);
			Emit(EventType.PROMOTION_START);
		}
		
		/// <summary>
		/// 即時完了させる
		/// </summary>
		public void PromotionComplete(UserModel user, int materialsPopulation) {
			// Rank-up missions and the RANKUP event run before buildingParam changes; missions are
			// checked only when the user has them.
			if (this.promotion.GetPromotionType() == BuildingPromotionType.RANKUP)
			{
				if( user.missions != null)
				   user.missions.CheckCondition<RankUpBuildingCondition>(this, 1);
				this.Emit(EventType.RANKUP);
			}
			// isRankUp is true for level-up promotions. The completion event sends it in an object
			// array together with materialsPopulation.
			var isRankUp = (this.promotion is LevelUpPromotionModel);

			if (this.promotion is NormalBuildingPromotionModel) {
				var n = promotion as NormalBuildingPromotionModel;
				this.buildingParam = n.def.toParam;
				// XOR combines the rotations, so a rotated building given a rotated promotion ends
				// up unrotated.
				this.rotation = this.rotation ^ n.rotation;
			}
			else {
				// Level-up promotions move to the next parameter of the same building.
				this.buildingParam = BuildingParameterExtensions.GetNext(buildingParam);
			}
			// Clears this building's own promotion field. Clearing the context emits its own
			// change event, before PROMOTION_COMPLETE, only if a context was set.
			promotion = null;
			promotionContext = null;
			this.Emit(EventType.PROMOTION_COMPLETE, new object[] { isRankUp, materialsPopulation });
		}

		/// <summary>
		/// 高速に終了させる
		/// </summary>
		public void FasterPromotionComplete(UserModel user, TimeSpan fasterTime) {
			// Passes a start time moved earlier by fasterTime to BoostPromotionTime, which applies
			// it only when this building holds the promotion.
			BoostPromotionTime(this.promotion.startedAt.Subtract(fasterTime));
		}

		public bool CanGetPromotion(UserModel user) {
			if (!this.completed)
				return false;
			if (this.toBePromoted)
				return false;
			if (this.hasHappeningEffect)
				return false;
			
			// Eligible when at least one promotion definition for this building creates, on
			// itself, a result whose second element is not null.
			return BuildingPromotionDef.GetPromotions(this).Any(x => x.CreatePromotionOnSelf(user.buildings, this).second != null);
		}
		
		/// <summary>
		/// 改装中に時間経過する早送り
		/// </summary>
		public void BoostPromotionTime(DateTime setTime) {
			// Only the base building, whose field holds the promotion, takes the new start time.
			// On a material the call logs an error and changes nothing.
			if (toBePromoted) {
				promotion.startedAt = setTime;
				this.Emit(EventType.BOOST_BUILDING_TIME);

			} else {
				logger.Error("Not Found Boostable Promotion");
			}
		}

		/// <summary>
		/// レベルMaxにする
		/// </summary>
		public void LevelMaxImmediately() {
			// The buildingParam setter also refreshes the stored def, level and type flags, but
			// this path emits no event.
			buildingParam = this.GetLastParam();
		}

		/// <summary>
		/// レベルDefaultにする
		/// </summary>
		public void LevelDefaultImmediately() {
			buildingParam = this.GetDefaultParam();
		}
	}
}
