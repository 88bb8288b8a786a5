/*
 * Hierarchy helpers for finding, showing, hiding and cleaning up transforms and components. The
 * searches match by exact name, substring, tag or component type, and they differ in scope. search
 * looks only one level down. deepSearch and deepSearchChildWithTag walk all descendants, starting
 * with the given transform itself. search<T> walks from the hierarchy root.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneSimplify : EngineSimplify {

	private List<Transform> directChildren;

	private iSimple sim = new iSimple();

	protected Transform deepSearch (string nodeName)
	{
		return deepSearch (transform, nodeName);
	}

	protected Transform search (string childname)
	{
		return search (transform, childname);
	}

	protected List<Transform> fuzzySearch (string name)
	{
		List<Transform> transforms = new List<Transform> ();
		foreach (Transform ts in GetComponentsInChildren<Transform>()) {
			if (ts.name.Contains (name))
				transforms.Add (ts);
		}
		return transforms;
	}
	
	public Transform search (Transform parent, string childname)
	{
		// GetComponentInChildren<Transform> yields parent's own Transform, and enumerating a
		// Transform visits its direct children, so only one level is checked.
		foreach (Transform ts in parent.GetComponentInChildren<Transform>()) {
			if (ts.name == childname)
				return ts;
		}
		return null;
	}
	
	public Transform deepSearch (Transform parent, string nodename)
	{
		// GetComponentsInChildren includes parent itself and by default skips inactive objects;
		// the first match in that order is returned.
		foreach (Transform ts in parent.GetComponentsInChildren<Transform>()) {
			if (ts.name == nodename)
				return ts;
		}
		return null;
	}

	public Transform deepSearchChildWithTag (Transform parent, string tag)
	{
		foreach (Transform ts in parent.GetComponentsInChildren<Transform>()) {
			if (ts.tag == tag)
				return ts;
		}
		return null;
	}

	protected List<Transform> DirectChildren {
		get {
			// Filled with the direct children on first access and not refreshed afterwards.
			if (directChildren == null) {
				directChildren = new List<Transform> ();
				foreach (Transform child in GetComponentInChildren<Transform>()) {
					directChildren.Add (child);
				}
			}
			return directChildren;
		}
	}

	public void setVisiable(Transform ts, bool visible){
		if(ts == null)	return;
		Renderer[] renderers = ts.GetComponentsInChildren<Renderer> ();
		foreach (Renderer rend in renderers) {
			// Renderers whose name contains arrow are left unchanged when showing but are hidden
			// when hiding; sprites are shown or hidden through their alpha instead of enabled.
			if(rend.transform.name.Contains("arrow")&&visible)
				continue;
			rend.enabled = visible;
		}
		UISprite[] sprites = ts.GetComponentsInChildren<UISprite> ();
		foreach (UISprite spi in sprites) {
			spi.alpha = visible ? 1 : 0;
		}
	}

	protected void setSpriteVisible(Transform ts, bool visible)
	{
		int v = visible ? 1 : 0;
		if(ts.GetComponent<UISprite>() == null)	return;
		ts.GetComponent<UISprite>().alpha = v;
	}
	
	public void enable(Transform ts){
		if(ts == null)	return;
		NGUITools.SetActiveChildren (ts.gameObject, true);
	}
	
	public void disable(Transform ts){
		if(ts == null)	return;
		NGUITools.SetActiveChildren (ts.gameObject, false);
	}

	public void setTexture(Transform ts, Texture texture)
	{
		ts.renderer.material.mainTexture = texture;
	}

	public void removeCompontent<T>(Transform ts) where T: Component
	{
		safeRemoveCompontent<T>(ts);
	}

	public T safeGetCompontent<T> (Transform ts)  where T: Component
	{
		T com = ts.GetComponent<T>();
		// Adds the component when it is missing, so the result is non-null for a valid transform.
		if(com == null)
			com = ts.gameObject.AddComponent<T>();
		return com;
	}

	protected Transform search<T>() where T : Component
	{
		foreach (Transform ts in transform.root.GetComponentsInChildren<Transform>()) {
			if (ts.GetComponent<T>() != null)
				return ts;
		}
		return null;
	}

	public void safeRemoveCompontent<T>(Transform ts) where T : Component
	{
		T ct = ts.GetComponent<T>();
		if(ct != null)
			NGUITools.Destroy (ct);
	}

	public void release(Transform ts)
	{
		if(ts != null)
			NGUITools.Destroy (ts.gameObject);
	}

	public Vector3 lerp(Vector3 _from, Vector3 _to, float _percent)
	{
		return sim.lerp (_from, _to, _percent);
	}
}
