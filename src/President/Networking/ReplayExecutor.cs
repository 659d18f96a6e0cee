/*
 * PseudoExecutor with syncComplete off, so CompleteSceneAction is dispatched locally like every
 * other action.
 */
namespace President.Networking
{
	using President.Models;

	public class ReplayExecutor : PseudoExecutor
	{
		public ReplayExecutor( Session session )
			: base( session, false )
		{ }

		// リプレイExecutorは再生前に「自分」に戻すような動作をしないのでここで true にいしておく
		public override bool DontManageUser()
		{
			return true;
		}
	}
}
