using UnityEngine;
using System.Collections.Generic;

namespace President.App {

  public partial class RebootManager : MonoBehaviour {

    List<LockerController> m_locks = new List<LockerController>();
    bool m_waitingForResume;

    System.DateTime m_lastTime;

    /// <summary>
    /// A pause counts only while authorized time is valid, and resume acts only after such a pause.
    /// </summary>
    void OnApplicationPause(bool paused) {
      Debug.Log("pause: " + paused);
      if (TimeProvider.authorizedProvider.isValid && paused == true) {
        m_waitingForResume = true;
        m_lastTime = TimeProvider.authorizedProvider.GetTime();
        Core.LockerListExtensions.UnlockAll(m_locks);
        Core.LockerListExtensions.Lock(m_locks, GameUI.Instance.visibilityLocker);

      }
      else if (!paused && m_waitingForResume) {
        m_waitingForResume = false;
        // Stops running coroutines so that only one Adjust runs.
        StopAllCoroutines();
        StartCoroutine(Adjust());
      }
    }

    /// <summary>
    /// After a resume: a pause longer than ConstantsDef.maximumPauseDuration, or a clock that went
    /// back by more than reversePauseDuration, reboots the game; otherwise the UI is released.
    /// </summary>
    System.Collections.IEnumerator Adjust() {
      yield return null;

      var elapsed = System.DateTime.UtcNow - m_lastTime;
      var constants = President.Models.Defs.ConstantsDef.Instance;
      if (elapsed > constants.maximumPauseDuration || -elapsed > constants.reversePauseDuration) {
        Reboot();
        yield break;
      }

      Core.LockerListExtensions.UnlockAll(m_locks);
    }

    void Reboot() {
      Application.LoadLevel("main");
    }


  }

}
