/*
 * Every m_switchTime seconds, counted from the per-frame Update, asks the bound level-up view
 * model to refresh its skill description.
 */
using President.Models;
using President.ViewModels;
using President.Views;
using Message;
using UnityEngine;

[IgnoreWhenNotReady]
[UnselectGrid]
public class PanelBuildingLevelUp : Panel
{
	/// <summary>
	/// スイッチする時間.
	/// </summary>
	[SerializeField]
	protected float m_switchTime = 3.0f;

	private float m_time;
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	protected override void Update()
	{
		base.Update();

		// 現在の時間.
		m_time += Time.deltaTime;

		// スイッチ.
		if (m_time > m_switchTime)
		{
			// The remainder keeps the overshoot: with a 3.0 period, a total of 3.2 leaves 0.2, so
			// the cycle does not drift.
			m_time %= m_switchTime;
			var context = this.GetComponent<President.Binders.BindingContext>().viewModel as LevelUpViewModel;
			if(context != null)
			{
				context.UpdateSkillDesc();
			}
		}
	}
}
