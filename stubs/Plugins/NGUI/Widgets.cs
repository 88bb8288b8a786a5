// Replacement for the NGUI plug-in: widgets, panels, the root and the scroll view, which keep their state and draw nothing.
// The state a view file sets is in serialized fields (m...), wrapped by the properties the game calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>What widgets and panels share: an alpha and the nearest rectangle above.</summary>
public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }

	/// <summary>The nearest widget or panel among the parents (null at the top).</summary>
	public UIRect parent
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIRect r = t.GetComponent<UIRect>();
				if (r != null) return r;
			}
			return null;
		}
	}
}

/// <summary>A rectangle with a colour, a size, a pivot and a depth.</summary>
public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }

	/// <summary>Would size the widget to its art; there is no art here, so the size stays.</summary>
	public virtual void MakePixelPerfect() { }
}

/// <summary>A text.</summary>
public class UILabel : UIWidget
{
	[SerializeField] protected string mText = "";
	[SerializeField] protected UIFont mFont;
	[SerializeField] protected int mFontSize = 16;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
}

/// <summary>A picture named in an atlas, possibly partly filled.</summary>
public class UISprite : UIWidget
{
	[SerializeField] protected UIAtlas mAtlas;
	[SerializeField] protected string mSpriteName = "";
	[SerializeField] protected float mFillAmount = 1f;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

/// <summary>A set of sprites (art: nothing in it here).</summary>
public class UIAtlas : MonoBehaviour
{
}

/// <summary>A bitmap font (art: nothing in it here).</summary>
public class UIFont : MonoBehaviour
{
}

/// <summary>A group of widgets, with its alpha, depth and clipping rectangle.</summary>
public class UIPanel : UIRect
{
	[SerializeField] protected float mAlpha = 1f;
	[SerializeField] protected int mDepth;
	[SerializeField] protected Vector2 mClipOffset;
	[SerializeField] protected Vector4 mClipRange;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	/// <summary>How far the clipped content is scrolled.</summary>
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	/// <summary>The clipping rectangle: centre x, y, width, height.</summary>
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
	/// <summary>The clipping rectangle moved by the clip offset.</summary>
	public Vector4 finalClipRegion
	{
		get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); }
	}

	/// <summary>Would rebuild the draw calls; nothing is drawn.</summary>
	public void Refresh() { }
}

/// <summary>The top of the UI: scales itself so that activeHeight units fill the screen's height (2 world units, a
/// camera of orthographic size 1).</summary>
public class UIRoot : MonoBehaviour
{
	public int manualHeight = 640;

	public int activeHeight { get { return manualHeight > 0 ? manualHeight : Screen.height; } }

	void Awake() { UpdateScale(); }
	void Start() { UpdateScale(); }
	void Update() { UpdateScale(); }

	void UpdateScale()
	{
		float s = 2f / activeHeight;
		Vector3 ls = transform.localScale;
		if (Mathf.Abs(ls.x - s) > 1e-7f || Mathf.Abs(ls.y - s) > 1e-7f || Mathf.Abs(ls.z - s) > 1e-7f)
			transform.localScale = new Vector3(s, s, s);
	}
}

/// <summary>A panel's content that a drag moves: the scroll view's transform moves and the panel's clip offset follows
/// the other way, as NGUI does. Drags come as OnPress/OnDrag messages on this object (UICamera.Drag).</summary>
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }
	public delegate void OnDragNotification();

	public Movement movement = Movement.Vertical;
	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;

	Vector3 startPosition;
	Vector2 startOffset;
	bool startKept;
	bool pressed, dragging;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	void Awake() { KeepStart(); }

	void KeepStart()
	{
		if (startKept) return;
		startKept = true;
		startPosition = transform.localPosition;
		UIPanel p = panel;
		startOffset = p != null ? p.clipOffset : Vector2.zero;
	}

	/// <summary>Back to where the content started (its top), stopping any spring.</summary>
	public void ResetPosition()
	{
		KeepStart();
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
		transform.localPosition = startPosition;
		UIPanel p = panel;
		if (p != null) p.clipOffset = startOffset;
	}

	/// <summary>The content's bounds come from its art; nothing to measure here.</summary>
	public void refreshBounds() { }

	/// <summary>Moves the content (local units), the clip offset following.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset = p.clipOffset - new Vector2(relative.x, relative.y);
	}

	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			pressed = true;
			dragging = false;
			SpringPanel sp = GetComponent<SpringPanel>();
			if (sp != null) sp.enabled = false;
			return;
		}
		pressed = false;
		if (dragging)
		{
			dragging = false;
			if (onDragFinished != null) onDragFinished();
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (!pressed) return;
		if (!dragging)
		{
			dragging = true;
			if (onDragStarted != null) onDragStarted();
		}
		Vector3 move = new Vector3(delta.x, delta.y, 0);
		if (movement == Movement.Horizontal) move.y = 0;
		else if (movement == Movement.Vertical) move.x = 0;
		MoveRelative(move);
	}
}

/// <summary>A bar filled to its value (0..1).</summary>
public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	[SerializeField] protected float mValue = 1f;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			if (gameObject.activeInHierarchy)
			{
				UIProgressBar before = current;
				current = this;
				EventDelegate.Execute(onChange);
				current = before;
			}
		}
	}
}
