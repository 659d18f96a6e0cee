/*
 * Static extension helpers for Unity. They cover lookups that can throw InvalidOperationException
 * when a scene object, Resources asset or component is absent, LINQ filters over GameObjects and
 * components, random selection, coroutine-based waiting and scheduling, and a closed-form
 * ballistic solver. Most waiting helpers start a coroutine on the given MonoBehaviour from a
 * private iterator and return it, so a caller can yield on the result. WaitAll, WaitUntilOrTimeout
 * and the retry variants are built by layering onto InvokeAfterCoroutine or Retry. Retry is the
 * central loop: an optional start callback reports success or failure, an optional update can end
 * the loop, onRetry decides whether a failure restarts, and a timeout can end it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class UnityUtils
{
    /// <summary>
    /// Bakes hierarchy scale into particle size by multiplying each ParticleSystem's startSize by
    /// the average of its world x and y scale. The search includes the object itself. For example,
    /// a world scale of (2,4,1) with startSize 1 gives a startSize of 3.
    /// </summary>
    public static void ResizeParticleSize(this GameObject obj)
    {
        ParticleSystem[] ps = obj.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem p in ps)
        {
            if (p == null) continue;
            // Resetting first makes lossyScale below come only from the parents.
            p.transform.localScale = Vector3.one;
            Vector3 lossyScale = p.transform.lossyScale;
            float size = p.startSize * ((lossyScale.x + lossyScale.y) / 2);
            // Assigns only when the value changes by more than float.Epsilon.
            if (Mathf.Abs(p.startSize - size) > float.Epsilon)
            {
                p.startSize = size;
            }
        }
    }

    public static GameObject FindGameObject(string name, bool enforceExisting = false)
    {
        GameObject found = GameObject.Find(name);
        // Unity's implicit bool makes a destroyed object count as missing too.
        if (enforceExisting && !found)
        {
            string message = string.Format("The game object `{0}' not found on the scene.", name);
            throw new InvalidOperationException(message);
        }
        return found;
    }

    /// <summary>
    /// Loads from Resources by path and type, returning null for a missing asset unless
    /// enforceExisting makes it throw.
    /// </summary>
    public static UnityEngine.Object LoadAsset(string path, System.Type type, bool enforceExisting = false)
    {
        UnityEngine.Object asset = Resources.Load(path, type);
        if (enforceExisting && !asset)
        {
            string message = string.Format("The asset `{0}' not found in the Resources directory.", path);
            throw new InvalidOperationException(message);
        }
        return asset;
    }
    public static T LoadAsset<T>(string path, bool enforceExisting = false) where T : UnityEngine.Object
    {
        // Casting null succeeds, so an unenforced miss returns null here as well.
        return (T)LoadAsset(path, typeof(T), enforceExisting);
    }

    /// <summary>
    /// Calls without the bool argument bind to Unity's own instance GetComponent&lt;T&gt;, so this
    /// overload is reached only when enforceExisting is passed. It searches this object only, not
    /// its children.
    /// </summary>
    public static T GetComponent<T>(this GameObject go, bool enforceExisting = false) where T : Component
    {
        T component = go.GetComponent<T>();
        if (enforceExisting && !component)
        {
            string message = string.Format("The component `{0}' not found in the game object `{1}'.", typeof(T), go);
            throw new InvalidOperationException(message);
        }
        return component;
    }

    public static T GetComponent<T>(this Component component, bool enforceExisting = false) where T : Component
    {
        return component.gameObject.GetComponent<T>(enforceExisting);
    }

    /// <summary>
    /// Returns the first match from GetComponentsInChildren, which also searches the object itself,
    /// or null when nothing matches.
    /// </summary>
    public static T GetComponentInChildren<T>(this GameObject go, bool includeInactive) where T : Component
    {
        T[] components = go.GetComponentsInChildren<T>(includeInactive);
        if (components.Length > 0)
            return components[0];
        return null;
    }

    public static T GetComponentInChildren<T>(this Component component, bool includeInactive) where T : Component
    {
        return component.gameObject.GetComponentInChildren<T>(includeInactive);
    }

    public static IEnumerable<GameObject> GameObjects<TSource>(this IEnumerable<TSource> source) where TSource : Component
    {
        // Lazy mapping, so a null element fails only when the sequence is enumerated.
        return source.Select(component => component.gameObject);
    }

    public static IEnumerable<TResult> Components<TResult>(this IEnumerable<GameObject> source) where TResult : Component
    {
        // Drops every GameObject lacking a TResult and returns only the component half of each
        // pair.
        return from item in source
               select new { gameObject = item, component = item.GetComponent<TResult>() } into a
               where a.component != null
               select a.component;
    }

    /// <summary>
    /// Returns the components on this object that are of type TResult, typed as TResult.
    /// </summary>
    public static IEnumerable<TResult> Interfaces<TResult>(this GameObject go) where TResult : class, IComponentInterface
    {
        return from c in go.GetComponents(typeof(TResult)) where c != null select c as TResult;
    }

    /// <summary>
    /// Searches the component's own GameObject.
    /// </summary>
    public static IEnumerable<TResult> Interfaces<TResult>(this Component component) where TResult : class, IComponentInterface
    {
        return from c in component.GetComponents(typeof(TResult)) where c != null select c as TResult;
    }

    public static IEnumerable<TSource> Existing<TSource>(this IEnumerable<TSource> source) where TSource : UnityEngine.Object
    {
        // The as-conversion goes through Unity's implicit bool, so both nulls and destroyed
        // objects are filtered out.
        return from item in source where item as UnityEngine.Object select item;
    }

    public static IEnumerable<GameObject> ActiveInHierarchy(this IEnumerable<GameObject> source)
    {
        // Requires every parent to be active as well, whereas ActiveSelf below checks only the
        // object's own flag.
        return source.Where(item => item.activeInHierarchy);
    }

    public static IEnumerable<GameObject> ActiveSelf(this IEnumerable<GameObject> source)
    {
        return source.Where(item => item.activeSelf);
    }

    public static IEnumerable<TSource> Shuffle<TSource>(this IEnumerable<TSource> source)
    {
        // Draws one random key per element each time the sequence is enumerated, so every
        // enumeration gives a new order.
        return source.OrderBy(item => UnityEngine.Random.value);
    }

    public static IEnumerable<TSource> TakeAtRandom<TSource>(this IEnumerable<TSource> source, int minCount, int maxCount)
    {
        // Int Range excludes its max, hence the +1. For example, (2,4) takes 2, 3 or 4 items,
        // fewer if the source is shorter, always from the front.
        int takeCount = UnityEngine.Random.Range(minCount, maxCount + 1);
        return source.Take(takeCount);
    }

    /// <summary>
    /// Shared generator used by Choose when no Random is passed.
    /// </summary>
    static readonly System.Random staticRandom = new System.Random();
    public static TSource Choose<TSource>(this IEnumerable<TSource> source, System.Random random = null)
    {
        var items = source.ToArray();
        if (items.Length == 0) return default(TSource);
        if (random == null) random = staticRandom;
        // Next() is never negative, so the modulo keeps the index within the array.
        return items[random.Next() % items.Length];
    }

    public static YieldInstruction WaitForCoroutine(this MonoBehaviour self, YieldInstruction coroutine)
    {
        // Yields on the instruction and then runs an empty action, giving one coroutine that
        // finishes after it.
        return self.InvokeAfterCoroutine(coroutine, () => { });
    }

    public static YieldInstruction WaitAll(this MonoBehaviour self, IEnumerable<YieldInstruction> coroutines)
    {
        // Instructions are awaited one after another, so already-started Coroutines overlap while
        // WaitForSeconds values add up.
        return self.WaitForCoroutine(self.StartCoroutine(WaitAllImpl(coroutines)));
    }
    public static YieldInstruction WaitAll(this MonoBehaviour self, params YieldInstruction[] coroutines)
    {
        // The cast selects the IEnumerable overload; passing the array directly would bind back to
        // this params overload and recurse.
        return self.WaitAll((IEnumerable<YieldInstruction>)coroutines);
    }

    public static YieldInstruction WaitWhile(this MonoBehaviour self, Func<bool> condition)
    {
        // The condition is checked once per frame, starting in the calling frame, so a condition
        // that is already false ends the coroutine at once.
        return self.StartCoroutine(WaitWhile(condition));
    }

    public static YieldInstruction WaitUntil(this MonoBehaviour self, Func<bool> condition)
    {
        return self.WaitWhile(() => !condition());
    }

    public static YieldInstruction WaitUntilOrTimeout(this MonoBehaviour self, Func<bool> condition, float timeout)
    {
        return self.WaitUntilOrTimeout(condition, timeout, () => { });
    }

    public static YieldInstruction WaitUntilOrTimeout(this MonoBehaviour self, Func<bool> condition, float timeout, Action onTimeout)
    {
        // Retry with no start and an update of !condition ends as soon as condition becomes true,
        // or calls onTimeout once timeout seconds have passed.
        return self.Retry(null, () => !condition(), null, timeout, onTimeout);
    }

    public static YieldInstruction InvokeAfterCoroutine(this MonoBehaviour self, YieldInstruction coroutine, Action action)
    {
        return self.StartCoroutine(InvokeAfter(coroutine, action));
    }

    public static YieldInstruction InvokeAfterFrame(this MonoBehaviour self, Action action)
    {
        // Yielding null delays the action by one frame.
        return self.StartCoroutine(InvokeAfter(null, action));
    }

    public static YieldInstruction InvokeAfterSeconds(this MonoBehaviour self, float time, Action action)
    {
        // A non-positive delay runs the action immediately and still returns an instruction for
        // the caller to yield on.
        if (time <= 0f)
        {
            action();
            return new WaitForSeconds(time);
        }
        else
        {
            return self.InvokeAfterCoroutine(new WaitForSeconds(time), action);
        }
    }

    public static YieldInstruction InvokeWhile(this MonoBehaviour self, Func<bool> condition, Action action)
    {
        // The condition is checked before each call, so the action never runs if it starts false.
        return self.StartCoroutine(InvokeWhile(condition, action));
    }

    public static YieldInstruction InvokeWhenever(this MonoBehaviour self, Func<bool> condition, Action action)
    {
        // Edge-triggered: action runs once each time condition turns from false to true. The loop
        // never ends by itself; it lasts until the coroutine is stopped.
        return self.StartCoroutine(InvokeWhenever(condition, action));
    }

    private static IEnumerator WaitWhile(Func<bool> condition)
    {
        while (condition())
        {
            yield return null;
        }
    }

    private static IEnumerator WaitAllImpl(IEnumerable<YieldInstruction> coroutines)
    {
        foreach (var coroutine in coroutines)
        {
            yield return coroutine;
        }
    }

    private static IEnumerator InvokeAfter(YieldInstruction yieldInstruction, Action action)
    {
        yield return yieldInstruction;
        action();
    }

    private static IEnumerator InvokeWhile(Func<bool> condition, Action action)
    {
        while (condition())
        {
            action();
            yield return null;
        }
    }

    private static IEnumerator InvokeWhenever(Func<bool> condition, Action action)
    {
        while (true)
        {
            while (!condition()) yield return null;
            action();
            while (condition()) yield return null;
        }
    }

    public static Coroutine Retry(this MonoBehaviour self, Action<Action<bool>> start, Func<bool> update, Func<bool> onRetry, float? timeout = null, Action onTimeout = null)
    {
        return self.StartCoroutine(Retry(start, update, onRetry, timeout, onTimeout));
    }

    public static Coroutine RetryUntilSuccess(this MonoBehaviour self, Action<Action<bool>> start, float? timeout = null, Action onTimeout = null)
    {
        // With no update and no onRetry, any reported false restarts start, until true or timeout.
        return self.Retry(start, null, null, timeout, onTimeout);
    }

    public static Coroutine RetryWithRetryCount(this MonoBehaviour self, Action<Action<bool>> start, Func<bool> update, int retryCount, Action abortCallback = null, float? timeout = null, Action onTimeout = null)
    {
        // i is captured by the closure and counts across attempts. With retryCount 2, failures one
        // and two retry, and the third failure calls abortCallback and ends, so there are three
        // attempts in all.
        var i = 0;
        return self.Retry(start, update, () =>
        {
            if (i < retryCount)
            {
                ++i;
                return true;
            }
            else
            {
                if (abortCallback != null) abortCallback();
                return false;
            }
        }, timeout, onTimeout);
    }

    private static IEnumerator Retry(Action<Action<bool>> start, Func<bool> update, Func<bool> onRetry, float? timeout = null, Action onTimeout = null)
    {
        // Holds the reported bool as a string; it stays null while an attempt is pending. With no
        // start it is never set, so only update or timeout can end the loop.
        string result = null;
        while (true)
        {
            // Timeout is measured from the start of each attempt, so it resets on every retry.
            var begin = Time.time;
            if (start != null)
            {
                start(r => result = r.ToString());
            }
            while (true)
            {
                bool isRunning = true;
                if (update != null)
                {
                    // A false from update ends the whole retry immediately, before timeout or
                    // result are checked.
                    isRunning = update();
                    if (!isRunning) yield break;
                }
                if (timeout != null && Time.time - begin >= timeout.Value)
                {
                    if (onTimeout != null) onTimeout();
                    yield break;
                }
                else if (result != null)
                {
                    // Only a reported False that onRetry allows restarts; True, or False refused
                    // by onRetry, ends the coroutine.
                    if (result == bool.FalseString && (onRetry == null || onRetry()))
                    {
                        // Clearing stops the old result being read again, and the yield puts one
                        // frame between attempts.
                        result = null;
                        yield return null;
                        break;
                    }
                    else
                    {
                        yield break;
                    }
                }
                else
                {
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// Casting to Object routes to the overload below instead of calling itself.
    /// </summary>
    public static T Instantiate<T>(T prefab) where T : UnityEngine.Object => Instantiate<T>((UnityEngine.Object)prefab);

    public static T Instantiate<T>(UnityEngine.Object prefab) where T : UnityEngine.Object
    {
        // For a GameObject prefab with a component T, the whole object is cloned and its T
        // returned, which is null if it has none. Any other prefab is cloned and cast directly.
        if (prefab is GameObject)
        {
            if (typeof(T) == typeof(GameObject))
                return (T)UnityEngine.Object.Instantiate(prefab);
            else
                return (UnityEngine.Object.Instantiate(prefab) as GameObject).GetComponent(typeof(T)) as T;
        }
        else
        {
            return (T)UnityEngine.Object.Instantiate(prefab);
        }
    }

    public static void UnloadUnusedAssets()
    {
        // The AsyncOperation this returns is discarded.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// The throw from start that rises to overHeight above the target (or leaves level when start
    /// is already higher) and falls onto target under gravity (a magnitude, pulling -y): the flight
    /// time, the launch direction and its speed. False when no such throw exists.
    /// </summary>
    public static bool GetParabola2D(Vector2 start, Vector2 target, float overHeight, float gravity, out float time, out Vector2 direction, out float pow)
    {
        // Zeroed first so every false return leaves the outputs at zero.
        time = 0f;
        direction = Vector2.zero;
        pow = 0f;
        if (gravity <= 0f)
        {
            return false;
        }
        // Worked example: start (0,0), target (4,1), overHeight 2, gravity 10 gives rise 3 and
        // fall 2.
        var rise = Mathf.Max(0f, target.y + overHeight - start.y);
        var fall = start.y + rise - target.y;
        // Negative only when rise is zero and start lies below target, which needs a negative
        // overHeight.
        if (fall < 0f)
        {
            return false;
        }
        // From v² = 2g·rise; in the example vy = √60 ≈ 7.75.
        var vy = Mathf.Sqrt(2f * gravity * rise);
        // Time up to the apex plus free fall from it; in the example 0.775 + √0.4 ≈ 1.41 s.
        time = vy / gravity + Mathf.Sqrt(2f * fall / gravity);
        // Zero when start and target share a height and overHeight ≤ 0, since then rise and fall
        // are both zero.
        if (time <= 0f)
        {
            return false;
        }
        // Constant horizontal speed covering the x gap in that time; in the example 4 / 1.41 ≈
        // 2.84.
        var velocity = new Vector2((target.x - start.x) / time, vy);
        // In the example pow ≈ √(2.84² + 60) ≈ 8.25.
        pow = velocity.magnitude;
        direction = pow > 0f ? velocity / pow : Vector2.zero;
        return true;
    }
}
