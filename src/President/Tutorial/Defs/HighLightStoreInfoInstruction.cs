/*
 * Execute looks up the "TutorialItem" marker and reads the GameObjects held by the Scroller on
 * that transform. It returns early unless a PanelBuild sits above the transform. When the panel's
 * showChecker reports true, it scans the scroller items for a StoreBuildingDef context whose
 * building equals the configured one, and stops at the first match.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Tweening;
using Core;

namespace President.Tutorial.Defs
{
	/// <summary>
	///ストアアイテムのInfoハイライト
	/// </summary>
	[Describe("UI/Store/ストアアイテムのInfoスポットライト制御")]

	[SubClass(TutorialInstructionType.STORE_SET_HIGHLIGHT_BUILDING_INFO)]
	public class HighLightStoreInfoInstruction : TutorialInstruction
	{
		/// <summary>
		/// Building compared against each StoreBuildingDef found in the scroller.
		/// </summary>
		[SerializableField("building")] Def<BuildingDef>.Ref m_building;
		[SerializableField("enabled")] bool m_enabled;

		public override void Execute(TutorialController controller)
		{
			if (TransformMarker.Retrieve("TutorialItem") != null)
			{
				var storeTrans = TransformMarker.Retrieve("TutorialItem").myTransform;

				// The marker transform must carry a Scroller, because GetObjects is called on it
				// without a null check.
				var store = storeTrans.GetComponent<Scroller>();
				var storePanel = store.GetObjects();

				if (storeTrans.GetComponentInParent<PanelBuild>() == null)
				{
					return;
				}

                if (storeTrans.GetComponentInParent<PanelBuild>().showChecker())
				{
					foreach (GameObject item in storePanel)
					{
						var hoge = DynamicScrollExtensions.GetDynamicScrollContext(item) as StoreBuildingDef;

						if (hoge != null && hoge.building == m_building.Value)
						{
							return;
						}
					}
				}
			}
		}
		}

  }
