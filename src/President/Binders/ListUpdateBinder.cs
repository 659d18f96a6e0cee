/*
 * Updates a Scroller's list incrementally. Refresh keeps the leading run of entries whose bound
 * view models equal the new list in order and removes everything from the first mismatch on. An
 * enumerator stepped in UpdateImpl then fills in the rest one element per frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Core;
using President.ViewModels;

namespace President.Binders
{
	public class ListUpdateBinder : Binder 
	{
		[SerializeField] string m_targetPath;
		[SerializeField] GameObject m_elementPrefab;
		[SerializeField] Vector3 m_offset;
		[SerializeField] float m_size;

		private Scroller scroll;
		private IEnumerator scrollUpdateEnumerator;
		private List<ViewModel> viewObjects;
		
		public override IEnumerable<string> GetTargets ()
		{
			yield return m_targetPath;
		}

		protected override void AwakeImpl ()
		{
			scroll = GetComponent<Scroller>();
		}

		protected override void UpdateImpl ()
		{
			// Advances the fill-in by one step each update and drops the enumerator once it
			// finishes.
			if (scrollUpdateEnumerator != null && !scrollUpdateEnumerator.MoveNext()) {
				scrollUpdateEnumerator = null;
			} 
		}

		public override void Refresh ()
		{
			// Created before viewObjects is assigned, but the body runs only on the first
			// MoveNext, so it sees the list assigned below.
			scrollUpdateEnumerator = ScrollUpdate();

			object obj = GetValue(m_targetPath);
			if ((obj is IHasChildren || obj is IEnumerable) && scroll != null) {
				// If the value is not list-like, viewObjects keeps its previous value.
				viewObjects = (obj is IHasChildren ? (obj as IHasChildren).GetChildren() : (obj as IEnumerable).Cast<ViewModel>()).ToList();
			}

			// 子オブジェクトをチェックし、古い要素、変化した要素を削る
			int idx = 0;
			 
			List<GameObject> toDelete = new List<GameObject>();
			foreach(GameObject ch in scroll.GetObjects()) {
				// Example: with entries bound to A,B,C and a new list A,X,C, A is kept and idx
				// becomes 1. B mismatches and sets idx to -1, so C is also deleted even though it
				// would match.
				if (idx >= 0 && idx < viewObjects.Count && ch.GetComponent<BindingContext>().viewModel.Equals(viewObjects[idx])) {
					idx++;
				}else{
					toDelete.Add(ch);
					idx = -1;
				}
			}
			
			foreach(var gameObject in toDelete){
				scroll.RemoveObject(gameObject);
			}
		}

		IEnumerator ScrollUpdate()
		{
			if (viewObjects != null) {
				Queue<GameObject> existObjects = new Queue<GameObject>(scroll.GetObjects());				
				for (int i = 0; i < viewObjects.Count; i++) {
					if (existObjects.Any()) {
						GameObject element = existObjects.Dequeue();
						// Active leftovers are the kept prefix, already bound to the right view
						// model, so they are skipped.
						if (element.activeInHierarchy) {
							continue;
						}
						
						element.GetComponent<BindingContext>().SetViewModel(viewObjects[i]);
						element.SetActive(true);
						// Yields after each bound or added element, spreading the work over
						// frames.
						yield return 0;
					}else{
						GameObject element = scroll.AddObjectWithoutResetPosition(m_elementPrefab, 
						                                                          m_size,
						                                                          m_offset);
						element.GetComponent<BindingContext>().SetViewModel(viewObjects[i]);
						yield return 0;
					}
				}
			}
		}
	}
}
