/*
 * Base class for UI binders. On Awake it runs the subclass setup, then finds a BindingContext up
 * the parent chain and subscribes to it, which triggers an immediate Refresh. Refresh runs again
 * on enable and, when m_periodic is set, every frame. Exceptions in those calls are reported and
 * logged instead of propagated.
 */
namespace President.Binders
{
	using UnityEngine;
	using System.Collections.Generic;
	using System;
	
	public abstract class Binder : MonoBehaviour
	{
		protected static Logger logger = new Logger("ui.binder");
		
		[SerializeField]
		protected bool m_periodic = false;
		
		protected BindingContext m_context;
		
		protected virtual void Awake()
		{
			using (new LoggingContext(this))
			{
				// AwakeImpl must run before Subscribe, because Subscribe calls Refresh right away
				// and Refresh needs the components that AwakeImpl fetches.
				this.AwakeImpl();
				
				this.m_context = this.gameObject.GetComponentInParents<BindingContext>();
				if (this.m_context != null)
				{
					this.m_context.Subscribe(this);
				}
			}
		}
		
		protected virtual void AwakeImpl()
		{
		}
		
		public virtual void Refresh()
		{
		}
		
		public abstract IEnumerable<string> GetTargets();
		
		protected object GetValue(string path)
		{
			using (new LoggingContext(this))
			{
				if (m_context == null)
				{
					return null;
				}
				return m_context.GetValue(path);
			}
		}
		
		protected T GetValue<T>(string path)
		{
			using (new LoggingContext(this))
			{
				var value = m_context.GetValue(path);
				if (value == null) {
					return default(T);
				}
				// Null maps to default(T), such as false or 0. Other values go through
				// Convert.ChangeType, so an int stored at the path can be read as a bool.
				return (T)Convert.ChangeType(value, typeof(T));
			}
		}
		
		protected virtual void OnEnable()
		{
			try {
				using (new LoggingContext(this))
				{
					Refresh();
				}
			} catch (Exception error) {
				ExceptionDebugger.DetectUnsupportedException(error);
				logger.Error("{0}", error);
			}
		}
		
		private void Update()
		{
			try {
				using (new LoggingContext(this))
				{
					UpdateImpl();
					if (m_periodic)
					{
						Refresh();
					}
				}
			} catch (Exception error) {
				ExceptionDebugger.DetectUnsupportedException(error);
				logger.Error("{0}", error);
			}
		}
		
		protected virtual void UpdateImpl()
		{
		}
		
		public virtual string GetBinderName()
		{
			// Strips the namespace prefix by length, so President.Binders.BadgeBinder gives
			// BadgeBinder.
			return GetType().ToString().Substring("President.Binders.".Length);
		}
	}
	
	static class BinderExtensions {
		/// <summary>
		/// Adds the binder as a component; on an active object, Unity runs its Awake at once, which
		/// performs the context lookup and subscription.
		/// </summary>
		public static T Bind<T>(this Component c) where T : Binder { return c.gameObject.AddComponent<T>(); }
		public static T Bind<T>(this GameObject go) where T : Binder { return go.AddComponent<T>(); }
	}
}
