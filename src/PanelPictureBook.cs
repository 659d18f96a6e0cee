/*
 * Picture book panel that asks its bound view model to advertise new items once more than 60
 * frames have passed since the last notice.
 */
using UnityEngine;
using President;
using President.Views;
using President.ViewModels;

[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelPictureBook : Panel
{
	private int m_lastAdvertiseFrame = 0;

	private void Close()
	{
		Hide();
	}

	protected override void Update()
	{
		base.Update();

		// 常に新着が連絡されなくなるのを防ぐため、60フレーム毎に連絡する
		if (Time.frameCount - m_lastAdvertiseFrame > 60) {
			global::President.Binders.BindingContext context = GetComponent<global::President.Binders.BindingContext>();
			PictureBookViewModel viewModel = (PictureBookViewModel)context.viewModel;
			if (viewModel != null) {
				viewModel.AdvertiseNewItem();
				// The counter resets only after a call, so a null view model is retried every
				// frame.
				m_lastAdvertiseFrame = Time.frameCount;
			}
		}
	}
}
