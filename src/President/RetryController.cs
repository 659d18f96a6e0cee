using System;
using System.Collections;
using UE = UnityEngine;
namespace President {
  public class RetryController {
    private int m_lastDuration, m_duration;
    private const float maxDelay = 100f;
    private int m_maxCount, m_count;
    private DateTime m_lastTried;

    public RetryController(int initial = 3, int maxCount = 30) {
      m_duration = initial;
      m_count    = maxCount;
      m_maxCount = maxCount;
    }

    public int count {
      get { return m_maxCount - m_count; }
    }
    public bool failed {
      // This becomes true after maxCount + 1 Retry calls. isReadyForTry then stops delaying.
      get { return m_count < 0; }
    }

    public bool isReadyForTry {
      get {
        if(failed)
          return true;

        return m_lastTried.AddSeconds((int)UE.Mathf.Min(m_duration, maxDelay)) < DateTime.Now;
      }
    }

    public IEnumerator RetryAndWait() {
      Retry();
      while(!isReadyForTry)
        yield return 0;
    }

    private static RetryController s_instance = new RetryController();

    /// <summary>
    /// The controller shared by the asset downloads.
    /// </summary>
    public static RetryController instance {
      get { return s_instance; }
    }

    /// <summary>
    /// Runs the task on a worker thread.
    /// </summary>
    public void RegisterTask(System.Threading.WaitCallback task) {
      ThreadPoolWrapper.QueueUserWorkItem(task);
    }

    /// <summary>
    /// A task failed with the given error; retry decides whether it runs again.
    /// </summary>
    public Failure from(Exception error) {
      UE.Debug.LogError(error);
      return new Failure(this);
    }

    public class Failure {
      private RetryController m_controller;

      public Failure(RetryController controller) {
        m_controller = controller;
      }

      /// <summary>
      /// Runs the action again unless the retries are used up.
      /// </summary>
      public void retry(Action action) {
        if(m_controller.failed)
          return;
        m_controller.Retry();
        action();
      }
    }

    public void Retry() {
      m_count--;
      var lastDuration = m_lastDuration;
      m_lastDuration = m_duration;
      // Waits grow Fibonacci-style. With initial 3, successive retries wait 3, 6, 9, 15, 24
      // seconds, capped at 100.
      m_duration += lastDuration;
      m_lastTried = DateTime.Now;
    }
  }
}
