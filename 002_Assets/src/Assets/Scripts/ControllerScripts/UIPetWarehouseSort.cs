using UnityEngine;
using System.Collections.Generic;

public class UIPetWarehouseSort : MonoBehaviour {
	//1.栅栏
	//2.排序
	//3.等级
	//4.稀有度
	//5.友好度
	//6.取消按钮
	public List<UIEventListener> SortEventHandle;

	void Start () {
		// Index 6 is the seventh entry, so the list needs at least seven listeners.
		SortEventHandle[6].onClick=CanCle;
	}

	void CanCle(GameObject go){
		Destroy(gameObject);
	}

}
