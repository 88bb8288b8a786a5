/*
 * Stores a sprite name and size and pushes each into the target UISprite. The sprite property
 * looks the target up again on every access, so it follows the first child whenever one exists.
 */
using UnityEngine;

// 带文字的图片（文字画在图里）：按图片名显示。
// 图片在第一个子物体上（按钮：自己是底图，文字是子物体），没有子物体时就是自己
public class ChangeLanguageTypeSp01 : MonoBehaviour {

	private string uispName;

	private Vector2 wiAndG;

	private UISprite sprite {
		get {
			if (transform.childCount > 0)
				return transform.GetChild(0).GetComponent<UISprite>();
			return GetComponent<UISprite>();
		}
	}

	// 图片名
	public string UispName {
		get { return uispName; }
		set {
			uispName = value;
			sprite.spriteName = value;
			sprite.MakePixelPerfect();
		}
	}

	// 图片的宽和高
	public Vector2 WiAndG {
		get { return wiAndG; }
		set {
			wiAndG = value;
			sprite.width = (int)value.x;
			sprite.height = (int)value.y;
		}
	}
}
