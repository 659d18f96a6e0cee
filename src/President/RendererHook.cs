/*
 * Registers each hook with RendererHookManager on Awake and removes it on destruction.
 * UpdatePosition moves the hook into the segment that matches its transform's current position.
 */
using UnityEngine;
using Core;

namespace President
{
    public class RendererHook : MonoBehaviour
    {
		static Logger logger = new Logger("grid");
		public event System.Action OnChangeState;
        public bool visible { get; set; }
        public RendererHookSegment segment { get; set; }
		public RendererHook()
		{
		}

		void Awake()
		{
			SingletonBehaviour<RendererHookManager>.Instance.Add(this);
		}

		public void UpdatePosition(Vector3 pos)
		{
			// Add reads the transform rather than the pos argument, so the transform must already
			// be at the new position.
			SingletonBehaviour<RendererHookManager>.Instance.Remove(this);
			SingletonBehaviour<RendererHookManager>.Instance.Add(this);
		}

		public void ChangeState()
		{
			SafeInvokeExtensions.SafeInvoke(OnChangeState);
		}

		void OnDestroy()
		{
            // The manager may already be destroyed during teardown, in which case Unity's bool
            // check skips the removal.
            if (SingletonBehaviour<RendererHookManager>.Instance)
            {
                SingletonBehaviour<RendererHookManager>.Instance.Remove(this);
            }
		}
    }
}
