/*
 * Holds the view state of a tappable mob event marked as a stall, and redraws whenever its effect
 * visibility is set.
 */
using UnityEngine;

namespace President.ViewModels
{
    public class MobEventViewModel : ViewModel
    {
        bool m_showEffect;
        
        public MobEventViewModel()
        {
        }

        public bool isStall
        {
            get { return true; }
        }

        public Command OnTap;

        public bool showEffect
        {
            get { return m_showEffect; }
            set { m_showEffect = value; SetDirty(); }
        }
    }
}
