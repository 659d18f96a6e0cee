/*
 * Exposes a serialized TipsViewer and forwards alpha changes to it, doing nothing when no viewer
 * is assigned.
 */
using UnityEngine;

namespace President.Views
{
    public class TipsRoot : MonoBehaviour
    {
        [SerializeField]
        private TipsViewer viewer;

        public TipsViewer Viewer { get { return viewer; } }

        public void SetAlpha(float alpha)
        {
            if (viewer == null)
                return;
            viewer.SetAlpha(alpha);
        }
    }
}
