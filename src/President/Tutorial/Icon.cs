using UnityEngine;

namespace President.Tutorial
{
    /// <summary>
    /// An icon on the time-machine panel whose next stage waits to be acquired.
    /// </summary>
    public class Icon : MonoBehaviour
    {
        public enum AcquireNextStatus
        {
            NONE,
            UPGRADE,
        }

        [SerializeField]
        private GameObject m_nextIcon;

        public AcquireNextStatus acquireStatus { get; set; }

        /// <summary>
        /// Shows the next stage; an upgrade replaces this icon with it.
        /// </summary>
        public void ActivateNextIcon(bool upgrade)
        {
            acquireStatus = AcquireNextStatus.NONE;
            if (m_nextIcon != null)
            {
                m_nextIcon.SetActive(true);
            }
            if (upgrade)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
