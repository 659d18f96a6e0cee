/*
 * Groups RendererHooks into segments on an 800-unit grid and runs scheduled hook actions in
 * LateUpdate. ScheduleEmit keeps at most one pending action per hook. LateUpdate runs the actions
 * in scheduling order while its DispatchingTimer stays valid, and leaves the rest queued for later
 * frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Core;

namespace President
{
    public class RendererHookManager : SingletonBehaviour<RendererHookManager>, ILockable
    {
		static Logger logger = new Logger("grid");
        Dictionary<Vector2, RendererHookSegment> m_segments = new Dictionary<Vector2, RendererHookSegment>();
        Locker m_locker = new Locker();
		Queue<RendererHook> m_schedule = new Queue<RendererHook> ();
		Dictionary<RendererHook, System.Action> m_actionsDic = new Dictionary<RendererHook, System.Action>();

		public RendererHookManager()
		{
		}

		Locker ILockable.locker { get { return m_locker; } }

		public void Add(RendererHook hook)
		{
			//トランスフォーム取得
			var pos = hook.transform.position;
			// A hook at (1250, 390) lands in the segment keyed (1600, 0); z is dropped when the
			// key is converted to a Vector2.
			var blockPosition = new Vector3(Round(pos.x), Round(pos.y), 0);

			//まだセグメントが無ければ生成
			RendererHookSegment segment;
			if (!m_segments.TryGetValue(blockPosition, out segment)) {
				var newSegment = RendererHookSegment.Create(this, blockPosition);
				m_segments[blockPosition] = newSegment;
				segment = newSegment;
			}

			segment.Add(hook);
		}

		public void Remove(RendererHook hook)
		{
			// Relies on the segment recorded on the hook, not on the hook's current position.
			hook.segment.Remove(hook);            
		}

		/// <summary>
		/// その1フレーム分処理をスキップするという意味です。
		/// </summary>
		/// <param name="hook">Hook.</param>
		/// <param name="action">Action.</param>
		public void ScheduleEmit(RendererHook hook, System.Action action)
		{
			if (!m_actionsDic.ContainsKey (hook)) {
				m_schedule.Enqueue (hook);
			}
			// A repeat call before the hook runs replaces its action but keeps its place in the
			// queue.
			m_actionsDic [hook] = action;
		}

		void LateUpdate()
		{
			try {
				var timer = new DispatchingTimer(0.002f, 1);
				while (m_schedule.Count > 0 && timer.IsValid) {
					var hook = m_schedule.Dequeue ();
					if (m_actionsDic.ContainsKey(hook)) {
					    var action = m_actionsDic[hook];
						m_actionsDic.Remove (hook);
						action ();
					}
				}
			} catch (System.Exception e) {
				// An exception is logged and stops this frame's processing; the failing hook has
				// already been removed from the schedule.
				ExceptionDebugger.DetectUnsupportedException(e);
				Debug.LogError(e);
			}
		}

		float Round(float val)
		{
			return Mathf.Round(val / 800f) * 800f;
		}
	}
}
