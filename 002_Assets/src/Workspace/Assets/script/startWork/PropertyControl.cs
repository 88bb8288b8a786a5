/*
 * On Start, sets the texture to 004_shuxing plus the main property, so a main property of 1 gives
 * 004_shuxing1. If there is no atkProperty child, it does nothing.
 */
using UnityEngine;

// 宠物脚下的属性标记（atkProperty）换成宠物主属性的图标
public class PropertyControl : GameBase {
	private void Start() {
		Pet pet = GetComponent<Pet>();
		Transform atkProperty = sim.deepSearch(transform, "atkProperty");
		if (atkProperty == null) {
			return;
		}
		sim.setTexture(atkProperty, ResourceCenter.createTexture("004_shuxing" + pet.mAttribute.staticAttribute.main_property));
	}
}
