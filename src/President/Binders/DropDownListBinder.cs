/*
 * Rebuilds this object's DropDownList from the collection at the target path, adding one element
 * prefab per ViewModel and binding it. Other values, or a missing DropDownList, leave the list
 * untouched.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using President.ViewModels;

namespace President.Binders
{
	public class DropDownListBinder : Binder {
	
		[SerializeField]
		private string		m_targetPath;
	
		[SerializeField]
		private GameObject	m_elementPrefab;
	
		public override IEnumerable<string>	GetTargets ()
		{
			yield return m_targetPath;
		}
	
		public override void Refresh ()
		{
			object value	= GetValue(m_targetPath);
			DropDownList	dropDown		= GetComponent<DropDownList>();
			if (value is IHasChildren || value is IEnumerable) {
				if (dropDown != null) {
					List<ViewModel> children;
	
					// IHasChildren wins when a value is both; a plain IEnumerable must hold only
					// ViewModels, or Cast throws.
					if (value is IHasChildren) {
						children = (value as IHasChildren).GetChildren().ToList();
					} else {
						children = (value as IEnumerable).Cast<ViewModel>().ToList();
					}
	
					dropDown.Clear();
					foreach (ViewModel vm in children) {
						dropDown.Add<BindingContext>(m_elementPrefab).SetViewModel(vm);
					}
				}
			}
		}
	}
}
