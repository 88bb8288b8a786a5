/*
 * Builds a pet's visual. setModel replaces the placeholder under model_parent's first child with
 * an instance from NetworkResources and keeps the placeholder's animator controller.
 * removeTuijinqi later releases child transforms of that model whose names match.
 */
using UnityEngine;

// 宠物的模型：按表里的模型名从模型包里取出，放到宠物的model_parent下
public class PetModel : GameBase {
	// 模型包里没有这个模型时用的
	private const string defaultModel = "YZ_ZD_000";

	private Transform model;

	// 模型放在model_parent的第一个子节点下，顶替预制体里占位的模型，用它的动画控制器
	public void setModel(string modelName) {
		Transform location = sim.deepSearch(transform, "model_parent").GetChild(0);
		GameObject prefab = NetworkResources.GetInstance().getPetModelPrefab(modelName);
		// Unknown names fall back to the default model, but the instance is still named after the
		// requested modelName.
		if (prefab == null) {
			prefab = NetworkResources.GetInstance().getPetModelPrefab(defaultModel);
		}

		RuntimeAnimatorController controller = null;
		if (location.childCount > 0) {
			Transform placeholder = location.GetChild(0);
			Animator placeholderAnimator = placeholder.GetComponent<Animator>();
			if (placeholderAnimator != null) {
				controller = placeholderAnimator.runtimeAnimatorController;
			}
			// The placeholder is detached before Destroy so the new model is the only child at
			// once, since Destroy takes effect only at frame end.
			placeholder.parent = null;
			Destroy(placeholder.gameObject);
		}

		GameObject go = Instantiate(prefab) as GameObject;
		go.name = modelName;
		model = go.transform;
		model.parent = location;
		model.localPosition = Vector3.zero;
		model.localRotation = Quaternion.identity;
		model.localScale = Vector3.one;

		Animator animator = sim.safeGetCompontent<Animator>(model);
		// With no placeholder, or a placeholder without an Animator, the controller set here is
		// null.
		animator.runtimeAnimatorController = controller;
		animator.applyRootMotion = false;
	}

	// 死了以后去掉模型上推进器的特效
	public void removeTuijinqi() {
		// setModel must run first, because model is null until then.
		foreach (Transform t in model.GetComponentsInChildren<Transform>()) {
			if (t.name.ToLower().Contains("tuijinqi")) {
				sim.release(t);
			}
		}
	}
}
