// Stand-in for the Unity engine: reads the view files (prefabs and scenes, JSON) that stand for the engine's
// serialized assets. The format is written down in README.md beside this file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class ViewLoader
	{
		class Pending { public Component component; public JsonElement json; public GameObject root; public string file; }

		/// <summary>Reads one view file as a prefab (an asset: it is not in the scene and never runs).</summary>
		public static GameObject LoadPrefab(string file)
		{
			using (JsonDocument doc = Parse(file))
			{
				var pending = new List<Pending>();
				GameObject root = Build(doc.RootElement, null, true, pending, file, null);
				Assign(pending);
				return root;
			}
		}

		/// <summary>Reads a scene file (a list of trees, or {"objects": [...]}) into the scene; the caller wakes the trees.</summary>
		public static List<GameObject> LoadScene(string file)
		{
			using (JsonDocument doc = Parse(file))
			{
				JsonElement list = doc.RootElement.ValueKind == JsonValueKind.Array ? doc.RootElement : doc.RootElement.GetProperty("objects");
				var pending = new List<Pending>();
				var roots = new List<GameObject>();
				foreach (JsonElement e in list.EnumerateArray()) roots.Add(Build(e, null, false, pending, file, null));
				Assign(pending);
				return roots;
			}
		}

		/// <summary>Reads a .controller file: {"entry": state, "transitions": [{"from": [states], "to": state, "when": {parameter: value}}]}.</summary>
		public static RuntimeAnimatorController LoadController(string file)
		{
			using (JsonDocument doc = Parse(file))
			{
				JsonElement root = doc.RootElement, v;
				var c = new RuntimeAnimatorController { name = Path.GetFileNameWithoutExtension(file), entry = Str(root, "entry") ?? "" };
				foreach (JsonElement t in root.GetProperty("transitions").EnumerateArray())
				{
					var tr = new AnimatorTransition { to = Str(t, "to") };
					JsonElement from = t.GetProperty("from");
					if (from.ValueKind == JsonValueKind.String) tr.from.Add(from.GetString());
					else foreach (JsonElement f in from.EnumerateArray()) tr.from.Add(f.GetString());
					if (t.TryGetProperty("when", out v))
					{
						tr.when = new Dictionary<string, object>();
						foreach (JsonProperty p in v.EnumerateObject())
							tr.when[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetBoolean();
					}
					c.transitions.Add(tr);
				}
				return c;
			}
		}

		static JsonDocument Parse(string file)
		{
			return JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
		}

		static GameObject Build(JsonElement e, Transform parent, bool asAsset, List<Pending> pending, string file, GameObject root)
		{
			GameObject go = new GameObject(Str(e, "name") ?? "GameObject", asAsset);
			if (root == null) root = go;
			JsonElement v;
			if (e.TryGetProperty("active", out v)) go.activeSelfFlag = v.GetBoolean();
			if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
			if (e.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
			Transform t = go.transform;
			if (e.TryGetProperty("position", out v)) t.localPosition = (Vector3)Convert(v, typeof(Vector3), null, file);
			if (e.TryGetProperty("rotation", out v)) t.localEulerAngles = (Vector3)Convert(v, typeof(Vector3), null, file);
			if (e.TryGetProperty("scale", out v)) t.localScale = (Vector3)Convert(v, typeof(Vector3), null, file);
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			if (e.TryGetProperty("components", out v))
				foreach (JsonElement c in v.EnumerateArray())
				{
					string typeName = Str(c, "type");
					Type type = Engine.FindType(typeName);
					if (type == null) throw new InvalidDataException(file + ": no component type '" + typeName + "'");
					Component comp = Engine.CreateComponent(go, type);
					if (c.TryGetProperty("enabled", out v) && comp is Behaviour) ((Behaviour)comp).enabledFlag = v.GetBoolean();
					Serialization.FillDefaults(comp);
					pending.Add(new Pending { component = comp, json = c, root = root, file = file });
				}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement c in v.EnumerateArray()) Build(c, t, asAsset, pending, file, root);
			return go;
		}

		static void Assign(List<Pending> pending)
		{
			foreach (Pending p in pending)
				foreach (JsonProperty prop in p.json.EnumerateObject())
				{
					if (prop.Name == "type" || prop.Name == "enabled") continue;
					SetMember(p.component, prop.Name, prop.Value, p.root, p.file);
				}
		}

		static void SetMember(object target, string name, JsonElement value, GameObject root, string file)
		{
			Type type = target.GetType();
			FieldInfo f = Serialization.Fields(type).FirstOrDefault(x => x.Name == name);
			if (f != null) { f.SetValue(target, Convert(value, f.FieldType, root, file)); return; }
			PropertyInfo p = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
			if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType, root, file)); return; }
			throw new InvalidDataException(file + ": " + type.Name + " has no serialized field or property '" + name + "'");
		}

		static string Str(JsonElement e, string name)
		{
			JsonElement v;
			return e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out v) ? v.GetString() : null;
		}

		static float[] Floats(JsonElement e)
		{
			if (e.ValueKind == JsonValueKind.Array) return e.EnumerateArray().Select(x => x.GetSingle()).ToArray();
			return e.EnumerateObject().Select(x => x.Value.GetSingle()).ToArray();
		}
		static float At(float[] v, int i, float d) { return i < v.Length ? v[i] : d; }

		/// <summary>A JSON value as a value of the member's type; for engine objects, a path in the file or res:/bundle:.</summary>
		static object Convert(JsonElement v, Type t, GameObject root, string file)
		{
			if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (typeof(Object).IsAssignableFrom(t)) return Reference(v.GetString(), t, root, file);
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t == typeof(bool)) return v.GetBoolean();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt32());
			if (t.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
			if (t == typeof(Vector3)) { float[] f = Floats(v); return new Vector3(At(f, 0, 0), At(f, 1, 0), At(f, 2, 0)); }
			if (t == typeof(Vector2)) { float[] f = Floats(v); return new Vector2(At(f, 0, 0), At(f, 1, 0)); }
			if (t == typeof(Vector4)) { float[] f = Floats(v); return new Vector4(At(f, 0, 0), At(f, 1, 0), At(f, 2, 0), At(f, 3, 0)); }
			// A quaternion is read as Euler angles in degrees, unlike Unity's own asset files,
			// which store its four components.
			if (t == typeof(Quaternion)) { float[] f = Floats(v); return Quaternion.Euler(At(f, 0, 0), At(f, 1, 0), At(f, 2, 0)); }
			if (t == typeof(Color)) { float[] f = Floats(v); return new Color(At(f, 0, 0), At(f, 1, 0), At(f, 2, 0), At(f, 3, 1)); }
			if (t == typeof(Rect)) { float[] f = Floats(v); return new Rect(At(f, 0, 0), At(f, 1, 0), At(f, 2, 0), At(f, 3, 0)); }
			if (t.IsArray)
			{
				var items = v.EnumerateArray().Select(x => Convert(x, t.GetElementType(), root, file)).ToList();
				Array a = Array.CreateInstance(t.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (JsonElement x in v.EnumerateArray()) l.Add(Convert(x, t.GetGenericArguments()[0], root, file));
				return l;
			}
			object o = Activator.CreateInstance(t, true);
			foreach (JsonProperty p in v.EnumerateObject()) SetMember(o, p.Name, p.Value, root, file);
			return o;
		}

		static Object Reference(string s, Type t, GameObject root, string file)
		{
			if (s.StartsWith("res:") || s.StartsWith("bundle:"))
			{
				bool component = typeof(Component).IsAssignableFrom(t);
				Type ask = component ? typeof(GameObject) : t;
				Object o;
				if (s.StartsWith("res:")) o = Resources.Load(s.Substring(4), ask);
				else
				{
					string rest = s.Substring(7);
					int slash = rest.IndexOf('/');
					o = AssetBundle.CreateFromFile(Path.Combine("Bundles", rest.Substring(0, slash))).Load(rest.Substring(slash + 1), ask);
				}
				return component && o is GameObject ? ((GameObject)o).GetComponent(t) : o;
			}
			Transform target = s.Length == 0 ? root.transform : root.transform.Find(s);
			if (target == null) throw new InvalidDataException(file + ": no object at path '" + s + "'");
			if (t == typeof(GameObject) || t == typeof(Object)) return target.gameObject;
			if (typeof(Component).IsAssignableFrom(t))
			{
				Component c = target.gameObject.GetComponent(t);
				if (c == null) throw new InvalidDataException(file + ": object '" + s + "' has no " + t.Name);
				return c;
			}
			throw new InvalidDataException(file + ": a " + t.Name + " can't be a path ('" + s + "'); name a res: or bundle: file");
		}
	}
}
