/*
 * Defines an action on one building that starts its active-skill cooldown and then calls GetFee on
 * the user with a price whose first component is the stored coin amount. A Core extension builds
 * and executes it.
 */
namespace President.Models
{

    [MultiPlayActionAttribute(false)]
    [PresidentActionAttribute(ActionType.BuildingSkill_moveCoinfFromSingle, "シングルのコインをPvPへ移動する")]
    public class MoveCoinToPvPAction : SingleTargetAction<BuildingModel>
    {
        /// <summary>
        /// Set by the constructor and serialized under the name coin, so the amount executed is the
        /// one chosen when the action was created.
        /// </summary>
        [SerializableField("coin", null)]
        protected int m_coin;

        public MoveCoinToPvPAction()
        {
        }

        public MoveCoinToPvPAction(BuildingModel building, int coin) : base(building)
        {
            m_coin = coin;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            BuildingModel building = GetValue(user.buildings);
            building.SetActiveSkillCoolTimeStart(TimeProvider.time);

            user.GetFee(new PriceModel(m_coin, 0, 0), 1f);

            return true;
        }
    }
}
namespace Core
{
    using President.Models;
    using System;
    using System.Runtime.CompilerServices;

    internal static class MoveCoinToPvPExtensions
    {
        public static MoveCoinToPvPAction MoveCoinToPvP(this IHasUserExecutor user, BuildingModel building, int coin)
        {
            MoveCoinToPvPAction action = new MoveCoinToPvPAction(building, coin);
            return UserActionExecutions.Execute<MoveCoinToPvPAction>(user, action);
        }
    }
}
