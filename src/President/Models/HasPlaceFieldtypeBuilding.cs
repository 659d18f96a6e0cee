/*
 * A user-level condition that is met when the user owns a completed building whose footprint
 * covers at least one cell of a given field type on the user's area map. The building is chosen
 * either by building definition or by building parameter. The building, parameter and time fields
 * are inherited from BuildingCondition and are filled here from a raw dictionary, with "fieldId"
 * required and the other keys optional. GetCurrentValue yields only 0 or 1 and GetTargetValue is
 * pinned to 1, so IsValid passes exactly when such a building exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Models = President.Models;
using Defs = President.Models.Defs;
using Stopwatch = System.Diagnostics.Stopwatch;
using President;
using UnityEngine.SceneManagement;
using System.Text;

namespace President.Models
{
    /// <summary>
    /// 特定の建物建築条件
    /// </summary>

    [SubClass(ConditionType.HAS_PLACE_FIELD_TYPE_BUILDING)]
    [StaticSerializable]
    public class HasPlaceFieldtypeBuilding : BuildingCondition, IStaticSerializable, IPlacementCondition
    {
        /// <summary>
        /// 指定フィールドタイプ
        /// </summary>
        [SerializableField("fieldId", "指定フィールドタイプ")]
        protected Def<Defs.FieldTypeDef>.Ref m_field;

        #region implements IStaticSerializable

        /// <summary>
        /// "fieldId" is read with the indexer, so data without it throws; every other key uses
        /// TryGetValue and leaves its field unchanged when absent.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dic = o as Dictionary<string, object>;
            var value = (object)null;

            value = dic["fieldId"];
            m_field = new Def<Defs.FieldTypeDef>.Ref(new XorInt(Convert.ToInt32(value), ctx));

            // When "buildingId" is set, GetDescription and GetCurrentValue match on the building
            // definition; otherwise they fall back to the building parameter.
            if (dic.TryGetValue("buildingId", out value))
            {
                m_building = new Def<Defs.BuildingDef>.Ref(new XorInt(Convert.ToInt32(value), ctx));
            }
            if (dic.TryGetValue("buildingParamId", out value))
            {
                m_buildingParameter = new Def<Defs.BuildingParameterDef>.Ref(new XorInt(Convert.ToInt32(value), ctx));
            }
            if (dic.TryGetValue("overTime", out value))
            {
                m_overTime = (System.TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(System.TimeSpan), value);
            }
            if (dic.TryGetValue("underTime", out value))
            {
                m_underTime = (System.TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(System.TimeSpan), value);
            }
            if (dic.TryGetValue("id", out value))
            {
                this.id = Convert.ToInt32(value);
            }
            if (dic.TryGetValue("value", out value))
            {
                m_value = new XorInt(Convert.ToInt32(value), ctx);
            }
            if (dic.TryGetValue("incrementable", out value))
            {
                this.incrementable = Convert.ToBoolean(value);
            }
        }

        #endregion

        public Defs.FieldTypeDef field { get { return m_field.Value; } }

        public override string GetDescription()
        {
            if (building != null)
            {
                return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_PLACE_FIELDTYPE), building.name, field.name);
            }
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_PLACE_FIELDTYPE_PARAM), buildingParameter.building.name, field.name, buildingParameter.level);
        }

        public override string GetProgressDescription(MissionModel mission)
        {
            return string.Empty;
        }

        /// <summary>
        /// Pinned to 1, so the serialized value plays no part in validity here.
        /// </summary>
        public override int GetTargetValue()
        {
            return 1;
        }

        public override int GetCurrentValue(UserModel user)
        {
            // Only completed buildings count, matched by definition when one was given and by
            // building parameter otherwise.
            var buildings = user.buildings.Where(x =>
            {
                if (m_building != null)
                {
                    return x.def == m_building.Value && x.completed;
                }
                return x.buildingParam == m_buildingParameter.Value && x.completed;
            });
            var areaField = Models.Defs.AreaFieldTypeDef.GetArea(user.area.def);
            // Each footprint point is rounded to integer grid coordinates and looked up in the
            // area's field map; for example a building covering (4.0, 7.0) counts if cell (4, 7)
            // has this field type.
            return buildings.Any(b => Core.BuildingGeometryExtensions.GetArea(b).Any(x => this.field == areaField.GetFieldType(Round.ToInt(x.x), Round.ToInt(x.y)))) ? 1 : 0;
        }
    }
}
