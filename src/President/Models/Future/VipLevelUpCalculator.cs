/*
 * Per-user post-processor that raises the VIP level on each recompute of its next event, skipping
 * a locked user and calling TryVipLevelUp only when CanVipLevelUp returns non-null.
 */
namespace President.Models.Future
{
    public class VipLevelUpCalculator : PostProcessor, IProxyableCalculator
    {
        private UserModel m_user;

        /// <summary>
        /// Parameterless so it can be built through a new() constraint, with the user given by
        /// Setup.
        /// </summary>
        public VipLevelUpCalculator()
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

            if (Core.VipLevelUpExtensions.CanVipLevelUp(m_user) != null)
                Core.VipLevelUpExtensions.TryVipLevelUp(m_user);
        }
    }
}
