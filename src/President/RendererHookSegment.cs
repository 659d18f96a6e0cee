/*
 * Creates an invisible renderer for a region so that Unity's visibility callbacks can drive a
 * group of RendererHook objects. Create places a segment at a key position under the manager, on
 * the manager's layer. Awake gives each segment the shared empty mesh and the shared material. Add
 * and Remove keep the hook set and each hook's back reference in step. When the camera sees the
 * segment or stops seeing it, the new visible state is sent to every hook through the manager's
 * scheduled emits.
 */
using System.Collections.Generic;
using Core;
using UE = UnityEngine;
namespace President {
  public class RendererHookSegment : UE.MonoBehaviour {
    static UE.Mesh s_sharedMesh;
    static UE.Material s_sharedMaterial;
    public bool visible { get; private set; }
    private HashSet<RendererHook> m_hooks = new HashSet<RendererHook>();

    UE.Mesh sharedMesh {
      get {
        if(s_sharedMesh == null) {
          s_sharedMesh = new UE.Mesh();
          // The mesh has no vertices, so these explicit bounds are all that culling tests. They
          // form a 2400-unit cube centred on each segment, matching the gizmo drawn below.
          s_sharedMesh.bounds = new UE.Bounds(UE.Vector3.zero,
                                              UE.Vector3.one * 2400f);
        }

        return s_sharedMesh;
      }
    }

    static UE.Material sharedMaterial {
      get {
        if(s_sharedMaterial == null)
          s_sharedMaterial = new UE.Material(UE.Shader.Find("President/RendererHook"));
        return s_sharedMaterial;
      }
    }

    void OnDrawGizmosSelected() {
      UE.Gizmos.matrix = transform.localToWorldMatrix;
      UE.Gizmos.DrawWireCube(UE.Vector3.zero,
                             UE.Vector3.one * 2400f);
    }

    void Awake() {
      var meshFilter = gameObject.AddComponent<UE.MeshFilter>();
      meshFilter.sharedMesh = sharedMesh;
      var meshRenderer = gameObject.AddComponent<UE.MeshRenderer>();
      meshRenderer.sharedMaterial = sharedMaterial;
    }

    public static RendererHookSegment Create(RendererHookManager manager, UE.Vector3 key) {
      var goSegment = new UE.GameObject("HookSegment");
      var segment = goSegment.AddComponent<RendererHookSegment>();
      goSegment.transform.parent   = manager.transform;
      goSegment.transform.position = key;
      goSegment.SetLayer(manager.gameObject.layer);
      return segment;
    }

    public void Add(RendererHook hook) {
      hook.segment = this;
      m_hooks.Add(hook);

      // The current state is captured here so that the scheduled callback applies the visibility
      // as it was at Add time, not whatever holds when the callback runs.
      var state = visible;
      hook.visible = state;
      SingletonBehaviour<RendererHookManager>.Instance.ScheduleEmit(hook, () => {
        hook.visible = state;
        hook.ChangeState();
      });
    }

    public void Remove(RendererHook hook) {
      m_hooks.Remove(hook);
      hook.segment = null;
    }

    void Emit() {
      var state = visible;
      foreach(var hk in m_hooks)
        SingletonBehaviour<RendererHookManager>.Instance.ScheduleEmit(hk, () => {
          hk.visible = state;
          hk.ChangeState();
        });
    }

    void OnBecameVisible() {
      if(UE.Application.isPlaying) {
        visible = true;
        Emit();
      }
    }

    void OnBecameInvisible() {
      if(UE.Application.isPlaying) {
        // While the manager is locked, the segment stays marked visible and no emit is scheduled,
        // so its hooks keep their current state.
        if(LockExtensions.IsLocked(SingletonBehaviour<RendererHookManager>.Instance))
          return;

        visible = false;
        Emit();
      }
    }
  }
}
