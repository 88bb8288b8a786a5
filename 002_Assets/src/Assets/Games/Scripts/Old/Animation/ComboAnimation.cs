/*
 * Keeps one hit-count label per pet and refreshes it from the pet's attackers. showCombo creates
 * the "AtkObj" label under the UI hint layer on first use. It then sets the number, the display
 * type and whether the pet is PetType 2, hides the label when there are no attackers, and places
 * it over the pet. release hands the label to MemoryManager.
 */
using UnityEngine;

/// <summary>
/// 连击数.
/// </summary>
public class ComboAnimation : GameBase
{
	private Transform combo = null;
	

	/// <summary>
	/// 显示连击数.
	/// </summary>
	/// <param name='pet'>
	/// Pet.
	/// </param>
	public void showCombo(Pet pet)
	{
		//是否处于数据同步状态
		if (GameController.instance.isDataSynchroning)
	    {
			// While data is syncing, nothing is created or updated.
			return;
	    }
		

	    if (combo == null)
		{
			combo = ResourceCenter.create("AtkObj").transform;
			combo.parent = GameUIController.instance.UIHint.transform;
			combo.localScale = Vector3.one;
			combo.name = "combo" + pet.mAttribute.staticAttribute.pet_id;
	    }

		

	    int currentCombo = Adapter.GetCombo(pet.attackers);



		// ComboDisappearAnimation reads this stored count to decide how far to count.
		pet.ComboCount = currentCombo;

		combo.GetComponent<AtkContoller>().lblNum.text = pet.ComboCount.ToString();

		// Type ends as 0 with no attackers or with one attacker on a PetType 2 pet, 1 with one
		// attacker otherwise, and 2 with several attackers.
		int type = 0;
        //标记显示的是单人攻击
		if (pet.attackers.Count == 1)
		{
			
			//boss攻击时不显示
			if (pet.mAttribute.PetType == 2)
			{
				type = 0;
			}
			else
			{
				type =1;
			}
			
			PetAttribute p = pet.attackers[0].mAttribute;

            // With a single attacker, the label shows that attacker's attack count instead: extra
            // attack times plus the parsed attack_times, so 1 and "2" show 3. The pet's ComboCount
            // is then reset to 0.
            combo.GetComponent<AtkContoller>().lblNum.text = (p.additionalAttackTimes() + int.Parse(p.staticAttribute.attack_times)).ToString();
			
			pet.ComboCount = 0;

        }
        //标记显示的是连击
		else if (pet.attackers.Count > 1)
		{
			type =2;
		}

		combo.GetComponent<AtkContoller>().isSelf = (pet.mAttribute.PetType == 2);
		combo.GetComponent<AtkContoller>().Type = type;
		

        if (pet.attackers.Count == 0)
		{
			combo.gameObject.SetActive(false);
        }
		else
		{
			combo.gameObject.SetActive(true);
        }
        
        
        //位置偏移
		combo.localPosition = Physics3D.worldToNGUI(pet.cacheTransform.localPosition);
	}



	/// <summary>
	/// Updates the combo.
	/// </summary>
	/// <param name='pet'>
	/// Pet.
	/// </param>
	public void updateCombo(Pet pet)
	{
		showCombo(pet);
	} 

	/// <summary>
	/// 消除连击
	/// </summary>
	public void release()
	{
		if (combo != null)
		{
			MemoryManager.release(combo.gameObject, false);
		}
	}
}
