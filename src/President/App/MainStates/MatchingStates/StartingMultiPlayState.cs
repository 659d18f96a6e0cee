/*
 * Switches from the matchmaking connection to the game connection for the area given to Setup,
 * which must be called before entry. The area id is set before the connection is acquired, and
 * multiplay starts only if this state is still active.
 */
using President.Networking;
using President.Models;
using President.Models.Apis;

namespace President.App.MainStates.MatchingStates
{
  public class StartingMultiPlayState : Base {
    MultiAreaModel m_area;

    public void Setup(MultiAreaModel area) {
      m_area = area;
    }
		
    protected override void EnterImpl() {

      multi.Release();

      SingletonBehaviour<MultiPlayManager>.Instance.multiAreaId = m_area.multiAreaId;

      manager.AcquireWebSocketConnection(MultiPlayManager.Usage.MULTI, () => {
        Forward();
      });

    }

    void Forward() {
      if(!isActiveState) {
        return;
      }

      manager.StartMultiPlay(m_area);
    }
  }
}
