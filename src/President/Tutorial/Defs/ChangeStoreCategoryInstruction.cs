/*
 * Switches the open store panel to a configured category group during a tutorial step. Execute
 * finds the transform registered under the "TutorialItem" marker, walks up to its PanelBuild and
 * calls ShowBuilding with the category. With no marker, or no PanelBuild above it, nothing
 * happens.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Models.Apis;
using President.Grid;
using President.Tweening;
using President.Views;

namespace President.Tutorial.Defs
{
	#region インストラクションズ
	/// <summary>
	/// Store カテゴリ変更
	/// </summary>
	[Describe("UI/Store/ストアのカテゴリを変更する")]

	[SubClass(TutorialInstructionType.CHANGE_STORE_CATEGORY)]
	public class ChangeStoreCategoryInstruction : TutorialInstruction
	{
		/// <summary>
		/// Store category group passed to PanelBuild.ShowBuilding; serialized under the key
		/// "category".
		/// </summary>
		[SerializableField("category")] Def<StoreCategoryGroupDef>.Ref m_category;

		public override void Execute(TutorialController controller)
		{
			if (TransformMarker.Retrieve("TutorialItem") != null)
			{
				var storeTrans = TransformMarker.Retrieve("TutorialItem").myTransform;

				// GetComponentInParent checks the marker transform itself before its ancestors.
				var store = storeTrans.GetComponentInParent<PanelBuild>();

				if (store == null)
				{
					return;
				}

				store.ShowBuilding(m_category.Value);
			}
		}
		}
	#endregion
}
