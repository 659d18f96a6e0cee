/*
 * Holds one user's protected rectangle and answers placement and buyout questions against it. The
 * rectangle is stored as four XorInt fields and rebuilt into a new RectArea on each read of rect.
 */
using UnityEngine;
using Core;

namespace President.Models
{
	[Describe("不可侵エリア")]
	public class InviolableArea
	{
		[SerializableField("userId", "ユーザ")]
		private Users.Ref m_user;

		[SerializableField("x", "始点x")]
		private XorInt m_x;

		[SerializableField("y", "始点y")]
		private XorInt m_y;

		[SerializableField("width", "幅")]
		private XorInt m_width;

		[SerializableField("height", "高さ")]
		private XorInt m_height;

		private static Logger logger = new Logger("inviolable");

		public InviolableArea()
		{
		}

		public InviolableArea(UserModel user, RectArea rect)
		{
			m_user = new Users.Ref(user);
			m_x = (XorInt)rect.x;
			m_y = (XorInt)rect.y;
			m_width = (XorInt)rect.width;
			m_height = (XorInt)rect.height;
		}

		public Users.Ref user { get { return m_user; } }

		/// <summary>
		/// Refuses only a user other than the owner, and only when the area touches the rectangle;
		/// the owner may always place.
		/// </summary>
		public bool IsPlacable(UserModel user, RectArea area)
		{
			if (!user.IsSameUser(m_user))
			{
				if (rect.IsConnected(area))
				{
					return false;
				}
			}

			return true;
		}

		public bool Contains(RectArea area)
		{
			return rect.Contains(area);
		}

		public bool IsOwnedBy(Users.Ref user)
		{
			return m_user.IsSameUserOrTeam(user);
		}

		/// <summary>
		/// The building must lie wholly inside the rectangle. In team play it can be bought when
		/// its owner has no valid team or is neither this user nor a teammate; otherwise only when
		/// another user owns it.
		/// </summary>
		public bool IsPossibleToBuyout(UserModel user, BuildingModel building)
		{
			if (!rect.IsSuperSetOf(building.GetArea()))
			{
				return false;
			}

			if (Session.current.isTeamMulti)
			{
				if (!building.user.HasValidTeam())
				{
					return true;
				}

				if (!user.IsSameUserOrTeam(building.user))
				{
					return true;
				}

				return false;
			}
			else
			{
				if (!user.IsSameUser(building.user))
				{
					return true;
				}

				return false;
			}
		}

		public void Set(RectArea rect)
		{
			m_x = (XorInt)rect.x;
			m_y = (XorInt)rect.y;
			m_width = (XorInt)rect.width;
			m_height = (XorInt)rect.height;
		}

		public RectArea rect { get { return new RectArea((int)m_x, (int)m_y, (int)m_width, (int)m_height); } }
	}
}
