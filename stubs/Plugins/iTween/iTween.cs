// Replacement for the iTween plug-in: MoveTo, RotateTo, RotateAdd, ShakePosition and ValueTo, each a component on the
// target object that reaches its target over its time on the frame loop, then sets the exact final value, sends its
// "oncomplete" with SendMessage and removes itself. Written from the game's calls: only the hash keys they use are read.
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInExpo, easeOutExpo, easeInOutExpo, easeInBounce, easeOutBounce, easeInOutBounce
	}
	public enum LoopType { none, loop, pingPong }

	enum Kind { None, Move, Rotate, Shake, Value }

	Kind kind;
	bool additive;
	Hashtable args;
	float time, delay, waited, elapsed;
	EaseType easeType;
	LoopType loopType;
	bool isLocal, orientToPath, onPath, begun, finished, reverse;
	// Move: the points it goes through (start and end for a straight move). Rotate: Euler angles from, to (the way
	// there) and the exact final ones. Shake: the start position and the amount.
	Vector3[] points;
	Vector3 from3, to3, final3;
	object fromValue, toValue;

	/// <summary>A hash of name/value pairs: Hash("position", p, "time", 1f).</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		if (args.Length % 2 != 0)
		{
			Debug.LogError("iTween.Hash: the arguments must be name/value pairs.");
			return h;
		}
		for (int i = 0; i < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	/// <summary>Keys: position (or x/y/z), or path (with movetopath, orienttopath); time, delay, easetype, islocal, looptype,
	/// oncomplete(target/params), onupdate(target/params).</summary>
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false); }
	/// <summary>Keys: rotation (Euler angles) or x/y/z; turns the shortest way.</summary>
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false); }
	/// <summary>Keys: amount (Euler angles) or x/y/z, added to the rotation (360 is a whole turn).</summary>
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, true); }
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { ShakePosition(target, Hash("amount", amount, "time", time)); }
	/// <summary>Keys: amount or x/y/z; the shake dies down over its time and the object ends where it started.</summary>
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.Shake, false); }
	/// <summary>Keys: from, to (numbers, Vector2, Vector3 or Color); onupdate gets the current value every frame.</summary>
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value, false); }

	/// <summary>Stops every tween on the object, without its callbacks.</summary>
	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (iTween t in target.GetComponents<iTween>()) t.Discard();
	}

	static void Launch(GameObject target, Hashtable args, Kind kind, bool additive)
	{
		if (target == null)
		{
			Debug.LogError("iTween: the target object is null.");
			return;
		}
		Hashtable a = new Hashtable();
		if (args != null)
			foreach (DictionaryEntry e in args) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
		// A new move, rotation or shake replaces the one of its kind that runs on the object.
		if (kind != Kind.Value)
			foreach (iTween other in target.GetComponents<iTween>())
				if (other.kind == kind) other.Discard();

		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.additive = additive;
		t.args = a;
		t.time = a.Contains("time") ? Mathf.Max(0, Num(a["time"])) : 1;
		t.delay = a.Contains("delay") ? Num(a["delay"]) : 0;
		t.isLocal = Flag(a, "islocal", false);
		t.orientToPath = Flag(a, "orienttopath", false);
		t.easeType = a.Contains("easetype") ? ParseEnum(a["easetype"], EaseType.easeOutExpo) : EaseType.easeOutExpo;
		t.loopType = a.Contains("looptype") ? ParseEnum(a["looptype"], LoopType.none) : LoopType.none;
	}

	void Discard()
	{
		if (finished) return;
		finished = true;
		Destroy(this);
	}

	void Update()
	{
		if (finished) return;
		if (kind == Kind.None)
		{
			Discard();
			return;
		}
		float dt = Time.deltaTime;
		if (waited < delay)
		{
			waited += dt;
			if (waited < delay) return;
		}
		if (!begun)
		{
			begun = true;
			BeginTween();
		}
		elapsed += dt;
		if (elapsed < time)
		{
			float p = elapsed / time;
			if (kind != Kind.Shake) p = Ease(easeType, p);
			SendCallback("onupdate", ApplyTween(reverse ? 1 - p : p));
			return;
		}
		FinishTween();
	}

	/// <summary>Reads where it starts from and where it goes, once its delay is over.</summary>
	void BeginTween()
	{
		switch (kind)
		{
			case Kind.Move:
			{
				Vector3 start = GetPosition();
				Vector3[] nodes = Nodes(args["path"]);
				if (nodes != null && nodes.Length > 0)
				{
					onPath = true;
					if (Flag(args, "movetopath", true))
					{
						points = new Vector3[nodes.Length + 1];
						points[0] = start;
						Array.Copy(nodes, 0, points, 1, nodes.Length);
					}
					else points = nodes;
				}
				else
				{
					Vector3 end = args.Contains("position") ? Point(args["position"]) : start;
					points = new[] { start, Axes(end) };
				}
				break;
			}
			case Kind.Rotate:
			{
				from3 = isLocal ? transform.localEulerAngles : transform.eulerAngles;
				if (additive)
				{
					to3 = from3 + Axes(args.Contains("amount") ? Vec(args["amount"]) : Vector3.zero);
					final3 = to3;
				}
				else
				{
					final3 = Axes(args.Contains("rotation") ? Angles(args["rotation"]) : from3);
					to3 = new Vector3(from3.x + Mathf.DeltaAngle(from3.x, final3.x), from3.y + Mathf.DeltaAngle(from3.y, final3.y),
						from3.z + Mathf.DeltaAngle(from3.z, final3.z));
				}
				break;
			}
			case Kind.Shake:
				from3 = GetPosition();
				to3 = Axes(args.Contains("amount") ? Vec(args["amount"]) : Vector3.zero);
				break;
			case Kind.Value:
				fromValue = args["from"];
				toValue = args["to"];
				break;
		}
	}

	/// <summary>Puts the tween at p (0 its start, 1 its end, both exact); a value tween answers its current value.</summary>
	object ApplyTween(float p)
	{
		switch (kind)
		{
			case Kind.Move:
			{
				Vector3 before = transform.position;
				SetPosition(onPath ? PathPoint(points, p) : Mix(points[0], points[1], p));
				Vector3 moved = transform.position - before;
				if (orientToPath && moved.sqrMagnitude > 1e-10f) transform.rotation = Quaternion.LookRotation(moved);
				return null;
			}
			case Kind.Rotate:
			{
				Quaternion q = Quaternion.Euler(p >= 1 ? final3 : Mix(from3, to3, p));
				if (isLocal) transform.localRotation = q; else transform.rotation = q;
				return null;
			}
			case Kind.Shake:
			{
				float left = 1 - Mathf.Clamp01(p);
				Vector3 offset = new Vector3(UnityEngine.Random.Range(-to3.x, to3.x), UnityEngine.Random.Range(-to3.y, to3.y),
					UnityEngine.Random.Range(-to3.z, to3.z));
				SetPosition(p >= 1 ? from3 : from3 + offset * left);
				return null;
			}
			case Kind.Value:
				return Blend(fromValue, toValue, p);
		}
		return null;
	}

	void FinishTween()
	{
		SendCallback("onupdate", ApplyTween(reverse ? 0 : 1));
		if (loopType == LoopType.none) Discard();
		else
		{
			elapsed = 0;
			if (loopType == LoopType.pingPong && kind != Kind.Shake) reverse = !reverse;
		}
		SendCallback("oncomplete", null);
	}

	/// <summary>Sends args[name] by SendMessage to args[name + "target"] (this object by default), with value, or else
	/// args[name + "params"].</summary>
	void SendCallback(string name, object value)
	{
		string method = args[name] as string;
		if (string.IsNullOrEmpty(method)) return;
		object t = args[name + "target"];
		GameObject target = t == null ? gameObject : t is Component ? ((Component)t).gameObject : t as GameObject;
		if (target == null) return;
		target.SendMessage(method, value ?? args[name + "params"], SendMessageOptions.DontRequireReceiver);
	}

	// ---- positions and values ----

	Vector3 GetPosition() { return isLocal ? transform.localPosition : transform.position; }
	void SetPosition(Vector3 p) { if (isLocal) transform.localPosition = p; else transform.position = p; }

	/// <summary>The value with the x, y and z the hash gives in place of its own.</summary>
	Vector3 Axes(Vector3 v)
	{
		if (args.Contains("x")) v.x = Num(args["x"]);
		if (args.Contains("y")) v.y = Num(args["y"]);
		if (args.Contains("z")) v.z = Num(args["z"]);
		return v;
	}

	Vector3 Point(object o)
	{
		Transform t = o as Transform;
		if (t != null) return isLocal ? t.localPosition : t.position;
		return Vec(o);
	}

	Vector3 Angles(object o)
	{
		Transform t = o as Transform;
		if (t != null) return isLocal ? t.localEulerAngles : t.eulerAngles;
		if (o is Quaternion) return ((Quaternion)o).eulerAngles;
		return Vec(o);
	}

	Vector3[] Nodes(object o)
	{
		Transform[] ts = o as Transform[];
		if (ts == null) return o as Vector3[];
		Vector3[] v = new Vector3[ts.Length];
		for (int i = 0; i < ts.Length; i++) v[i] = Point(ts[i]);
		return v;
	}

	static Vector3 Vec(object o)
	{
		if (o is Vector3) return (Vector3)o;
		if (o is Vector2) return (Vector2)o;
		return Vector3.zero;
	}

	static float Num(object o)
	{
		if (o is IConvertible)
			try { return Convert.ToSingle(o, CultureInfo.InvariantCulture); } catch (SystemException) { }
		return 0;
	}

	static bool Flag(Hashtable a, string key, bool byDefault)
	{
		object o = a[key];
		return o is bool ? (bool)o : o is string ? string.Equals((string)o, "true", StringComparison.OrdinalIgnoreCase) : byDefault;
	}

	static T ParseEnum<T>(object o, T byDefault) where T : struct
	{
		if (o is T) return (T)o;
		T v;
		return o is string && Enum.TryParse((string)o, true, out v) ? v : byDefault;
	}

	static Vector3 Mix(Vector3 a, Vector3 b, float p) { return p <= 0 ? a : p >= 1 ? b : a + (b - a) * p; }

	/// <summary>The current value of a ValueTo, of the type of its from value (numbers give a float).</summary>
	static object Blend(object from, object to, float p)
	{
		if (from is Vector3) return Mix((Vector3)from, Vec(to), p);
		if (from is Vector2) return (Vector2)Mix((Vector2)from, Vec(to), p);
		if (from is Color)
		{
			Color a = (Color)from, b = to is Color ? (Color)to : a;
			return p <= 0 ? a : p >= 1 ? b : a + (b - a) * p;
		}
		float x = Num(from), y = Num(to);
		return p <= 0 ? x : p >= 1 ? y : x + (y - x) * p;
	}

	/// <summary>A point at p along a Catmull-Rom curve through every point (the first at 0, the last at 1).</summary>
	static Vector3 PathPoint(Vector3[] pts, float p)
	{
		int n = pts.Length - 1;
		if (n <= 0 || p <= 0) return pts[0];
		if (p >= 1) return pts[n];
		float s = p * n;
		int i = Mathf.Min((int)s, n - 1);
		float u = s - i;
		Vector3 p0 = pts[Mathf.Max(i - 1, 0)], p1 = pts[i], p2 = pts[i + 1], p3 = pts[Mathf.Min(i + 2, n)];
		return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u) + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u));
	}

	// ---- easing: t from 0 to 1 gives 0 to 1 ----

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return 1 - (1 - t) * (1 - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
			case EaseType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
			case EaseType.easeInExpo: return t <= 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
			case EaseType.easeOutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
			case EaseType.easeInOutExpo:
				if (t <= 0 || t >= 1) return Mathf.Clamp01(t);
				return t < 0.5f ? Mathf.Pow(2, 20 * t - 10) / 2 : 1 - Mathf.Pow(2, 10 - 20 * t) / 2;
			case EaseType.easeInBounce: return 1 - BounceOut(1 - t);
			case EaseType.easeOutBounce: return BounceOut(t);
			case EaseType.easeInOutBounce: return t < 0.5f ? (1 - BounceOut(1 - 2 * t)) / 2 : (1 + BounceOut(2 * t - 1)) / 2;
			default: return t;
		}
	}

	/// <summary>A ball dropped from 1 to 0 that bounces three times, its height read upside down (0 at the start, 1 at the end).</summary>
	static float BounceOut(float t)
	{
		const float k = 7.5625f, d = 2.75f;
		if (t < 1 / d) return k * t * t;
		if (t < 2 / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
		t -= 2.625f / d;
		return k * t * t + 0.984375f;
	}
}
