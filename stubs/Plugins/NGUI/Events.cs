// Replacement for the NGUI plug-in: EventDelegate (the callbacks that buttons, toggles, inputs and tweens run) and
// UICamera, the one way in for touches: it sends a touched object the messages NGUI's camera sends.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>A callback: a delegate given in code, or a behaviour and a method name (as a view file gives it:
/// {"target": "path", "methodName": "OnChange"}). A delegate on a behaviour's method keeps that behaviour and
/// method name too, so that a copy made by Instantiate calls the copy's method.</summary>
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName = "";
	/// <summary>Removed from its list once run.</summary>
	public bool oneShot;

	[NonSerialized] Callback mCallback;
	[NonSerialized] bool mRaw;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName ?? "";
	}

	public void Set(Callback call)
	{
		mCallback = call;
		MonoBehaviour b = call == null ? null : call.Target as MonoBehaviour;
		mRaw = call != null && b == null;
		target = b;
		methodName = call == null || b == null ? "" : call.Method.Name;
	}

	public bool isValid
	{
		get { return (mCallback != null && (mRaw || target != null)) || (target != null && !string.IsNullOrEmpty(methodName)); }
	}

	bool Matches(Callback call)
	{
		if (call == null) return false;
		if (mCallback != null && mCallback.Equals(call)) return true;
		MonoBehaviour b = call.Target as MonoBehaviour;
		return b != null && target == b && methodName == call.Method.Name;
	}

	/// <summary>Runs the callback; false when there is nothing (left) to run.</summary>
	public bool Execute()
	{
		if (mCallback != null)
		{
			if (!mRaw && target == null) return false;
			mCallback();
			return true;
		}
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		MonoBehaviour receiver = Receiver();
		if (receiver == null)
		{
			Debug.LogWarning("EventDelegate: no method " + methodName + " on " + target.name);
			return false;
		}
		Engine.CallMethod(receiver, methodName, null, true);
		return true;
	}

	/// <summary>The target, or another behaviour on its object that has the method (a view file's path names an
	/// object, whose first behaviour need not be the one meant).</summary>
	MonoBehaviour Receiver()
	{
		if (HasMethod(target.GetType(), methodName)) return target;
		foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>())
			if (HasMethod(b.GetType(), methodName)) return b;
		return null;
	}

	static bool HasMethod(Type type, string name)
	{
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (m.Name == name && (m.GetParameters().Length == 0 || m.GetParameters()[0].IsOptional)) return true;
		return false;
	}

	public override string ToString()
	{
		return target != null ? target.GetType().Name + "." + methodName : mCallback != null ? "[delegate]" : "[empty]";
	}

	/// <summary>Runs every callback of the list (over a copy, so that a callback may change the list).</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
		{
			if (d == null) continue;
			d.Execute();
			if (d.oneShot) list.Remove(d);
		}
	}

	public static bool IsValid(List<EventDelegate> list)
	{
		if (list == null) return false;
		foreach (EventDelegate d in list) if (d != null && d.isValid) return true;
		return false;
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	/// <summary>Adds the callback to the list unless it is there already; returns its entry.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null || callback == null) return null;
		foreach (EventDelegate d in list) if (d != null && d.Matches(callback)) return d;
		EventDelegate e = new EventDelegate(callback);
		e.oneShot = oneShot;
		list.Add(e);
		return e;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list != null && ev != null && !list.Contains(ev)) list.Add(ev);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; i++)
			if (list[i] != null && list[i].Matches(callback)) { list.RemoveAt(i); return true; }
		return false;
	}
}

/// <summary>The touch input of the UI. The game never names NGUI's camera; the Host and the tests touch objects
/// through these calls, which send the messages NGUI's camera sends to the object under a finger. An object can be
/// touched when it is active in the hierarchy and has an enabled collider; otherwise a call returns false and
/// sends nothing.</summary>
public static class UICamera
{
	static GameObject mSelected;

	/// <summary>The object that has the focus (the last one pressed, or an input being typed into). Changing it
	/// sends OnSelect(false) to the old one and OnSelect(true) to the new one.</summary>
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			Send(old, "OnSelect", false);
			Send(value, "OnSelect", true);
		}
	}

	/// <summary>Whether a finger could touch the object: active in the hierarchy, with an enabled collider.</summary>
	public static bool CanTouch(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		foreach (Collider c in go.GetComponents<Collider>()) if (c.enabled) return true;
		return false;
	}

	/// <summary>A tap: selects the object, sends OnPress(true), OnPress(false), then OnClick (if it can still be
	/// touched after the press).</summary>
	public static bool Click(GameObject go)
	{
		if (!CanTouch(go)) return false;
		selectedObject = go;
		Send(go, "OnPress", true);
		Send(go, "OnPress", false);
		if (CanTouch(go)) Send(go, "OnClick", null);
		return true;
	}

	/// <summary>Two taps, then OnDoubleClick.</summary>
	public static bool DoubleClick(GameObject go)
	{
		if (!Click(go)) return false;
		Click(go);
		if (CanTouch(go)) Send(go, "OnDoubleClick", null);
		return true;
	}

	/// <summary>A finger going down on the object (selecting it), or lifting from it: OnPress(pressed) alone.</summary>
	public static bool Press(GameObject go, bool pressed)
	{
		if (!CanTouch(go)) return false;
		if (pressed) selectedObject = go;
		Send(go, "OnPress", pressed);
		return true;
	}

	/// <summary>A finger that goes down on the object, moves by delta (screen pixels) and lifts: OnPress(true),
	/// OnDrag(delta), OnPress(false); no click.</summary>
	public static bool Drag(GameObject go, Vector2 delta)
	{
		if (!CanTouch(go)) return false;
		selectedObject = go;
		Send(go, "OnPress", true);
		Send(go, "OnDrag", delta);
		Send(go, "OnPress", false);
		return true;
	}

	/// <summary>Typing on the keyboard into the object's UIInput: selects it, sets its value (its onChange runs if
	/// the value changed), presses Done (its onSubmit runs), and the keyboard closes (deselected). On a UIPopupList,
	/// picks the item of that text. False when the object can't be touched or has neither, or the item is not in
	/// the list.</summary>
	public static bool Type(GameObject go, string text)
	{
		if (!CanTouch(go)) return false;
		UIInput input = go.GetComponent<UIInput>();
		if (input != null && input.enabled)
		{
			selectedObject = go;
			input.value = text;
			input.Submit();
			if (selectedObject == go) selectedObject = null;
			return true;
		}
		UIPopupList list = go.GetComponent<UIPopupList>();
		if (list != null && list.enabled && text != null && list.items.Contains(text))
		{
			selectedObject = go;
			list.value = text;
			return true;
		}
		return false;
	}

	static void Send(GameObject go, string message, object arg)
	{
		if (go != null) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}
}
