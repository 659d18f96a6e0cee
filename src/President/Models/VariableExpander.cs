/*
 * Supplies values for placeholder keys when format strings are expanded. Expand wraps the format
 * in an ExpandableString and passes this expander to its GetString. The base ConvertKey returns
 * null for every key. CurrentUserVariableExpander answers the name, population, electricity, water
 * and new-mission text of the grid's current user. CombinedVariableExpander asks its expanders in
 * list order and returns the first non-null value.
 */
using President.Grid;

namespace President.Models {
    /*
        Expand key variable to specific value
        ex) {\"type\" => \"{name} was visited by {mission.sender.name}\"}

        [steps]
        @stab{
        1. Declare key variable in VariableExpander.Key
        2. ConvertKey: convert key to specific value
        }
    */
    public abstract class VariableExpander {
        protected VariableExpander() {
        }

        public enum Key : int {
            NAME = 0,
            PEOPLE,
            ELECTRICITY,
            WATER,
            NEW_MISSION_LIST,
        }

        /// <summary>
        /// Shared default instance. It reads the current user at each ConvertKey call, not when it
        /// is created.
        /// </summary>
        public static readonly VariableExpander defaultExpander =
            new CurrentUserVariableExpander();

        /// <summary>
        /// Null means this expander does not handle the key, and CombinedVariableExpander relies on
        /// that to move on to the next one.
        /// </summary>
        public virtual string ConvertKey(Key key) {
            return null;
        }

        public string Expand(string format) {
            var e = new ExpandableString(format);
            return e.GetString(this);
        }
    }

    public class CurrentUserVariableExpander : VariableExpander {
        public CurrentUserVariableExpander() {
        }

        protected UserModel currentUser {
            get {
                return GridFacade.Instance.currentUser;
            }
        }

        public override string ConvertKey(Key key) {
            switch (key) {
            case Key.NAME:
                return currentUser.name;
            case Key.PEOPLE:
                return currentUser.population.currentPeople.ToString();
            case Key.ELECTRICITY:
                return currentUser.electricity.current.ToString();
            case Key.WATER:
                return currentUser.water.current.ToString();
            case Key.NEW_MISSION_LIST:
                return currentUser.missions.NewMissionListText();
            default:
                return null;
            }
        }
    }

    public class CombinedVariableExpander : VariableExpander {
        /// <summary>
        /// List order sets priority: the first expander that returns a non-null value for a key
        /// wins.
        /// </summary>
        System.Collections.Generic.List<VariableExpander> m_expanders =
           new System.Collections.Generic.List<VariableExpander>();

        public CombinedVariableExpander() {
        }

        public override string ConvertKey(Key key) {
            foreach (var c in m_expanders) {
                string ret = c.ConvertKey(key);
                if (ret != null) {
                    return ret;
                }
            }
            return null;
        }
    }
}
