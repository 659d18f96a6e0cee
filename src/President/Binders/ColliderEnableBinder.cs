/*
 * Turns the collider on this object on or off from a bool value, with an option to invert it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace President.Binders
{
    public class ColliderEnableBinder : Binder
    {
        [SerializeField]
        string m_targetPath;
        [SerializeField]
        bool m_reverse;
        Collider m_collider;

        override public IEnumerable<string> GetTargets()
        {
            yield return m_targetPath;
        }

        protected override void AwakeImpl()
        {
            m_collider = GetComponent<Collider>();
        }

        /// <summary>
        /// Only the path changes here; nothing is refreshed by this call.
        /// </summary>
        public void Set(string path)
        {
            m_targetPath = path;
        }

        override public void Refresh()
        {
            var isShow = this.GetValue<bool>(m_targetPath);
            // The XOR applies the inversion: with m_reverse true, a true value disables the
            // collider and a false value enables it.
            m_collider.enabled = isShow ^ m_reverse;
        }
    }
}
