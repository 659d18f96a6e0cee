/*
 * Completes the happening on a building. Preparation finds the happening by id in the session and
 * refuses it if it is missing or already locked. It then locks the building and the happening and,
 * for a manageable user, grants the rewards and deducts the leave penalty as development points.
 * Execution emits the end event and completes the happening inside a modification scope on the
 * building collection. It then marks the session dirty and emits the reward event when a staff
 * supported the happening.
 */
namespace President.Models {
    using System;
    using System.Linq;

    [PresidentActionAttribute(ActionType.Happening_complete), MultiPlayAction(false), FriendSocialActionAttibute(false)]
    public class CompleteHappeningAction : BuildingAction {
        [SerializableField("userHappeningId")]
        protected int m_userHappeningId;

        public CompleteHappeningAction() {
        }

        public CompleteHappeningAction(BuildingModel building) : base(building) {
            this.m_userHappeningId = building.happening.userHappeningId;
        }

        public override bool ExecuteImpl(UserModel user) {
            BuildingModel value = base.GetValue(user.buildings);
            if ((value != null) && value.hasHappening) {
                // The happening is held in a local so the reward event below is sent with the
                // object read before CompleteHappening ran.
                HappeningModel happening = value.happening;
                user.Emit(UserModel.EventType.TROUBLE_END, value);
                using (user.buildings.Modify(value, true)) {
                    value.CompleteHappening();
                }
                base.currentSession.SetDirty();
                // A happening that a staff supported ends with the rescuer's reward (HappeningCompleteState).
                if (happening.supportStaff != null) {
                    user.Emit(UserModel.EventType.TROUBLE_REWARD, happening);
                }
            }
            return true;
        }

        public override bool PrepareImpl(UserModel user) {
            HappeningModel happening = base.currentSession.happenings.Where<HappeningModel>((Func<HappeningModel, bool>) (x => (x.userHappeningId == this.m_userHappeningId))).FirstOrDefault<HappeningModel>();
            // A happening already locked by another action returns false here, before any reward
            // or penalty is applied.
            if ((happening == null) || this.IsLocked(happening)) {
                return false;
            }
            this.Lock(base.GetValue(user.buildings));
            this.Lock(happening);
            if (base.IsManageable(user)) {
                user.GetRewards(happening.rewards, false);
                this.LoseDevelopmentPoint(user, happening.GetLeavePenalty());
            }
            return true;
        }
    }
}
