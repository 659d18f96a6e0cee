/*
 * Keeps one field-range marker per user, keyed by UserModel. The first RegisterMarker creates and
 * colors the marker, later calls move and reshape it, and every call refreshes its timestamp.
 * LateUpdate drops markers left untouched for more than 30 seconds. Timeout, UnregisterMarker and
 * destruction all unlock the building and destroy the field's GameObject.
 */
using UnityEngine;
using President.Models;
using System.Collections.Generic;
using System.Linq;

namespace President.Grid {
	public class MarkerController : MonoBehaviour {

		public class MarkerEntry {

			public UserModel user;
			public FieldRange field;
			public float lastManipulatedAt;
			public Building building;

			public MarkerEntry(Building building) {
				this.building = building;
			}

			/// <summary>
			/// Locks the building's temporary movement for as long as the marker exists. Release
			/// undoes the lock, and a null building skips both.
			/// </summary>
			public void Use() {
				if (building) {
					building.GetComponent<BuildingOwnerColorController>().temporaryMovingLocker.Lock();
				}
			}

			public void Release() {
				if (building) {
					building.GetComponent<BuildingOwnerColorController>().temporaryMovingLocker.Unlock();
				}
			}

		}

		Dictionary<UserModel, MarkerEntry> m_markers = new Dictionary<UserModel, MarkerEntry>();

		void AddMarker(MarkerEntry entry) {
			m_markers[entry.user] = entry;
		}

		void RemoveMarker(MarkerEntry entry) {
			if (m_markers.ContainsKey(entry.user)) {
				m_markers.Remove(entry.user);
			}
		}

		void LateUpdate() {
			// Takes a snapshot with ToList so that RemoveMarker can change the dictionary during
			// the loop.
			foreach (var entry in m_markers.Values.ToList()) {
				if (Time.time - entry.lastManipulatedAt > 30f) {
					RemoveMarker(entry);
					entry.Release();
					Destroy(entry.field.gameObject);
				}
			}
		}

		public void RegisterMarker(UserModel user, Vector2 pos, Vector2 shape, Color color, Building building = null) {

			FieldRange field = null;
			// For an existing user, only position and shape change, and the color and building of
			// this call are ignored.
			if (m_markers.ContainsKey(user)) {
				field = m_markers[user].field;
			} else {
				var entry = new MarkerEntry(building);
				entry.Use();
				entry.user = user;
				entry.field = GetComponent<GridFacade>().CreateFieldRange(pos, shape);
				field = entry.field;
				field.color = color;
				field.Blink(0.5f);
				AddMarker(entry);
			}
			field.SetPosition(pos);
			field.Show(shape, false);

			m_markers[user].lastManipulatedAt = Time.time;
		}

		void OnDestroy() {
			foreach (var entry in m_markers.Values) {
				entry.Release();
				Destroy(entry.field.gameObject);
			}
			m_markers.Clear();
		}

		/// <summary>
		/// Runs the same cleanup as destruction. Because the dictionary is cleared, a second call
		/// does nothing more.
		/// </summary>
		public void Dispose() {
			OnDestroy();
		}

		public void UnregisterMarker(UserModel user) {
			if (m_markers.ContainsKey(user)) {
				var entry = m_markers[user];
				entry.Release();
				Destroy(entry.field.gameObject);
				m_markers.Remove(user);
			}
		}
	}
}
