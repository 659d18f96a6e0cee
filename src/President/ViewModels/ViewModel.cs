using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President;
using Message;

namespace President.ViewModels
{
    /// <summary>
    /// Base of all view models. SetDirty bumps version, notifies subscribed views, then bubbles to
    /// the parent chain.
    /// </summary>
    public class ViewModel
    {
        private ViewModel m_parent;

        public ViewModel() { }

        public ViewModel(ViewModel parent) : this()
        {
            m_parent = parent;
        }

        /// <summary>
        /// Logger.
        /// </summary>
        protected static Logger logger = new Logger("president.viewmodels.viewmodel");

        /// <summary>
        /// Managed view models
        /// </summary>
        public static List<WeakReference<ViewModel>> s_viewModels = new List<WeakReference<ViewModel>>();
 
        /// <summary>
        /// A object to use lock.
        /// </summary>
        private static readonly object lockRoot = new object();

        /// <summary>
        /// Register the view model in static list.
        /// </summary>
        /// <param name="manager">Register target</param>
        public static void Add(ViewModel manager)
        {
            lock (lockRoot)
            {
                // Weak references let registration avoid keeping view models alive.
                s_viewModels.Add(new WeakReference<ViewModel>(manager));
            }
        }

        /// <summary>
        /// Remove the view model in static list.
        /// </summary>
        /// <param name="manager">Remove target</param>
        public static void Remove(ViewModel manager)
        {
            lock (lockRoot)
            {
                // Also prunes entries whose targets have been collected. The list is rebuilt
                // rather than edited in place.
                s_viewModels = s_viewModels.Where(x => x.IsAlive && x.Target != manager).ToList();
            }
        }

        /// <summary>
        /// dump view models
        /// </summary>
        public static void Dump()
        {
            Debug.Log("dump view models");
            lock (lockRoot)
            {
                foreach (var x in s_viewModels.Where(x => x.IsAlive))
                {
                    Debug.Log(string.Format("{0}", x.Target));
                }
            }
        }

        /// <summary>
        /// Variation count for dirty flag.
        /// </summary>
        public int version {private set; get;}

        /// <summary>
        /// Get the parent.
        /// </summary>
        public ViewModel parent { get { return m_parent; } }

        /// <summary>
        /// Destructor
        /// </summary>
        ~ViewModel()
        {
        }

        /// <summary>
        /// View update notifier.
        /// </summary>
        public void Subscribe(IViewModelHandler handler)
        {
            m_handlers.Add(handler);
        }

        /// <summary>
        /// View update notifier.
        /// </summary>
        public void Unsubscribe(IViewModelHandler handler)
        {
            m_handlers.Remove(handler);
        }

        /// <summary>
        /// Variation.
        /// </summary>
        public void SetDirty()
        {
            // Views can compare version to see whether anything changed since they last drew.
            ++version;

            // A handler that subscribes or unsubscribes during OnChange would invalidate this
            // enumeration.
            foreach (var handler in m_handlers)
            {
                handler.OnChange();
            }

            if (m_parent != null)
            {
                // Recursion up the chain; a parent cycle would never terminate.
                m_parent.SetDirty();
            }
        }

        /// <summary>
        /// Register the parent.
        /// </summary>
        /// <param name="parent">set to parent</param>
        public void SetParent(ViewModel parent)
        {
            m_parent = parent;
        }

        /// <summary>
        /// Dispose jobs above this view model.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// storage for view updated
        /// </summary>
        private List<IViewModelHandler> m_handlers = new List<IViewModelHandler>();
    }
}
