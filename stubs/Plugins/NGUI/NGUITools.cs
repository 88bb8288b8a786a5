// Replacement for the NGUI plug-in: NGUITools (children, activation, layers, destruction, sounds), Localization's
// language setting and RealTime.
using UnityEngine;

public static class NGUITools
{
	/// <summary>Volume of PlaySound (0..1).</summary>
	public static float soundVolume = 1f;

	/// <summary>A new empty child of the parent, at its origin, with the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Attach(go, parent);
		return go;
	}

	/// <summary>A copy of the prefab put under the parent: local position zero, rotation identity, scale one, the
	/// parent's layer. With no parent, the copy stays where Instantiate put it.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Attach(go, parent);
		return go;
	}

	static void Attach(GameObject go, GameObject parent)
	{
		if (go == null || parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	/// <summary>Destroys an object or a component (Object.Destroy, at the end of the frame); an object leaves its
	/// parent at once, so that the parent's childCount drops now.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static void DestroyImmediate(Object obj)
	{
		if (obj != null) Object.DestroyImmediate(obj);
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	/// <summary>Switches each child of the object (not the object itself).</summary>
	public static void SetActiveChildren(GameObject go, bool state)
	{
		if (go == null) return;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++) t.GetChild(i).gameObject.SetActive(state);
	}

	/// <summary>Sets the layer of the object and of everything below it.</summary>
	public static void SetLayer(GameObject go, int layer)
	{
		if (go == null) return;
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++) SetLayer(t.GetChild(i).gameObject, layer);
	}

	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }
	public static AudioSource PlaySound(AudioClip clip, float volume) { return PlaySound(clip, volume, 1f); }

	/// <summary>Plays the clip once on the audio listener's object (the main camera's, given a listener if the scene
	/// has none) and returns the source; null with no clip, no volume or no camera.</summary>
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		volume *= soundVolume;
		if (clip == null || volume <= 0.01f) return null;
		AudioListener listener = Object.FindObjectOfType<AudioListener>();
		if (listener == null)
		{
			Camera cam = Camera.main;
			if (cam == null) return null;
			listener = cam.gameObject.AddComponent<AudioListener>();
		}
		AudioSource source = listener.GetComponent<AudioSource>();
		if (source == null) source = listener.gameObject.AddComponent<AudioSource>();
		source.pitch = pitch;
		source.PlayOneShot(clip, volume);
		return source;
	}
}

/// <summary>The language setting: the current language is kept in PlayerPrefs ("Language"); the known languages are
/// the columns of Resources/Localization.txt (NGUI's CSV: "KEY,English,..."), or those set here; null when neither.</summary>
public static class Localization
{
	static string[] mLanguages;

	public static string[] knownLanguages
	{
		get
		{
			if (mLanguages != null) return mLanguages;
			TextAsset asset = Resources.Load<TextAsset>("Localization");
			if (asset == null || string.IsNullOrEmpty(asset.text)) return null;
			string header = asset.text.Split('\n')[0].Trim();
			string[] cells = header.Split(',');
			if (cells.Length < 2) return null;
			string[] names = new string[cells.Length - 1];
			for (int i = 1; i < cells.Length; i++) names[i - 1] = cells[i].Trim().Trim('"');
			return names;
		}
		set { mLanguages = value; }
	}

	public static string language
	{
		get
		{
			string[] known = knownLanguages;
			return PlayerPrefs.GetString("Language", known != null && known.Length > 0 ? known[0] : "English");
		}
		set
		{
			if (string.IsNullOrEmpty(value) || value == language) return;
			PlayerPrefs.SetString("Language", value);
		}
	}
}

/// <summary>Real time, which Time.timeScale does not touch.</summary>
public static class RealTime
{
	public static float time { get { return Time.realtimeSinceStartup; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
