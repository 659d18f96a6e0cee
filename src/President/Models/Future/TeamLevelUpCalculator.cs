/*
 * Per-user post-processor that levels up the user's team whenever its next event is recomputed,
 * skipping a locked team and calling TryLevelUp only when CanLevelUp returns a non-null result.
 */
namespace President.Models.Future
{
    public class TeamLevelUpCalculator : PostProcessor, IProxyableCalculator
    {
        private UserModel m_user;

        /// <summary>
        /// Parameterless so it satisfies a new() constraint; the user arrives through Setup.
        /// </summary>
        public TeamLevelUpCalculator()
        {
        }

        public virtual void Setup(UserModel user)
        {
            m_user = user;
        }

        protected override void PostProcess()
        {
            if (Core.LockExtensions.IsLocked(m_user.GetTeam()))
                return;

            if (Core.TeamLevelUpExtensions.CanLevelUp(m_user.GetTeam()) != null)
                Core.TeamLevelUpExtensions.TryLevelUp(m_user, m_user.GetTeam());
        }
    }
}
