using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.ViewModels;

namespace President.Views
{
	/// <summary>
	/// Opens the panels by name: the prefab "Panels/&lt;name&gt;" is loaded from Resources,
	/// instantiated under this object, given its view model and shown on the next frame. It keeps the panels on
	/// screen in the order they were opened; while it is locked (loading) the panels marked
	/// IgnoreWhenNotReady are not shown.
	/// </summary>
	public class PanelManager : SingletonBehaviour<PanelManager>, ILockable
	{
		private Locker m_locker = new Locker().SetLabel("PanelManager");
		private Locker m_globalLock = new Locker().SetLabel("PanelManager.GlobalLock");
		private Locker m_elementAnimatingLock = new Locker().SetLabel("PanelManager.ElementAnimatingLock");
		private List<Panel> m_panels = new List<Panel>();

		Locker ILockable.locker { get { return m_locker; } }

		public Locker GlobalLock { get { return m_globalLock; } }

		public Locker ElementAnimatingLock { get { return m_elementAnimatingLock; } }

		public event Action<Panel> OnPanelShow = (panel) => { };

		public bool IsForcedBlur { get; set; }

		public bool IsReadyForShow
		{
			get { return !m_locker.isLocked; }
		}

		public bool IsShowing
		{
			get { return showingPanels.Any(); }
		}

		public bool NeedBlur
		{
			get { return IsForcedBlur || showingPanels.Any(x => x.needBlur); }
		}

		private IEnumerable<Panel> showingPanels
		{
			get
			{
				m_panels.RemoveAll(x => x == null || !x.isAvailable);
				return m_panels;
			}
		}

		public T Show<T>(string name) where T : Panel
		{
			return Show<T>(name, null, Panel.Layer.NORMAL, null);
		}

		public T Show<T>(string name, ViewModel model) where T : Panel
		{
			return Show<T>(name, model, Panel.Layer.NORMAL, null);
		}

		public T Show<T>(string name, ViewModel model, Panel.Layer layer) where T : Panel
		{
			return Show<T>(name, model, layer, null);
		}

		public T Show<T>(string name, Action<T> initializer) where T : Panel
		{
			return Show<T>(name, null, Panel.Layer.NORMAL, initializer);
		}

		private T Show<T>(string name, ViewModel model, Panel.Layer layer, Action<T> initializer) where T : Panel
		{
			var prefab = Resources.Load("Panels/" + name, typeof(GameObject)) as GameObject;
			if (prefab == null)
			{
				Debug.LogError("panel not found: Panels/" + name);
				return null;
			}

			// The attributes of the prefab's own panel class decide whether it may appear now.
			var prefabPanel = prefab.GetComponent<Panel>();
			var attributes = prefabPanel != null
				? prefabPanel.GetType().GetCustomAttributes(typeof(PanelAttribute), true).Cast<PanelAttribute>().ToArray()
				: new PanelAttribute[0];
			if (attributes.Any(x => !x.canPresent))
			{
				return null;
			}

			var go = (GameObject)Instantiate(prefab);
			go.name = name;
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;

			var panel = go.GetComponent<T>();
			panel.layer = layer;

			if (model != null)
			{
				var context = go.GetComponent<Binders.BindingContext>();
				if (context != null)
				{
					context.SetViewModel(model);
				}
			}

			if (initializer != null)
			{
				initializer(panel);
			}

			foreach (var attribute in attributes)
			{
				attribute.Apply(panel);
			}

			m_panels.Add(panel);
			StartCoroutine(ShowOnNextFrame(panel));

			return panel;
		}

		/// <summary>
		/// The panel is shown on the frame after it was made, once its Start has run, so the caller
		/// of Show has subscribed to its PanelShowing by then; one hidden before that is not shown.
		/// </summary>
		private IEnumerator ShowOnNextFrame(Panel panel)
		{
			yield return null;
			if (!panel.isAvailable)
			{
				yield break;
			}
			panel.Show();
			OnPanelShow(panel);
		}

		public Panel GetPanel(string name)
		{
			return showingPanels.LastOrDefault(x => x.name == name);
		}

		public bool HasPanel(string name)
		{
			return GetPanel(name) != null;
		}

		/// <summary>
		/// Hides the panel opened last, unless it is the given base panel; true when one was
		/// hidden.
		/// </summary>
		public bool HideShowingPanel(Panel basePanel)
		{
			var panel = showingPanels.LastOrDefault();
			if (panel == null || panel == basePanel)
			{
				return false;
			}
			panel.Hide();
			return true;
		}
	}
}
