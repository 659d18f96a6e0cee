/*
 * Holds display state for a surprise panel (hit points, a percentage and three visibility flags)
 * and passes two user actions on to callbacks given at construction. The public fields can be
 * written directly by other code. Doing so does not call SetDirty, so views learn of the change
 * only when something else marks the model dirty.
 */
using System;

namespace President.ViewModels
{
    public class SurpriseViewModel : ViewModel
    {
        private Action m_OnBalloonAction;
        private Action m_OnOpenAction;

        public int m_hp;
        public int m_percentage;
        public bool m_isShowBalloon;
        public bool m_isShowTapTreasure;
        public bool m_isShowProgress;

        public SurpriseViewModel(int hp, bool isShowBalloon, Action onBalloon, Action onOpen)
        {
            m_hp = hp;
            // The percentage always starts at 100, and the tap-treasure and progress flags start
            // false.
            m_percentage = 100;
            m_isShowBalloon = isShowBalloon;

            m_OnBalloonAction = onBalloon;
            m_OnOpenAction = onOpen;
        }

        public int hp { get { return m_hp; } }

        public int percentage { get { return m_percentage; } }

        public string percentageString { get { return m_percentage.ToString(); } }

        public bool isShowBalloon { get { return m_isShowBalloon; } }

        public bool isShowTapTreasure { get { return m_isShowTapTreasure; } }

        public bool isShowProgress { get { return m_isShowProgress; } }

        public void OnBalloon()
        {
            // Null callbacks are allowed and make OnBalloon a no-op; OnOpen below follows the same
            // rule.
            if (m_OnBalloonAction != null)
            {
                m_OnBalloonAction();
            }
        }

        public void OnOpen()
        {
            if (m_OnOpenAction != null)
            {
                m_OnOpenAction();
            }
        }
    }

}
