/*
 * Two-step betting view model. The user first picks team 1 or team 2, then sets a stake as a
 * fraction of their chips. The fraction is changed by 0.1 steps or by a slider. Each change marks
 * the model dirty. OnBack returns to team selection.
 */
using UnityEngine;
using System.Linq;
using President.Models;

namespace President.ViewModels
{
    public class BetViewModel : ViewModel
    {
        public event Command OnBet;

        BetInfo m_betInfo;
        UserModel m_user;

        bool m_isSelectingTeam = true;
        int m_selectedTeam;
        float m_currentRate;
        /// <summary>
        /// Captured from user.chip at construction, so chips gained or spent afterwards do not
        /// change the stake range.
        /// </summary>
        long m_maxCoin;

        public BetViewModel(BetInfo betInfo, UserModel user)
        {
            m_betInfo = betInfo;
            m_user = user;
            m_maxCoin = user.chip;
        }

        public float team1Odds { get { return m_betInfo.team1Odds; } }
        public float team2Odds { get { return m_betInfo.team2Odds; } }
        public bool isSelectingTeam { get { return m_isSelectingTeam; } }
        public bool isBetting { get { return !m_isSelectingTeam; } }
        public string title { get { return "AAAAA"; } }

        public int selectedTeam { get { return m_selectedTeam; } }
        public string coinsBet { get { return coinsBetInt.ToString(); } }
        /// <summary>
        /// Scales the chip count by the current rate. For example, a rate of 0.3 with 1000 chips
        /// gives 300, rounded by Round.ToLong.
        /// </summary>
        public long coinsBetInt { get { return Round.ToLong((double)m_currentRate * m_maxCoin); } }
        public float betCurrentRate { get { return m_currentRate; } }
        public float betMaxRate { get { return 1f; } }

        /// <summary>
        /// Raises the rate by 0.1 and clamps it at 1.
        /// </summary>
        public void OnBetUp() {
            OnSlideRate(Mathf.Min(1f, m_currentRate + 0.1f));
        }
        /// <summary>
        /// Lowers the rate by 0.1 and clamps it at 0.
        /// </summary>
        public void OnBetDown() {
            OnSlideRate(Mathf.Max(0f, m_currentRate - 0.1f));
        }
        public void OnSelectTeam1() {
            OnSelectTeam(1);
        }
        public void OnSelectTeam2() {
            OnSelectTeam(2);
        }
        /// <summary>
        /// Stores the value unclamped. Only the step buttons clamp it.
        /// </summary>
        public void OnSlideRate(float val) {
            m_currentRate = val;
            SetDirty();
        }
        public void OnSliderPress() {
        }
        public void OnSliderRelease() {
        }

        /// <summary>
        /// Records the team and switches to the betting step.
        /// </summary>
        void OnSelectTeam(int index) {
            m_selectedTeam = index;
            m_isSelectingTeam = false;
            SetDirty();
        }

        /// <summary>
        /// Returns to team selection but keeps m_selectedTeam and the current rate.
        /// </summary>
        public void OnBack() {
            m_isSelectingTeam = true;
            SetDirty();
        }
    }
}
