/*
 * Holds editor-assigned references only and has no methods.
 */
using UnityEngine;

// 首次通关奖励的弹框（FinishStageBounsAlert）：奖励的钻石数和确定按钮，由胜利界面填写
public class FinishStageBounsAlert : MonoBehaviour
{
	public UILabel lblCount;
	public UIEventListener btnOK;
}
