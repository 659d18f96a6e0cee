/*
 * Defines one population level: a head count and the list of mob entries for that level, both read
 * from a dictionary by Deserialize.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using President.Models.Defs;


namespace President.Models.Defs
{
    [StaticSerializable]
    public class PopulationLevelDef : Def<PopulationLevelDef>, IStaticSerializable
	{
        [SerializableField("people")]
        private XorInt m_people;
		[SerializableField("populationLevelMobs")]
        private List<PopulationLevelMobModel> m_mobs;
        #region Properties
        /// <summary>
        /// Reads convert the stored XorInt to int.
        /// </summary>
        public int people{ get {return m_people;}}
        public List<PopulationLevelMobModel> mobs{ get {return m_mobs;}}
        #endregion

        #region Methods
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var d = o as Dictionary<string, object>;
            object v = null;
             
            // people and id are required; a missing key throws KeyNotFoundException.
            v = d["people"];
            m_people = new XorInt(Convert.ToInt32(v), ctx);

			// The list key is required. A value that is not an IList, such as null, leaves mobs
			// null rather than empty; otherwise every element is deserialized in its original
			// order.
			v = d["populationLevelMobs"];
			{
	            var l = v as IList;
	         
	            if (l == null)
	            {
	                m_mobs = null;
	            }
	            else
	            {
	                var cm_mobs = m_mobs = new List<PopulationLevelMobModel>(l.Count);
	                for (int i = 0; i < l.Count; ++i)
	                {
	                    PopulationLevelMobModel tv = (PopulationLevelMobModel)ObjSerializer.DeserializeImpl(ctx, typeof(PopulationLevelMobModel), l[i]);
	                     
	                    cm_mobs.Add(tv);
	                }
	            }
			}

            v = d["id"];
            m_id = new XorInt(Convert.ToInt32(v), ctx);

            if (d.TryGetValue("v", out v))
            {
                m_compatibleVersion = new XorInt(Convert.ToInt32(v), ctx);
            }
        }
		#endregion
    }
}
