// Replacement for the NGUI plug-in: the controls (input field, toggle, button, popup list) and UIEventListener.
// They react to the messages NGUI's camera sends to a touched object (OnPress, OnClick, OnSelect...), which
// UICamera (Events.cs) sends here.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Hands the touch messages an object gets to delegates that the game sets.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public VoidDelegate onDoubleClick;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

	/// <summary>The listener on the object, added if there is none.</summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

/// <summary>A text field: its value shows on its label (as stars for a password, the default text when empty).
/// Selected by a touch (OnSelect), typed into with UICamera.Type.</summary>
public class UIInput : MonoBehaviour
{
	public enum InputType { Standard, AutoCorrect, Password }

	/// <summary>The input being typed into, and the one whose event runs.</summary>
	public static UIInput selection;
	public static UIInput current;

	public UILabel label;
	public InputType inputType = InputType.Standard;
	public string defaultText = "";
	public int characterLimit;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	[SerializeField] protected string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (mValue == v) return;
			mValue = v;
			UpdateLabel();
			if (gameObject.activeInHierarchy) Run(onChange);
		}
	}

	/// <summary>Whether the field has the keyboard; setting it selects (or deselects) it as a touch would.</summary>
	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (selection == this) UICamera.selectedObject = null;
		}
	}

	void Awake()
	{
		if (label != null && string.IsNullOrEmpty(defaultText)) defaultText = label.text;
		UpdateLabel();
	}

	void OnDisable() { if (selection == this) selection = null; }

	void OnSelect(bool selected)
	{
		if (selected) selection = this;
		else if (selection == this) selection = null;
		UpdateLabel();
	}

	/// <summary>As the keyboard's Done (or Enter) does: runs onSubmit.</summary>
	public void Submit() { Run(onSubmit); }

	void Run(List<EventDelegate> list)
	{
		UIInput before = current;
		current = this;
		EventDelegate.Execute(list);
		current = before;
	}

	void UpdateLabel()
	{
		if (label == null) return;
		if (string.IsNullOrEmpty(mValue)) label.text = isSelected ? "" : defaultText;
		else label.text = inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
	}
}

/// <summary>A check box: a click flips its value and runs onChange. As in NGUI, it takes its starting value at Start
/// and runs onChange then.</summary>
public class UIToggle : MonoBehaviour
{
	public static UIToggle current;

	public bool startsActive;
	/// <summary>The check mark: shown (alpha 1) when on, hidden (alpha 0) when off.</summary>
	public UIWidget activeSprite;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else Set(value);
		}
	}

	void Start()
	{
		mStarted = true;
		mIsActive = !startsActive;
		Set(startsActive);
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}

	void Set(bool state)
	{
		if (mIsActive == state) return;
		mIsActive = state;
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
		UIToggle before = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = before;
	}
}

/// <summary>A button: a click runs onClick while it is enabled (isEnabled switches its collider, so that a disabled
/// button can't be touched).</summary>
public class UIButton : MonoBehaviour
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider c = GetComponent<Collider>();
			return c != null && c.enabled;
		}
		set
		{
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			else enabled = value;
		}
	}

	void OnClick()
	{
		if (!isEnabled) return;
		UIButton before = current;
		current = this;
		EventDelegate.Execute(onClick);
		current = before;
	}
}

/// <summary>A choice among items: setting value to another item runs onChange (UICamera.Type picks an item).</summary>
public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	/// <summary>The label that shows the chosen item, if any.</summary>
	public UILabel textLabel;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] protected string mSelectedItem = "";

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			string v = value ?? "";
			if (mSelectedItem == v) return;
			mSelectedItem = v;
			if (textLabel != null) textLabel.text = v;
			if (!gameObject.activeInHierarchy) return;
			UIPopupList before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}

	void Start()
	{
		if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0) value = items[0];
		else if (textLabel != null) textLabel.text = mSelectedItem;
	}
}
