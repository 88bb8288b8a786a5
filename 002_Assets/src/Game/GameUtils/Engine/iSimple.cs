/*
 * Thin wrappers over Unity and NGUI calls for finding nodes, showing and hiding, and adding or
 * removing components. Searches return the first match in hierarchy order, or null. setVisiable,
 * enable, disable and release ignore a null Transform; the others need one.
 */
using UnityEngine;
using System.Collections.Generic;

// 引擎操作的简化：查找子节点、显示隐藏、换贴图、增删组件、释放
public class iSimple {

	// 设置物体和它下面所有子物体的层
	public static void setLayer(GameObject go, int layer)
	{
		NGUITools.SetLayer(go, layer);
	}

	// 直接子节点中按名字查找
	public Transform search(Transform parent, string childname)
	{
		// Looks only at direct children, and the first child with that exact name wins.
		foreach (Transform ts in parent) {
			if (ts.name == childname)
				return ts;
		}
		return null;
	}

	// 所有子孙节点（包括自己）中按名字查找
	public Transform deepSearch(Transform parent, string nodename)
	{
		// Includes parent itself. With GetComponentsInChildren's default, inactive descendants are
		// skipped.
		foreach (Transform ts in parent.GetComponentsInChildren<Transform>()) {
			if (ts.name == nodename)
				return ts;
		}
		return null;
	}

	public Transform deepSearchChildWithTag(Transform parent, string tag)
	{
		foreach (Transform ts in parent.GetComponentsInChildren<Transform>()) {
			if (ts.tag == tag)
				return ts;
		}
		return null;
	}

	// 名字里含有name的所有子孙节点
	public List<Transform> fuzzySearch(Transform parent, string name)
	{
		List<Transform> transforms = new List<Transform>();
		foreach (Transform ts in parent.GetComponentsInChildren<Transform>()) {
			if (ts.name.Contains(name))
				transforms.Add(ts);
		}
		return transforms;
	}

	public void setVisiable(Transform ts, bool visible)
	{
		if (ts == null) return;
		foreach (Renderer rend in ts.GetComponentsInChildren<Renderer>()) {
			// When showing, renderers with arrow in their name stay as they were. Hiding turns
			// them off too.
			if (rend.transform.name.Contains("arrow") && visible)
				continue;
			rend.enabled = visible;
		}
		foreach (UISprite spi in ts.GetComponentsInChildren<UISprite>()) {
			spi.alpha = visible ? 1 : 0;
		}
	}

	public void setSpriteVisible(Transform ts, bool visible)
	{
		UISprite sprite = ts.GetComponent<UISprite>();
		if (sprite == null) return;
		sprite.alpha = visible ? 1 : 0;
	}

	// 打开（关闭）所有直接子节点
	public void enable(Transform ts)
	{
		if (ts == null) return;
		NGUITools.SetActiveChildren(ts.gameObject, true);
	}

	public void disable(Transform ts)
	{
		if (ts == null) return;
		NGUITools.SetActiveChildren(ts.gameObject, false);
	}

	public void setTexture(Transform ts, Texture texture)
	{
		// Writing through renderer.material gives this renderer its own material copy, so other
		// users of the shared material keep their texture.
		ts.renderer.material.mainTexture = texture;
	}

	public T addCompontent<T>(Transform ts) where T : Component
	{
		return ts.gameObject.AddComponent<T>();
	}

	public T safeGetCompontent<T>(Transform ts) where T : Component
	{
		T com = ts.GetComponent<T>();
		// Adds the component only when it is missing, so calling twice still leaves one.
		if (com == null)
			com = ts.gameObject.AddComponent<T>();
		return com;
	}

	public void removeCompontent<T>(Transform ts) where T : Component
	{
		safeRemoveCompontent<T>(ts);
	}

	public void safeRemoveCompontent<T>(Transform ts) where T : Component
	{
		T com = ts.GetComponent<T>();
		if (com != null)
			NGUITools.Destroy(com);
	}

	public void release(Transform ts)
	{
		// Destroys the whole object with its children, not just the transform.
		if (ts != null)
			NGUITools.Destroy(ts.gameObject);
	}

	// 不限制在0到1之间：percent为负时往反方向走
	public Vector3 lerp(Vector3 _from, Vector3 _to, float _percent)
	{
		// From 0 to 10, a percent of 1.5 gives 15 and -0.5 gives -5.
		return _from + (_to - _from) * _percent;
	}
}
