/*
 * Three tutorial steps disable and restore colliders inside a panel. The panel name "GameUI" means
 * the GameUI singleton, and any other name is looked up through PanelManager. Each step does
 * nothing when the panel is not found. Collider locks go into the static list in
 * PanelUIColliderManager, shared by all panels, so locks from several steps pile up. A single
 * unlock re-enables every collider in that list and then clears it.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using President.Models;
using President.Views;

namespace President.Tutorial.Defs
{
	[Describe("UI/パネル内の特定のUIを押せないようにする")]
	[SubClass(TutorialInstructionType.LOCK_PANEL_UI_SINGLE)]
	public class LockPanelUISingle : TutorialInstruction
	{
		[SerializableField ("panel")]
		string m_panelName = null;

		[SerializableField ("target")]
		string m_target = null;     

		public override void Execute(TutorialController controller)
		{
			Panel panel = null;
			if (m_panelName == "GameUI") {
				panel = GameUI.Instance;
			} else {
				panel = PanelManager.Instance.GetPanel(m_panelName);
			}

			if( panel != null ) { 
				foreach (var ui in panel.GetComponentsInChildren<Collider>())
				{
					// StartsWith is a prefix match, so target "Btn" disables both "BtnBuy" and
					// "Btn2".
					if (ui.name.StartsWith(m_target))
					{
						PanelUIColliderManager.AddLockUI(ui);
						ui.enabled = false;
					}
				}
			}
		}
	}


	[SubClass(TutorialInstructionType.LOCK_PANEL_UI)]
	[Describe("UI/パネル内の特定のUI以外全て押せないようにする")]
	public class LockPanelUI : TutorialInstruction
	{
		[SerializableField ("panel")]
		string m_panelName = null;
		
		[SerializableField ("target")]
		string m_target = null;     

		public override void Execute(TutorialController controller)
		{
			Panel panel = null;
			if (m_panelName == "GameUI") {
				panel = GameUI.Instance;
			} else {
				panel = PanelManager.Instance.GetPanel(m_panelName);
			}

			// The target is a comma-separated list of exact collider names to leave enabled. For
			// example, "Ok,Cancel" keeps only Ok and Cancel active, and spaces are not trimmed.
			var unlock = m_target.Split(new char[]{ ',' }).ToList ();

			if( panel != null ) { 
				foreach (var ui in panel.GetComponentsInChildren<Collider>())
				{
					// Only colliders that are enabled now get recorded. A collider that was off
					// before this step and not recorded earlier stays off after an unlock.
					if (ui.enabled) {
						PanelUIColliderManager.AddLockUI (ui);
					}
					var result = unlock.Any(x => x == ui.name);
					ui.enabled = result;
				}
			}
		}
	}
	

	[Describe("UI/パネル内のUIすべて押せるようにする")]
	[SubClass(TutorialInstructionType.UNLOCK_PANEL_UI)]
	public class UnLockPanelUI : TutorialInstruction
	{
		[SerializableField ("panel")]
		string m_panelName = null;

		public override void Execute(TutorialController controller)
		{
			Panel panel = null;
			if (m_panelName == "GameUI") {
				panel = GameUI.Instance;
			} else {
				panel = PanelManager.Instance.GetPanel(m_panelName);
			}

			// Colliders are re-enabled only when the panel is found, and the list is cleared only
			// then, so a later unlock can still re-enable them.
			if( panel != null ) { 
				foreach (var ui in PanelUIColliderManager.GetLockUIList())
				{
					// A recorded collider may have been destroyed since it was locked, and Unity's
					// null comparison makes the loop skip it.
					if( ui != null ) {
						ui.enabled = true;
					}
				}

				PanelUIColliderManager.Reset ();
			}
		}
	}
	
	public class PanelUIColliderManager {
		private static List<Collider> UIList = new List<Collider>();

		public static void Reset() {
			UIList.Clear ();
		}

		public static void AddLockUI( Collider ui ) {
			UIList.Add (ui);
		}

		public static List<Collider> GetLockUIList() {
			return UIList;
		}
	}

}
