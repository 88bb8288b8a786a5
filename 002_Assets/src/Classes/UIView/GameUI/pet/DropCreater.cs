/*
 * Builds a drop object under the UIHint layer at a world position, attaches a Drop holding its
 * information, and starts its flight at once. Type 1 loads the "Drop" prefab and any other type
 * "Box"; each prefab must carry the DropAnimation or BoxAnimation that Drop.Show reads.
 */
using UnityEngine;

///<summary>
///产生 Drop
///</summary>
public class DropCreater {
	public static Drop createDrop(Vector3 pos, DropInformation dropInfo){
		int type = int.Parse(dropInfo.resource.Type);
		string des = type == 1 ? "Drop" : "Box";
		
		Debug.Log("------------------ drop type ------------ " + type);
		
		GameObject rewardObj = ResourceCenter.create(des);
		rewardObj.transform.parent = GameUIController.instance.UIHint.transform;
		rewardObj.transform.localScale = Vector3.one;
		rewardObj.transform.localPosition = Physics3D.worldToNGUI(pos);
		
		Drop reward = rewardObj.AddComponent<Drop>();
		reward.dropInfo = dropInfo;
		reward.Show();
		return reward;
	}
}
