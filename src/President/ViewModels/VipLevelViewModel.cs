/*
 * Shows the current user's VIP level and points, and separately lets the player page through level
 * definitions to see each level's benefits. The current level and points are read from the session
 * on every access. The browsed level is held in m_showingVipLevel and changes only through
 * OnNextLevel and OnPrevLevel, which never touch the user.
 */
using System.Linq;
using System.Collections.Generic;

using Message;
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
    public class VipLevelViewModel : ViewModel
    {
        public VipLevelViewModel()
        {
            // A current level value of 0 starts the browser at level 1 instead.
            m_showingVipLevel = currentVipLevel.GetValue() != 0 ?
                                currentVipLevel : VipLevelDef.Get(1);
        }

        private UserModel user { get { return Session.current.user; } }

        private VipLevelDef currentVipLevel    { get { return user.vipLevel; } }
        public int currentVipLevelValue        { get { return user.vipLevel.GetValue(); } }
        public bool isVipLevelMin              { get { return currentVipLevel.GetValue() == 1; } }
        public bool isVipLevelMax              { get { return currentVipLevel.GetNextLevel() == null; } }
        public int vipLevel                    { get { return currentVipLevel.GetValue(); } }

        public int currentVipPoint             { get { return user.vipPoint; } }
        /// <summary>
        /// At the top level there is no next threshold, so 0 is returned.
        /// </summary>
        public int nextVipPoint                { get { return isVipLevelMax ? 0 : currentVipLevel.GetNextLevel().minPoint; } }
        /// <summary>
        /// Example: 350 points with the next level at 500 gives "350/500"; at the top level it
        /// reads "350/0".
        /// </summary>
        public string vipPointProgress         { get { return currentVipPoint + "/" + nextVipPoint; } }

        private VipLevelDef m_showingVipLevel;
        public int showingVipLevel             { get { return m_showingVipLevel.GetValue(); } }
        public bool isShowingVipLevelMin       { get { return m_showingVipLevel.GetValue() == 1; } }
        public bool isShowingVipLevelMax       { get { return m_showingVipLevel.GetNextLevel() == null; } }
        public int prevLevel
        {
            get
            {
                var level = m_showingVipLevel.GetPrevLevel();
                // 0 means there is no lower level; nextLevel uses the same rule for the upper end.
                return level == null ? 0 : level.GetValue();
            }
        }
        public int nextLevel
        {
            get
            {
                var level = m_showingVipLevel.GetNextLevel();
                return level == null ? 0 : level.GetValue();
            }
        }

        private IEnumerable<BenefitTextViewModel> benefits
        {
            get
            {
                // A fresh wrapper is built for each benefit on every enumeration.
                return m_showingVipLevel.benefits.Select(b => new BenefitTextViewModel(b));
            }
        }

        public void OnNextLevel()
        {
            var nextLevel = m_showingVipLevel.GetNextLevel();
            // At either end the step is a no-op and views are not notified.
            if (nextLevel != null)
            {
                m_showingVipLevel = nextLevel;
                SetDirty();
            }
        }

        public void OnPrevLevel()
        {
            var prevLevel = m_showingVipLevel.GetPrevLevel();
            if (prevLevel != null)
            {
                m_showingVipLevel = prevLevel;
                SetDirty();
            }
        }
    }

    public class BenefitTextViewModel : ViewModel
    {
        private string m_text;

        public BenefitTextViewModel(string text)
        {
            m_text = text;
        }

        public string text { get { return m_text; } }
    }
}
