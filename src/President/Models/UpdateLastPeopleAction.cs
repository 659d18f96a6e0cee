/*
 * Records the user's highest past population so the multiplayer trigger fires. The action locks
 * the user in prepare. In execute it writes the population to area.lastPeople, emits UPDATE_PEOPLE
 * and unlocks. The Core helpers decide when to send it: an action is built only when the current
 * population has moved into a higher unit band than the last recorded one.
 */
namespace President.Models
{
    /// <summary>
    /// マルチのトリガー用に過去最高人口を送るアクション
    /// </summary>
    [PresidentAction(ActionType.User_updateLastPeople, "マルチのトリガー用に過去最高人口を送るアクション")]
    [NotSequencialAttribute]
    [MultiPlayActionAttribute(false)]
    public class UpdateLastPeopleAction : PresidentAction
    {
        [SerializableField("people")]
        protected int m_people;

        public UpdateLastPeopleAction()
        {
        }

        public UpdateLastPeopleAction(int people)
        {
            m_people = people;
        }

        public override bool PrepareImpl(UserModel user)
        {
            Lock(user);
            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            user.area.lastPeople = m_people;
            // 即座に処理することで、マルチのトリガーを発動する
            user.Emit(UserModel.EventType.UPDATE_PEOPLE);
            // This Unlock pairs with the Lock taken in PrepareImpl.
            Unlock(user);
            return true;
        }
    }
}

namespace Core
{
    using President.Models;
    using President.Models.Defs;
    ///<summary>
    ///President.Models.UpdateLastPeopleAction用のModelActionFactory
    ///</summary>
    internal static class UpdatePeopleExtensions
    {
        private static Logger logger = new Logger("president.models.level_up_action_extensions");


        /// <summary>
        /// プロモーションした人口を越えているか？
        /// 人口unitが100の場合
        /// 0~100,101~200,201~300...ごとに送るか判定
        /// </summary>
        public static bool ShouldUpdatePeople(this UserModel user) {
            // Integer division puts both values into bands. With unit 100, lastPeople 150 and
            // currentPeople 230, lp is 1 and sp is 2, so an update is sent. With currentPeople 199
            // both are 1, so none is sent.
            int unit = ConstantsDef.Instance.updatePeopleUnit;
            int lp = user.area.lastPeople / unit;
            int sp = user.population.currentPeople / unit;

            return sp > lp;
        }

        public static UpdateLastPeopleAction TryUpdatePeople(this UserModel user) {
            if (user.ShouldUpdatePeople()) {
                int current = user.population.currentPeople;
                return user.Execute(new UpdateLastPeopleAction(current));
            }

            // Null means no action was created because the population band did not rise.
            return null;
        }
    }
}
