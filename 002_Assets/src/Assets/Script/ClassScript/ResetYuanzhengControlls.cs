/*
 * Destroys its own object when Btn_no is clicked, a handler wired up in Start.
 */
using UnityEngine;

/*
 * 重置远征界面
 */
public class ResetYuanzhengControlls : MonoBehaviour {

	public UIEventListener Btn_Use;
	public UIEventListener Btn_no;

	public UILabel Num_UseJuan;

	// Use this for initialization
	void Start () {
		Btn_no.onClick = Quit;
	}

	void Quit(GameObject go){
		Destroy (gameObject);
	}
}
