// Stand-in for the Unity engine: the player loop. Not an engine type: the Host and the tests drive the game through it
// (Engine.Start, Engine.Step, Engine.Run). Life-cycle messages are called by name, in the engine's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Simulated seconds a frame lasts (before Time.timeScale).</summary>
		public static float FrameTime = 1f / 30f;
		/// <summary>The asset folder (002_Assets): Resources/, Bundles/ and Scenes/ are read below it.</summary>
		public static string AssetRoot = "";
		/// <summary>Every exception the game's code threw inside a message, coroutine or invoke (the engine logs them and goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static string pendingLevel;
		static AsyncOperation pendingOperation;
		static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> enabledCalled = new HashSet<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

		class InvokeEntry { public MonoBehaviour target; public string method; public float time; public float repeat; }

		/// <summary>Starts afresh on an asset folder: every object goes, time starts at 0, PlayerPrefs are read from
		/// persistentDataPath (a folder of the caller's; null keeps the current one).</summary>
		public static void Start(string assetRoot, string persistentDataPath)
		{
			Reset();
			AssetRoot = assetRoot;
			if (persistentDataPath != null) Application.persistentDataPath = persistentDataPath;
			PlayerPrefs.Reload();
		}

		/// <summary>Destroys every object and forgets every timer, coroutine and loaded view.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) if (!go.destroyed && go.transform.parentT == null) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); invokes.Clear(); coroutines.Clear(); destroyQueue.Clear();
			awoken.Clear(); enabledCalled.Clear(); started.Clear();
			pendingLevel = null; pendingOperation = null;
			lock (messages) messages.Clear();
			Exceptions.Clear();
			AndroidJavaObject.Calls.Clear();
			QuitRequested = false;
			Time.Reset();
			Resources.ClearCache();
			Application.loadedLevelName = "";
			Input.Reset();
			Physics.Reset();
		}

		/// <summary>Loads a scene now (as Application.LoadLevel does at the end of a frame).</summary>
		public static void LoadScene(string name) { pendingLevel = name; LoadPendingLevel(); }

		/// <summary>Runs one frame: Start, Update, invokes, coroutines, LateUpdate, then the destroys and the level load that were asked for.</summary>
		public static void Step()
		{
			Time.Advance(FrameTime);
			Input.NextFrame();
			DeliverMessages();
			foreach (MonoBehaviour b in behaviours.ToList())
			{
				if (b.destroyed || !b.isActiveAndEnabled || started.Contains(b)) continue;
				started.Add(b);
				object r = CallMethod(b, "Start", null, false);
				if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r, "Start");
			}
			// Runs once a frame, unlike Unity, which runs FixedUpdate zero or more times a frame
			// to keep pace with Time.fixedDeltaTime.
			CallAll("FixedUpdate");
			Physics.Step();
			CallAll("Update");
			RunInvokes();
			RunCoroutines();
			CallAll("LateUpdate");
			EndOfFrame();
		}

		/// <summary>Runs frames for this many simulated seconds.</summary>
		public static void Run(float seconds)
		{
			int n = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4));
			for (int i = 0; i < n && !QuitRequested; i++) Step();
		}

		/// <summary>Runs frames until the condition holds or the seconds run out (simulated, and real too); a millisecond
		/// of real time passes after each frame, so that answers from other threads (the network) come in on the way.
		/// Returns whether the condition held.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			DateTime deadline = DateTime.UtcNow.AddSeconds(maxSeconds);
			float end = Time.realtimeSinceStartup + maxSeconds;
			while (!condition())
			{
				if (QuitRequested || (Time.realtimeSinceStartup >= end && DateTime.UtcNow >= deadline)) return condition();
				Step();
				System.Threading.Thread.Sleep(1);
			}
			return true;
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToList())
				if (!b.destroyed && b.isActiveAndEnabled && started.Contains(b)) CallMethod(b, message, null, false);
		}

		static void EndOfFrame()
		{
			foreach (var d in destroyQueue.ToList())
				if (d.Value <= Time.time) { destroyQueue.Remove(d); if (!d.Key.destroyed) DestroyNow(d.Key); }
			if (pendingLevel != null && (pendingOperation == null || pendingOperation.allowSceneActivation)) LoadPendingLevel();
			else if (pendingOperation != null) pendingOperation.Hold();
		}

		static readonly List<Action> messages = new List<Action>();
		/// <summary>What the device sends the game (as Android's UnityPlayer.UnitySendMessage does): the message goes to the
		/// active object of that name at the start of the next frame.</summary>
		public static void UnitySendMessage(string objectName, string methodName, string message)
		{
			lock (messages)
				messages.Add(() =>
				{
					GameObject go = GameObject.Find(objectName);
					if (go == null) Debug.LogError("UnitySendMessage: no object " + objectName);
					else go.SendMessage(methodName, message);
				});
		}

		static void DeliverMessages()
		{
			List<Action> now;
			lock (messages) { now = messages.ToList(); messages.Clear(); }
			foreach (Action a in now) a();
		}

		// ---- objects ----

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static IEnumerable<GameObject> AllGameObjects() { return objects.Where(g => !g.destroyed).ToList(); }
		/// <summary>The scene's root objects, in the order they came.</summary>
		public static IEnumerable<GameObject> Roots() { return objects.Where(g => !g.destroyed && g.transform.parentT == null).ToList(); }

		internal static IEnumerable<Object> FindObjectsOfType(Type type, bool includeInactive)
		{
			foreach (GameObject go in AllGameObjects())
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToList()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		/// <summary>A component type by its name (or full name), in any loaded assembly.</summary>
		public static Type FindType(string name)
		{
			Type t;
			if (typeCache.TryGetValue(name, out t)) return t;
			LoadReferences();
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
				t = types.FirstOrDefault(x => (x.FullName == name || x.Name == name) && typeof(Object).IsAssignableFrom(x));
				if (t != null) break;
			}
			typeCache[name] = t;
			return t;
		}

		static bool referencesLoaded;
		/// <summary>Loads the game's script assemblies (as the engine does, by their names) and what they reference.</summary>
		static void LoadReferences()
		{
			if (referencesLoaded) return;
			referencesLoaded = true;
			foreach (string script in new[] { "Assembly-CSharp-firstpass", "Assembly-CSharp" })
				try { Assembly.Load(new AssemblyName(script)); } catch (Exception) { }
			var seen = new HashSet<string>();
			var todo = new Stack<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
			while (todo.Count > 0)
				foreach (AssemblyName n in todo.Pop().GetReferencedAssemblies())
				{
					if (!seen.Add(n.FullName)) continue;
					try { todo.Push(Assembly.Load(n)); } catch (Exception) { }
				}
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = CreateComponent(go, type);
			if (c == null) return null;
			if (go.activeInHierarchy) Activate(c as MonoBehaviour);
			return c;
		}

		/// <summary>Makes a component with no life-cycle call (the view loader and Instantiate call those once the tree is whole).</summary>
		internal static Component CreateComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: no component type " + (type == null ? "(null)" : type.Name));
				return null;
			}
			if (type == typeof(Transform)) return go.transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			if (c is MonoBehaviour && !go.isAsset) behaviours.Add((MonoBehaviour)c);
			return c;
		}

		/// <summary>Awake, then OnEnable if enabled, as the engine does for a behaviour that comes into an active object.</summary>
		static void Activate(MonoBehaviour b)
		{
			if (b == null || b.destroyed || !b.gameObject.activeInHierarchy) return;
			if (!awoken.Contains(b))
			{
				awoken.Add(b);
				CallMethod(b, "Awake", null, false);
				if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			}
			if (b.enabledFlag && !enabledCalled.Contains(b))
			{
				enabledCalled.Add(b);
				CallMethod(b, "OnEnable", null, false);
			}
		}

		static void Deactivate(MonoBehaviour b)
		{
			if (enabledCalled.Remove(b)) CallMethod(b, "OnDisable", null, false);
		}

		/// <summary>Calls Awake/OnEnable or OnDisable on a tree whose activeInHierarchy changed.</summary>
		internal static void ActivationChanged(GameObject go, bool before)
		{
			if (go.isAsset || go.destroyed) return;
			bool after = go.activeInHierarchy;
			if (before == after) return;
			foreach (Transform t in go.transform.SelfAndDescendants().ToList())
			{
				if (after && !t.go.activeInHierarchy) continue;
				foreach (Component c in t.go.components.ToList())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || b.destroyed) continue;
					if (after) Activate(b);
					else { Deactivate(b); StopCoroutines(b, x => true); }
				}
			}
		}

		/// <summary>Calls Awake/OnEnable on a whole new tree (after the view loader or Instantiate built it).</summary>
		internal static void ActivateTree(GameObject root)
		{
			foreach (Transform t in root.transform.SelfAndDescendants().ToList())
			{
				if (!t.go.activeInHierarchy) continue;
				foreach (Component c in t.go.components.ToList()) Activate(c as MonoBehaviour);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour m = b as MonoBehaviour;
			if (m == null || m.go == null || !m.go.activeInHierarchy) return;
			if (m.enabledFlag) Activate(m); else Deactivate(m);
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.isAsset) { Debug.LogError("Destroying assets is not permitted: " + go.name); return; }
				bool wasActive = go.activeInHierarchy;
				List<Transform> all = go.transform.SelfAndDescendants().ToList();
				foreach (Transform t in all)
					foreach (Component c in t.go.components.ToList())
					{
						MonoBehaviour b = c as MonoBehaviour;
						if (b == null) continue;
						if (wasActive) Deactivate(b);
						if (awoken.Contains(b)) CallMethod(b, "OnDestroy", null, false);
					}
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				go.transform.parentT = null;
				foreach (Transform t in all)
				{
					t.go.destroyed = true;
					objects.Remove(t.go);
					foreach (Component c in t.go.components) Forget(c);
				}
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
				if (comp.go.isAsset) return;
				MonoBehaviour b = comp as MonoBehaviour;
				if (b != null)
				{
					Deactivate(b);
					if (awoken.Contains(b)) CallMethod(b, "OnDestroy", null, false);
				}
				comp.go.components.Remove(comp);
				Forget(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			behaviours.Remove(b);
			awoken.Remove(b); enabledCalled.Remove(b); started.Remove(b);
			invokes.RemoveAll(i => i.target == b);
			StopCoroutines(b, x => true);
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (srcGo == null)
			{
				// A copy of anything but a GameObject or component is shallow, so arrays, lists
				// and referenced objects are shared with the original, whereas Unity's Instantiate
				// gives the copy its own serialized arrays and lists.
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(srcGo, parent, map, false);
			root.name = srcGo.name + "(Clone)";
			root.transform.localPosition = parent == null ? srcGo.transform.position : srcGo.transform.localPosition;
			root.transform.localRotation = parent == null ? srcGo.transform.rotation : srcGo.transform.localRotation;
			foreach (var pair in map)
			{
				Component src = pair.Key as Component;
				if (src != null && !(src is Transform)) Serialization.CopyFields(src, (Component)pair.Value, map);
			}
			if (root.activeInHierarchy) ActivateTree(root);
			return original is GameObject ? (Object)root : map[original];
		}

		/// <summary>Copies a tree without copying field values (CopyFields does that once every object exists).</summary>
		internal static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, bool asAsset)
		{
			GameObject go = new GameObject(src.name, asAsset);
			go.tag = src.tag; go.layer = src.layer; go.activeSelfFlag = src.activeSelfFlag;
			map[src] = go; map[src.transform] = go.transform;
			Transform t = go.transform;
			t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = CreateComponent(go, c.GetType());
				if (n is Behaviour) ((Behaviour)n).enabledFlag = ((Behaviour)c).enabledFlag;
				map[c] = n;
			}
			foreach (Transform child in src.transform.children.ToList())
				if (!child.destroyed) CloneTree(child.go, t, map, asAsset);
			return go;
		}

		// ---- messages ----

		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			MethodInfo[] ms;
			if (methodCache.TryGetValue(key, out ms)) return ms;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			ms = list.ToArray();
			methodCache[key] = ms;
			return ms;
		}

		static bool Fits(MethodInfo m, object arg)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0) return true;
			return arg == null ? !ps[0].ParameterType.IsValueType || ps[0].IsOptional : ps[0].ParameterType.IsInstanceOfType(arg);
		}

		/// <summary>Calls a method by name on a behaviour, with no argument or one; an exception inside is logged, as the engine does.</summary>
		public static object CallMethod(MonoBehaviour target, string name, object arg, bool logMissing)
		{
			MethodInfo m = Methods(target.GetType(), name).OrderByDescending(x => x.GetParameters().Length == (arg == null ? 0 : 1)).FirstOrDefault(x => Fits(x, arg));
			if (m == null)
			{
				if (logMissing) Debug.LogError("Method '" + name + "' not found on " + target.GetType().Name);
				return null;
			}
			return Call(target, m, arg);
		}

		static object Call(MonoBehaviour target, MethodInfo m, object arg)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].IsOptional ? ps[0].DefaultValue : null) };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); return null; }
		}

		internal static bool SendMessage(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy) return false;
			bool found = false;
			foreach (Component c in go.components.ToList())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed) continue;
				MethodInfo m = Methods(b.GetType(), name).FirstOrDefault(x => Fits(x, value));
				if (m == null) continue;
				found = true;
				Call(b, m, value);
			}
			return found;
		}

		internal static void LogException(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		// ---- invokes ----

		internal static void AddInvoke(MonoBehaviour b, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { target = b, method = method, time = Time.time + Math.Max(0, time), repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour b, string method)
		{
			invokes.RemoveAll(i => i.target == (object)b && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour b, string method)
		{
			return invokes.Any(i => i.target == (object)b && (method == null || i.method == method));
		}
		static void RunInvokes()
		{
			foreach (InvokeEntry i in invokes.ToList())
			{
				if (!invokes.Contains(i) || i.time > Time.time) continue;
				if (i.target.destroyed) { invokes.Remove(i); continue; }
				if (i.repeat > 0) i.time += i.repeat; else invokes.Remove(i);
				CallMethod(i.target, i.method, null, true);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			c.stack.Push(routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList())
			{
				c.done = true;
				coroutines.Remove(c);
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done || !coroutines.Contains(c)) continue;
				if (c.owner.destroyed) { c.done = true; coroutines.Remove(c); continue; }
				if (c.frame == Time.frameCount || !Ready(c.waitFor)) continue;
				Advance(c);
			}
		}

		static bool Ready(object w)
		{
			if (w == null) return true;
			if (w is WaitForSeconds) return Time.time >= ((WaitForSeconds)w).until;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is CustomYield) return !((CustomYield)w).keepWaiting;
			// WaitForEndOfFrame, WaitForFixedUpdate and any other value fall through to here and
			// resume in the next frame's coroutine pass, unlike Unity, which resumes them at the
			// end of the same frame or after FixedUpdate.
			return true;
		}

		/// <summary>Runs a coroutine to its next wait.</summary>
		static void Advance(Coroutine c)
		{
			c.waitFor = null;
			c.frame = Time.frameCount;
			while (c.stack.Count > 0 && !c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); more = false; c.stack.Clear(); break; }
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) ((WaitForSeconds)y).until = Time.time + ((WaitForSeconds)y).seconds;
				c.waitFor = y;
				return;
			}
			c.done = true;
			coroutines.Remove(c);
		}

		// ---- levels ----

		internal static AsyncOperation RequestLevel(string name)
		{
			pendingLevel = name;
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		static void LoadPendingLevel()
		{
			string name = pendingLevel;
			AsyncOperation op = pendingOperation;
			pendingLevel = null; pendingOperation = null;
			// Scenes are read from JSON files under AssetRoot, not from the build's scene list as
			// in Unity.
			string file = Path.Combine(AssetRoot, "Scenes", name + ".json");
			if (!File.Exists(file))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded: there is no scene file Scenes/" + name + ".json");
				if (op != null) op.Finish();
				return;
			}
			foreach (GameObject root in Roots()) if (!root.keepOnLoad) DestroyNow(root);
			Application.loadedLevelName = name;
			List<GameObject> roots = ViewLoader.LoadScene(file);
			foreach (GameObject r in roots) if (!r.destroyed) ActivateTree(r);
			if (op != null) op.Finish();
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal int frame = -1;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds, until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	/// <summary>Base of yield instructions that wait while keepWaiting is true.</summary>
	public abstract class CustomYield : YieldInstruction { public abstract bool keepWaiting { get; } }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; private set; }
		/// <summary>
		/// Stays 0 until Hold or Finish, unlike Unity, where it rises while the scene loads.
		/// </summary>
		public float progress { get; private set; }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; }
		public AsyncOperation() { allowSceneActivation = true; }
		internal void Finish() { isDone = true; progress = 1; }
		/// <summary>Loaded, waiting for allowSceneActivation: the engine reports 0.9 then.</summary>
		internal void Hold() { progress = 0.9f; }
	}
}
