/*
 * Clones a BindingContext prefab under this object once, subscribes to a BindingContext found from
 * this object upward, and on each refresh gives the clone the ViewModel at the target path,
 * deactivating the clone when the value is not a ViewModel.
 */
using UnityEngine;
using System.Collections.Generic;
using President.ViewModels;

namespace President.Binders
{
	public class ContextPrefabBinder : Binder {
	
		[SerializeField]
		private BindingContext		m_prefab;
	
		[SerializeField]
		private string				m_targetPath	= string.Empty;
	
		private BindingContext		m_binder;
	
		public override IEnumerable<string>	GetTargets()
		{
			yield return m_targetPath;
		}
	
		protected override void Awake()
		{
			// A second Awake call keeps the existing clone instead of instantiating another.
			if (m_binder != null) {
				return;
			}
	
			GameObject go = Instantiate(m_prefab.gameObject) as GameObject;
			if (go == null) {
				return;
			}
	
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
	
			m_binder = go.GetComponent<BindingContext>();
			m_context = m_binder.transform.parent.gameObject.GetComponentInParents<BindingContext>();
			if (m_context != null) m_context.Subscribe(this);
		}
	
		public override void Refresh()
		{
			ViewModel vm = GetValue(m_targetPath) as ViewModel;
			if (vm != null) {
	
				m_binder.SetViewModel(vm);
				m_binder.gameObject.SetActive(true);
	
			} else {
				m_binder.gameObject.SetActive(false);
			}
		}
	}
}
