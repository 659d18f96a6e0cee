/*
 * Active skill that starts happenings on buildings. CreateContext lazily picks up to
 * skillParam.value pairs of happening definition and building, and a building is never used twice.
 * Invoke turns those pairs into TakeHappeningAction data and hands them to TakeHappening. When no
 * pair is found, it shows the first not-invokable message and prepares the skill again.
 * Deserialize treats skillParam as optional and keeps the defaults of three picks from a one-entry
 * happening list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Models.Skills
{	
	[StaticSerializable]
	[SubClass(SkillType.TAKE_HAPPENING)]
	public class HappeningSkill : Defs.BuildingActiveSkill, IStaticSerializable
	{
		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		[TemporaryOptional]
		protected BuildingsSkillParam m_skillParam = new BuildingsSkillParam();
		public BuildingsSkillParam skillParam { get { return m_skillParam; } }
		
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj = null;
			// When the key is missing, TryGetValue leaves the field initialiser's default in
			// place, while skillId and coolTime stay required.
			if(dict.TryGetValue("skillParam", out obj)){
				var skillParam_dictionary_obj_ = (BuildingsSkillParam)(ObjSerializer.DeserializeImpl(ctx, typeof(BuildingsSkillParam),obj)); m_skillParam = skillParam_dictionary_obj_;
			}
			obj = dict["skillId"];
			var skillId_dictionary_obj_ = new Def<President.Models.Defs.ActiveSkillDef>.Ref((new XorInt(Convert.ToInt32(obj),ctx))); m_DescDef = skillId_dictionary_obj_;
			obj = dict["coolTime"];
			var coolTime_dictionary_obj_ = (ScalableTimeSpan)(ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan),obj)); m_coolTime = coolTime_dictionary_obj_;
		}
		
		public class BuildingsSkillParam
		{
			[TemporaryOptional]
			[SerializableField("value", "数")]
			protected XorInt m_value = 3;
			
			public int value { get { return m_value; } }
			
			[TemporaryOptional]
			[SerializableField("happenings", "起こす対象のhappening")]
			protected List<Def<Defs.HappeningParamDef>.Ref> m_happenings = new List<Def<Defs.HappeningParamDef>.Ref>{
				new Def<Defs.HappeningParamDef>.Ref(1)
			};
			
			#region ゲッターだけ
			/// <summary>
			/// Each read builds a new list, so the Shuffle in CreateContext reorders a copy and
			/// leaves m_happenings unchanged.
			/// </summary>
			public List<Defs.HappeningParamDef> happenings { get { return m_happenings.Values().ToList(); } }
			#endregion
		}
		
		private IEnumerable<CTuple<Defs.HappeningParamDef, BuildingModel>> CreateContext()
		{
			var hashSet = new HashSet<BuildingModel>();
			
			var list = skillParam.happenings;
			// For example, with value 3 at most three pairs are yielded. If the second round finds
			// no building, the sequence stops after one pair.
			for(var count = 0; count < skillParam.value; ++count){
				// Shuffling in every round changes which happening is tried first, and the first
				// definition that yields a building wins the round.
				list.Shuffle();
				BuildingModel building = null;
				Defs.HappeningParamDef happeningDef = null;
				foreach(var param in list){
					happeningDef = param;
					// hashSet holds the buildings already chosen in this run.
					// UnityEngine.Random.Range(0, 200) gives an integer from 0 to 199.
					building = Defs.HappeningDef.ChooseHappening(Session.current, param.happeningDef, UnityEngine.Random.Range(0, 200), hashSet, true);
					if(building != null){
						break;
					}
				}
				if(building != null){
					hashSet.Add(building);
					yield return CTuple.Create(happeningDef, building);
				}else{
					// One failed round ends the whole sequence instead of moving on to the next
					// count.
					yield break;
				}
			}
		}
		
		public override void Invoke(BuildingModel building)
		{
			// The list is built from one run of CreateContext and is both checked and passed on.
			var happenings = CreateContext().Select(
				x => new TakeHappeningAction.Data(x.second, x.first)
			).ToList();
			var canInvoke = happenings.Any();
			if( ! canInvoke){
				var message = descDef.staff.notInvokableMessages[0];
				GameUI.Instance.ShowAlertDialog(message, () => {});
				building.PrepareActiveSkill();
				return;
			}

			var user = Session.current.user;
			
			President.Models.TakeHappeningActionExtensions.TakeHappening(user, building, happenings, Session.current);
		}
		
		public override bool IsInvocable(UserModel invoker, BuildingModel building)
		{
			return true;
		}
	}
}
