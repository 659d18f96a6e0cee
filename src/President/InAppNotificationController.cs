/*
 * Queues in-app notifications and shows them one at a time. Update dequeues the next one only
 * while Main is ready and nothing is showing. Process locks m_processing and runs _Process, which
 * slides the banner in, holds it, slides it out and pauses; the finalizer passed to
 * StartCoroutineWithFinalizer then unlocks. While the lock is held, a tap on a touchable
 * notification asks for confirmation and then either calls GoToSingle or enters the visit state
 * for the notifying user. Turning notifications off in settings empties the queue on every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President.Tweening;
using President.App;
using President.ViewModels;
using President.App.MainStates;
using President.Binders;
using President.Models;
using Core;

namespace President {
	public class InAppNotificationController : SingletonBehaviour<InAppNotificationController> {
		[SerializeField]
		Transform m_notificationTransform;

		[SerializeField]
		TextMesh m_text;

		[SerializeField, Header("フェードイン"), Tooltip("フェードインにかける時間")]
		float m_fadeInDuration;
		[SerializeField, Tooltip("フェードインの関数")]
		EaseType m_fadeInType;

		[SerializeField, Tooltip("フェードアウトにかける時間"), Header("フェードアウト")]
		float m_fadeOutDuration;
		[SerializeField, Tooltip("フェードアウトの関数")]
		EaseType m_fadeOutType;

		[SerializeField, Header("表示"), Tooltip("表示時間")]
		float m_stayDuration;

		[SerializeField, Tooltip("表示完了後の待機時間")]
		float m_endStayDuration;

		[SerializeField, Tooltip("隠れている状態のY座標")]
		float m_fromY;
		[SerializeField, Tooltip("表示されている状態のY座標")]
		float m_toY;

		/// <summary>
		/// Held for the whole display of one notification. Update starts the next notification only
		/// when this is unlocked, and OnTap acts only while it is locked.
		/// </summary>
		Locker m_processing = new Locker().SetLabel("notification");

		Queue<IInAppNotification> m_queue = new Queue<IInAppNotification>();

		IInAppNotification m_current;

		InAppNotificationViewModel m_viewModel;

		void Awake() {
			m_viewModel = new InAppNotificationViewModel();
			GetComponent<BindingContext>().SetViewModel(m_viewModel);
		}

		public void Notify(IInAppNotification notif) {
			// Stamped at enqueue time, so Update can drop entries that waited longer than SkipTime
			// before their turn.
			notif.notifiedAt = TimeProvider.time;
			m_queue.Enqueue(notif);
		}

		static readonly System.TimeSpan SkipTime = System.TimeSpan.FromSeconds(30);

		protected void OnTap() {
			if (m_processing.isLocked) {
				var mainState = SingletonBehaviour<Main>.Instance.GetState();
				var notif = m_current as InAppNotificationModel;

				if (!notif.IsTouchable(Session.current)) {
					return;
				}

				var message = GameString.GetString(notif.ShouldReturn() ? Message.Common_msg.IN_APP_NOTIFICATION_RETURN_CONFIRM : Message.Common_msg.IN_APP_NOTIFICATION_VISIT_CONFIRM);
				GameUI.Instance.ShowConfirmPanel(string.Format(message, (string)notif.name), () => {
					// マイページに戻る
					if (notif.ShouldReturn()) {
						mainState.GoToSingle();
					}
					else {
						// A visit requires compatibility with notif.acv; otherwise the
						// update-required panel is shown and no state is entered.
						if (!VersionContext.IsApplicationCompatibleWith(notif.acv)) {
							mainState.ShowUpdateRequiredPanel(() => {
							});
							return;
						}

						mainState.Enter<VisitFriendConnectionState>(s => {
							s.SetUserModel(new UserRelationshipModel(notif.userId, notif.region), false, false);
						});
					}
				}, () => {});
			}
		}

		void Update() {
			if (!SingletonBehaviour<Main>.Instance.settingModel.enableInAppNotification) {
				while(m_queue.Count > 0) {
					m_queue.Dequeue();
				}
			}

			if (SingletonBehaviour<Main>.Instance.isReadyForNotify && !m_processing.isLocked && m_queue.Count > 0) {
				var next = m_queue.Dequeue();

				// あまりにも古い通知は破棄する
				if (TimeProvider.time - next.notifiedAt > SkipTime) {
					// Empties the whole queue, not only this entry, and nothing is shown on this
					// frame.
					m_queue.Clear();
					return;
				}

				Process(next);
			}
		}

		void Process(IInAppNotification notification) {
			m_processing.Lock();

			this.StartCoroutineWithFinalizer(_Process(notification), (e) => {
				m_processing.Unlock();
			});
		}

		void UpdatePosition(float f) {
			// f = 0 puts the banner at m_fromY and f = 1 at m_toY; the fade-out passes 1 - x so
			// the movement runs backwards.
			m_notificationTransform.SetLocalY(Mathf.Lerp(m_fromY, m_toY, f));
		}

		IEnumerator _Process(IInAppNotification notification) {
			// m_current keeps its value after the coroutine ends; OnTap reads it only while the
			// lock is held.
			var n = m_current = notification;
			m_viewModel.Set(n);

			// Waits at most 10 seconds for the view model, then continues to the slide-in either
			// way.
			yield return UnityUtils.WaitUntilOrTimeout(this, () => m_viewModel.isReady, 10.0f);

			// in表示
			yield return this.Tween01(m_fadeInDuration, UpdatePosition, m_fadeInType.ToMethod()).instruction;

			// m_stayDuration経過するか、通知できない状態になるまで
			yield return UnityUtils.WaitUntilOrTimeout(this, () => !Main.Instance.isReadyForNotify, m_stayDuration);

			// out表示
			yield return this.Tween01(m_fadeOutDuration, x => UpdatePosition(1.0f - x), m_fadeOutType.ToMethod()).instruction;

			// The lock is still held during this pause, which spaces out consecutive
			// notifications.
			yield return new WaitForSeconds(m_endStayDuration);
		}
	}
}
