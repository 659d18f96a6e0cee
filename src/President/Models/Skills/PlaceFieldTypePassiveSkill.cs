/*
 * Base for skills that apply only to buildings standing on one of a listed set of field types.
 * IsEffect checks the target against the session's per-field-type building lists. description
 * formats the field type names followed by the rounded parameter value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using President.Models.Defs;

namespace President.Models.Skills
{
	public abstract class PlaceFieldTypePassiveSkill : BuildingPassiveSkill, IHasDescriptionAttribute, IHasEffectBuildingModel
	{
		[SerializableField("skillParam","パッシブスキルパラメーター")]
		protected PlaceFieldTypePassiveSkill.AddSkillParam m_skillParam;
		

		protected PlaceFieldTypePassiveSkill()
		{

		}

		/// <summary>
		/// スキルパラメーターを取得
		/// </summary>
		/// <value>The skill parameter.</value>
		public override BuildingPassiveSkill.SkillParam skillParam
		{
			get { 
				return this.m_skillParam;
			}
		}

		/// <summary>
		/// 対象の建物にパッシブスキルが発生するかどうかを取得。
		/// </summary>
		/// <returns><c>true</c>, if effect was ised, <c>false</c> otherwise.</returns>
		/// <param name="target">対象の建物</param>
		public virtual bool IsEffect(BuildingModel target)
		{
			if (target.parent == null)
				return false;

			foreach(var type in m_skillParam.fieldTypes)
			{
				//フィールドタイプ別建物のリストを取得する
				List<BuildingModel> buildingList = Session.current.buildings.placeFieldTypeBuildings.Get (type);

				// A field type with no list yields null and is skipped. The first list containing
				// the target ends the search with true.
				if (buildingList != null && buildingList.Contains (target))
					return true;

			}

			return false;
		}

		/// <summary>
		/// 説明文を取得
		/// </summary>
		/// <value>The description.</value>
		public virtual string description
		{
			get {
				var args = new List<object>();
				foreach (var x in m_skillParam.fieldTypes) {
					args.Add (x.name);
				}
				// With field types A and B and a value of 2.5, args becomes A's name, B's name and
				// 2; the number always comes last.
				args.Add (Mathf.RoundToInt (skillParam.value));

				return descDef.GetDescription (args.ToArray (), false, true);
			}
		}

		public class AddSkillParam : BuildingPassiveSkill.SkillParam {
			[SerializableField("fieldTypes")]
			protected List<Def<FieldTypeDef>.Ref> m_fieldTypes = new List<Def<FieldTypeDef>.Ref>() ;

			public List<FieldTypeDef> fieldTypes {
				get {
					// Reads Value from each reference on every access and returns a new list, so
					// editing the result does not change the stored references.
					return m_fieldTypes.Select (x => x.Value).ToList ();
				}
			}
		}
	}
}
