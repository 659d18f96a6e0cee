/*
 * Collects or finishes items across all of the user's eligible buildings at once. Invoke builds
 * two lists, one of buildings whose generated item is not yet COMPLETE and one of buildings
 * holding fewer collectable products than their product item count. Buildings that are promoting
 * or can complete a promotion are left out of both. If neither list has work, the skill alerts and
 * calls PrepareActiveSkill; otherwise it passes both lists to
 * GetFinishAllProductGenerateItemSkill.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// 全アイテム回収スキル
	/// </summary>
	[StaticSerializable]
	[SubClass(SkillType.FINISH_ALL_PRODUCT_GENERATE_ITEM)]
	public class FinishAllProductGenerateItem
		: DefalutBuildingActiveSkill, IStaticSerializable
	{
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj;
			obj = dict["skillParam"];
			m_skillParam = (SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(SkillParam), obj);
			obj = dict["skillId"];
			m_DescDef = new Def<ActiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));
			obj = dict["coolTime"];
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), obj);
		}

		public override string GetDescription()
		{
			// skillParam.value fills {0} in the template.
			return string.Format(descDef.description, skillParam.value);
		}

		public override SkillTargetType skillTargetType { get { return SkillTargetType.NONE; } }

		public override void Invoke(BuildingModel building)
		{
			List<BuildingModel> generatableBuildings = new List<BuildingModel>();
			List<BuildingModel> gettableBuildings = new List<BuildingModel>();

			if (Session.current.isTeamMulti)
			{
				// Team play scans the available team buildings in a single pass, so one building
				// can land in both lists.
				var buildings = Session.current.user.buildings.teamBuildings[Session.current.user].Where(s => s.available).ToList();
				foreach (var eachbuilding in buildings)
				{
					if (eachbuilding.isPromoting || eachbuilding.isPromotionCompletable)
					{
						continue;
					}
					if (eachbuilding.HasGenerateItem() && eachbuilding.GetCollectStatus() != BuildingModel.CollectStatus.COMPLETE)
					{
						generatableBuildings.Add(eachbuilding);
					}
					if (eachbuilding.HasProductItem() && eachbuilding.GetCollectableProductCount() < eachbuilding.productItem.GetItemNum())
					{
						gettableBuildings.Add(eachbuilding);
					}
				}
			}
			else
			{
				// Solo play filters the user's separate generating and producing collections,
				// which are looked up by user id.
				var generateItemBuilding = Session.current.user.buildings
					.generatingBuildings[Session.current.user.id]
					.Where(s => s.available && !(s.GetCollectStatus() == BuildingModel.CollectStatus.COMPLETE))
					.ToList();
				var productItemBuilding = Session.current.user.buildings
					.producingBuildings[Session.current.user.id]
					.Where(s => s.available && s.GetCollectableProductCount() < s.productItem.GetItemNum())
					.ToList();

				foreach (var eachbuilding in generateItemBuilding)
				{
					if (eachbuilding.isPromoting || eachbuilding.isPromotionCompletable)
					{
						continue;
					}
					generatableBuildings.Add(eachbuilding);
				}
				foreach (var eachbuilding in productItemBuilding)
				{
					if (eachbuilding.isPromoting || eachbuilding.isPromotionCompletable)
					{
						continue;
					}
					gettableBuildings.Add(eachbuilding);
				}
			}

			// Becomes true as soon as any gettable building has a product item.
			bool isAllCompleteProducts = false;
			foreach (var eachbuilding in gettableBuildings)
			{
				if (eachbuilding.HasProductItem())
				{
					isAllCompleteProducts = true;
				}
			}

			//どれも作れない状況
			if (isAllCompleteProducts == false && generatableBuildings.Count() == 0)
			{
				// Reached when no gettable building has a product item and no generatable building
				// exists. For example, it is reached when every candidate is promoting.
				string message = descDef.staff.notInvokableMessages[0];
				GameUI.Instance.ShowAlertDialog(message, () => { });
				building.PrepareActiveSkill();
				return;
			}

			// Both lists are passed as built, including the empty case for one of them.
			President.Models.FinishAllProductGenerateItemActionExtensions.GetFinishAllProductGenerateItemSkill(Session.current.user, building, generatableBuildings, gettableBuildings);
		}
	}
}
