/*
 * Hooks the confirm button in Start so that one click destroys this popup's entire GameObject.
 */
using UnityEngine;

public class GetTiLIPal : MonoBehaviour {

	public UIEventListener Btn_Sure;
	
	public TipItem item;
	// Use this for initialization
	void Start () {
	
		Btn_Sure.onClick = Close;
	}
	
	private void Close(GameObject go)
	{
		DestroyObject(gameObject);
	}
}
