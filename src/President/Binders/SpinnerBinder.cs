using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.ViewModels;

namespace President.Binders
{
	/// <summary>
	/// Binds the list at m_targetPath to the items of the Spinner on this object: one element
	/// (instantiated from m_elementPrefab, with a SpinnerItem) per view model, in order.
	/// </summary>
	public class SpinnerBinder : Binder
	{
		[SerializeField] string m_targetPath;
		[SerializeField] GameObject m_elementPrefab;

		List<GameObject> m_elements = new List<GameObject>();

		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}

		public override void Refresh()
		{
			var spinner = GetComponent<Spinner>();
			var obj = GetValue(m_targetPath);
			if (spinner == null || !(obj is IHasChildren || obj is IEnumerable))
			{
				return;
			}
			var viewModels = (obj is IHasChildren ? (obj as IHasChildren).GetChildren() : (obj as IEnumerable).Cast<ViewModel>()).ToList();
			for (var i = 0; i < viewModels.Count; i++)
			{
				if (i == m_elements.Count)
				{
					var element = (GameObject)Instantiate(m_elementPrefab);
					element.transform.parent = spinner.content;
					element.transform.localPosition = spinner.spacing * i;
					element.transform.localScale = Vector3.one;
					var item = element.GetComponent<SpinnerItem>() ?? element.AddComponent<SpinnerItem>();
					item.index = i;
					m_elements.Add(element);
				}
				m_elements[i].GetComponent<BindingContext>().SetViewModel(viewModels[i]);
			}
			while (m_elements.Count > viewModels.Count)
			{
				Destroy(m_elements[m_elements.Count - 1]);
				m_elements.RemoveAt(m_elements.Count - 1);
			}
		}

		/// <summary>
		/// Destroys the elements; the next Refresh makes them again.
		/// </summary>
		public void Discard()
		{
			m_elements.ForEach(Destroy);
			m_elements.Clear();
		}
	}
}
