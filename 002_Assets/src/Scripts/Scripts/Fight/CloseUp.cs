using UnityEngine;
using System.Collections.Generic;

///<summary>
///技能特写（大招镜头）的基类：Pet 用 create 生成特写，设好双方模型名和回调；
///特写播完（或被 SkipSkill 跳过）时调用 callback 并销毁自己
///</summary>
public class CloseUp : GameBase {

	//特写结束时的回调
	public voidDelegate callback;
	//释放技能的宠物模型
	public string PetModelName;
	//敌方第一只宠物模型（敌方队列为空时用它）
	public string EnemyModelName;
	public SkillInformation skillInfo;

	//按技能特效名生成特写，特写脚本在特写 prefab 上
	public static CloseUp create(string name)
	{
		GameObject go = ResourceCenter.create(name);
		return go.GetComponentInChildren<CloseUp>();
	}

	//防御方队列的模型名
	public List<string> EnemyModelNameQueue
	{
		get
		{
			List<string> queue = new List<string>();
			foreach (Pet pet in GetPetManager().defensePets())
			{
				queue.Add(pet.mAttribute.staticAttribute.pet_model);
			}
			if (queue.Count == 0)
			{
				queue.Add(EnemyModelName);
			}
			return queue;
		}
	}

	//跳过特写：直接结束
	public void release()
	{
		CancelInvoke();
		MusicController.Instance.Stop();
		if (callback != null)
		{
			callback();
		}
		Destroy(gameObject);
	}
}
