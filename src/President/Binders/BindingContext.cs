/*
 * Holds a view model and answers property-path lookups for the binders beneath it. Binders
 * subscribe from their Awake. The view model reports changes through OnChange, which only marks
 * the context dirty, and LateUpdate then refreshes every binder once, unless the locker is locked.
 * Lookups are cached per path, and the cache is cleared around each refresh pass and at every
 * LateUpdate. Commands are resolved by name on the view model and then on its parents until one
 * handles them.
 */
namespace President.Binders
{
	using UnityEngine;
	using System.Reflection;
	using System.Collections.Generic;
	using System.Linq;
	using President.ViewModels;
	
	public class BindingContext : MonoBehaviour, ILockable, IPrefabCacheHandler, IViewModelHandler
	{
		private ViewModel m_viewModel;
		
		private bool m_isDirty;
		
		private Locker m_locker;
		
		private List<Binder> m_binders = new List<Binder>();
		
		private Dictionary<string, object> m_cache = new Dictionary<string, object>();
		
		private static Logger logger = new Logger("ui.binder");
		
		public ViewModel viewModel
		{
			get
			{
				return m_viewModel;
			}
			set
			{
				SetViewModel(value);
			}
		}
		
		public void SetViewModel(ViewModel viewModel)
		{
			// Replacing the view model unsubscribes the old one and disposes it unless the same
			// instance is set again, so the context owns whichever view model it holds.
			if (m_viewModel != null)
			{
				m_viewModel.Unsubscribe(this);
				if (viewModel != m_viewModel) {
					m_viewModel.Dispose();
				}
			}
			m_viewModel = viewModel;
			if (m_viewModel != null)
			{
				m_viewModel.Subscribe(this);
				EmitAll();
			}
		}
		
		private static readonly BindingFlags s_bindingFlags =
			BindingFlags.Public |
			BindingFlags.NonPublic |
			BindingFlags.FlattenHierarchy |
			BindingFlags.Instance;
		
		public object GetValue(string path)
		{
			// Stored nulls are cache hits too, so a missing path is not resolved again until the
			// cache is cleared.
			if (m_cache.ContainsKey(path))
			{
				return m_cache[path];
			}
			
			var value = GetValueImpl(path);
			m_cache[path] = value;
			
			return value;
		}
		
		public virtual object GetValueImpl(string path)
		{
			if (m_viewModel == null)
			{
				return null;
			}
			
			if (path == string.Empty)
			{
				return m_viewModel;
			}
			
			var model = (object)m_viewModel;
			// A path is dot-separated property names, each optionally followed by #index into an
			// enumerable. "Items#2.name" reads Items, takes its third element, then reads that
			// element's name. A null step or an unknown property yields null.
			foreach (var value in path.Split('.'))
			{
				if (model == null) return null;
				
				var col = value.Split('#');
				
				var name = col[0];
				var t = model.GetType();
				var m = t.GetProperty(name, s_bindingFlags);
				if (m == null) {
					return null;
				}
				
				model = m.GetValue(model, null);
				
				if (col.Length > 1) {
					// A non-numeric index makes int.Parse throw, while an index past the end gives
					// null through ElementAtOrDefault.
					model = ((System.Collections.IEnumerable)model).Cast<object>().ElementAtOrDefault(int.Parse(col[1]));
				}
			}
			return model;
		}
		
		public void Subscribe(Binder binder)
		{
			m_binders.Add(binder);
			Emit(binder);
		}
		
		public void OnChange()
		{
			m_isDirty = true;
		}
		
		public void Invoke(string command)
		{
			Invoke(command, null);
		}
		
		public void Invoke(string command, object arg)
		{
			var model = m_viewModel;
			// Walks from the current view model up the parent chain and stops after the first
			// model that handles the command.
			for (var isIgnore = false; !isIgnore && model != null; isIgnore = Invoke(command, arg, model), model = model.parent) {
			}
		}
		
		private bool Invoke(string command, object arg, ViewModel viewModel)
		{
			var f = viewModel.GetType().GetField(command, s_bindingFlags);
			if (f != null)
			{
				var delegateObject = f.GetValue(viewModel);
				// A matching field is used only when it holds a CommandWithArg or a Command; any
				// other field value returns false without trying a method of the same name.
				if (delegateObject is CommandWithArg)
				{
					(delegateObject as CommandWithArg).Invoke(arg);
				}
				else if (delegateObject is Command)
				{
					(delegateObject as Command).Invoke();
				}
				else
				{
					return false;
				}
				return true;
			}
			
			var m = viewModel.GetType().GetMethod(command, s_bindingFlags);
			if (m != null)
			{
				// A null arg calls the method with no parameters, so a method that takes one
				// parameter cannot be reached with null.
				if (arg != null)
				{
					m.Invoke(viewModel, new object[]{ arg });
				}
				else
				{
					m.Invoke(viewModel, null);
				}
				return true;
			}
			
			return false;
		}
		
		private void Emit(Binder binder)
		{
			if (m_viewModel != null) {
				try {
					if (binder.enabled)
					{
						binder.Refresh();
					}
				} catch (System.Exception error) {
					using (new LoggingContext(binder))
					{
						ExceptionDebugger.DetectUnsupportedException(error);
					}
				}
			}
		}
		
		private void EmitAll()
		{
			m_cache.Clear();
			// ToList iterates over a copy, so binders that subscribe during a refresh do not
			// invalidate the loop.
			foreach (var binder in m_binders.ToList())
			{
				Emit(binder);
			}
			// Clearing the cache again after the pass keeps values read during it from serving
			// later reads.
			m_cache.Clear();
		}
		
		private void LateUpdate()
		{
			m_cache.Clear();
			if (m_isDirty)
			{
				// While locked, the dirty flag stays set, so the refresh runs at the first
				// LateUpdate after unlocking.
				if (m_locker != null && m_locker.isLocked)
				{
					return;
				}
				
				m_isDirty = false;
				EmitAll();
			}
		}
		
		public void OnRelease()
		{
			// Releasing takes the same path as destruction: the view model is unsubscribed,
			// disposed and dropped.
			OnDestroy();
		}
		
		public void SetDirty()
		{
			if (m_viewModel != null) {
				m_viewModel.SetDirty();
			}
		}
		
		private void OnDestroy()
		{
			if (m_viewModel != null)
			{
				m_viewModel.Unsubscribe(this);
				m_viewModel.Dispose();
				m_viewModel = null;
			}
		}
		
		#region ILockable Members
		
		public Locker locker
		{
			get
			{
				// The locker is created lazily on first access.
				return m_locker ?? (m_locker = new Locker());
			}
		}
		
		#endregion
	}
	
	public class BindingContextPathPrefix : BindingContext
	{
		[SerializeField]
		private string pathPrefix;
		
		public override object GetValueImpl(string path)
		{
			// The search starts at the parent transform so this context does not find itself. It
			// asks the nearest enclosing context for the prefixed path, so prefix "shop" with path
			// "items#0" reads "shop.items#0".
			var parentContext = transform.parent.GetComponentInParent<BindingContext>();
			if (parentContext != null) {
				return parentContext.GetValue(pathPrefix + "." + path);
			}
			return null;
		}
	}
}
