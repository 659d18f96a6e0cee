/*
 * Singleton that holds an active flag and a rotation angle, both editable in the inspector.
 * InitializeEffect sets both at start-up, and the properties only store the values.
 */
using UnityEngine;

namespace President.Grid
{
    public class GridRotator : SingletonBehaviour<GridRotator>
    {
        [SerializeField]
        private bool m_active = false;

        private bool m_actualActive = false;

        public bool active
        {
            get
            {
                return m_active;
            }
            set
            {
                m_active = value;
            }
        }

        /// <summary>
        /// Range limits only the inspector slider, so the rot setter accepts any value.
        /// </summary>
        [SerializeField]
        [UnityEngine.Range(0, 90)]
        private float m_rot = 0.0f;

        public float rot
        {
            get
            {
                return m_rot;
            }
            set
            {
                m_rot = value;
            }
        }

        void Awake()
        {
        }
    }
}
