/*
 * Acts as a MissionModel built only from a mission definition. It carries the definition, a key
 * and a compatible version number. The key is an empty string when the two-argument constructor is
 * used. The visit target is found by scanning the definition's complete conditions.
 */
using System.Linq;

namespace President.Models
{
    public class DummyMissionModel : MissionModel
    {
        Defs.MissionDef m_defData;
        string m_key;
        int m_missionCompatibleVersion;

        public DummyMissionModel(Defs.MissionDef def, string key, int compatibileVersion)
        {
            m_defData = def;
            m_key = key;
            m_missionCompatibleVersion = compatibileVersion;
        }

        public DummyMissionModel(Defs.MissionDef def, int compatibileVersion)
        {
            m_defData = def;
            m_key = string.Empty;
            m_missionCompatibleVersion = compatibileVersion;
        }

        public override Defs.MissionDef def
        {
            get
            {
                return m_defData;
            }
        }

        public string key
        {
            get
            {
                return m_key;
            }
        }

        public int missionCompatibleVersion
        {
            get
            {
                return m_missionCompatibleVersion;
            }
        }

        /**
         * 訪問予定の相手を返します
         *
         * ダミーなので訪問ミッション以外は訪問予定の相手はいないので
         * nullを返します
         */
        public IUserRelationshipModel GetVisitUser()
        {
            // Takes the first TravelCondition among completeConditions and returns its user; a
            // mission with no such condition, e.g. one whose conditions are all other kinds, gives
            // null.
            var travelCondtion = this.def.completeConditions.Where (c => c is TravelCondition).FirstOrDefault() as TravelCondition;
            if (travelCondtion != null) {
                return travelCondtion.user;
            }
            return null;
        }
    }
}
