/*
 * Active skill whose parameter lists building definitions, a multiplier value, an effect time and
 * an optional passive flag. Invoke first checks that the current user has at least one available
 * building whose definition is in that list. If so, it runs the area coin action; otherwise it
 * shows the first not-invokable message and prepares the building's skill again. GetDescription
 * puts the effect time into the description text, and isEffectCoinFromTargetBuildings reports
 * true.
 */
using System;
using System.Linq;

namespace President.Models.Skills
{
	[SubClass(SkillType.GET_COIN_ALL_RANGE_COMMERCIAL)]	
	[StaticSerializable]
	public class GetCoinAreaBuildingIdsSkill : Defs.BuildingActiveSkill, IStaticSerializable
	{
		
		/// <summary>
		/// Filled by Deserialize from the required skillParam key and read through the skillParam
		/// property.
		/// </summary>
		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected BuildingsSkillParam m_skillParam;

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
		
		public BuildingsSkillParam skillParam
		{
			get { return m_skillParam; }
		}
		
		/// <summary>
		/// The effect time is cut to whole seconds for the first format slot, so a time of 90.7
		/// seconds shows as 90.
		/// </summary>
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
			
			var buildings = President.Models.BuildingsExtensions.Available(user.buildings)
				.Where(x => skillParam.buildingIds.Any(y => y == x.def));
			
			if(buildings.Any())
			{
				President.Models.GetCoinAreaBuildingIdsActionExtensions.GetCoinAreaBuildingsSkill(user, building);
			}else{
				var message = descDef.staff.notInvokableMessages[0];
				GameUI.Instance.ShowAlertDialog(message, () =>{});
				// PrepareActiveSkill is called only on this failing path, after the alert is shown
				// with a close callback that does nothing.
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
			[SerializableField("buildingIds", "建物IDs")]
			protected System.Collections.Generic.List<Def<Defs.BuildingDef>.Ref> m_buildingIds;
			[SerializableField("value", "加速倍率")]
			protected XorFloat m_value;
			[SerializableField("time", "効果時間")]
			protected TimeSpan m_time;
			[Optional]
			[SerializableField("effectPassive", "パッシブスキルの影響を受ける")]
			protected bool m_effectPassive;
			
			/// <summary>
			/// Each read resolves every reference into a new list, so Invoke's Any check resolves
			/// the whole list again for each building it tests.
			/// </summary>
			public System.Collections.Generic.List<Defs.BuildingDef> buildingIds { get { return m_buildingIds.Select(x => x.Value).ToList(); } }
			public float value { get { return m_value; } }
			public TimeSpan time { get { return m_time; } }
			public bool effectPassive { get { return m_effectPassive; } }
		}
	}
}
