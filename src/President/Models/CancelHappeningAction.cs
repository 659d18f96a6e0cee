/*
 * Cancels a reserved happening by its userHappeningId. Preparation finds the reservation in the
 * session's reserved list and locks it, and fails when it is absent. Execution removes the
 * reservation and marks the session dirty.
 */
namespace President.Models {
    using System.Linq;

    [PresidentActionAttribute(ActionType.Happening_cancel), MultiPlayAction(false)]
    public class CancelHappeningAction : PresidentAction {
        [SerializableField("userHappeningId")]
        private int m_happening;

        public CancelHappeningAction() {
        }

        /// <summary>
        /// Only the id is kept, and it is serialized as userHappeningId, so both phases look the
        /// reservation up again by id.
        /// </summary>
        public CancelHappeningAction(HappeningReservedModel happening) {
            this.m_happening = happening.userHappeningId;
        }

        public override bool ExecuteImpl(UserModel user) {
            HappeningReservedModel reserved = base.currentSession.reservedHappenings.FirstOrDefault<HappeningReservedModel>(x => x.userHappeningId == this.m_happening);
            if (reserved != null) {
                base.currentSession.reservedHappenings.Remove(reserved);
            }
            // The session is marked dirty and success is returned even when the reservation is
            // already gone by execution time.
            base.currentSession.SetDirty();
            return true;
        }

        public override bool PrepareImpl(UserModel user) {
            HappeningReservedModel reserved = base.currentSession.reservedHappenings.FirstOrDefault<HappeningReservedModel>(x => x.userHappeningId == this.m_happening);
            if (reserved != null) {
                this.Lock(reserved);
                return true;
            }
            return false;
        }
    }
}
