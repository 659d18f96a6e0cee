/*
 * Snapshot of a user's coin, gold and battle points. Subtracting two snapshots gives the
 * difference in each field: (150, 3, 10) minus (100, 5, 10) is (50, -2, 0).
 */
namespace President.Models
{
	public class UserResources
	{
		public UserResources() { }

		public UserResources(UserModel context)
		{
			this.coin = context.coin;
			this.gold = context.gold;
			this.battlePoint = context.battlePoint;
		}

		public static UserResources operator -(UserResources lhs, UserResources rhs)
		{
			var ret = new UserResources();
			ret.coin = lhs.coin - rhs.coin;
			ret.gold = lhs.gold - rhs.gold;
			ret.battlePoint = lhs.battlePoint - rhs.battlePoint;
			return ret;
		}

		public int coin;
		public int gold;
		public int battlePoint;
	}
}
