/*
 * Links a BindingContext on this object to a view-model value. When the value at the target path
 * is a ViewModel, it is passed to that BindingContext and the object is shown; any other value
 * hides the object.
 */
using UnityEngine;
using System.Collections.Generic;
using President.ViewModels;

namespace President.Binders
{
	public class ContextBinder : Binder
	{
		[SerializeField]
		private string m_targetPath;

        BindingContext m_binder;

		override public IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}
        
        protected override void Awake()
		{    
            // Once the binder is cached, this guard makes a repeated Awake do nothing.
            if (m_binder != null)
            {
                return;
            }
            m_binder = GetComponent<BindingContext>();
            // The search starts from the parent so that this object's own BindingContext does not
            // subscribe to itself; this object therefore needs a parent.
            m_context = this.gameObject.transform.parent.gameObject.GetComponentInParents<BindingContext>();
            if (m_context != null)
            {
                m_context.Subscribe(this);
            }
		}

		public override void Refresh()
		{
			// The as cast treats null and non-ViewModel values as the hidden case.
			var viewModel = GetValue(m_targetPath) as ViewModel;
            if (viewModel != null)
            {
                m_binder.SetViewModel(viewModel);
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
		}
	}
}
