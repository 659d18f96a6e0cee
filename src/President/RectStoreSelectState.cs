/*
 * Lets the player mark a rectangle on the grid and store the buildings inside it. EnterImpl
 * creates a 2 by 2 range at the rounded camera centre, shares it with GridInput so dragging moves
 * it, switches the UI to edit mode and wires the construct buttons by method name. __OnAttept
 * collects the storable buildings under the range and hands them to GameUI.Storage. Cancel, from
 * the button or the panel, returns to InGameState, and LeaveImpl undoes the mode changes.
 */
using System.Linq;

using UnityEngine;

using President.Models;
using President.Views;
using President.Grid;


namespace President
{


    namespace App
    {


        namespace MainStates
        {
			public class RectStoreSelectState : PlayingState
			{
				private FieldRange m_range;
				private BasicPanel m_panel;

				public RectStoreSelectState() : base() {}

				protected override void EnterImpl()
				{
					var cameraPosition = SingletonBehaviour<GridCamera>.Instance.centerPos;
					// Rounds to whole grid cells, so a centre of (3.6, 7.2) becomes (4, 7).
					cameraPosition.x = Mathf.Round(cameraPosition.x);
					cameraPosition.y = Mathf.Round(cameraPosition.y);


					var size = new Vector2(2, 2); // デフォの範囲

					var rangeSelector = this.facade.CreateFieldRange(cameraPosition, size, IsPlacable);

					rangeSelector.okColor = new Color(1f, 1f, 1f, 0.5f);

					rangeSelector.UpdateState();

					// 範囲指定でレンジを渡し、ドラッグ操作で範囲を切り替えられるようにする
					this.m_range = rangeSelector.range;
					// Sharing the range lets drag input move it. LeaveImpl sets this back to null.
					SingletonBehaviour<GridInput>.Instance.moveRange = rangeSelector.range;

					GameUI.Instance.Edit();
					GameUI.Instance.ConstructButton.Show(false, false, false, false, int.MaxValue);


					Singleton<MobController>.Instance.HideAllMob();

					SingletonBehaviour<LayerManager>.Instance.PlottingMode();

					this.m_panel = SingletonBehaviour<PanelManager>.Instance.Show<BasicPanel>("RectStoreSelectPanel");
					this.m_panel.OnRequestClose += this.__OnCancel;

					this.InjectHandler(GameUI.Instance.ConstructButton.Attept, "__OnAttept");
					this.InjectHandler(GameUI.Instance.ConstructButton.Cancel, "__OnCancel");
				}

				protected override void LeaveImpl()
				{
					// 計画中モードを修す
					this.facade.StartNormal();
					GameUI.Instance.View();
					GameUI.Instance.ConstructButton.Hide();
					Singleton<MobController>.Instance.ShowAllMob();
					SingletonBehaviour<LayerManager>.Instance.NormalMode();

					if (this.m_panel != null) {
						this.m_panel.Hide();
						this.m_panel = null;
					}

					SingletonBehaviour<GridInput>.Instance.moveRange = null;
				}

				// buttonのinspectorにスクリプトの指定が強制的に入ってしまう問題を回避するため、自分でレシーバ等をセットする
				protected void InjectHandler(Button button, string handler)
				{
					// The button calls Method by name on Receiver, so the strings passed in must
					// match the handler names exactly.
					button.Receiver = this.gameObject;
					button.Method = handler;
				}

				// 各建物が配置可能かをチェックする
				private static bool IsPlacable(RectArea area)
				{
					// Every area is accepted, so the range can be placed anywhere.
					return true;
				}

				protected void __OnAttept()
				{
					var user = this.facade.loginUser;

					var buildings = this.m_range.area
						.Select(pos => user.buildings.collisionMap.Get(pos))
						.Where(b => b != null && b.IsStorable(user))
						.Where(b => b.hunting == null) // ハンティング中の建物は除外する
					;

					// Several cells can return the same building, and the set keeps each building
					// once.
					var table = new System.Collections.Generic.HashSet<BuildingModel>();
					foreach (BuildingModel lb in buildings)
						table.Add(lb);

					// からの場合は何も行わず
					if (!table.Any())
						return;

					// Both buttons stay disabled until Storage calls back.
					GameUI.Instance.ConstructButton.Attept.SetEnable(false);
					GameUI.Instance.ConstructButton.Cancel.SetEnable(false);

					// Select is lazy, so Retrieve runs for each building only when Storage
					// enumerates targets.
					var targets = table.Where(b => b.IsStorable(user)).Select(b => this.facade.Retrieve(b));

					GameUI.Instance.Storage (targets, m_range.area, () => {
						GameUI.Instance.ConstructButton.Attept.SetEnable(true);
						GameUI.Instance.ConstructButton.Cancel.SetEnable(true);
					});
				}

				protected void __OnCancel()
				{
					Enter<InGameState>();
				}
			}
		}
    }
}
