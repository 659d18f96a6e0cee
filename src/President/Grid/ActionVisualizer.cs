using UnityEngine;
using President.Models;

namespace President.Grid
{
    /// <summary>
    /// Keeps the session whose actions the grid shows; GridFacade hands it each session it opens.
    /// </summary>
    public class ActionVisualizer : MonoBehaviour
    {
        public Session session { get; private set; }

        public void SetSession(Session session)
        {
            this.session = session;
        }
    }
}
