/*
 * Keeps a list of local notifications, stored as Base64 in PlayerPrefs, and schedules them on the
 * device through Native. Initialize runs once: it loads the list, cancels every scheduled
 * notification, removes expired entries and saves. Register replaces any entry with the same id
 * and saves. PublishToNative schedules the enabled future entries plus a new
 * ThreeDaysNotification. The single and PvP categories are switched by SetSetting and both start
 * disabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using President.App;
using Core;

namespace President {
	public class LocalNotificationManager : Singleton<LocalNotificationManager> {

		static readonly string SAVE_KEY = "RumbleNotifications";

		public enum NotificationType {
			TEST                  = 0,
			MULTI_FINISH          = 1,
			NO_LOGIN_THREE_DAYS   = 2,
			ALL_COIN_FULL         = 3,
			ALL_BUILDING_COMPLETE = 4,
		}

		bool m_enableSingle = false;
		bool m_enablePvP = false;
		bool m_initialized;
		bool m_saving;

		List<LocalNotificationData> m_notifications = new List<LocalNotificationData>();

		DateTime currentTime {
			get {
				if (TimeProvider.defaultProvider != null && TimeProvider.defaultProvider.isValid) {
					return TimeProvider.time;
				}
				return DateTime.UtcNow;
			}
		}

		bool IsSingle(ILocalNotification n) {
			// Ids are read as NotificationType. An id outside the cases below, TEST included,
			// falls in neither category, so EnabledNotification rejects it.
			var type = (NotificationType)n.id;
			switch (type) {
				case NotificationType.NO_LOGIN_THREE_DAYS:
				case NotificationType.ALL_COIN_FULL:
				case NotificationType.ALL_BUILDING_COMPLETE:
					return true;
				default:
					return false;
			}
		}

		bool IsPvP(ILocalNotification n) {
			var type = (NotificationType)n.id;

			if (type == NotificationType.MULTI_FINISH) return true;

			return false;
		}

		bool EnabledNotification(ILocalNotification n) {
			if (IsSingle(n)) {
				return m_enableSingle;
			}

			if (IsPvP(n)) {
				return m_enablePvP;
			}

			return false;
		}

		/// <summary>
		/// Whether a notification alert is on screen; none is shown by this manager.
		/// </summary>
		public bool showingAlert { get; private set; }

		public void Initialize() {
			if (m_initialized) return;

			Load();
			CancelAll();
			DeleteExpiredNotifications();

			RequestSave();
			m_initialized = true;
		}

		public void SetSetting(bool enableSingle, bool enablePvP) {
			m_enableSingle = enableSingle;
			m_enablePvP = enablePvP;
		}

		void RequestSave() {
			// A request made while a save is running is ignored rather than queued.
			if (m_saving) return;

			m_saving = true;
			Main.Instance.StartCoroutine(Save());
		}

		System.Collections.IEnumerator Save() {
			Exception exception = null;
			var serialized = string.Empty;
			var processing = true;

			// Serialization runs on a worker thread. The coroutine polls the processing flag each
			// frame and writes PlayerPrefs on the main thread afterwards.
			ThreadPoolWrapper.QueueUserWorkItem((obj) => {
				try {
					var bytes = Serializer.Serialize(m_notifications);
					serialized = Convert.ToBase64String(bytes);
				}
				catch (Exception e) {
					ExceptionDebugger.DetectUnsupportedException(e);
					exception = e;
				}
				finally {
					processing = false;
				}
			});

			while (processing) yield return null;
			// On failure, the previously saved value is left unchanged.
			if (exception == null) {
				PlayerPrefs.SetString(SAVE_KEY, serialized);
			}
			
			m_saving = false;
		}

		void Load() {
			var serialized = PlayerPrefs.GetString(SAVE_KEY, string.Empty);
			if (!string.IsNullOrEmpty(serialized)) {
				try {
					var bytes = Convert.FromBase64String(serialized);
					m_notifications = Serializer.Deserialize<List<LocalNotificationData>>(bytes);
				} catch (Exception e) {
					ExceptionDebugger.DetectUnsupportedException(e);
					PlayerPrefs.DeleteKey(SAVE_KEY);
					m_notifications = new List<LocalNotificationData>();
				}

			}
		}

		public void Register(ILocalNotification notification) {
			if (notification == null) return;

			// Keeps at most one entry per id; the newest registration wins.
			m_notifications.RemoveAll(x => x.id == notification.id);
			m_notifications.Add(new LocalNotificationData(notification));

			RequestSave();
		}

		public void PublishToNative() {
			DeleteExpiredNotifications();

			var title = GameString.GetString(Message.Common_msg.LOCAL_NOTIFICATION_TITLE);

			foreach (var n in m_notifications) {
				if (!EnabledNotification(n)) continue;

				var after = GetNotificationAfterSeconds(n, currentTime);
				// Entries that are due now or already past (after <= 0) are not scheduled.
				if (after > 0) {
					Native.Instance.makeLocalNotification(n.id, after, title, n.message, n.url);
				}
			}

			var t = new ThreeDaysNotification();
			if (!EnabledNotification(t)) return;

			// Scheduled without the after > 0 check applied to the listed entries, and timed from
			// DateTime.UtcNow.
			Native.Instance.makeLocalNotification(t.id, GetNotificationAfterSeconds(t, System.DateTime.UtcNow), title, t.message, t.url);
		}

		public void CancelAll() {
			foreach (var n in m_notifications) {
				Native.Instance.cancelLocalNotification(n.id);
			}

			// The three-day reminder is not kept in the list, so it is cancelled by its fixed id.
			Native.Instance.cancelLocalNotification((int)NotificationType.NO_LOGIN_THREE_DAYS);
		}

		void DeleteExpiredNotifications() {
			// Without valid provider time, nothing is removed.
			if (!TimeProvider.defaultProvider.isValid) return;

			m_notifications.RemoveAll(x => {
				var after = GetNotificationAfterSeconds(x, TimeProvider.time);
				return after <= 0;
			});
		}

		int GetNotificationAfterSeconds(ILocalNotification notification, DateTime now) {
			// Fractions round down: 90.7 seconds left gives 90, and 0.4 gives 0, which counts as
			// expired.
			return Mathf.FloorToInt((float)(notification.invokeDate - now).TotalSeconds);
		}
	}
}
