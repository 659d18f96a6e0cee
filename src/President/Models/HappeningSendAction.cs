/*
 * Sends a happening, identified by its userHappeningId, as a friend social action. The extension
 * creates and executes it, and ExecuteImpl changes no local state and always returns true.
 */
namespace President.Models {
	using President;
	[FriendSocialActionAttibute(false)]
	[PresidentAction(ActionType.Happening_send)]
	public class SendHappeningAction : PresidentAction {
		[SerializableField("userHappeningId", "ハプニングのID")]
		protected int m_userHappeningId;

		public SendHappeningAction() { }
		public SendHappeningAction(int userHappeningId) {
			this.m_userHappeningId = userHappeningId;
		}

		public int userHappeningId {
			get { return this.m_userHappeningId; }
		}

		public override bool ExecuteImpl(UserModel context) {
			return true;
		}
	}
}

namespace Core {
	using President;
	using President.Models;	

	static class SendHappeningExtensions {
		public static SendHappeningAction SendHappening(this IHasUserExecutor user, int userHappeningId) {
			var action = new SendHappeningAction(userHappeningId);
			return user.Execute(action);
		}
	}
}
