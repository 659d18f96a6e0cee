/*
 * Holds one deck entry as either a field building reference or a building parameter reference,
 * chosen by the constructor used. The other reference stays at its default value, and neither can
 * be changed afterwards.
 */
using President.Models.Defs;

namespace President.Models
{
    public class DeckEntry
    {
        private CollectionManager<BuildingModel>.Ref m_building;
        private Def<BuildingParameterDef>.Ref m_param;

        public DeckEntry()
        {
        }

        public DeckEntry(CollectionManager<BuildingModel>.Ref building)
        {
            this.m_building = building;
        }

        public DeckEntry(Def<BuildingParameterDef>.Ref param)
        {
            this.m_param = param;
        }

        public CollectionManager<BuildingModel>.Ref building {
            get {
                return m_building;
            }
        }

        public Def<BuildingParameterDef>.Ref param {
            get {
                return m_param;
            }
        }
    }
}
