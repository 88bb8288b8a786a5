/*
 * Singleton that loads prefabs, materials and textures from the UIBundle of NetworkResources and
 * creates instances from them. Loaded prefabs are cached by path. Each instance made by create is
 * mapped to its path and counted; the static release lowers that count and drops the cached prefab
 * when it reaches zero. Instances created without a parent go under a shared object named
 * realtime. The instance method release clears all tables and the singleton, so the next
 * GetInstance starts afresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResourceCenter {
	private Hashtable resHash;

	private static ResourceCenter instance;

	private Hashtable countHash = new Hashtable ();

	private Dictionary<UnityEngine.Object, string> obj_path_dic = new Dictionary<UnityEngine.Object, string> ();

	public static GameObject create (string prefabPath)
	{
		return GetInstance().createObj (prefabPath);
	}
	
	public static GameObject create (string prefabPath, Transform parent)
	{
		return GetInstance().createObj (prefabPath, parent);
	}
	
	public static GameObject create (string prefabPath, string insName)
	{
		return GetInstance().createObj (prefabPath, null, insName);
	}

	public static GameObject createUI (string prefabPath, GameObject parent)
	{
		return NGUITools.AddChild (parent, GetInstance().load (prefabPath));
	}

	public static GameObject createUI (string prefabPath, Transform parent = null)
	{
		// With no parent given, the UIHint of GameUIController is used; createUI instances are not
		// counted, so release only destroys them.
		if(parent==null && GameUIController.instance!=null){
			parent = GameUIController.instance.UIHint.transform;
		}
		return NGUITools.AddChild (parent.gameObject, GetInstance().load (prefabPath));
	}

	public static Material createMaterial (string path)
	{
		return GetInstance().create_material (path);
	}

	public static Texture createTexture (string path)
	{
		return GetInstance().load_texture (path);
	}

	public static void release (UnityEngine.Object Go, bool removeCache = true)
	{
		// Untracked objects skip the bookkeeping and are only destroyed.
		if (!GetInstance().obj_path_dic.ContainsKey (Go)) { 
		} else {
			string path = GetInstance().obj_path_dic [Go];
			if (GetInstance().countHash.Contains (path)) {
				int count = (int)GetInstance().countHash [path];
				count--;
				// Example: two creates from one path give a count of 2. The first release leaves
				// 1; the second reaches 0 and, with removeCache true, clears the cached prefab, so
				// the next create loads it again.
				if (count == 0 && removeCache) {
					GetInstance().removeFromCache (path);
				}
				GetInstance().countHash [path] = count;
			}
			GetInstance().obj_path_dic.Remove (Go);
		}
		UnityEngine.Object.Destroy (Go);
		Go = null;
	}
	
	public static ResourceCenter GetInstance ()
	{
		if (instance == null) {
			instance = new ResourceCenter ();
		}
		return instance;
	}

	private GameObject createObj (string prefabPath, Transform parent = null, string insName = null)
	{
		GameObject obj = null;
		GameObject prefab = load (prefabPath);
		// A missing prefab yields an empty GameObject that is neither counted nor mapped.
		if (prefab == null) {
			obj = new GameObject ();
		} else {
			obj = UnityEngine.Object.Instantiate (prefab) as GameObject;
			if (countHash.ContainsKey (prefabPath)) {
				int count = (int)countHash [prefabPath];
				count++;
				countHash [prefabPath] = count;
			} else {
				countHash.Add (prefabPath, 1);
			}
			obj_path_dic.Add (obj, prefabPath);
		}
		Transform tra = obj.transform;
		if (parent == null) {
			parent = realtime.transform;
		}
		tra.parent = parent;
		tra.localPosition = Vector3.zero;
		// With no insName, the name becomes the last path segment; for example, UI/Panel/Hint
		// gives Hint.
		tra.name = insName;	
		if (insName == null) {
			string[] strs = prefabPath.Split ('/');
			tra.name = strs [strs.Length - 1];
		}
		return obj;
	}

	private Material create_material (string matPath)
	{
		Material mat = NetworkResources.GetInstance().UIBundle.Load (matPath, typeof(Material)) as Material;
		return mat;
	}

	private Texture load_texture (string path)
	{
		Texture mat = NetworkResources.GetInstance().UIBundle.Load (path, typeof(Texture2D)) as Texture;
		if (mat == null) {
			Debug.Log ("load texture fail : " + path);
		}
		return mat;
	}

	private GameObject load (string path)
	{
		// Only successful loads are cached, so a failed path is retried from the bundle on every
		// call.
		if (cachedHash.ContainsKey (path)) {
			return cachedHash [path] as GameObject;
		}
		GameObject res = NetworkResources.GetInstance().UIBundle.Load (path, typeof(GameObject)) as GameObject;
		if (res != null) {
			cachedHash.Add (path, res);
		}
		return res;
	}

	private Hashtable cachedHash {
		get {
			// The table is created on first use through this property.
			if (resHash == null)
				resHash = new Hashtable ();
			return resHash;
		}
		set {
			resHash = value;
		}
	}

	public Hashtable GetCache ()
	{
		return resHash;
	}

	public void removeFromCache (string path)
	{
		if (resHash == null)
			return;
		if (resHash.ContainsKey (path)) {
			resHash [path] = null;
			resHash.Remove (path);
		}
	}

	private GameObject _realtime;

	private GameObject realtime {
		get {
			// Recreated if the realtime object has been destroyed.
			if (_realtime == null) {
				_realtime = new GameObject ();
				_realtime.name = "realtime";
			}
			return _realtime;
		}
	}

	public void release ()
	{
		List<UnityEngine.Object> objs = new List<UnityEngine.Object> ();
		foreach (string str in cachedHash.Keys) {
			objs.Add (resHash [str] as UnityEngine.Object);
		}
		foreach (UnityEngine.Object ob in obj_path_dic.Keys) {
			objs.Add (ob);
		}
		for (int i = 0; i < objs.Count; i++) {
			objs [i] = null;
		}
		objs.Clear ();
		resHash.Clear ();
		obj_path_dic.Clear ();
		countHash.Clear ();
		instance = null;
	}
}
