/*
 * Building active skill that finishes a running buyout early. Invoke and IsInvocable both scan the
 * current user's buyout suppliers, keep those with a buyout in progress, and take each one's
 * latest buyout model to match its target hash against the given building. IsInvocable reports
 * whether any such match exists, and Invoke passes the first match to BoostBuyoutComplete.
 * Deserialize fills the inherited skill parameter, skill id and cool time from a dictionary keyed
 * by field name.
 */
using System;
using System.Linq;

namespace President.Models.Skills
{
	[StaticSerializable]
	[SubClass(SkillType.BOOST_BUYOUT_COMPLETE)]
	public class BoostBuildingBuyoutSelfSkill : DefalutBuildingActiveSkill, IStaticSerializable
	{
		
		/// <summary>
		/// All three keys are read with the indexer and so are required, unlike the skillParam key
		/// in HappeningSkill.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj = null;
			obj = dict["skillParam"];
			var skillParam_dictionary_obj_ = (President.Models.Defs.BuildingActiveSkill.SkillParam)(ObjSerializer.DeserializeImpl(ctx, typeof(President.Models.Defs.BuildingActiveSkill.SkillParam),obj)); m_skillParam = skillParam_dictionary_obj_;
			obj = dict["skillId"];
			var skillId_dictionary_obj_ = new Def<President.Models.Defs.ActiveSkillDef>.Ref((new XorInt(Convert.ToInt32(obj),ctx))); m_DescDef = skillId_dictionary_obj_;
			obj = dict["coolTime"];
			var coolTime_dictionary_obj_ = (ScalableTimeSpan)(ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan),obj)); m_coolTime = coolTime_dictionary_obj_;
		}
		
		public override SkillTargetType skillTargetType
		{
			get { return SkillTargetType.BUILDING; }
		}
		
		public override void Invoke(BuildingModel building)
		{
			var user = Session.current.user;
			var buyout = user.buildings.buyoutSuppliers[user]
				.Where(x => Session.current.buyouts.IsBuyouting(x))
				.Select(x => Session.current.buyouts.GetLatestBuyoutModel(x))
				.FirstOrDefault(x => building.hash == x.targetHash.hash);
			President.Models.FinishBoostBuyoutActionExtensions.BoostBuyoutComplete(user, building, buyout);
		}
		
		public override bool IsInvocable(UserModel invoker, BuildingModel building)
		{
			var user =  Session.current.user;
			var buyouts = user.buildings.buyoutSuppliers[user]
				.Where(x => Session.current.buyouts.IsBuyouting(x));
			
			// Returns true at the first supplier whose latest buyout targets this building, which
			// is the same match that FirstOrDefault picks in Invoke.
			foreach(var tBuilding in buyouts){
				if(building.hash == Session.current.buyouts.GetLatestBuyoutModel(tBuilding).targetHash.hash){
					return true;
				}
			}
			return false;
		}		
	}
}
