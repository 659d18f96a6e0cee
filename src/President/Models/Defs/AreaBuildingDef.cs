/*
 * Holds a static placement record that ties an area id and a building definition to a grid cell
 * and a rotation flag, all read from a string-keyed dictionary. Deserialize reads each key by
 * direct indexing, so a missing key throws KeyNotFoundException; only "v" is read through
 * TryGetValue. Get scans every loaded record and keeps those whose position truncates to the
 * requested cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Models.Defs
{
    [StaticSerializable]
    public class AreaBuildingDef : Def<AreaBuildingDef>, IStaticSerializable
    {
        [SerializableField("areaId")]
        private XorInt m_areaId;
        
        [SerializableField("buildingId")]
        private Def<BuildingDef>.Ref m_building;
        
        [SerializableField("x")]
        private XorInt m_x;
        
        [SerializableField("y")]
        private XorInt m_y;

        [SerializableField("rotation")]
        protected bool m_rotation;
        
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dic = o as Dictionary<string, object>;
            object obj = null;
            obj = dic["areaId"];
            m_areaId = new XorInt(Convert.ToInt32(obj), ctx);
            obj = dic["buildingId"];
            // Only the building id is kept, wrapped in a Ref; the building property resolves it
            // through Ref.Value when read.
            m_building = new Def<BuildingDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
            obj = dic["x"];
            m_x = new XorInt(Convert.ToInt32(obj), ctx);
            obj = dic["y"];
            m_y = new XorInt(Convert.ToInt32(obj), ctx);
            obj = dic["rotation"];
            m_rotation = (Convert.ToBoolean(obj));
            obj = dic["id"];
            m_id = new XorInt(Convert.ToInt32(obj), ctx);
            if (dic.TryGetValue("v", out obj))
                m_compatibleVersion = new XorInt(Convert.ToInt32(obj), ctx);
        }        
        
        public int areaId { get { return m_areaId; } }
        public BuildingDef building { get { return m_building.Value; } }
        /// <summary>
        /// Builds a new Vector2 from the two integers on each read, so callers get float
        /// coordinates such as (3.0, 4.0).
        /// </summary>
        public Vector2 pos { get { return new Vector2(m_x, m_y); } }

        public static List<AreaBuildingDef> Get(int x, int y)
        {
            // Each record's float position is cast to int, which truncates toward zero, so a
            // record stored at x 3, y 4 matches Get(3, 4); every call walks the whole set, and no
            // match gives an empty list rather than null.
            return Def<AreaBuildingDef>.GetAll().Where(e => {var v = e.pos;return (int)v.x == x && (int)e.pos.y == y; }).ToList();
        }
    }
}
