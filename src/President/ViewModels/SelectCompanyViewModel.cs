/*
 * Drives the company-choice screen, which moves between four states as the player picks Zach, Bill
 * or confirms. ChangeState records the state, moves the secretary to the side that matches the
 * pick, and marks the view for refresh. For each of the two companies, the view also reads whether
 * it has a recommendation, plus the icon and amount of its first reward. Amounts are worked out
 * against a throwaway level-1 user.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using System.Linq;

namespace President.ViewModels
{
    public class SelectCompanyViewModel : ViewModel
    {
        public enum State
        {
            Idle,

            ZachSelected,

            BillSelected,

            CompanySelected,
        }

        public State m_state { get; private set; }


        /// <summary>
        /// Exposes the enum as an int for the view: Idle 0, ZachSelected 1, BillSelected 2,
        /// CompanySelected 3.
        /// </summary>
        public int state
        {
            get { return (int)m_state; }
        }

        public Command OnOk = new Command(() => {});

        public Command OnCancel = new Command(() => {});

        public Command OnSelectZach = new Command(() => { });

        public Command OnSelectBill = new Command(() => { });

        /// <summary>
        /// A new UserModel at level definition 1 is built on every read, so reward amounts are the
        /// ones a level-1 user would get, not the real player's.
        /// </summary>
        private UserModel dummyUser
        {
            get
            {
                UserModel dummy = new UserModel();
                dummy.level = Def<LevelDef>.Get(1);
                return dummy;
            }
        }

        public void ChangeState(State state)
        {
            m_state = state;

            // Only the two pick states move the secretary; Idle and CompanySelected keep whichever
            // side was set last.
            if (m_state == State.ZachSelected)
            {
                m_IsSecretaryRight = true;
            }
            else if (m_state == State.BillSelected)
            {
                m_IsSecretaryRight = false;
            }
            
            // 画面更新指示
            SetDirty();
        }

        private bool m_IsSecretaryRight;
        public bool isSecretaryRight
        {
            get { return m_IsSecretaryRight; }
        }

        public bool hasRecommendZach
        {
            // The recommendation is read from the Zach company definition each time; the icon and
            // count getters below return null and 0 when it is missing.
            get { return CompanyDef.Zach.Value.recommendation != null; }
        }

        public SpriteRepresentation recommendItemZach 
        {
            get
            {
                if (!hasRecommendZach)
                {
                    return null;
                }
                // Only the first reward of the recommendation is shown.
                return CompanyDef.Zach.Value.recommendation.rewards.FirstOrDefault().GetIcon();
            }
        }

        public int itemCountZach 
        {
            get 
            { 
                if (!hasRecommendZach)
                {
                    return 0;
                }
                return CompanyDef.Zach.Value.recommendation.rewards.FirstOrDefault().GetAmount(dummyUser);
            }
        }
        
        public bool hasRecommendBill
        {
            get { return CompanyDef.Bill.Value.recommendation != null; }
        }

        public SpriteRepresentation recommendItemBill
        {
            get
            {
                if (!hasRecommendBill)
                {
                    return null;
                }
                return CompanyDef.Bill.Value.recommendation.rewards.FirstOrDefault().GetIcon();
            }
        }

        public int itemCountBill
        {
            get
            {
                if (!hasRecommendBill)
                {
                    return 0;
                }
                return CompanyDef.Bill.Value.recommendation.rewards.FirstOrDefault().GetAmount(dummyUser);
            }
        }

        public Vector3 balloonPosition
        {
            // The balloon sits on the side opposite the secretary: x is -80 when the secretary is
            // on the right and +80 otherwise, and y is -185.
            get { return new Vector3(isSecretaryRight ? -80 : +80, -180 - 5, 0); }
        }
    }
}
