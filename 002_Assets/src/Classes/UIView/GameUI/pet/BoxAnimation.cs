/*
 * Open chains two NGUI tweens by message name: a 0.25s rise of 80 units, then Fly's 0.5s move to
 * endPos. When that move finishes, Delete runs callback and destroys the object. Both iconid and
 * callback must be set before use.
 */
using UnityEngine;

///<summary>
///掉落宝箱/金币：显示掉落物图标，弹起，再飞到菜单上的按钮，然后回调
///</summary>
public class BoxAnimation : MonoBehaviour {

	public voidDelegate callback;
	public Vector3 endPos = Vector3.zero;
	//掉落物的图标
	public string iconid;

	public void Open()
	{
		GetComponent<UISprite>().spriteName = iconid;
		TweenPosition tween = TweenPosition.Begin(gameObject, 0.25f, transform.localPosition + new Vector3(0, 80f, 0));
		tween.eventReceiver = gameObject;
		tween.ignoreTimeScale = false;
		tween.callWhenFinished = "Fly";
	}

	void Fly()
	{
		TweenPosition tween = TweenPosition.Begin(gameObject, 0.5f, endPos);
		tween.eventReceiver = gameObject;
		tween.ignoreTimeScale = false;
		tween.callWhenFinished = "Delete";
	}

	void Delete()
	{
		callback();
		NGUITools.Destroy(gameObject);
	}
}
