/*
 * Defines a coin-paid land extension that records both the previous and the new rectangle. Prepare
 * locks the user and charges the coin amount when IsManageable holds. Execute sets the user's
 * inviolable area to the new rectangle. For the session's current user or their team it also emits
 * EXTEND with the cells the new rectangle adds over the old one, then it releases the lock. An
 * extension method builds the action from a PriceModel's coin value and runs it.
 */
using Core;
using President.Models;

namespace President.Models
{
	[MultiPlayAction(true)]
	[PresidentAction(ActionType.Area_extendByCoin)]
	public class ExtendLandByCoinAction : PresidentAction
	{
		[SerializableField("coin")]
		protected int m_coin;

		[SerializableField("pastFromX")]
		protected int m_pastFromX;
		[SerializableField("pastFromY")]
		protected int m_pastFromY;
		[SerializableField("pastToX")]
		protected int m_pastToX;
		[SerializableField("pastToY")]
		protected int m_pastToY;

		[SerializableField("fromX")]
		protected int m_fromX;
		[SerializableField("fromY")]
		protected int m_fromY;
		[SerializableField("toX")]
		protected int m_toX;
		[SerializableField("toY")]
		protected int m_toY;

		public ExtendLandByCoinAction() { }

		public ExtendLandByCoinAction(RectArea pastRect, RectArea rect, int coin)
		{
			m_coin = coin;

			int[] minMax = rect.ToMinMax();
			m_fromX = minMax[0];
			m_fromY = minMax[1];
			m_toX = minMax[2];
			m_toY = minMax[3];

			int[] pastMinMax = pastRect.ToMinMax();
			m_pastFromX = pastMinMax[0];
			m_pastFromY = pastMinMax[1];
			m_pastToX = pastMinMax[2];
			m_pastToY = pastMinMax[3];
		}

		public RectArea range
		{
			get
			{
				return RectArea.FromMinMax(m_fromX, m_fromY, m_toX, m_toY);
			}
		}

		RectArea pastRange
		{
			get
			{
				return RectArea.FromMinMax(m_pastFromX, m_pastFromY, m_pastToX, m_pastToY);
			}
		}

		public override bool PrepareImpl(UserModel user)
		{
			Lock(user);
			if (IsManageable(user)) // 肩替わりはしない
			{
				// Only the first PriceModel component, filled from the stored coin amount, is
				// charged.
				user.Pay(new PriceModel(m_coin, 0, 0));
			}
			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var inviolableArea = Session.current.GetInviolableArea(user);
			// Computed from the two stored rectangles before the area is overwritten, so it does
			// not depend on the area's current state.
			var differnence = range.Sub(pastRange);
			inviolableArea.Set(range);

			if (user.IsSameUserOrTeam(currentSession.user)) {
				user.Emit(UserModel.EventType.EXTEND, differnence);
			}
			Unlock(user);
			return true;
		}

	}
}

namespace Core
{
	static class LandByCoinExtensions
	{
		/// <summary>
		/// 指定した範囲に国土をコインで拡張する
		/// </summary>
		/// <param name="user"></param>
		/// <param name="range"></param>
		public static ExtendLandByCoinAction ExtendByCoin(this UserModel user, RectArea pastRange, RectArea range, PriceModel price)
		{
			// Casts price.coin to int and drops the other PriceModel components.
			var action = new ExtendLandByCoinAction(pastRange, range, (int)price.coin);
			return user.Execute(action);
		}
	}

	
}
