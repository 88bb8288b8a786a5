/*
 * Shows the single reward from opening one box. Bind adds a GetItem prefab, removes that prefab's
 * own UIPanel, sets its icon and amount, and labels it as name "x" amount. The OK button destroys
 * this panel, while Btn_nextOne is wired by the caller.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class UseBoxGetItemshow : MonoBehaviour {
	public UIEventListener Btn_ok; 
	public UIEventListener Btn_nextOne;
	public UILabel GetItemName;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		Btn_ok.onClick = quit;
	}
	//Quit this page
	void quit(GameObject go) {
		 Destroy (gameObject);
	}
	/// <summary>
	/// Binds the list.
	/// </summary>
	/// <param name="list">List.</param>
	public void Bind(string[] list){
		GameObject itemShow = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("GetItem") as GameObject);
		itemShow.transform.localPosition = new Vector3(0,-15,0);
		Destroy (itemShow.GetComponent<UIPanel>());
		itemShow.GetComponent<TipItem> ().BindIcon (list[0],int.Parse(list[1])); 
		itemShow.GetComponent<TipItem>().spIcon.depth = 3;
		SystemStruct.ResourceType SourceName = (SystemStruct.ResourceType)SystemConfig.ResTable[list[0]];
		GetItemName.text = SourceName.Name+"x"+list[1].ToString();
	}
}
