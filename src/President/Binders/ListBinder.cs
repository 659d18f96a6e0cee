/*
 * Reconciles a Scroller's entries with a list of view models read from m_targetPath on each
 * Refresh. Existing entries are reused in scroll order and given the next view model, extra view
 * models get new entries, and leftover entries are removed. In the plain path each entry is an
 * m_elementPrefab instance. In the DynamicScrollContent path each entry is a tab whose child page
 * is taken from PrefabCache when the tab is created and returned when it is deleted. With
 * m_postpone, processing waits in a coroutine while the parent Panel is Showing or Appearing.
 */
using Core;
using President.ViewModels;
using President.Views;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Binders
{
	public class ListBinder : Binder 
	{
		[SerializeField] string m_targetPath;
		[SerializeField] GameObject m_elementPrefab;
		[SerializeField] float m_size;
		[SerializeField] bool m_reposition;

		[Header("PrefabCacheを使う")]
		[SerializeField] bool m_useDynamicScrollContent;
		[Header("PrefabCacheをAcquireするためのバウンディングボックス")]
		[SerializeField] Rect m_dscRect;
		[SerializeField] Vector3 m_offset = Vector3.zero;

		[SerializeField][Header("アニメーション中はPrefabを生成しない")] bool m_postpone;

		Panel m_panel;
		
		/// <summary>
		/// m_panel is assigned only when the DynamicScrollContent path is enabled, so the postpone
		/// check in ProcessObjects never triggers in the plain path.
		/// </summary>
		protected override void AwakeImpl ()
		{
			// DSCオブジェクトが開放されたときにタブにタブコンテンツが残っている場合は、
			// Monoとして直接ゲームオブジェクトはDestroyできないのでポインタを解放する処理を行う。 -> Register to Panel.PanelDiscard

			if (m_useDynamicScrollContent) {
				// 解放後に使わないように親からPanelを取る。
				Panel panel = GetComponentInParent<Panel> ();
				panel.PanelDiscard += OnDiscardPanel;
				m_panel = panel;
			}
		}

		/// <summary>
		/// Called through Panel.PanelDiscard and makes the sibling Scroller discard its entries.
		/// </summary>
		void OnDiscardPanel()
		{
			Scroller scroller = GetComponent<Scroller> ();
			scroller.Discard ();
		}

		public override IEnumerable<string> GetTargets ()
		{
			yield return m_targetPath;
		}
		
		/// <summary>
		/// Yields one frame at a time until the panel leaves Showing/Appearing or is destroyed. It
		/// then re-enters ProcessObjectsWithDsc, which checks the status again before doing the
		/// work.
		/// </summary>
		IEnumerator PostponeProcessObjectsWithDsc(List<ViewModel> objects){
			
			while(m_panel && (m_panel.Status == Panel.PanelStatus.Showing || m_panel.Status == Panel.PanelStatus.Appearing)){
				yield return 0;
			}
			
			ProcessObjectsWithDsc(objects);
		}
		
		void ProcessObjectsWithDsc(List<ViewModel> objects){

			if (m_postpone && m_panel) {
				if (m_panel.Status == Panel.PanelStatus.Showing || m_panel.Status == Panel.PanelStatus.Appearing) {
					StartCoroutine (PostponeProcessObjectsWithDsc (objects));
					return;
				}
			}
		
			Scroller scroller = GetComponent<Scroller> ();
			
			// Existing entries are matched to view models by position. For example, with 3 entries
			// and 5 view models, the first 3 are rebound and 2 are added. With 5 entries and 2
			// view models, 2 are rebound and the last 3 are removed.
			Queue<GameObject> existObjects = new Queue<GameObject> (scroller.GetObjects ());
			
			foreach (var obj in objects) {
				if (existObjects.Any ()) {
					var element = existObjects.Dequeue ();

					// 見た目は同じ、DSCをキャッシュするだけなので、既に存在しているのはViewModelだけ更新して先に進んで良い。
					var dsc = element.GetComponent<DynamicScrollContent>();
					// Only the tab's context changes here; the render callback below pushes it
					// into the page's BindingContext when the tab renders.
					dsc.context = obj;				
				} else {
					// DSCを取得して、コンテンツ部に全て放り込む。
					// DSCをリサイクルするので、DSC自体は生成し直さない。
					var dscTab = DynamicScrollContent.Acquire(
						LayerMask.NameToLayer("GameUI"),
						"DSC",
						m_dscRect,
						obj,
						tabGo => {},
						tabGo =>
						{
							// on create

							var go = (GameObject)Singleton<PrefabCache>.Instance.Acquire(m_elementPrefab);
							go.SetActiveWeak(true);

							// The page is parented under the tab with an identity local transform,
							// so it sits exactly at the tab's origin.
							go.transform.parent = tabGo.transform;
							go.transform.localPosition = Vector3.zero;
							go.transform.localScale = Vector3.one;
							go.transform.localRotation = Quaternion.identity;

							// The page is bound to the context that Acquire stored on the tab,
							// which is the view model passed in as obj.
							go.GetComponent<BindingContext> ().SetViewModel (tabGo.GetDynamicScrollContext() as ViewModel);

						},
						tabGo =>
						{
							// on delete

							var page = tabGo.transform.GetChild(0).gameObject;
							Singleton<PrefabCache>.Instance.Release(page);
							page.transform.parent = Singleton<PrefabCache>.Instance.invalidObjectRoot;
							page.SetActiveWeak(false);
						},
						tabGo =>
						{
							// on render

							if(tabGo.transform.childCount > 0){
								var tab = tabGo.transform.GetChild(0).gameObject;
								if (tab.activeInHierarchy) {
									tab.GetComponent<BindingContext> ().SetViewModel (tabGo.GetDynamicScrollContext() as ViewModel);
								}

							}
						});
					
					
					// The tab is added with the current scroll position kept.
					scroller.AddClonedObjectWithoutResetPosition (dscTab.gameObject, m_size, m_offset);
				}
			}
			
			// Entries left in the queue had no matching view model in the new list.
			while (existObjects.Any ()) {
				scroller.RemoveObject (existObjects.Dequeue ());
			}
 			
		}

		IEnumerator PostponeProcessObjects(List<ViewModel> objects){

			while(m_panel && (m_panel.Status == Panel.PanelStatus.Showing || m_panel.Status == Panel.PanelStatus.Appearing)){
				yield return 0;
			}

			ProcessObjects(objects);
		}

		void ProcessObjects(List<ViewModel> objects)
		{

			if (m_postpone && m_panel) {
				if (m_panel.Status == Panel.PanelStatus.Showing || m_panel.Status == Panel.PanelStatus.Appearing) {
					StartCoroutine (PostponeProcessObjects (objects));
					return;
				}
			}


			Scroller scroller = GetComponent<Scroller>();

			Queue<GameObject> existObjects = new Queue<GameObject>(scroller.GetObjects());
		
			foreach(var obj in objects) {
				if (existObjects.Any()) {
					var element = existObjects.Dequeue();
					
					if(m_useDynamicScrollContent){
						element.transform.GetChild(0).GetComponent<BindingContext>().SetViewModel(obj);						
					}else{
						element.GetComponent<BindingContext>().SetViewModel(obj);						
					}
				}else{
					// New elements come straight from m_elementPrefab, and the scroll position is
					// kept.
					var element = scroller.AddObjectWithoutResetPosition(m_elementPrefab, m_size, m_offset);
					element.GetComponent<BindingContext>().SetViewModel(obj);						
				}
			}
			while (existObjects.Any()) {
				scroller.RemoveObject(existObjects.Dequeue());
			}
		}
		
		public override void Refresh ()
		{
			object obj = GetValue(m_targetPath);
			Scroller scroller = GetComponent<Scroller>();
			// Nothing happens unless the value is list-like and a Scroller is present.
			// IHasChildren is tested first, so a value implementing both interfaces uses
			// GetChildren. Cast<ViewModel> throws if an element is not a ViewModel.
			if ((obj is IHasChildren || obj is IEnumerable) && scroller != null) {
				if(m_useDynamicScrollContent){
					ProcessObjectsWithDsc(obj is IHasChildren ? (obj as IHasChildren).GetChildren().ToList() : (obj as IEnumerable).Cast<ViewModel>().ToList());
				}else{
					ProcessObjects(obj is IHasChildren ? (obj as IHasChildren).GetChildren().ToList() : (obj as IEnumerable).Cast<ViewModel>().ToList());
				}
				// The optional layout pass runs in the same call, right after processing was
				// started.
				if (m_reposition) {
					scroller.Reposition();
				}
			}
		}
	}
}
