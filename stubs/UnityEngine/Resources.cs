// Stand-in for the Unity engine: assets. Resources and AssetBundles read the view files under the asset folder;
// a path with no file is art, and gives a blank placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal static void ClearCache() { cache.Clear(); AssetBundle.ClearCache(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type) { return LoadFrom(Path.Combine(Engine.AssetRoot, "Resources"), path, type); }

		/// <summary>Loads "dir/path" as the asked type: a .json view file as a prefab, another text file as a TextAsset,
		/// else a blank placeholder (art). Each load of the same path gives the same asset.</summary>
		internal static Object LoadFrom(string dir, string path, Type type)
		{
			if (type == null) type = typeof(Object);
			string key = dir + "|" + path + "|" + type.FullName;
			Object o;
			if (cache.TryGetValue(key, out o) && o != null) return o;
			string full = Path.Combine(dir, path);
			string folder = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
			string[] found = Directory.Exists(folder) ? Directory.GetFiles(folder, stem + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == stem).ToArray() : new string[0];
			string view = found.FirstOrDefault(f => f.EndsWith(".json"));
			string controller = found.FirstOrDefault(f => f.EndsWith(".controller"));
			string text = found.FirstOrDefault(f => !f.EndsWith(".json") && !f.EndsWith(".controller")) ?? view;
			if (controller != null && (type == typeof(Object) || type == typeof(RuntimeAnimatorController)))
				o = ViewLoader.LoadController(controller);
			else if (type == typeof(TextAsset) && text != null)
				o = new TextAsset(File.ReadAllText(text)) { name = stem };
			else if (view != null && (type == typeof(Object) || type == typeof(GameObject)))
				o = ViewLoader.LoadPrefab(view);
			else if (text != null && type == typeof(Object))
				o = new TextAsset(File.ReadAllText(text)) { name = stem };
			else
				o = Placeholder(type, stem);
			cache[key] = o;
			return o;
		}

		/// <summary>A blank asset of the type: an empty object for a prefab, an empty texture, clip, controller...</summary>
		internal static Object Placeholder(Type type, string name)
		{
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
				return new GameObject(name, true);
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			var list = Engine.FindObjectsOfType(type, true).ToList();
			foreach (Object o in cache.Values)
			{
				if (o == null) continue;
				if (type.IsInstanceOfType(o)) list.Add(o);
				GameObject go = o as GameObject;
				if (go != null)
					foreach (Transform t in go.transform.SelfAndDescendants())
						list.AddRange(t.gameObject.components.Where(c => type.IsInstanceOfType(c)).Cast<Object>());
			}
			return list.Distinct().ToArray();
		}
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Finish();
			return op;
		}
		public static void UnloadAsset(Object asset) { }
	}

	public class AssetBundle : Object
	{
		static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
		string dir;

		internal static void ClearCache() { bundles.Clear(); }

		/// <summary>A bundle is a folder of view files; a relative path is taken from the asset folder.</summary>
		public static AssetBundle CreateFromFile(string path)
		{
			string full = Path.IsPathRooted(path) ? path : Path.Combine(Engine.AssetRoot, path);
			AssetBundle b;
			if (!bundles.TryGetValue(full, out b) || b == null)
				bundles[full] = b = new AssetBundle { dir = full, name = Path.GetFileName(full) };
			return b;
		}
		public Object mainAsset { get { return null; } }
		public Object Load(string name) { return Resources.LoadFrom(dir, name, typeof(Object)); }
		public Object Load(string name, Type type) { return Resources.LoadFrom(dir, name, type); }
		public Object LoadAsset(string name) { return Load(name); }
		public Object LoadAsset(string name, Type type) { return Load(name, type); }
		public T LoadAsset<T>(string name) where T : Object { return Load(name, typeof(T)) as T; }
		public bool Contains(string name) { return Directory.Exists(dir) && Directory.GetFiles(dir, name + ".*").Length > 0; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public class TextAsset : Object
	{
		readonly string m_Text;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Text = text; }
		public string text { get { return m_Text; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(m_Text); } }
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public void Apply() { }
	}
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public class Sprite : Object { }
	public class Mesh : Object { }
	public class Font : Object { }
	public class AudioClip : Object { public float length { get { return 0; } } }
	public class AnimationClip : Object
	{
		public float length { get { return 0; } }
		public WrapMode wrapMode { get; set; }
	}
	/// <summary>An animator controller: its entry state and its transitions (art data; a .controller file, see README).
	/// A placeholder has none.</summary>
	public class RuntimeAnimatorController : Object
	{
		public string entry = "";
		public readonly List<AnimatorTransition> transitions = new List<AnimatorTransition>();
	}

	/// <summary>A transition of a controller: from one of the states ("*": any) to another, when each parameter named holds
	/// the value (an int or a bool); with no condition, when the state it leaves is over (one frame after it began).</summary>
	public class AnimatorTransition
	{
		public List<string> from = new List<string>();
		public string to;
		public Dictionary<string, object> when;
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; foreach (var p in source.props) props[p.Key] = p.Value; }
		public Shader shader { get; set; }
		public Color color = Color.white;
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; }
		public int renderQueue { get; set; }
		public void SetColor(string name, Color c) { props[name] = c; if (name == "_Color") color = c; }
		public Color GetColor(string name) { object v; return name == "_Color" ? color : props.TryGetValue(name, out v) ? (Color)v : Color.white; }
		public void SetFloat(string name, float f) { props[name] = f; }
		public float GetFloat(string name) { object v; return props.TryGetValue(name, out v) ? (float)v : 0; }
		public void SetTexture(string name, Texture t) { props[name] = t; if (name == "_MainTex") mainTexture = t; }
		public Texture GetTexture(string name) { object v; return name == "_MainTex" ? mainTexture : props.TryGetValue(name, out v) ? (Texture)v : null; }
		public void SetTextureOffset(string name, Vector2 o) { props[name + "_ST"] = o; if (name == "_MainTex") mainTextureOffset = o; }
		public bool HasProperty(string name) { return props.ContainsKey(name) || name == "_Color" || name == "_MainTex"; }
	}
}
