/*
 * Runs the menu's open and closed states: Start records the items' starting positions as slots,
 * collapses the items to the origin and closes the menu on grid selection or scrolling. Setting
 * opened opens or closes every item, shows the button group and calls SetPicturePosition, which
 * hands the slots to the visible entries in a fixed order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using President.Grid;

namespace President.Control
{
	public class MenuControl : SingletonBehaviour<MenuControl>
	{
		#region const
		const float UnselectThreshold = 0.2f;
		#endregion


		#region field
		Dictionary<string, MenuItem> m_items;
		Dictionary<string, global::Button> m_buttons;

		List<Vector3> m_buttonPositions;

		bool m_opened;

		Dictionary<GameObject, bool> m_activates = new Dictionary<GameObject, bool>();
		#endregion
		#region serialize
		[SerializeField]
		protected GameObject m_btn;
	
		#endregion


		#region プロパティ
		public bool opened
		{
			get { return m_opened; }
			set
			{
				m_opened = value;
				// compoenntを閉じる
				foreach (var b in m_items)
				{
					if (!m_opened)
						b.Value.Close();
					else
					{
						b.Value.Open();
						// Runs once per item while opening.
						GameUI.Instance.viewModel.CloseMinorUI();
					}
				}
				m_btn.gameObject.SetActiveWeak(m_opened);
				SetPicturePosition();
			}
		}
		#endregion

		public void Start()
		{
			// ToDictionary throws on a repeated tag or button name.
			m_items = GetComponentsInChildren<MenuItem>().ToDictionary(x => x.tag);
			m_buttons = m_btn.GetComponentsInChildren<global::Button>().ToDictionary(x => x.name);

			// Slots are sorted by x descending, so the first listed entry gets the rightmost slot.
			m_buttonPositions = m_items.Select(_ => _.Value.transform.localPosition).OrderByDescending(v => v.x).ToList();

			// 座標リセット
			foreach (var b in m_items)
			{
				var pos = b.Value.transform.localPosition;
				pos.x = pos.y = 0;
				b.Value.transform.localPosition = pos;
			}

			// 他のボタンの操作をしたら消すようにする
			GridInput.Instance.OnSelectBuilding += b =>
			{
				if (b != null) this.opened = false;
			};

			GridInput.Instance.OnSelectField += b =>
			{
				if (b != null) this.opened = false;
			};

			GridInput.Instance.OnProcessScroll += (p, t) =>
			{
				// Closes only when the scroll value exceeds UnselectThreshold (0.2).
				if (t > UnselectThreshold)	this.opened = false;
			};

			m_btn.gameObject.SetActive(m_opened);
		}

		/// <summary>
		/// メニューボタン押下時に呼ばれる
		/// </summary>
		public void OnMenu()
		{
			this.opened = !this.opened;
		}

		public void SetPicturePosition()
		{
			m_activates.Clear();
			var orderdButton = new List<string>();
			orderdButton.Add("area");
			if (GameUI.Instance.viewModel != null && GameUI.Instance.viewModel.enableLayout)
			{
				orderdButton.Add("layout");
			}
			orderdButton.Add("achievements");
			orderdButton.Add("help");
			orderdButton.Add("settings");
			orderdButton.Add("profile");
			orderdButton.Add("logs");
			if (GameUI.Instance.viewModel != null && GameUI.Instance.viewModel.enablePicture)
			{
				orderdButton.Add("picture");
			}
			orderdButton.Add("info");

			foreach (var b in m_items)
				m_activates[b.Value.gameObject] = false;

			foreach (var b in m_buttons)
				m_activates[b.Value.gameObject] = false;
	
			// i advances only when both an item and a button match, so skipped names leave no gap;
			// without layout, achievements takes the second slot.
			int i = 0;
			foreach (var o in orderdButton)
			{
				MenuItem item;
				// 座標制御
				if (!m_items.TryGetValue(o, out item)) continue;
				global::Button btn;
				if (!m_buttons.TryGetValue(o, out btn)) continue;

				var v = this.m_buttonPositions[++i - 1];
				item.UpdateOpenPosition(v);
				m_activates[item.gameObject] = true;

				btn.transform.UpdateLocalPosition(v);
				m_activates[btn.gameObject] = true;
			}

			// Entries not placed above, including any not in the list, stay inactive.
			foreach (var a in m_activates)
			{
				a.Key.SetActiveWeak(a.Value);
			}
		}
	}
}
