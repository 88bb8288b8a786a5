/*
 * Only holds inspector references to a listener, a label and a panel.
 */
using UnityEngine;

public class UIProperyDes : MonoBehaviour {
	#region Property
	//介绍提示
	public UIEventListener TutorialAction;
	//描述信息
	public UILabel DesInfo;
	//物件描述
	public GameObject DesPanel;

	#endregion
	

}
