using President.Models;
using President.Models.Apis;

namespace President.App.MainStates
{
	/// <summary>
	/// Moves the player's own city to another of their areas: the server is told the new area,
	/// then the player logs in again and the new area is built; a move the server refuses is told.
	/// </summary>
	public class ChangeAreaState : PlayingState
	{
		private int m_nextAreaId;

		public void Setup(int nextAreaId)
		{
			m_nextAreaId = nextAreaId;
		}

		protected override void EnterImpl()
		{
			ProcessApi(new AreaMove(m_nextAreaId), (SuccessModel result) => {
				if (!result.success) {
					// a refused move (an area not released) stays in the city and says why
					gameUI.ShowAlertDialog(result.reason, () => Enter<InGameState>());
					return;
				}
				manager.SinglePlayStart(null);
			});
		}

		public override void OnBack()
		{
		}
	}
}
