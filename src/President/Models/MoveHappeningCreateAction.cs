/*
 * Turns a reserved monster happening into a live moving one. The constructor copies the reserve's
 * id and the start and target coordinates from its generated status. ExecuteImpl finds the reserve
 * in the current session by id. It then adds a MoveHappeningModel built from those coordinates,
 * the action time and the reserve's rewards, and removes the reserve. The extension creates and
 * runs the action.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
    [MultiPlayActionAttribute(false)]
    [PresidentAction(ActionType.Happening_movableCreate, "怪獣生成")]
    public class MoveHappeningCreateAction : PresidentAction
    {
        [SerializableField("userHappeningId")] protected int m_userHappeningId;
        [SerializableField("x")] protected int m_x;
        [SerializableField("y")] protected int m_y;
        [SerializableField("targetX")] protected int m_targetX;
        [SerializableField("targetY")] protected int m_targetY;
        [SerializableField("attackValue")] protected int m_attackValue; // 攻撃した時は0を代入しない
 
        public MoveHappeningCreateAction()
        {
        }
        
        public MoveHappeningCreateAction(HappeningReservedModel reserve)
        {
            m_userHappeningId = reserve.userHappeningId;
            var status = reserve.CreateMonsterStatus();
            // Each int cast truncates, so a status x of 3.7 is stored as 3.
            m_x = (int) status.x;
            m_y = (int) status.y;
            m_targetX = (int) status.targetX;
            m_targetY = (int) status.targetY;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            // If no reserve has this id, nothing changes and the action still returns true.
            var reserve = Session.current.reservedHappenings.Where(x => x.userHappeningId == m_userHappeningId).FirstOrDefault();
             
            if (reserve != null)
            {
                // The attack flag is m_attackValue > 0. No constructor shown sets m_attackValue,
                // so an action built here passes 0 and false.
                MoveHappeningModel.MoveHappeningStatus status = new MoveHappeningModel.MoveHappeningStatus(m_x, m_y, m_targetX, m_targetY, time, m_attackValue > 0);

                currentSession.happenings.Add(new MoveHappeningModel(reserve.happening, status, m_userHappeningId, m_attackValue, reserve.rewards, reserve.friendReward));
                // The reserve is removed after the add, so running the action again finds no
                // reserve and adds nothing.
                currentSession.reservedHappenings.Remove(reserve);
            }
            return true;
        }
    }
    
    public static class MoveHappeningCreateActionExtensions
    {
        public static MoveHappeningCreateAction MonsterCreate(this IHasUserExecutor user, HappeningReservedModel reserve)
        {
            var act = new MoveHappeningCreateAction(reserve);
            return UserActionExecutions.Execute(user, act);
        }
    }
}
