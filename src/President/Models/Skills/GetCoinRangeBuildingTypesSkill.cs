/*
 * Active skill that acts on nearby buildings of chosen types. Invoke gathers the candidate
 * buildings and keeps those that are available, are not the invoking building, have a type listed
 * in the parameter, and whose area collides with the invoking building's effect area. If any
 * remain, it runs the range coin action; otherwise it shows the first not-invokable message and
 * prepares the skill again. Deserialize fills the parameter, skill id and cool time.
 */
using System;
using System.Linq;

namespace President.Models.Skills
{
	[SubClass(SkillType.GET_COIN_RANGE_COMMERCIAL)]	
	[StaticSerializable]
	public class GetCoinRangeBuildingTypesSkill : Defs.BuildingActiveSkill, IStaticSerializable
	{	
		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected BuildingsSkillParam m_skillParam;
		public BuildingsSkillParam skillParam { get { return m_skillParam; } }
		
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj = null;
			obj = dict["skillParam"];
			var skillParam_dictionary_obj_ = (BuildingsSkillParam)(ObjSerializer.DeserializeImpl(ctx, typeof(BuildingsSkillParam),obj)); m_skillParam = skillParam_dictionary_obj_;
			obj = dict["skillId"];
			var skillId_dictionary_obj_ = new Def<President.Models.Defs.ActiveSkillDef>.Ref((new XorInt(Convert.ToInt32(obj),ctx))); m_DescDef = skillId_dictionary_obj_;
			obj = dict["coolTime"];
			var coolTime_dictionary_obj_ = (ScalableTimeSpan)(ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan),obj)); m_coolTime = coolTime_dictionary_obj_;
		}
		
		public override string GetDescription()
		{
			return string.Format(
				descDef.description,
				(int)skillParam.time.TotalSeconds
			);
		}
		
		public override void Invoke(BuildingModel building)
		{
			var user = Session.current.user;
			
			// When the version check passes, the candidates are all of user.buildings; otherwise
			// they are only userBuildings[user]. Either way they are copied to a list before
			// filtering.
			var buildings = VersionContext.IsCompatibleWith(101)
				? user.buildings.ToList()
				: user.buildings.userBuildings[user].ToList();

			var targetBuildings = President.Models.BuildingsExtensions.Available(buildings)
				.Where(x => x != building)
				.Where(x => skillParam.buildingTypes.Any(y => y == x.def.type))
				.Where(x => President.Models.IAreaExtensions.IsCollided(Core.BuildingGeometryExtensions.GetEffectArea(building), Core.BuildingGeometryExtensions.GetArea(x)));

			// The query is lazy, and Any runs it only until the first match. Only the user and the
			// building are passed on, not this filtered set.
			if(targetBuildings.Any())
			{
				President.Models.GetCoinRangeBuildingTypeActionExtensions.GetCoinBuildingTypesSkill(user, building);
			}else{
				var message = descDef.staff.notInvokableMessages[0];
				GameUI.Instance.ShowAlertDialog(message, () =>{});
				building.PrepareActiveSkill();
			}
		}
		
		public override bool IsInvocable(UserModel invoker, BuildingModel building)
		{
			return true;
		}
		
		public override bool isEffectCoinFromTargetBuildings { get { return true; } }
		
		public class BuildingsSkillParam
		{
			[SerializableField("buildingTypes", "建物Types")]
			protected System.Collections.Generic.List<Def<Defs.BuildingTypeDef>.Ref> m_buildingTypes;
			[SerializableField("value", "加速倍率")]
			protected XorFloat m_value;
			[SerializableField("time", "効果時間")]
			protected TimeSpan m_time;
			[Optional]
			[SerializableField("effectPassive", "パッシブスキルの影響を受ける")]
			protected bool m_effectPassive;
			
			/// <summary>
			/// Each read resolves all type references into a new list, and Invoke reads it once per
			/// candidate.
			/// </summary>
			public System.Collections.Generic.List<Defs.BuildingTypeDef> buildingTypes { get { return m_buildingTypes.Select(x => x.Value).ToList(); } }
			public float value { get { return m_value; } }
			public TimeSpan time { get { return m_time; } }
			public bool effectPassive { get { return m_effectPassive; } }
		}
	}
}
