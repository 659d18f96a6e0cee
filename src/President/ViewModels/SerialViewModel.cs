/*
 * Wraps one serial-code entry for the list view, showing its name and expiration date. It keeps
 * the text the user types and sends it with the model through OnSelect.
 */
using UnityEngine;
using President.Models;
using System;

namespace President.ViewModels
{
    public class SerialViewModel : ViewModel
    {
        public event Action<SerialModel, string> OnSelect;

        private string m_inputSerial; 

        public SerialViewModel(SerialModel serial, ViewModel parent = null) : base(parent)
        {
            model = serial;
        }

        private void OnSend()
        {
            OnSelect(model, m_inputSerial);
        }

        /// <summary>
        /// The input arrives as an object and is cast to string; it is held until OnSend runs.
        /// </summary>
        private void OnInput(object input)
        {
            m_inputSerial = (string)input;
        }

        public string name
        {
            get { return model.name; }
        }

        public DateTime expirationDate
        {
            get{ return model.endDate; }
        }

        public SerialModel model { get; private set; }
    }
}
