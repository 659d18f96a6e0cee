// Stands in for iTween: each tween is a component on its target that moves its value over the frames the player loop runs, then calls its oncomplete by SendMessage.
using System;
using System.Collections;
using UnityEngine;

public partial class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad,
		easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine,
		easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc,
		linear, spring,
		easeInBounce, easeOutBounce, easeInOutBounce,
		easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic,
		punch
	}

	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, Scale, Rotate, Shake, Punch, Color, Value }

	Kind m_kind;
	Hashtable m_args;
	string m_name;
	float m_time, m_delay, m_elapsed;
	EaseType m_ease;
	LoopType m_loop;
	bool m_local, m_started, m_reverse;
	object m_from, m_to;
	Vector3[] m_path;

	/// <summary>
	/// Key, value, key, value... as a table whose keys are matched without regard to case.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable(args.Length / 2, StringComparer.OrdinalIgnoreCase);
		// An odd trailing argument is dropped silently here, while iTween logs an error and
		// returns null for an odd count.
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false, false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false, true); }
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true, false); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true, false); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false, false); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false, true); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false, false); }
	public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false, true); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, true, false); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.Shake, false, false); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, Kind.Punch, false, false); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Color, false, false); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value, false, false); }

	public static void PunchScale(GameObject target, Vector3 amount, float time)
	{
		PunchScale(target, Hash("amount", amount, "time", time));
	}

	/// <summary>
	/// Fades the target's renderers to the alpha given ("alpha" or "amount").
	/// </summary>
	public static void FadeTo(GameObject target, Hashtable args)
	{
		args = Copy(args);
		if (!args.ContainsKey("alpha") && args.ContainsKey("amount"))
			args["alpha"] = args["amount"];
		Launch(target, args, Kind.Color, false, false);
	}

	/// <summary>
	/// Stops every tween on the target.
	/// </summary>
	public static void Stop(GameObject target)
	{
		foreach (var tween in target.GetComponents<iTween>())
			tween.Halt();
	}

	/// <summary>
	/// Stops every running tween of that name.
	/// </summary>
	public static void StopByName(string name)
	{
		foreach (var tween in FindObjectsOfType<iTween>())
			if (tween.m_name == name)
				tween.Halt();
	}

	public static void StopByName(GameObject target, string name)
	{
		foreach (var tween in target.GetComponents<iTween>())
			if (tween.m_name == name)
				tween.Halt();
	}

	static Hashtable Copy(Hashtable args)
	{
		var copy = new Hashtable(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in args)
			copy[e.Key] = e.Value;
		return copy;
	}

	static void Launch(GameObject target, Hashtable args, Kind kind, bool relative, bool from)
	{
		args = Copy(args);
		// A new tween of the same kind takes over from the one running (a value tween only from one
		// that updates the same method).
		foreach (var old in target.GetComponents<iTween>())
			if (old.m_kind == kind && (kind != Kind.Value || Equals(old.m_args["onupdate"], args["onupdate"])))
				old.Halt();

		var tween = target.AddComponent<iTween>();
		tween.m_kind = kind;
		tween.m_args = args;
		tween.m_name = args["name"] as string;
		tween.m_delay = Float(args["delay"], 0f);
		tween.m_local = args["islocal"] is bool b && b;
		tween.m_ease = Enum<EaseType>(args["easetype"], kind == Kind.Punch || kind == Kind.Shake ? EaseType.linear : EaseType.easeOutExpo);
		tween.m_loop = Enum<LoopType>(args["looptype"], LoopType.none);
		tween.m_time = Float(args["time"], 1f);
		tween.m_relative = relative;
		tween.m_fromGiven = from;
		if (tween.m_delay <= 0f)
			tween.Begin();
	}

	bool m_relative, m_fromGiven;

	void Begin()
	{
		m_started = true;
		var t = transform;
		switch (m_kind)
		{
			case Kind.Move:
				Vector3 start = m_local ? t.localPosition : t.position;
				Vector3 end = m_relative ? start + Axes(Vector3.zero, "amount") : Axes(start, "position");
				if (m_args["path"] is Vector3[] path && path.Length > 0)
				{
					m_path = new Vector3[path.Length + 1];
					m_path[0] = start;
					path.CopyTo(m_path, 1);
					end = path[path.Length - 1];
				}
				if (m_args.ContainsKey("speed") && !m_args.ContainsKey("time"))
					m_time = Vector3.Distance(start, end) / Float(m_args["speed"], 1f);
				SetEnds(start, end);
				break;
			case Kind.Scale:
				SetEnds(t.localScale, Axes(t.localScale, "scale"));
				break;
			case Kind.Rotate:
				Vector3 angles = m_local ? t.localEulerAngles : t.eulerAngles;
				SetEnds(angles, m_relative ? angles + Axes(Vector3.zero, "amount") * 360f : Axes(angles, "rotation"));
				break;
			case Kind.Shake:
			case Kind.Punch:
				m_from = m_kind == Kind.Shake ? (m_local ? t.localPosition : t.position) : t.localScale;
				m_to = Axes(Vector3.zero, "amount");
				break;
			case Kind.Color:
				BeginColor();
				break;
			case Kind.Value:
				m_from = Numeric(m_args["from"]);
				m_to = Numeric(m_args["to"]);
				break;
		}
		Callback("onstart", null);
	}

	void SetEnds(object current, object given)
	{
		m_from = m_fromGiven ? given : current;
		m_to = m_fromGiven ? current : given;
	}

	/// <summary>
	/// The vector under key (a Vector3 or a Transform's position), or basis with the x/y/z keys given.
	/// </summary>
	Vector3 Axes(Vector3 basis, string key)
	{
		object v = m_args[key];
		if (v is Vector3 vec)
			basis = vec;
		else if (v is Vector2 vec2)
			basis = new Vector3(vec2.x, vec2.y, basis.z);
		else if (v is Transform tr)
			basis = key == "scale" ? tr.localScale : key == "rotation" ? tr.eulerAngles : (m_local ? tr.localPosition : tr.position);
		basis.x = Float(m_args["x"], basis.x);
		basis.y = Float(m_args["y"], basis.y);
		basis.z = Float(m_args["z"], basis.z);
		return basis;
	}

	void Update()
	{
		if (!m_started)
		{
			// Time.deltaTime is always used, so the ignoretimescale argument that iTween honours
			// has no effect here, and a time scale of zero freezes every tween.
			m_delay -= Time.deltaTime;
			if (m_delay > 0f)
				return;
			Begin();
		}
		m_elapsed += Time.deltaTime;
		float p = m_time > 0f ? Mathf.Clamp01(m_elapsed / m_time) : 1f;
		Apply(m_reverse ? 1f - p : p);
		if (p < 1f)
			return;
		switch (m_loop)
		{
			case LoopType.none:
				Callback("oncomplete", m_args["oncompleteparams"]);
				Halt();
				break;
			case LoopType.loop:
				m_elapsed = 0f;
				break;
			case LoopType.pingPong:
				m_elapsed = 0f;
				m_reverse = !m_reverse;
				break;
		}
	}

	void Apply(float p)
	{
		var t = transform;
		float e = Ease(m_ease, p);
		object value = null;
		switch (m_kind)
		{
			case Kind.Move:
				Vector3 pos = m_path != null ? OnPath(e) : Vector3.LerpUnclamped((Vector3)m_from, (Vector3)m_to, e);
				if (m_local) t.localPosition = pos; else t.position = pos;
				break;
			case Kind.Scale:
				t.localScale = Vector3.LerpUnclamped((Vector3)m_from, (Vector3)m_to, e);
				break;
			case Kind.Rotate:
				Vector3 angles = Vector3.LerpUnclamped((Vector3)m_from, (Vector3)m_to, e);
				if (m_local) t.localEulerAngles = angles; else t.eulerAngles = angles;
				break;
			case Kind.Shake:
				Vector3 amount = (Vector3)m_to * (p < 1f ? 1f - p : 0f);
				Vector3 offset = new Vector3(UnityEngine.Random.Range(-amount.x, amount.x), UnityEngine.Random.Range(-amount.y, amount.y), UnityEngine.Random.Range(-amount.z, amount.z));
				if (m_local) t.localPosition = (Vector3)m_from + offset; else t.position = (Vector3)m_from + offset;
				break;
			case Kind.Punch:
				// A decaying swing around the starting scale that ends where it began.
				t.localScale = (Vector3)m_from + (Vector3)m_to * (Mathf.Sin(p * Mathf.PI * 4f) * (1f - p));
				break;
			case Kind.Color:
				ApplyColor(e);
				break;
			case Kind.Value:
				value = Lerp(m_from, m_to, e);
				break;
		}
		Callback("onupdate", m_kind == Kind.Value ? value : m_args["onupdateparams"]);
	}

	/// <summary>
	/// Colour tweens work on the renderers (iTween.Color.cs).
	/// </summary>
	partial void BeginColor();

	partial void ApplyColor(float e);

	/// <summary>
	/// Here the path points are joined by straight segments, with e spread evenly over them. With a
	/// start and two path points, e 0.75 gives f 1.5, which is halfway along the second segment.
	/// iTween instead follows a Catmull-Rom curve through the points.
	/// </summary>
	Vector3 OnPath(float e)
	{
		float f = Mathf.Clamp01(e) * (m_path.Length - 1);
		int i = Mathf.Min((int)f, m_path.Length - 2);
		return Vector3.LerpUnclamped(m_path[i], m_path[i + 1], f - i);
	}

	static object Lerp(object from, object to, float e)
	{
		if (from is float f && to is float t)
			return f + (t - f) * e;
		if (from is Vector3 v3 && to is Vector3 w3)
			return Vector3.LerpUnclamped(v3, w3, e);
		if (from is Vector2 v2 && to is Vector2 w2)
			return Vector2.LerpUnclamped(v2, w2, e);
		if (from is Color c && to is Color d)
			return Color.LerpUnclamped(c, d, e);
		if (from is Rect r && to is Rect s)
			return new Rect(r.x + (s.x - r.x) * e, r.y + (s.y - r.y) * e, r.width + (s.width - r.width) * e, r.height + (s.height - r.height) * e);
		return e < 1f ? from : to;
	}

	/// <summary>
	/// Calls the method named under key (with "...target" naming the receiver, this object by default).
	/// </summary>
	void Callback(string key, object arg)
	{
		if (!(m_args[key] is string method) || string.IsNullOrEmpty(method))
			return;
		var receiver = m_args[key + "target"] as GameObject ?? gameObject;
		if (receiver != null)
			receiver.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
	}

	void Halt()
	{
		m_loop = LoopType.none;
		enabled = false;
		Destroy(this);
	}

	static object Numeric(object v)
	{
		return v is int || v is double || v is long ? Convert.ToSingle(v) : v;
	}

	static float Float(object v, float fallback)
	{
		return v == null ? fallback : Convert.ToSingle(v);
	}

	static T Enum<T>(object v, T fallback) where T : struct
	{
		if (v is T t)
			return t;
		return v is string s && System.Enum.TryParse(s, true, out T parsed) ? parsed : fallback;
	}

	/// <summary>
	/// The usual easing curves, for p from 0 to 1.
	/// </summary>
	static float Ease(EaseType type, float p)
	{
		const float s = 1.70158f;
		switch (type)
		{
			case EaseType.easeInQuad: return p * p;
			case EaseType.easeOutQuad: return -p * (p - 2f);
			case EaseType.easeInOutQuad: return p < 0.5f ? 2f * p * p : -1f + (4f - 2f * p) * p;
			case EaseType.easeInCubic: return p * p * p;
			case EaseType.easeOutCubic: { float q = p - 1f; return q * q * q + 1f; }
			case EaseType.easeInOutCubic: return p < 0.5f ? 4f * p * p * p : (p - 1f) * (2f * p - 2f) * (2f * p - 2f) + 1f;
			case EaseType.easeInQuart: return p * p * p * p;
			case EaseType.easeOutQuart: { float q = p - 1f; return 1f - q * q * q * q; }
			case EaseType.easeInOutQuart: { if (p < 0.5f) return 8f * p * p * p * p; float q = p - 1f; return 1f - 8f * q * q * q * q; }
			case EaseType.easeInQuint: return p * p * p * p * p;
			case EaseType.easeOutQuint: { float q = p - 1f; return q * q * q * q * q + 1f; }
			case EaseType.easeInOutQuint: { if (p < 0.5f) return 16f * p * p * p * p * p; float q = p - 1f; return 1f + 16f * q * q * q * q * q; }
			case EaseType.easeInSine: return 1f - Mathf.Cos(p * Mathf.PI / 2f);
			case EaseType.easeOutSine: return Mathf.Sin(p * Mathf.PI / 2f);
			case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * p) - 1f);
			case EaseType.easeInExpo: return p <= 0f ? 0f : Mathf.Pow(2f, 10f * (p - 1f));
			case EaseType.easeOutExpo: return p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p);
			case EaseType.easeInOutExpo:
				if (p <= 0f || p >= 1f) return p;
				return p < 0.5f ? 0.5f * Mathf.Pow(2f, 20f * p - 10f) : 1f - 0.5f * Mathf.Pow(2f, -20f * p + 10f);
			case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - p * p);
			case EaseType.easeOutCirc: { float q = p - 1f; return Mathf.Sqrt(1f - q * q); }
			case EaseType.easeInOutCirc:
				return p < 0.5f ? 0.5f * (1f - Mathf.Sqrt(1f - 4f * p * p)) : 0.5f * (Mathf.Sqrt(1f - (2f * p - 2f) * (2f * p - 2f)) + 1f);
			case EaseType.spring: return 1f + (Mathf.Sin(p * Mathf.PI * (0.2f + 2.5f * p * p * p)) * Mathf.Pow(1f - p, 2.2f) - 1f) * (1f - p);
			case EaseType.easeInBounce: return 1f - Bounce(1f - p);
			case EaseType.easeOutBounce: return Bounce(p);
			case EaseType.easeInOutBounce: return p < 0.5f ? 0.5f * (1f - Bounce(1f - 2f * p)) : 0.5f * Bounce(2f * p - 1f) + 0.5f;
			case EaseType.easeInBack: return p * p * ((s + 1f) * p - s);
			case EaseType.easeOutBack: { float q = p - 1f; return q * q * ((s + 1f) * q + s) + 1f; }
			case EaseType.easeInOutBack:
			{
				const float s2 = s * 1.525f;
				if (p < 0.5f) { float q = 2f * p; return 0.5f * q * q * ((s2 + 1f) * q - s2); }
				float r = 2f * p - 2f; return 0.5f * (r * r * ((s2 + 1f) * r + s2) + 2f);
			}
			case EaseType.easeInElastic:
				if (p <= 0f || p >= 1f) return p;
				return -Mathf.Pow(2f, 10f * (p - 1f)) * Mathf.Sin((p - 1.075f) * (2f * Mathf.PI) / 0.3f);
			case EaseType.easeOutElastic:
				if (p <= 0f || p >= 1f) return p;
				return Mathf.Pow(2f, -10f * p) * Mathf.Sin((p - 0.075f) * (2f * Mathf.PI) / 0.3f) + 1f;
			case EaseType.easeInOutElastic:
				if (p <= 0f || p >= 1f) return p;
				return p < 0.5f
					? -0.5f * Mathf.Pow(2f, 20f * p - 10f) * Mathf.Sin((20f * p - 11.125f) * (2f * Mathf.PI) / 4.5f)
					: Mathf.Pow(2f, -20f * p + 10f) * Mathf.Sin((20f * p - 11.125f) * (2f * Mathf.PI) / 4.5f) * 0.5f + 1f;
			case EaseType.punch: return Mathf.Sin(p * Mathf.PI * 4f) * (1f - p);
			default: return p;
		}
	}

	static float Bounce(float p)
	{
		if (p < 1f / 2.75f) return 7.5625f * p * p;
		if (p < 2f / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
		if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
		p -= 2.625f / 2.75f; return 7.5625f * p * p + 0.984375f;
	}
}
