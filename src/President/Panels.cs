/*
 * Keeps a list of the panels opened through this object so they can be closed together. Each Show
 * overload forwards to the PanelManager singleton and records the panel it returns, and Manage
 * records a panel that was opened elsewhere. Hide with no argument closes everything recorded and
 * then forgets it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Views;
using President.ViewModels;

namespace President
{
    public class Panels
    {
        /// <summary>
        /// Kept in registration order, so the last item is the most recently shown or managed
        /// panel; the same panel can appear more than once.
        /// </summary>
        List<Panel> m_registeredPanels = new List<Panel>();

        public Panels()
        {
        }

        public void Manage(Panel panel)
        {
            m_registeredPanels.Add(panel);
        }

        public T Show<T>(string name, ViewModel model = null, Panel.Layer panelLayer = Panel.Layer.NORMAL) where T : Panel
        {
            var panel = PanelManager.Instance.Show<T>(name, model, panelLayer);
            m_registeredPanels.Add(panel);
            return panel;
        }

        public T Show<T>(string name, ViewModel model) where T : Panel
        {
            var panel = PanelManager.Instance.Show<T>(name, model);
            m_registeredPanels.Add(panel);
            return panel;
        }

        public T Show<T>(string name) where T : Panel
        {
            var panel = PanelManager.Instance.Show<T>(name);
            m_registeredPanels.Add(panel);
            return panel;
        }

        public void Hide(Panel panel)
        {
            panel.Hide();
            m_registeredPanels.Remove(panel);
        }

        public void Hide()
        {
            foreach (var p in m_registeredPanels) {
                // Panels whose isAvailable is false are not hidden, but the Clear below still
                // drops them from the list.
                if (!p.isAvailable) continue;
                p.Hide();
            }
            m_registeredPanels.Clear();
        }

        public Panel Peek()
        {
            // Returns null when nothing is registered.
            return m_registeredPanels.LastOrDefault();
        }
    }
}
