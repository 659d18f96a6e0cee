/*
 * Shows one in-app notification at a time, together with a Visitor built from the notification's
 * passport. Set replaces the notification, destroys any previous Visitor and starts Visitor.Create
 * with a callback. isReady becomes true only when the callback belonging to the latest Set call
 * arrives.
 */
using UnityEngine;
using President.Models;
using President.Grid;

namespace President.ViewModels
{
    public class InAppNotificationViewModel : ViewModel
    {
        /// <summary>
        /// Generation counter: each Set increments it, so callbacks from earlier Set calls can be
        /// recognised and ignored.
        /// </summary>
        int m_context;
        Visitor m_visitor;
        /// <summary>
        /// Starts with a NoneInAppNotificationModel rather than null.
        /// </summary>
        IInAppNotification m_notification = new NoneInAppNotificationModel();
        bool m_isReady = false;

        public InAppNotificationViewModel(){ }

        public bool isReady {
            get {
                return m_isReady;
            }
        }

        public bool isMale
        {
            get { return m_notification.GetPassport().passportId == 1; }
        }

        public string message
        {
            get { return m_notification.GetMessage(); }
        }

        public Visitor visitor
        {
            get { return m_visitor; }
        }

        public bool isTouchable
        {
            get
            {
                if(m_notification == null || Session.current == null){
                    return false;
                }
                return m_notification.IsTouchable(Session.current);
            }
        }

        public void Set(IInAppNotification notification){
            m_notification = notification;

            if(m_visitor != null){
                GameObject.Destroy(m_visitor.gameObject);
            }

            m_context++;
            int ctx = m_context;
            m_isReady = false;
                        
            m_visitor = Visitor.Create(notification.GetPassport(), (x, y, z) => OnCreateVisitor(ctx, x, y, z));
            // Places the new Visitor 100000 units along negative x from its parent's origin.
            m_visitor.transform.localPosition = Vector3.left * 100000f;
                        
            SetDirty();
        }
        
        void OnCreateVisitor(int context, Visitor visitor, MultiAssetBundleHolder holder, bool ret){
            // A callback from an earlier Set still marks the view model dirty but does not set
            // isReady.
            if (context == m_context) {
                m_isReady = true;
            }
            SetDirty();
        }  
    }
}
