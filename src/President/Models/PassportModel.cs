
/*
 * Holds a passport choice as serialized fields: whether one is set, its id, and cloth and skin
 * variation numbers. New models start unset, with id 1 and both variations 0. Numbers are stored
 * as XorInt and read and written as plain ints through the properties.
 */
namespace President.Models
{
    public class PassportModel : ModelBase
    {
        [SerializableField("isSetPassport")]
        protected bool m_isSetPassport = false;

        [SerializableField("passportId")]
        protected XorInt m_passportId = 1;

        [SerializableField("clothVariationNum")]
        protected XorInt m_variationNum = 0;

        [SerializableField("skinVariationNum")]
        protected XorInt m_skinVariationNum = 0;

        public PassportModel() { }
        public PassportModel(int id) { m_passportId = id; }
        public PassportModel(int id, int clothVariation, int skinVariation) : this(id) { m_variationNum = clothVariation; m_skinVariationNum = skinVariation; }

        public bool isSetPassport { get{ return m_isSetPassport; } set{ m_isSetPassport = value; }}
        public int passportId { get { return m_passportId; } set { m_passportId = value; } }
        public int variationNum { get { return m_variationNum; } set { m_variationNum = value; } }
        public int skinVariationNum { get { return m_skinVariationNum; } set { m_skinVariationNum = value; } }
    }
}
