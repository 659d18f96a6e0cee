/*
 * Speeds up coin collection for a time on the session user's buildings of one definition that
 * overlap the acting building's effect area. The constructor resolves the skill, selects those
 * buildings and pairs each reference with a newly generated ability hash in the serialized
 * buildingHashes list. PrepareImpl allows the action only if that list is non-empty. ExecuteImpl
 * applies the speed-up to each entry before starting the cooldown and emitting SKILL_INVOKE.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;
using Core;
using President.Models;
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
	[MultiPlayActionAttribute(true)]
	[PresidentAction(ActionType.BuildingSkill_highSpeedCollectCoin)]
   	public class HighSpeedCollectCoinAction : SingleTargetAction<BuildingModel>
	{
		#region Execute

	    private Skills.HighSpeedCollectCoinSkill skill;

		[Optional, SerializableField("buildingHashes")]
		public List<SetBuildingAbility> highSpeedCollectBuildingList = new List<SetBuildingAbility>();

		public HighSpeedCollectCoinAction()
		{
		}

		public HighSpeedCollectCoinAction(BuildingModel building)
		:	base(building)
		{
			highSpeedCollectBuildingList = new List<SetBuildingAbility>();

		    this.skill = building.def.activeSkill as Skills.HighSpeedCollectCoinSkill;
		    var area = building.GetEffectArea();
		    var def = skill.skillParam.buildingDef;
		    var collectionBuildings = currentSession.buildings.userBuildings[currentSession.user].Where(x => x.def == def).Where(x => President.Models.IAreaExtensions.IsCollided(x.GetArea(), area));
		    highSpeedCollectBuildingList = collectionBuildings.Select(x => new SetBuildingAbility(x.Reference(), HashGenerator.defaultGenerator.Generate())).ToList();
		}

		public override bool PrepareImpl(UserModel context)
		{
			return highSpeedCollectBuildingList.Any();
		}

		public override bool ExecuteImpl(UserModel user)
		{
			// An instance made by the parameterless constructor has no skill, so it is reloaded
			// from the target building.
			if (skill == null)
			{
				skill = GetValue(user.buildings).def.activeSkill as Skills.HighSpeedCollectCoinSkill;
			}
			foreach (SetBuildingAbility setBuildingAbility in highSpeedCollectBuildingList)
			{
				BuildingModel buildingModel = setBuildingAbility.buildingHash.GetValue(user.buildings);
				// Entries whose building no longer resolves from its hash are skipped.
				if (buildingModel != null)
				{
					// The effect runs from now until now plus the skill time, tagged with the
					// stored ability hash rather than a new one.
					user.buildings.HighSpeedCollect(buildingModel, TimeProvider.time, TimeProvider.time.Add(skill.skillParam.time), setBuildingAbility.abilityHash, skill.skillParam.value);
				}
			}
			BuildingModel building = GetValue(user.buildings);
			building.SetActiveSkillCoolTimeStart(TimeProvider.time);
			user.Emit(UserModel.EventType.SKILL_INVOKE, new Grid.SkillInvokeContext(building, null));
			return true;
		}
		#endregion			
	}
}

namespace Core
{
	internal static class HighSpeedCollectCoinExtensions
	{
		public static HighSpeedCollectCoinAction HighSpeedCollectCoin(this IHasUserExecutor user, BuildingModel building)
		{
			return user.Execute(new HighSpeedCollectCoinAction(building));
		}
	}
}
