/*
 * Holds the translated chat templates of one static data row, plus two fixed Refs chosen by id.
 */
using System.Collections.Generic;

namespace President.Models.Defs
{
    [StaticSerializable]
    public class ChatDef : Def<ChatDef>
        , IStaticSerializable
    {
        [SerializableField("templates")]
        protected TranslateModel[]   m_templates;

        public ChatDef() {
        }

        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dict = o as Dictionary<string, object>;
            object fieldObject = null;
            fieldObject = dict["templates"];
            // Anything other than a list leaves templates null rather than empty. A list fills an
            // array of the same length, one element at a time.
            var l = fieldObject as System.Collections.IList;
            if(l == null) {
                m_templates = null;
            }
            else {
                m_templates = new TranslateModel[l.Count];
                for(int i=0; i<l.Count; ++i) {
                    var template = (TranslateModel)(ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), l[i]));
                    m_templates[i] = template;
                }
            }
            fieldObject = dict["id"];
            m_id = new XorInt(System.Convert.ToInt32(fieldObject), ctx);
            if(dict.TryGetValue("v", out fieldObject)) 
            {
                m_compatibleVersion = new XorInt(System.Convert.ToInt32(fieldObject), ctx);
            }
        }

        /// <summary>
        /// Each access builds a new Ref: social points at id 1 and multi at id 2.
        /// </summary>
        public static Def<ChatDef>.Ref social { get { return new Def<ChatDef>.Ref(1); } }
        public static Def<ChatDef>.Ref multi { get { return new Def<ChatDef>.Ref(2); } }

        public TranslateModel[] templates { get { return m_templates; } }
    }
}
