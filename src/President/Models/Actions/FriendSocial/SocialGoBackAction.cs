/*
 * An action that, when the session is not the player's own city, queues Main's state to go back to
 * single mode after a frame.
 */
using President.Grid;
using President.App;

namespace President.Models.Actions.FriendSocial
{
    // Visitr側から呼ばれる、ゴーホームしてもらう
    [PresidentActionAttribute(ActionType.Social_goBack)]
    [VersionAttribute(107)]
    [FriendSocialActionAttibute(false)]
    [NotNeedSenderObject]
    public class SocialGoBackAction : PresidentAction
    {
        public SocialGoBackAction()
        {

        }

        public override bool ExecuteImpl(UserModel context)
        {
            if (!currentSession.isMyCity)
            {
                UnityUtils.InvokeAfterFrame(Main.Instance, () =>
                {
                    Main.Instance.GetState().GoToSingle();
                });
            }

            // Returns true whether or not the state change was scheduled.
            return true;
        }
    }
}
