/*
 * Wraps a CityLogModel for a panel, building one element view model per log entry in reverse order
 * and forwarding visit requests to OnVistFriend subscribers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using President.Models;
using Core;

namespace President.ViewModels.PanelStorage
{
    public class CityLogViewModel : ViewModel
    {
        private CityLogModel m_model = null;
        private List<CityLogElementViewModel> m_elements = new List<CityLogElementViewModel>();

        public CityLogViewModel(CityLogModel model)
        {
            m_model = model;

            foreach (var log in m_model.logs)
            {
                // Inserting at index 0 reverses the order: logs A, B, C become C, B, A.
                m_elements.Insert(0, new CityLogElementViewModel(log, this));
            }
        }

        public event Command OnClose;
        public event Command OnBanner;
        public event Action<LogModel> OnVistFriend;

        public List<CityLogElementViewModel> logs => m_elements;

        public string banner => m_model.bannerPath;

        public void OnVisit(LogModel model)
        {
            // Raises OnVistFriend with the log entry to visit.
            SafeInvokeExtensions.SafeInvoke(OnVistFriend, model);
        }
    }
}
