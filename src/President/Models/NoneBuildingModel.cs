/*
 * Empty building of type NONE that reads only its hash and version from a dictionary, both
 * optional, so an empty dictionary leaves both at their defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace President.Models
{
    [StaticSerializable][SubClass(BuildingType.NONE)]
    public class NoneBuildingModel : BaseBuildingModel, IStaticSerializable
    {
        // IStaticSerializable
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var d = o as Dictionary<string, System.Object>;
            System.Object value = null;

            // The hash may arrive as a string or in another shape that the general deserializer
            // converts.
            if (d.TryGetValue("hash", out value)) { m_hash = (value is String) ? value as String : (string)ObjSerializer.DeserializeImpl(ctx, typeof(string), value); }
            if (d.TryGetValue("version", out value)){ m_version = new XorInt(Convert.ToInt32(value), ctx); }
        }
    }
}
