/*
 * Mission condition met once the user owns a building that has water and is connected to a water
 * enhancer. Its target is fixed at 1 and its current value is 0 or 1. GetTarget offers an owned
 * water building for placement, and the dictionary deserializer sets the optional id, value and
 * incrementable keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace President.Models
{
    [SubClass(ConditionType.POWERUP_WATER), StaticSerializable]
    public class PowerupWaterCondition 
        : TargetUserCondtion, IStaticSerializable, IPlacementCondition
    {
        #region Implementation of IStaticSerializable
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dict = o as Dictionary<string, object>;
            object value = null;
            if (dict.TryGetValue("id", out value))
            {
                id = Convert.ToInt32(value);
            }

            if (dict.TryGetValue("value", out value))
            {
                m_value = new XorInt(Convert.ToInt32(value), ctx);
            }

            // A missing key leaves its field as it was.
            if (dict.TryGetValue("incrementable", out value))
            {
                incrementable = Convert.ToBoolean(value);
            }
        }
        #endregion

        #region implemented abstract members of Condition
        public override string GetDescription()
        {
            return GameString.GetString(Message.Common_msg.MISSION_TRIGGER_POWERUP_WATER);
        }

        /// <summary>
        /// Fixed at 1, so this condition completes as soon as GetCurrentValue reports 1.
        /// </summary>
        public override int GetTargetValue()
        {
            return 1;
        }

        public override int GetCurrentValue(UserModel user)
        {
            // Scans the buildings for which Own(user) selects, and returns 1 when any of them has
            // water and the enhancer connection, otherwise 0.
            return (user.buildings.Own(user).Any(x => x.hasWater && x.isConnectedToWaterEnhancer)) ? 1 : 0;
        }
        #endregion

        #region Implementation of IPlacementCondition
        public BuildingModel GetTarget(UserModel user)
        {
            // Returns the first owned building with water, whether or not it is connected, or null
            // when there is none.
            return user.buildings.Own(user).FirstOrDefault(x => x.hasWater);
        }
        #endregion
    }
}
