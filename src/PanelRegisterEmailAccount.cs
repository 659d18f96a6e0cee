/*
 * Binds an AdvancedRegistrationViewModel to this panel and manages a question list: opening the
 * list shows it and plays every tweener, and selecting a question in the view model, or binding a
 * new view model, hides it.
 */
using UnityEngine;
using President;
using President.Views;
using President.ViewModels;
using President.Binders;
using President.Tweening;

[UnselectGrid()]
public class PanelRegisterEmailAccount : BasicPanel {

	[SerializeField]
	private GameObject questionList;
	[SerializeField]
	private Tweener[] tweeners;

	public void SetViewModel( AdvancedRegistrationViewModel viewModel ) {
		viewModel.OnSelectQuestion += ( arg ) => {
			OnCloseQuestionList();
		};
		GetComponent<BindingContext>().SetViewModel( viewModel );

		OnCloseQuestionList();
	}

	void OnOpenQuestionList() {
		questionList.SetActive( true );
		foreach ( var tweener in tweeners ) {
			tweener.Play();
		}
	}

	void OnCloseQuestionList() {
		questionList.SetActive( false );
	}

}
