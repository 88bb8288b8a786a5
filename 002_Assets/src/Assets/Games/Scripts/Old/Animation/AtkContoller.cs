/*
 * Type shows or hides the hit-count label and recolours it by side, so set isSelf before setting
 * Type.
 */
using UnityEngine;

// 被攻击的宠物头上的攻击次数（AtkObj）：一个攻击者时是它的攻击次数，几个攻击者时是连击数
public class AtkContoller : GameBase {
	public UILabel lblNum;
	// 己方在攻击（被攻击的是怪物）；对方打己方宠物时数字用红色
	public bool isSelf;

	private int type;

	// 0不显示数字 1一个攻击者 2连击
	public int Type {
		get {
			return type;
		}
		set {
			type = value;
			lblNum.gameObject.SetActive(type != 0);
			lblNum.color = isSelf ? Color.white : Color.red;
		}
	}
}
