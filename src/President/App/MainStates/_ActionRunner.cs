/*
 * Replays a queue of PresidentAction items against a simulated clock. The window comes from the
 * area setting in multiplayer and from the action list otherwise. Forward is a coroutine that
 * moves the clock linearly toward a fraction of that window and dispatches each due action to the
 * session's PseudoExecutor. Exceptions are logged, so later actions still run.
 */
using System;
using UnityEngine;
using President.Models;
using President.Networking;
using President.Tweening;
using President.ViewModels;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace President.App.MainStates
{
  public class _ActionRunner
  {
    Queue<PresidentAction> m_actions;
    public DateTime startAt { get; private set; }
    public DateTime endAt { get; private set; }
    public DateTime current { get; private set; }
    public float speed { get; set; }

    public _ActionRunner(Session session)
      : this(session, session.betInfo.actions)
    {
    }
    public _ActionRunner(Session session, List<PresidentAction> actions)
    {
      speed = 1.0f;

      if(session.isMulti)
      {
        startAt = session.areaSetting.startAt;
        endAt = session.areaSetting.endAt;
      }
      else
      {
        // Single play spans first to last action plus five seconds of tail; with no actions it
        // starts now.
        startAt = actions.Count > 0 ? actions.First().time : TimeProvider.time;
        endAt = (actions.Count > 0 ? actions.Last().time : startAt) + TimeSpan.FromSeconds(5);
      }
      current = startAt;

      m_actions = new Queue<PresidentAction>(actions);
    }


    public IEnumerator Forward(double rate, double duration)
    {
      var startDateTime = this.current;
      // The rate is a fraction of the whole window: with a 100-second window and rate 0.5, the
      // target is startAt plus 50 seconds.
      var endDateTime = this.startAt + TimeSpanExtensions.Mul(this.endAt - this.startAt, rate);

      var differ = endDateTime - this.current;
      var time = 0.0;

      yield return 0;

      // Ends when the queue empties or scaled time reaches the duration, so with no actions left
      // Forward finishes after one frame.
      while(this.m_actions.Count > 0 && time < duration)
      {
        while(this.m_actions.Count > 0 && this.m_actions.Peek().time <= this.current)
        {
          var action = this.m_actions.Dequeue();
          try
          {
            (Session.current.executor as PseudoExecutor).Dispatch(action);
          }
          catch(Exception ex)
          {
            logger.Error("{0}", ex);
          }
        }

        // The speed scales frame time, so speed 2 reaches the duration in half the real time.
        time += UnityEngine.Time.deltaTime * speed;
        var elapsed = Tweening.Methods.linear(0, (float)differ.TotalMilliseconds, (float)(time / duration));
        current = startDateTime + TimeSpan.FromMilliseconds(elapsed);

        yield return 0;
      }
    }

    static Logger logger = new Logger("action_runner");
  }
}
