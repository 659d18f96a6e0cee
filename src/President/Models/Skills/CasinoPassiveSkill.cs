/*
 * Casino skills share an abstract base that adds an Invoke action and a participation label to the
 * building passive skill, and three registered subclasses fill these in. Each subclass rebuilds
 * itself from a string-keyed dictionary: level, effectedBuildingType and description are read only
 * when present, while skillId and condition are required. Only the bet subclass's Invoke acts on
 * the building, by switching the app's current state into bet selection for it. The extension
 * methods let callers test for, and fetch, the first casino skill in a sequence of building
 * skills.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.Models.Skills
{
	/// <summary>
	/// カジノ関連のパッシブスキルをまとめてマーカーとして使用するためのクラス
	/// </summary>
	public abstract class CasinoPassiveSkill : global::President.Models.Defs.BuildingPassiveSkill
	{
		public abstract void Invoke(BuildingModel building);
		public abstract string GetParticipateText();
		/// <summary>
		/// A new empty SkillParam is built on every read, so two reads give different instances and
		/// changes made to a returned object are not kept.
		/// </summary>
		public override global::President.Models.Defs.BuildingPassiveSkill.SkillParam skillParam { get { return new global::President.Models.Defs.BuildingPassiveSkill.SkillParam(); } }
	}
	
	/// <summary>
	/// 両替
	/// </summary>
	[SubClass(PassiveSkillType.CASINO_EXCHANGE)]
	[StaticSerializable]
	public class CasinoExchangePassiveSkill : CasinoPassiveSkill , IStaticSerializable
	{
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			// Input must be a Dictionary<string, object>; any other object leaves dict null, and
			// the first lookup then throws.
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj = null;
			if (dict.TryGetValue("level", out obj))
			{
				// Convert.ToInt32 accepts any convertible number or numeric string, so a stored
				// long 3 or the string "3" both give a level of 3.
				m_level = new XorInt(global::System.Convert.ToInt32(obj), ctx);
			}
			// skillId and condition are read through the indexer, so a record lacking either key
			// throws KeyNotFoundException instead of keeping a default.
			obj = dict["skillId"];
			m_DescDef = new global::President.Def<global::President.Models.Defs.PassiveSkillDef>.Ref(new XorInt(global::System.Convert.ToInt32(obj), ctx));
			obj = dict["condition"];
			m_condition = (Condition)ObjSerializer.DeserializeObject(ctx, typeof(Condition), obj);
			if (dict.TryGetValue("effectedBuildingType", out obj))
			{
				m_effectedBuildingType = (EffectedBuildingType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(EffectedBuildingType), obj);
			}
			if (dict.TryGetValue("description", out obj))
			{
				m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			}
		}
		
		public override void Invoke(BuildingModel building)
		{
        }
		
		public override string GetParticipateText()
		{
			return "換金する";
		}
	}
	
	/// <summary>
	/// カジノベット
	/// </summary>
	[SubClass(PassiveSkillType.CASINO_BET_PVP)]
	[StaticSerializable]
	public class CasinoBetPvpPassiveSkill : CasinoPassiveSkill , IStaticSerializable
	{
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj = null;
			if (dict.TryGetValue("level", out obj))
			{
				m_level = new XorInt(global::System.Convert.ToInt32(obj), ctx);
			}
			obj = dict["skillId"];
			m_DescDef = new global::President.Def<global::President.Models.Defs.PassiveSkillDef>.Ref(new XorInt(global::System.Convert.ToInt32(obj), ctx));
			obj = dict["condition"];
			m_condition = (Condition)ObjSerializer.DeserializeObject(ctx, typeof(Condition), obj);
			if (dict.TryGetValue("effectedBuildingType", out obj))
			{
				m_effectedBuildingType = (EffectedBuildingType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(EffectedBuildingType), obj);
			}
			if (dict.TryGetValue("description", out obj))
			{
				m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			}
		}
		
		public override void Invoke(BuildingModel building)
		{
			// Gets the current state of the Main singleton and enters BetMultiSelectState, handing
			// Enter a callback that calls Setup with this building.
			Core.StateMachineExtensions.GetCurrentState<President.App.Main>(President.App.Main.Instance).Enter<President.App.MainStates.BetMultiSelectState>(s => s.Setup(building));
		}
		
		public override string GetParticipateText()
		{
			return "参加する";
		}
	}
	
	[SubClass(PassiveSkillType.CASINO_SLOT)]
	[StaticSerializable]
	public class CasinoSlotPassiveSkill : CasinoPassiveSkill , IStaticSerializable
	{
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj = null;
			if (dict.TryGetValue("level", out obj))
			{
				m_level = new XorInt(global::System.Convert.ToInt32(obj), ctx);
			}
			obj = dict["skillId"];
			m_DescDef = new global::President.Def<global::President.Models.Defs.PassiveSkillDef>.Ref(new XorInt(global::System.Convert.ToInt32(obj), ctx));
			obj = dict["condition"];
			m_condition = (Condition)ObjSerializer.DeserializeObject(ctx, typeof(Condition), obj);
			if (dict.TryGetValue("effectedBuildingType", out obj))
			{
				m_effectedBuildingType = (EffectedBuildingType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(EffectedBuildingType), obj);
			}
			if (dict.TryGetValue("description", out obj))
			{
				m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			}
		}
		
		public override void Invoke(BuildingModel building)
		{
        }
		
		public override string GetParticipateText()
		{
			return "参加する";
		}
	}

	public static class CasinoPassiveSkillExtensions
	{
		/// <summary>
		/// True when any element is a CasinoPassiveSkill; an empty sequence gives false, and null
		/// elements are skipped because the is test fails on null.
		/// </summary>
		public static bool HasCasinoSkill(this IEnumerable<global::President.Models.Defs.BuildingPassiveSkill> model)
		{
			return model.Any(x => x is CasinoPassiveSkill);
		}

		public static CasinoPassiveSkill GetCasinoSkill(this IEnumerable<global::President.Models.Defs.BuildingPassiveSkill> model)
		{
			// Returns the first casino skill in enumeration order, or null when there is none; any
			// later casino skills in the same sequence are ignored.
			return model.FirstOrDefault(x => x is CasinoPassiveSkill) as CasinoPassiveSkill;
		}
	}
}
