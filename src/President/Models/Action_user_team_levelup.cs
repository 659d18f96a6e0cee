/*
 * Raises a team to a new level. PrepareImpl locks the team, and ExecuteImpl resolves it again from
 * the session, sets the level and unlocks it. CanLevelUp finds the highest level the team's
 * current people reach, and TryLevelUp executes only when that level differs from the current one.
 */
using Core;
using President.Models;
using President.Models.Defs;


namespace President.Models
{
    [MultiPlayAction(false)]
    [PresidentAction(ActionType.Team_levelup)]
    public class TeamLevelUpAction : PresidentAction
    {

        [SerializableField("teamId")]
        CollectionManager<TeamModel>.Ref m_team;

        [SerializableField("levelId")]
        private Def<TeamLevelDef>.Ref m_level;

        // for Server (from json)
        public TeamLevelUpAction()
        {
        }

        public TeamLevelUpAction(TeamModel team, TeamLevelDef level)
        {
            // Stored as a collection reference and resolved against the session's teams when the
            // action runs.
            m_team = new CollectionManager<TeamModel>.Ref(team);
            m_level = level.Reference;
        }

        /// <summary>
        /// Locks the team named in the action. Execute unlocks that same team.
        /// </summary>
        public override bool PrepareImpl(UserModel user)
        {
            Lock(m_team.GetValue(currentSession.teams));
            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var team = m_team.GetValue(currentSession.teams);

            team.level = m_level.Value;
            Unlock(team);
            return true;
        }
    }
}

namespace Core
{
    internal static class TeamLevelUpExtensions
    {
        static Logger logger = new Logger("president.models.level_up_action_extensions");

        /// <summary>
        /// Climbs one level at a time while the team's people meet the next level's requirement, so
        /// it can skip several levels. For example, with 700 people and next levels needing 600
        /// then 1000, it returns the 600 level.
        /// </summary>
        public static TeamLevelDef CanLevelUp(this TeamModel team)
        {
            var newLevel = team.level;
            while (true)
            {
                var lv = newLevel.GetNextLevel();
                if (lv == null || TeamModel.GetCurrentPeople(team) < lv.people)
                {
                    break;
                }
                newLevel = lv;
            }
            // Returns null when the team cannot reach even the next level.
            return (team.level != newLevel) ? newLevel : null;
        }

        public static TeamLevelUpAction TryLevelUp(this UserModel user, TeamModel team)
        {
            TeamLevelDef next = team.CanLevelUp();
            if (next != null)
            {
                return user.Execute(new TeamLevelUpAction(team, next));
            }
            return null;
        }
    }
}
