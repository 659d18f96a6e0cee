/*
 * Shows one visitor model under modelParent and sends button taps for avatar, skin and cloth
 * choices to the VisitorSettingViewModel. That view model is found through the BindingContext on
 * this object. SetModel replaces any model already shown. Once DestroyModelRoot has run, SetModel
 * destroys each visitor passed to it instead of showing it.
 */
using UnityEngine;
using President;
using President.Grid;
using President.ViewModels;

public class VisitorSettingPanel : Panel {

	[SerializeField] private Transform modelParent;
	public Visitor m_model;

	public Spinner AvatarSpinner;
	public Spinner SkinColorSpinner;
	public Spinner ClothColorSpinner;
	
	/// <summary>
	/// The field is cleared so that later SetModel calls see no parent and discard their visitor.
	/// </summary>
	public void DestroyModelRoot()
	{
		Destroy(modelParent.gameObject);
		modelParent = null;
	}
	
	public void SetModel(Visitor visitor)
	{
		// When there is nowhere to show the visitor, it is destroyed so that it does not stay
		// orphaned in the scene.
		if (modelParent == null)
		{
			Destroy(visitor.gameObject);
			return;
		}
		
		// Old children are removed so that only the new visitor is left under the parent.
		foreach (Transform t in modelParent.transform)
		{
			Destroy(t.gameObject);
		}
		
		visitor.transform.parent = modelParent;
		visitor.transform.localPosition = Vector3.zero;
		visitor.transform.localRotation = Quaternion.identity;
		visitor.transform.localScale = Vector3.one;
		// The layer is set on the whole hierarchy, so child renderers change layer as well.
		visitor.gameObject.SetLayerRecursively(LayerManager.GameUI);
		
		// The visitor is put into its idle state after being placed.
		visitor.stateManager.Enter<VisitorIdle>();
	}
	protected void OnTapAvatar(Button b)
	{
		// The view model is looked up on every tap. If it is missing or of another type, the tap
		// is ignored.
		var viewModel = GetComponent<President.Binders.BindingContext>().viewModel as VisitorSettingViewModel;
		if (viewModel != null)
		{
			// The avatar index comes from the SpinnerItem on the tapped button's object.
			viewModel.GoToAvatar(b.gameObject.GetComponent<SpinnerItem>().index);
		}
	}

	/// <summary>
	/// Each remaining handler ignores its button and forwards one step call to the view model.
	/// </summary>
	protected void GoNextAvatar(Button b)
	{
		var viewModel = GetComponent<President.Binders.BindingContext>().viewModel as VisitorSettingViewModel;
		if (viewModel != null)
		{
			viewModel.GoNextAvatar();
		}
	}

	protected void GoBackAvatar(Button b)
	{
		var viewModel = GetComponent<President.Binders.BindingContext>().viewModel as VisitorSettingViewModel;
		if (viewModel != null)
		{
			viewModel.GoBackAvatar();
		}
	}

	protected void GoNextSkin(Button b)
	{
		var viewModel = GetComponent<President.Binders.BindingContext>().viewModel as VisitorSettingViewModel;
		if (viewModel != null)
		{
			viewModel.GoNextSkin();
		}
	}

	protected void GoBackSkin(Button b)
	{
		var viewModel = GetComponent<President.Binders.BindingContext>().viewModel as VisitorSettingViewModel;
		if (viewModel != null)
		{
			viewModel.GoBackSkin();
		}
	}

	protected void GoNextCloth(Button b)
	{
		var viewModel = GetComponent<President.Binders.BindingContext>().viewModel as VisitorSettingViewModel;
		if (viewModel != null)
		{
			viewModel.GoNextCloth();
		}
	}

	protected void GoBackCloth(Button b)
	{
		var viewModel = GetComponent<President.Binders.BindingContext>().viewModel as VisitorSettingViewModel;
		if (viewModel != null)
		{
			viewModel.GoBackCloth();
		}
	}
}
