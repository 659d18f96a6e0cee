/*
 * Panel that only exposes its BindingContext's view model as OverlookViewModel, or null if it is
 * another type.
 */
using President.ViewModels;
using President.Views;
using UnityEngine;

[UnselectGrid]
[DontLockGridInput]
[DontUseBlur]
public class PanelOverlook : Panel
{
    public OverlookViewModel viewModel { get { return GetComponent<President.Binders.BindingContext>().viewModel as OverlookViewModel; } }
}
