// Stand-in for the Unity engine: the player loop (Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy, coroutines, Invoke, Destroy), driven by the player stand-in or a test.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public partial class Component
	{
		internal bool m_registered, m_awoken, m_onEnabled, m_started;
	}

	public static class PlayerLoop
	{
		// Game time each frame advances by.
		public static float FrameTime = 1f / 30f;

		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		// Every renderer, with whether the last frame drew it (nothing is culled: an enabled renderer on an active object is seen).
		static readonly Dictionary<Renderer, bool> s_renderers = new Dictionary<Renderer, bool>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<(Object obj, float due)> s_destroys = new List<(Object, float)>();
		static readonly ConcurrentQueue<Action> s_posted = new ConcurrentQueue<Action>();
		static int s_mainThreadId = Environment.CurrentManagedThreadId;

		enum Phase { None, Fixed, Update, EndOfFrame }
		static Phase s_phase;

		class InvokeEntry { public MonoBehaviour target; public string name; public float due, repeat; }

		public static bool IsMainThread { get { return Environment.CurrentManagedThreadId == s_mainThreadId; } }

		// Runs an action on the loop's thread at the start of the next frame (for work ended on other threads).
		public static void Post(Action action) { s_posted.Enqueue(action); }

		// --- the frame ---
		public static void Run(int frames) { for (int i = 0; i < frames; i++) Frame(); }

		public static void Frame()
		{
			s_mainThreadId = Environment.CurrentManagedThreadId;
			while (s_posted.TryDequeue(out var action)) Guard(action);
			// What a typed tap or a reply destroyed between frames goes now, as at the end of the frame that took it
			// in Unity (it hears no Update after).
			DestroyDue();

			// Each frame advances game time by the fixed FrameTime scaled by timeScale (1/30 s at
			// scale 1), where Unity measures the real time the last frame took.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			Input.Roll();

			foreach (var b in s_behaviours.ToArray())
				if (!b.m_destroyed && !b.m_started && b.m_awoken && b.isActiveAndEnabled)
				{
					b.m_started = true;
					if (Send(b, "Start") is IEnumerator routine) StartCoroutine(b, routine, "Start");
				}

			s_phase = Phase.Fixed;
			// FixedUpdate runs exactly once per frame, in step with Update, where Unity runs it
			// zero or more times a frame at its own fixed timestep.
			Broadcast("FixedUpdate");
			Resume(Phase.Fixed);
			s_phase = Phase.Update;
			Broadcast("Update");
			RunInvokes();
			Resume(Phase.Update);
			Broadcast("LateUpdate");
			SendVisibility();
			s_phase = Phase.EndOfFrame;
			Resume(Phase.EndOfFrame);
			s_phase = Phase.None;

			DestroyDue();
			SceneManager.RunPending();

			s_behaviours.RemoveAll(b => b.m_destroyed);
			s_coroutines.RemoveAll(c => c.m_done);
		}

		static void DestroyDue()
		{
			foreach (var d in s_destroys.ToArray())
				if (d.due <= Time.time)
				{
					s_destroys.Remove(d);
					if (!d.obj.m_destroyed) d.obj.DestroyNow();
				}
		}

		// Sends the application's pause (true when it goes to the background) to every active script.
		public static void ApplicationPause(bool paused) { SendToAll("OnApplicationPause", paused); }

		// Ends everything (for tests): every object goes at once, time starts again.
		public static void Reset()
		{
			foreach (var go in GameObject.s_all.ToArray()) if (go.transform.parent == null) go.DestroyNow();
			s_behaviours.Clear(); s_renderers.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroys.Clear();
			while (s_posted.TryDequeue(out _)) { }
			Time.time = Time.deltaTime = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Input.Reset();
			SceneManager.ResetState();
		}

		// As rendering does: OnBecameVisible / OnBecameInvisible to the scripts of a renderer's object when it starts or stops being drawn.
		static void SendVisibility()
		{
			foreach (var entry in s_renderers.ToArray())
			{
				var r = entry.Key;
				if (r.m_destroyed) { s_renderers.Remove(r); continue; }
				bool visible = r.enabled && r.gameObject.activeInHierarchy;
				if (visible == entry.Value) continue;
				s_renderers[r] = visible;
				foreach (var b in r.gameObject.m_components.OfType<MonoBehaviour>().ToArray())
					if (!b.m_destroyed) Messages.Call(b, visible ? "OnBecameVisible" : "OnBecameInvisible", null);
			}
		}

		static void Broadcast(string message)
		{
			foreach (var b in s_behaviours.ToArray())
				if (!b.m_destroyed && b.m_started && b.isActiveAndEnabled) Send(b, message);
		}

		internal static void SendToAll(string message, object value, bool latestFirst = false)
		{
			var all = s_behaviours.ToArray();
			if (latestFirst) Array.Reverse(all);
			foreach (var b in all)
				if (!b.m_destroyed && b.gameObject.activeInHierarchy) Messages.Call(b, message, value);
		}

		static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
		// Calls a parameterless message method, if the script has one; returns what it returns.
		static object Send(MonoBehaviour b, string message)
		{
			var key = (b.GetType(), message);
			if (!s_methods.TryGetValue(key, out var m))
				s_methods[key] = m = Messages.Find(b.GetType(), message).FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null) return null;
			try { return m.Invoke(b, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		// --- life of components ---
		internal static void Created(Component c)
		{
			if (c.m_registered || c.gameObject.m_isAsset) return;
			c.m_registered = true;
			if (c is MonoBehaviour mb) s_behaviours.Add(mb);
			if (c is Renderer r) s_renderers[r] = false;
			if (c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (c.m_destroyed || !c.m_registered) return;
			Awaken(c);
			if (c is Behaviour b && b.m_enabled && !b.m_onEnabled && !b.m_destroyed && b.gameObject.activeInHierarchy)
			{
				b.m_onEnabled = true;
				if (c is MonoBehaviour mb) Send(mb, "OnEnable");
			}
		}

		static void Awaken(Component c)
		{
			if (c.m_awoken) return;
			c.m_awoken = true;
			if (c is MonoBehaviour mb) Send(mb, "Awake");
		}

		static void Disable(Component c)
		{
			if (c is Behaviour b && b.m_onEnabled)
			{
				b.m_onEnabled = false;
				if (b is MonoBehaviour mb) Send(mb, "OnDisable");
			}
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			var list = new List<Component>();
			Subtree(go.transform, list);
			// As the engine queues an activation: an object that an Awake before it has deactivated (its parent
			// still active) gets its Awake all the same, and its OnEnable once it is active again.
			if (active) list.RemoveAll(c => !c.gameObject.activeInHierarchy);
			foreach (var c in list)
			{
				if (!c.m_registered || c.m_destroyed) continue;
				if (active)
				{
					if (c.gameObject.activeInHierarchy) Wake(c);
					else if (c.transform.parent != null && c.transform.parent.gameObject.activeInHierarchy) Awaken(c);
				}
				else
				{
					Disable(c);
					if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
				}
			}
		}

		static void Subtree(Transform t, List<Component> list)
		{
			list.AddRange(t.gameObject.m_components);
			foreach (var child in t.m_children.ToArray()) Subtree(child, list);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.m_registered || b.m_destroyed) return;
			if (b.m_enabled) { if (b.gameObject.activeInHierarchy) Wake(b); }
			else Disable(b);
		}

		internal static void Destroying(Component c, bool remove = true)
		{
			Disable(c);
			if (c is MonoBehaviour mb)
			{
				if (c.m_awoken) Send(mb, "OnDestroy");
				StopCoroutines(mb, x => true);
				CancelInvokes(mb, null);
			}
			if (remove) Removing(c);
		}

		internal static void Removing(Component c)
		{
			if (!(c is Transform)) c.gameObject?.m_components.Remove(c);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_destroys.Add((obj, Time.time + Math.Max(0f, delay)));
		}

		// --- coroutines ---
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_owner = owner, Root = routine, MethodName = methodName };
			co.m_stack.Push(routine);
			Step(co);
			if (!co.m_done) s_coroutines.Add(co);
			return co;
		}

		// Runs the coroutine until its next wait.
		static void Step(Coroutine co)
		{
			while (!co.m_done)
			{
				var top = co.m_stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					co.m_done = true;
					return;
				}
				if (co.m_done) return;
				if (!moved)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0) co.m_done = true;
					continue;
				}
				var current = top.Current;
				if (current is IEnumerator nested) { co.m_stack.Push(nested); continue; }
				co.m_waitFor = current;
				co.m_waitFrame = Time.frameCount;
				co.m_waitPhase = (int)s_phase;
				if (current is WaitForSeconds w) co.m_resumeAt = Time.time + w.m_Seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, Phase phase)
		{
			switch (co.m_waitFor)
			{
				case WaitForEndOfFrame _:
					return phase == Phase.EndOfFrame && (co.m_waitFrame < Time.frameCount || co.m_waitPhase != (int)Phase.EndOfFrame);
			}
			if (phase != Phase.Update || co.m_waitFrame >= Time.frameCount) return false;
			switch (co.m_waitFor)
			{
				case WaitForSeconds _: return Time.time >= co.m_resumeAt;
				case Coroutine other: return other.m_done;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}

		static void Resume(Phase phase)
		{
			foreach (var co in s_coroutines.ToArray())
			{
				if (co.m_done) continue;
				if (co.m_owner.m_destroyed) { co.m_done = true; continue; }
				if (Ready(co, phase)) Step(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var co in s_coroutines)
				if (co.m_owner == (object)owner && !co.m_done && which(co)) co.m_done = true;
		}

		// --- Invoke ---
		internal static void AddInvoke(MonoBehaviour target, string name, float time, float repeat)
		{
			s_invokes.Add(new InvokeEntry { target = target, name = name, due = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour target, string name)
		{
			s_invokes.RemoveAll(e => e.target == (object)target && (name == null || e.name == name));
		}

		static void RunInvokes()
		{
			foreach (var e in s_invokes.ToArray())
			{
				if (e.target.m_destroyed) { s_invokes.Remove(e); continue; }
				if (e.due > Time.time || !s_invokes.Contains(e)) continue;
				if (e.repeat > 0f) e.due += e.repeat;
				else s_invokes.Remove(e);
				if (e.target.gameObject.activeInHierarchy) Messages.Call(e.target, e.name, null);
			}
		}
	}
}
