/*
 * Defines the land extension action and helpers that create and run it. Prepare locks the user and
 * pays the stored price when IsManageable holds, and Execute releases that lock after branching on
 * multiplayer. In multiplayer it enlarges the session's inviolable area and, for the current user
 * or their team, emits EXTEND with only the newly released cells. Otherwise it replaces the user's
 * area range with the stored rectangle and emits EXTEND with the previous range.
 */
using System.Linq;
using Core;
using President.Grid;
using President.Models;
using President.Models.Defs;

namespace President.Models
{
	[PresidentAction(ActionType.Area_extend)]
	[MultiPlayAction(false)]
	public class ExtendLandAction : PresidentAction
	{
		[SerializableField("point")]
		protected int m_point;

		[SerializableField("fromX")]
		protected int m_fromX;
		[SerializableField("fromY")]
		protected int m_fromY;
		[SerializableField("toX")]
		protected int m_toX;
		[SerializableField("toY")]
		protected int m_toY;

		// PrepareからExecuteに使う値
		private PriceModel m_price;

		public ExtendLandAction() { }

		public ExtendLandAction(RectArea rect, PriceModel price)
		{
			m_price = price;
			// The point part is copied into a serialized field; the full price stays in m_price
			// for Prepare.
			m_point = (int)price.point;

			// The four values are stored in the order the range getter passes back to FromMinMax.
			int[] minMax = rect.ToMinMax();
			m_fromX = minMax[0];
			m_fromY = minMax[1];
			m_toX = minMax[2];
			m_toY = minMax[3];
		}

		public RectArea range
		{
			get
			{
				return RectArea.FromMinMax(m_fromX, m_fromY, m_toX, m_toY);
			}
		}

		public override bool PrepareImpl(UserModel user)
		{
			Lock(user);
			if (IsManageable(user)) // 肩替わりはしない
			{
				user.Pay(m_price);
			}
			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{

			if (Session.current.isMulti) {
				// 自由地面を開放する
				var inviolableArea = Session.current.GetInviolableArea(user);

				var building = user.buildings.heads[user].FirstOrDefault();
				building.Emit(BuildingModel.EventType.NONE);

				if (user.IsSameUserOrTeam(Session.current.user)) {
					// 新たに解放される土地、コインで解放するとき、配置できる範囲が広がる
					// その差分の土地で解放イベント
					var nextRect = GridFacade.Instance.currentUser.buildings.buildableArea;
					// Cells that were both inviolable and buildable before the area grows.
					var pastRect = inviolableArea.rect.And(nextRect);

					// Enlarges the inviolable rectangle via GetExpandedArea(1) before the
					// buildable area is read again.
					inviolableArea.Set(inviolableArea.rect.GetExpandedArea(1));

					var nextReleationRect = GridFacade.Instance.currentUser.buildings.buildableArea;
					var releseRect = inviolableArea.rect.And(nextReleationRect);


					// GridUIの解放演出のための通知
					var free = releseRect.Sub(pastRect);

					// The payload is the newly released cells: the overlap after growth minus the
					// overlap before.
					user.Emit(UserModel.EventType.EXTEND, free);
				} else {
					inviolableArea.Set(inviolableArea.rect.GetExpandedArea(1));
				}

				Unlock(user);		
				return true;
			} else {

				// The old range is kept so the EXTEND event can carry it after the range is
				// replaced.
				var pastRange = user.area.range;
				user.area.range = this.range;

				if (user.IsSameUser(Session.current.user))
				{
					user.buildings.CheckNewBuildable(user);
				}

				user.buildings.Emit(Buildings.EventType.EXTEND);

				user.Emit(UserModel.EventType.EXTEND, pastRange);
				Unlock(user);
				return true;
			}
		}
	}
}

namespace Core
{
	static class LandExtensions
	{
		/// <summary>
		/// 指定した範囲に国土を拡張する
		/// </summary>
		/// <param name="user"></param>
		/// <param name="range"></param>
		public static ExtendLandAction Extend(this UserModel user, RectArea range)
		{
			// Prices the extension with the first StoreLandDef returned for the user; First throws
			// if there is none.
			var action = new ExtendLandAction(range, StoreLandDef.GetAll(user).First().GetPrice(user));
			return user.Execute(action);
		}

		/// <summary>
		/// マルチプレイ時のエリアの拡張
		/// </summary>
		/// <param name="user"></param>
		/// <param name="range"></param>
		/// <returns></returns>
		public static ExtendLandAction ExtendInMulti(this UserModel user, RectArea range)
		{
			// Uses a default PriceModel, so Prepare pays that instead of a store price.
			var action = new ExtendLandAction(range, new PriceModel());
			return user.Execute(action);
		}

		/// <summary>
		/// 拡張する回数を数える
		/// </summary>
		/// <param name="user"></param>
		/// <param name="range"></param>
		/// <returns></returns>
		public static int GetCountOfExtend(UserModel user, RectArea range)
		{
			var init = user.area.def.initialSize;
			var current = range;

			// Sums the growth on each of the four sides relative to initialSize. Example: initial
			// x 10..20 and y 10..20, range x 8..21 and y 10..22 gives 2 + 0 + 1 + 2 = 5.
			return init.x - current.x + (init.y - current.y) + (current.maxX - init.maxX) + (current.maxY - init.maxY);
		}
	}
}
