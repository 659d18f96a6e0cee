/*
 * Obsolete action that finishes a mini mission on behalf of a recorded completing user. The Core
 * factory wraps the executing user in a Users.Ref and runs the action. ExecuteImpl looks up the
 * target mini mission and passes it, with that reference, to the collection's Finish. It then
 * marks the session's user dirty.
 */
using System;

namespace President.Models
{
    /// <summary>
    /// 怪獣に掛けるおまじない用アクション
    /// </summary>
    [System.Obsolete]
    [PresidentAction(ActionType.AreaMission_complete)]
    [MultiPlayActionAttribute(false)]
    public class FinishMiniMissionAction : SingleTargetAction<MiniMissionModel>
    {
        // おまじないをかけたユーザ
        [SerializableField("completeUserId")]
        private Users.Ref m_completeUser;

        public FinishMiniMissionAction() {}
        
        public FinishMiniMissionAction(MiniMissionModel model, Users.Ref user) : base(model)
        {
            m_completeUser = user;
        }
        
        public override bool ExecuteImpl(UserModel user)
        {
            var mini = GetValue(user.miniMissions);

            user.miniMissions.Finish(mini, m_completeUser);
            
            self.SetDirty();
            return true;
        }
    }
}

namespace Core
{
    using President.Models;
    ///<summary>
    ///FinishMiniMissionAction用のModelActionFactory
    ///</summary>
    internal static class FinishMiniMissionExtensions
    {
        public static FinishMiniMissionAction FinishMiniMission(this IHasUserExecutor user, President.Models.MiniMissionModel model)
        {
            // The as cast gives null for an executor that is not a UserModel, and that null goes
            // into the Users.Ref.
            var act = new FinishMiniMissionAction(model, new Users.Ref(user as UserModel));
            return UserActionExecutions.Execute(user, act);
        }
    }
}
