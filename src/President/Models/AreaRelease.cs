/*
 * Defines the action that opens a new area and an extension method that builds and runs it from an
 * AreaDef. Prepare locks the user and, when IsManageable holds, pays the area's point cost.
 * Execute adds a new AreaModel for the session's own player, updates the area extension limit and
 * releases the lock. Finish refreshes the area direction arrow buttons.
 */
using Core;
using President.Models;
using President.Models.Defs;
using President.Grid;

namespace President.Models
{
	/// <summary>
	/// 開放する
	/// </summary>
	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Area_release)]
	public class AreaReleaseAction : PresidentAction
	{
		[SerializableField("point")]
		protected int m_point;

		[SerializableField("areaId")]
		protected Def<AreaDef>.Ref m_area;

		public AreaReleaseAction() { }

		public AreaReleaseAction(AreaDef def)
		{
			m_point = def.point;
			m_area = def.Reference;
		}

		public override bool PrepareImpl(UserModel user)
		{
			Lock(user);
			if (IsManageable(user))
			{
				// Only the third price component is charged, taken from the AreaDef's point value.
				user.Pay(new PriceModel(0, 0, m_point));
			}
			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var area = new AreaModel(m_area.Value, Session.current.self);
			Session.current.areas.Add(area);
			user.otherAreaBuilding.SetNewAreaExtendLimit(m_area.Value);
			Unlock(user);
			return true;
		}

		public override bool FinishImpl(UserModel context)
		{
			GameUI.Instance.AreaDirectionArrowButton.RefreshAreaArrowButton();
			return true;
		}
	}

}
namespace Core
{
	static class AreaReleaseExtensions
	{
		public static President.Models.AreaReleaseAction AreaRelease(this President.Models.UserModel user, President.Models.Defs.AreaDef def)
		{
			var action = new President.Models.AreaReleaseAction(def);
			return user.Execute(action);
		}

	}

	
}
