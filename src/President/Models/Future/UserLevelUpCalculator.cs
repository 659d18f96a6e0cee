/*
 * Per-user post-processor that levels up the user on each recompute of its next event, skipping a
 * locked user and calling TryLevelUp only when CanLevelUp returns non-null.
 */
namespace President.Models.Future
{
    public class UserLevelUpCalculator : PostProcessor, IProxyableCalculator
    {
        private UserModel m_user;

        /// <summary>
        /// Parameterless so it can be built through a new() constraint, with the user given by
        /// Setup.
        /// </summary>
        public UserLevelUpCalculator()
        {
        }

        public virtual void Setup(UserModel user)
        {
            m_user = user;
        }

        protected override void PostProcess()
        {
            if (Core.LockExtensions.IsLocked(m_user))
                return;

            if (Core.LevelUpExtensions.CanLevelUp(m_user) != null)
                Core.LevelUpExtensions.TryLevelUp(m_user);
        }
    }
}
