/*
 * Turns beattackerList into sword sprites. ShowSelf always releases the swords from its last call
 * first, then, when showing, adds one per entry, so the list must be filled before calling
 * ShowSelf(true).
 */
using UnityEngine;
using System.Collections.Generic;

// 拖着宠物时，在它和每个能打到的敌人之间摆一把剑（SwordParent界面）
public class CreateSword : GameBase {
	// 剑的样子（SwordParent下的一个子物体）
	public GameObject sword;
	public List<AttackStruct> beattackerList = new List<AttackStruct>();

	private List<GameObject> swords = new List<GameObject>();

	public void ShowSelf(bool show) {
		foreach (GameObject go in swords) {
			MemoryManager.release(go, false);
		}
		swords.Clear();
		if (!show) {
			return;
		}
		foreach (AttackStruct attack in beattackerList) {
			Vector3 from = Physics3D.worldToNGUI(attack.attacker.cacheTransform.localPosition);
			Vector3 to = Physics3D.worldToNGUI(attack.beAttacker.cacheTransform.localPosition);
			GameObject go = NGUITools.AddChild(gameObject, sword);
			go.SetActive(true);
			go.transform.localPosition = (from + to) * 0.5f;
			// Atan2 gives the angle of the line from attacker to target. For example, straight up
			// (dx 0, dy 1) gives 90 degrees, and straight left gives 180.
			go.transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg);
			swords.Add(go);
		}
	}
}
