/*
 * Holds event panel state: the panels, their timing settings, the last update time and a list of
 * reserve times. Both constructors give every field a non-null starting value, with the time
 * starting at DateTime.MinValue.
 */
using System;
using System.Collections.Generic;

namespace President.Models
{
	public class EventPanelDataModel
	{
		[SerializableField("eventPanels","イベントパネル")]
		[Optional]
		protected List<EventPanel> m_eventPanels;
		/// <summary>
		/// Serialized under the key eventPanelTimings, not eventPanelSettings.
		/// </summary>
		[SerializableField("eventPanelTimings","イベントパネル設定")]
		[Optional]
		protected List<EventPanelSetting> m_eventPanelSettings;
		[SerializableField("eventPanelLastUpdate")]
		[Optional]
		protected DateTime m_lastEventPanelTime;
		[SerializableField("reserveTimeList")]
		[Optional]
		protected List<DateTime> m_supplyStorageTimeList;

		public EventPanelDataModel()
		{
			m_eventPanels = new List<EventPanel>();
			m_eventPanelSettings = new List<EventPanelSetting>();
			m_lastEventPanelTime = DateTime.MinValue;
			m_supplyStorageTimeList = new List<DateTime>();
		}
		
		public EventPanelDataModel(List<EventPanel> eventPanels)
		{
			// Keeps the caller's list object itself, so later changes to that list show through
			// eventPanels.
			m_eventPanels = eventPanels;
			m_eventPanelSettings = new List<EventPanelSetting>();
			m_lastEventPanelTime = DateTime.MinValue;
			m_supplyStorageTimeList = new List<DateTime>();
		}

		public List<EventPanel> eventPanels {
			get {
				return m_eventPanels;
			}
		}
		
		public List<EventPanelSetting> eventPanelSettings {
			get {
				return m_eventPanelSettings;
			}
		}

		public DateTime lastEventPanelTime {
			get {
				return m_lastEventPanelTime;
			}
		}

		public List<DateTime> supplyStorageTimeList {
			get {
				return m_supplyStorageTimeList;
			}
		}
	}
}
