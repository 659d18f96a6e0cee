/*
 * Polls friend status in a loop on a coroutine that starts once a logged-in user exists. Each
 * round sends a request, waits until its callback finishes or a timeout passes, and then sleeps
 * for the interval the server last returned. A successful response updates that interval, raises
 * OnFriendEvent with the events, forwards in-app notifications and queues a visitor event when one
 * is flagged. StopPolling ends the loop by stopping every coroutine on this object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using President.Models.Defs;
using Core;
using President.Models.Apis;
using President.Models;
using President.App;

namespace President
{
    public class PollingController : SingletonBehaviour<PollingController>
    {
        public event System.Action<List<FriendEventModel>> OnFriendEvent;

        public PollingController ()
        {
        }

        public void StopPolling ()
        {
            StopAllCoroutines ();
        }

        IEnumerator Start()
        {
            while (SingletonBehaviour<Main>.Instance.loginUserModel == null) yield return null;
            StartCoroutine (Polling ());
        }

        IEnumerator Polling ()
        {
            // The request callback shares this flag through the closure and clears it on both
            // failure and success, so the wait below can end early.
            bool executing;
            yield return null;
            while (true) {
                executing = true;
                var api = new PollingFriendStatus ();
                api.Request (delegate(Error e, FriendSocialModel model) {
                    if (e.hasError) {
                        executing = false;
                        return;
                    }
                    Session.current.social.interval = model.interval;

                    if (e.hasError) {
                        executing = false;
                        return;
                    }
                    SafeInvokeExtensions.SafeInvoke (OnFriendEvent, model.events);
                    foreach (var notif in model.inAppNotifications) {
                        InAppNotificationController.Instance.Notify (notif);
                    }
                    if (model.hasVisitor) {
                        SingletonBehaviour<Main>.Instance.eventQueue.Handle (new VisitorEvent ());
                    }
                    executing = false;
                });
                // If no callback arrives within wwwTimeout seconds, the loop moves on anyway.
                yield return UnityUtils.WaitUntilOrTimeout (this, () => !executing, (float)ConstantsDef.Instance.wwwTimeout.TotalSeconds);
                // After a failed request the interval keeps its previous value.
                yield return new WaitForSeconds (Session.current.social.interval);
            }
        }
    }
}
