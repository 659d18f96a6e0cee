/*
 * Presents a building's buyout price, duration, name, icon and resource outputs as display values,
 * reading each from the wrapped model on every access.
 */
using UnityEngine;
using System;
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{    
    public class BuyoutViewModel : BasicViewModel
    {        
        /// <summary>
        /// The empty delegate lets the event be raised without a null check.
        /// </summary>
        public event Command OnStart = delegate {};
        private BuildingModel m_model;
        private float m_timeRate;

        public BuyoutViewModel (BuildingModel model)
        {
            m_model = model;

            var speedBase = 1f;
            var streetModifier = 1f;
            // Both factors are 1, so buyout durations are currently shown unscaled.
            m_timeRate = speedBase * streetModifier;
        }

        public BuildingModel model
        {
            get { return m_model; }
            set { m_model = value; }
        }
        public string price { get { return model.buyoutPrice.coin.ToString(); }}
        public string time 
        { 
            get 
            { 
            TimeSpan span = model.GetBuyoutTime().Mul(m_timeRate);
            // The scaled span becomes a DateTime's ticks and prints as a clock time, e.g. 90
            // minutes gives "01:30:00".
            return new DateTime(span.Ticks).ToString("HH:mm:ss");
            }
        }
        public string name { get {return model.def.name; }}   
        public string power { get {return model.GetElectricity().ToString(); } }
        public string water { get {return model.GetWater().ToString(); } }   
        public string coin  { get {return model.GetIncreaseCoin().ToString(); } } 
        public SpriteRepresentation image { get { return model.def.icon; }}
    }
}
