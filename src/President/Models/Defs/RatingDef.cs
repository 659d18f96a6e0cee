/*
 * Describes one rating tier: a translatable name, class name and image file names, a star count,
 * and the point values for moving up and down, all read from a dictionary by Deserialize. Every
 * property also has a setter, so the loaded values can be replaced at run time.
 */
using System;
using System.Collections.Generic;
using President.Models.Defs;


namespace President.Models.Defs
{
    [StaticSerializable]
    public class RatingDef : Def<RatingDef>, IStaticSerializable
	{
        [SerializableField("name")]
        protected TranslateModel m_name;
        [SerializableField("className")]
        protected TranslateModel m_className;
        /// <summary>
        /// starNum is the only optional value; when its key is absent it keeps this initializer and
        /// reads as 0.
        /// </summary>
        [Optional, SerializableField("starNum")]
        protected XorInt m_starNum = 0;
        [SerializableField("upPoint")]
        protected XorInt m_upPoint = 0;
        [SerializableField("downPoint")]
        protected XorInt m_downPoint = 0;
        [SerializableField("fileName")]
        protected TranslateModel m_fileName;
        [SerializableField("fileNameBig")]
        protected TranslateModel m_fileNameBig;
        #region Properties
        /// <summary>
        /// The integer properties go through XorInt's implicit conversions in both directions, so
        /// callers work with plain int.
        /// </summary>
        public TranslateModel name{ get {return m_name;} set{m_name = value;}}
        public TranslateModel className{ get {return m_className;} set{m_className = value;}}
        public int starNum{ get {return m_starNum;} set{m_starNum = value;}}
        public int upPoint{ get {return m_upPoint;} set{m_upPoint = value;}}
        public int downPoint{ get {return m_downPoint;} set{m_downPoint = value;}}
        public TranslateModel fileName{ get {return m_fileName;} set{m_fileName = value;}}
        public TranslateModel fileNameBig{ get {return m_fileNameBig;} set{m_fileNameBig = value;}}
        #endregion

        #region Methods
        /// <summary>
        /// Every key except starNum and v is read with the indexer, so a missing key throws
        /// KeyNotFoundException partway through, and fields assigned before the failure keep their
        /// new values.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var d = o as Dictionary<string, object>;
            object v = null;
             
             
            v = d["name"];
            m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), v);
             
             
            v = d["className"];
            m_className = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), v);
            
            if (d.TryGetValue("starNum", out v))
            {
                m_starNum = new XorInt(Convert.ToInt32(v), ctx);
            }
             

            v = d["upPoint"];
            m_upPoint = new XorInt(Convert.ToInt32(v), ctx);
             

            v = d["downPoint"];
            m_downPoint = new XorInt(Convert.ToInt32(v), ctx);
             
             
            v = d["fileName"];
            m_fileName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), v);
             
             
            v = d["fileNameBig"];
            m_fileNameBig = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), v);
             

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
