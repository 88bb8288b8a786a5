// Stand-in for the Unity engine: what has a device behind it in the engine (input, physics, camera, renderers,
// animation, audio, the Android bridge, immediate-mode GUI). No device here: these keep their values and draw
// nothing; the input is what a host queues; an animation has no asset, so it is over at the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319, Home = 278 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>One pointer that a host moves: frames queued with Input.Queue are used one a frame; it shows both as the
	/// mouse and as a single touch.</summary>
	public static class Input
	{
		struct Frame { public Vector3 position; public bool pressed; }
		static readonly Queue<Frame> queued = new Queue<Frame>();
		static Vector3 position, lastPosition;
		static bool pressed, wasPressed;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysQueued = new HashSet<KeyCode>();

		/// <summary>Queues the pointer's state for one coming frame (screen pixels).</summary>
		public static void Queue(Vector3 screenPosition, bool isPressed) { queued.Enqueue(new Frame { position = screenPosition, pressed = isPressed }); }
		/// <summary>Queues a key press for the next frame.</summary>
		public static void QueueKey(KeyCode key) { keysQueued.Add(key); }

		internal static void Reset() { queued.Clear(); pressed = wasPressed = false; position = lastPosition = Vector3.zero; keysDown.Clear(); keysQueued.Clear(); }
		internal static void NextFrame()
		{
			wasPressed = pressed;
			lastPosition = position;
			if (queued.Count > 0) { Frame f = queued.Dequeue(); position = f.position; pressed = f.pressed; }
			keysDown.Clear();
			foreach (KeyCode k in keysQueued) keysDown.Add(k);
			keysQueued.Clear();
		}

		public static bool multiTouchEnabled { get; set; }
		public static Vector3 mousePosition { get { return position; } }
		/// <summary>
		/// Always zero, unlike Unity, which reads the device's accelerometer.
		/// </summary>
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static bool GetMouseButton(int button) { return button == 0 && pressed; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressed && !wasPressed; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !pressed && wasPressed; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// Always false, unlike Unity, which is true in the frame a held key is released; a queued
		/// key here is down for that one frame only, and GetKey is also true only in that frame.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetKey(KeyCode key) { return keysDown.Contains(key); }
		public static bool anyKeyDown { get { return keysDown.Count > 0 || GetMouseButtonDown(0); } }
		public static bool anyKey { get { return keysDown.Count > 0 || pressed; } }
		public static int touchCount { get { return pressed || wasPressed ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			if (index != 0 || touchCount == 0) throw new ArgumentException("Index out of bounds.");
			TouchPhase phase = pressed && !wasPressed ? TouchPhase.Began : !pressed ? TouchPhase.Ended
				: position != lastPosition ? TouchPhase.Moved : TouchPhase.Stationary;
			return new Touch { fingerId = 0, position = position, deltaPosition = position - lastPosition, deltaTime = Time.deltaTime, tapCount = 1, phase = phase };
		}
		public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }
	}

	public struct Ray
	{
		Vector3 m_Direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_Direction = direction.normalized; }
		public Vector3 origin { get; set; }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
		public Vector3 GetPoint(float d) { return origin + m_Direction * d; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Vector3 normal { get; set; }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		/// <summary>
		/// Only the UI and Default layers are known here; other built-in Unity layers, such as
		/// Ignore Raycast or Water, give -1 and an empty name.
		/// </summary>
		public static int NameToLayer(string name) { return name == "UI" ? 5 : name == "Default" ? 0 : -1; }
		public static string LayerToName(int layer) { return layer == 5 ? "UI" : layer == 0 ? "Default" : ""; }
	}

	/// <summary>Rays against the box colliders of the scene, in world space.</summary>
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			RaycastHit[] all = RaycastAll(ray, distance, layerMask);
			hit = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}
		public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h); }
		public static bool Raycast(Ray ray, float distance) { RaycastHit h; return Raycast(ray, out h, distance); }
		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(new Ray(origin, direction), out h); }
		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return RaycastAll(ray, distance, DefaultRaycastLayers); }
		/// <summary>Every enabled box collider of an active object that the ray meets, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			// Only box colliders are tested, so a SphereCollider is never hit, and the hit's
			// normal is left zero, unlike Unity, which hits every collider type and fills in the
			// normal.
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
				Transform t = box.transform;
				Vector3 o = t.InverseTransformPoint(ray.origin), d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
				Vector3 min = box.center - box.size * 0.5f, max = box.center + box.size * 0.5f;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < min[i] || o[i] > max[i]) miss = true; continue; }
					float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
					near = Mathf.Max(near, Mathf.Min(a, b)); far = Mathf.Min(far, Mathf.Max(a, b));
				}
				if (miss || near > far || far < 0) continue;
				float dist = Mathf.Max(near, 0);
				if (dist > distance) continue;
				hits.Add(new RaycastHit { collider = box, distance = dist, point = ray.GetPoint(dist) });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		static HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();

		/// <summary>The physics step's trigger messages (the engine stand-in calls it each frame after FixedUpdate): two enabled
		/// box colliders of active objects, at least one of them a trigger and at least one with a Rigidbody on its object or a
		/// parent, touch when their world bounds (the boxes' corners, axis-aligned) overlap; each object of a pair that begins to
		/// touch is sent OnTriggerEnter(the other collider), and OnTriggerExit when they part. There is no other physics.</summary>
		internal static void Step()
		{
			if (contacts.Count == 0 && !Object.FindObjectsOfType<Rigidbody>().Any()) return;
			List<BoxCollider> boxes = Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled).ToList();
			var bounds = boxes.ToDictionary(b => b, WorldBounds);
			var now = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (BoxCollider a in boxes.Where(b => b.GetComponentInParent<Rigidbody>() != null))
				foreach (BoxCollider b in boxes)
				{
					if (a == b || (!a.isTrigger && !b.isTrigger) || !bounds[a].Intersects(bounds[b])) continue;
					now.Add(a.GetInstanceID() < b.GetInstanceID() ? new KeyValuePair<Collider, Collider>(a, b) : new KeyValuePair<Collider, Collider>(b, a));
				}
			var began = now.Where(c => !contacts.Contains(c)).ToList();
			var ended = contacts.Where(c => !now.Contains(c)).ToList();
			contacts = now;
			foreach (var c in ended) Touch(c, "OnTriggerExit");
			foreach (var c in began) Touch(c, "OnTriggerEnter");
		}

		internal static void Reset() { contacts.Clear(); }

		static void Touch(KeyValuePair<Collider, Collider> c, string message)
		{
			if (!c.Key.destroyed && !c.Value.destroyed) Engine.SendMessage(c.Key.gameObject, message, c.Value);
			if (!c.Key.destroyed && !c.Value.destroyed) Engine.SendMessage(c.Value.gameObject, message, c.Key);
		}

		static Bounds WorldBounds(BoxCollider box)
		{
			Vector3 min = Vector3.one * float.PositiveInfinity, max = Vector3.one * float.NegativeInfinity;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = box.center + Vector3.Scale(box.size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
				Vector3 p = box.transform.TransformPoint(corner);
				min = Vector3.Min(min, p); max = Vector3.Max(max, p);
			}
			Bounds b = new Bounds(); b.SetMinMax(min, max);
			return b;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>
		/// Looks only on this object, unlike Unity, which also returns a Rigidbody on a parent that
		/// the collider belongs to.
		/// </summary>
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}
	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
	}
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;
	}

	/// <summary>An orthographic camera: screen pixels map to world units by orthographicSize, and ScreenPointToRay
	/// inverts WorldToScreenPoint.</summary>
	public class Camera : Behaviour
	{
		/// <summary>
		/// Orthographic by default, unlike a new Unity camera; orthographic and fieldOfView are
		/// never read, so the projection is always orthographic.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 1;
		public float fieldOfView = 60;
		public float depth;
		public float nearClipPlane = 0.3f, farClipPlane = 1000;
		public int cullingMask = -1;
		public Color backgroundColor = Color.black;
		public Rect rect = new Rect(0, 0, 1, 1);
		public CameraClearFlags clearFlags;

		public static Camera main
		{
			get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); }
		}
		public static Camera current { get { return main; } }
		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }
		public float pixelWidth { get { return Screen.width * rect.width; } }
		public float pixelHeight { get { return Screen.height * rect.height; } }
		public float aspect { get { return pixelWidth / pixelHeight; } }
		float PixelsPerUnit { get { return Screen.height * rect.height / (2 * orthographicSize); } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(l.x * PixelsPerUnit + pixelWidth / 2, l.y * PixelsPerUnit + pixelHeight / 2, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 l = new Vector3((s.x - pixelWidth / 2) / PixelsPerUnit, (s.y - pixelHeight / 2) / PixelsPerUnit, s.z);
			return transform.position + transform.rotation * l;
		}
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), transform.forward); }
		public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
		public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z)); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
		public Ray ViewportPointToRay(Vector3 v) { return ScreenPointToRay(ViewportToScreenPoint(v)); }
	}
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_Material;
		public Material material { get { return m_Material ?? (m_Material = new Material()); } set { m_Material = value; } }
		/// <summary>
		/// The same object as material, unlike Unity, where reading material makes a per-renderer
		/// copy of sharedMaterial.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
		public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
		public int sortingOrder { get; set; }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		/// <summary>
		/// Centred on the position with the scale as its size, not computed from a mesh as in
		/// Unity.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class MeshFilter : Component { public Mesh mesh; public Mesh sharedMesh; }

	public struct AnimatorStateInfo
	{
		internal string name;
		internal float normalized;
		public bool IsName(string n) { return name == n || (name != null && n != null && n.EndsWith("." + name)); }
		/// <summary>
		/// Tags are never matched, and length and loop below are fixed, unlike Unity, which takes
		/// them from the state.
		/// </summary>
		public bool IsTag(string t) { return false; }
		public float normalizedTime { get { return normalized; } }
		public float length { get { return 0; } }
		public int nameHash { get { return name == null ? 0 : Animator.StringToHash(name); } }
		public int shortNameHash { get { return nameHash; } }
		public bool loop { get { return false; } }
	}
	public enum AnimatorCullingMode { AlwaysAnimate = 0, BasedOnRenderers = 1 }

	/// <summary>Keeps its parameters and the state last played or triggered; with no clip, a state is over one frame after it
	/// began. With a controller that has transitions (read from a .controller file), it moves between the controller's states
	/// as the engine's animator does: once a frame, at the first read of its state in the frame, it takes one transition
	/// (the state's end, one frame after it began, or a condition on its parameters that holds).</summary>
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1;
		public bool applyRootMotion;
		public AnimatorCullingMode cullingMode;
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		string state;
		int stateFrame, evaluatedFrame = -1;

		/// <summary>
		/// Not Unity's hash, so the values differ from those Unity computes for the same name.
		/// </summary>
		public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }
		void Enter(string s) { state = s; stateFrame = Time.frameCount; }
		public void Play(string s) { Enter(s); }
		public void Play(string s, int layer) { Enter(s); }
		public void Play(string s, int layer, float normalizedTime) { Enter(s); }
		public void CrossFade(string s, float duration) { Enter(s); }
		public void CrossFade(string s, float duration, int layer) { Enter(s); }
		public void SetTrigger(string n) { parameters[n] = true; if (!HasTransitions) Enter(n); }
		public void ResetTrigger(string n) { parameters.Remove(n); }
		public void SetBool(string n, bool v) { parameters[n] = v; }
		public bool GetBool(string n) { object v; return parameters.TryGetValue(n, out v) && v is bool && (bool)v; }
		public void SetInteger(string n, int v) { parameters[n] = v; }
		public int GetInteger(string n) { object v; return parameters.TryGetValue(n, out v) && v is int ? (int)v : 0; }
		public void SetFloat(string n, float v) { parameters[n] = v; }
		public float GetFloat(string n) { object v; return parameters.TryGetValue(n, out v) && v is float ? (float)v : 0; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			Evaluate();
			return new AnimatorStateInfo { name = state ?? "", normalized = Time.frameCount > stateFrame ? 1 : 0 };
		}
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) { return new AnimatorStateInfo { name = "" }; }
		/// <summary>
		/// No blending: Play and CrossFade switch state at once, so there is never a transition or
		/// a next state.
		/// </summary>
		public bool IsInTransition(int layer) { return false; }
		public void Rebind() { state = null; }
		public void Update(float deltaTime) { }

		bool HasTransitions { get { return runtimeAnimatorController != null && runtimeAnimatorController.transitions.Count > 0; } }

		void Evaluate()
		{
			if (!HasTransitions || evaluatedFrame == Time.frameCount) return;
			evaluatedFrame = Time.frameCount;
			RuntimeAnimatorController c = runtimeAnimatorController;
			if (state == null) { Enter(c.entry); return; }
			foreach (AnimatorTransition t in c.transitions)
			{
				if (!t.from.Contains(state) && !t.from.Contains("*")) continue;
				bool take = t.when == null ? Time.frameCount > stateFrame : t.to != state && t.when.All(w => Holds(w.Key, w.Value));
				if (take) { Enter(t.to); return; }
			}
		}

		bool Holds(string parameter, object value)
		{
			object v;
			if (!parameters.TryGetValue(parameter, out v)) v = value is bool ? (object)false : 0;
			return Convert.ToDouble(v) == Convert.ToDouble(value);
		}
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationState
	{
		public string name;
		public float speed = 1, time, normalizedTime, weight = 1, length;
		public bool enabled;
		public WrapMode wrapMode;
		public AnimationClip clip;
	}

	/// <summary>The legacy animation player: a clip played is over at the next frame.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		public bool playAutomatically = true;
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;
		int playFrame = -1;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		public bool isPlaying { get { return playing != null && Time.frameCount <= playFrame; } }
		public bool IsPlaying(string name) { return isPlaying && playing == name; }
		public bool Play() { return Play(clip != null ? clip.name : ""); }
		public bool Play(string name) { playing = name; playFrame = Time.frameCount; this[name].enabled = true; return true; }
		public bool Play(string name, PlayMode mode) { return Play(name); }
		public bool Play(PlayMode mode) { return Play(); }
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public AnimationState PlayQueued(string name) { Play(name); return this[name]; }
		public AnimationState PlayQueued(string name, QueueMode mode) { Play(name); return this[name]; }
		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing == name) playing = null; }
		/// <summary>
		/// Rewind and Sample do nothing, unlike Unity's, which reset a clip's time or apply it.
		/// </summary>
		public void Rewind() { }
		public void Rewind(string name) { }
		public void Sample() { }
		public void AddClip(AnimationClip c, string name) { this[name].clip = c; }
		public int GetClipCount() { return states.Count; }
		public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
	}

	/// <summary>Plays nothing: a clip has no length here, so a played sound is over at the next frame.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, time;
		public bool loop, mute, playOnAwake = true;
		int playFrame = -1;
		bool playingLoop;
		public bool isPlaying { get { return playingLoop || Time.frameCount <= playFrame; } }
		public void Play() { playFrame = Time.frameCount; playingLoop = loop; }
		public void Play(ulong delay) { Play(); }
		public void PlayOneShot(AudioClip c) { playFrame = Time.frameCount; }
		public void PlayOneShot(AudioClip c, float volumeScale) { playFrame = Time.frameCount; }
		public void Stop() { playFrame = -1; playingLoop = false; }
		/// <summary>
		/// Stops outright, unlike Unity's Pause, after which UnPause resumes from where it stopped.
		/// </summary>
		public void Pause() { Stop(); }
	}
	public class AudioListener : Behaviour
	{
		public static float volume = 1;
		public static bool pause;
	}

	/// <summary>The Java bridge of Android: there is no Java here; a call does nothing (the web views, the help view
	/// and the pay call show nothing and pay nothing) and answers the type's default, but for the sign-in SDK's "sdkLogin",
	/// which a plain stand-in sign-in answers: it signs in its one stand-in account and sends "uid|name" to the game's
	/// Music object (sdkLoginCallback), as the SDK does. Calls keeps each call made, as "method arg arg...".</summary>
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>The account the stand-in sign-in hands the game.</summary>
		public static string SignInAccount = "standin-0001|standin";
		public static readonly List<string> Calls = new List<string>();
		public readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public void Call(string methodName, params object[] args)
		{
			Calls.Add(string.Join(" ", new object[] { methodName }.Concat(args)));
			if (methodName == "sdkLogin") Engine.UnitySendMessage("Music", "sdkLoginCallback", SignInAccount);
		}
		/// <summary>
		/// The typed calls return the default and are not recorded in Calls, unlike Unity, which
		/// calls into Java.
		/// </summary>
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
		public T Get<T>(string fieldName) { return default(T); }
		public void Set<T>(string fieldName, T value) { }
		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName);
			return default(T);
		}
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
	public class GUIStyleState { public Color textColor = Color.black; public Texture2D background; }
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public bool richText;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { normal = other.normal; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap; }
	}
	/// <summary>Immediate-mode GUI: draws nothing.</summary>
	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		public static void Label(Rect r, string text) { }
		public static void Label(Rect r, string text, GUIStyle style) { }
		public static void Box(Rect r, string text) { }
		/// <summary>
		/// Never reports a click, unlike Unity, which returns true when the button is clicked.
		/// </summary>
		public static bool Button(Rect r, string text) { return false; }
		public static void DrawTexture(Rect r, Texture t) { }
	}
}
