/*
 * Fills a pet detail panel. Bind looks the pet up in SystemConfig.PetTable and computes its HP and
 * attack for the given level. It copies the attack count and leadership, and reads the main skill
 * and the passive state from the skill and state tables. It then adds the pet's model under
 * modelTagert. Finally it picks the icon, name and portrait sprites from main_property.
 */
using UnityEngine;

public class UISelectGirlnfoScript : MonoBehaviour
{


    public UIEventListener btnBack;
    public UIEventListener btnSelect;
    public UISprite icon;
    public UISprite giriImage;
    public UISprite giriname;


	public UILabel lblHP;
	public UILabel lblAtt;
	public UILabel lblAttCount;
	public UILabel lblLDL;
	public UILabel lblSkillName;
	public UILabel lblSkillDesc;

	public UILabel lblhuihe;
	
	public UILabel lblCaptainSkillName;
	public UILabel lblCaptainSkillDesc;
	
	public GameObject modelTagert;


	
    // Use this for initialization
    void Start()
    {



    }
	/// <summary>
	/// The defaults show pet 10001 at level 20. The level stays a string and is passed with each
	/// stat's three factors to PlayerConfig.CaculateValue.
	/// </summary>
	public void Bind(string petid = "10001", string level = "20") {
		
		SystemStruct.Pet p = (SystemStruct.Pet)SystemConfig.PetTable[petid];
		lblHP.text = PlayerConfig.CaculateValue(p.hp_factor_a, p.hp_factor_b, p.hp_factor_c, level).ToString();
		lblAtt.text = PlayerConfig.CaculateValue(p.attack_factor_a, p.attack_factor_b, p.attack_factor_c, level).ToString();
		lblAttCount.text = p.attack_times;
		lblLDL.text = p.leadership;
		SystemStruct.SkillProperty skill =(SystemStruct.SkillProperty) SystemConfig.SkillTable[p.main_skill];  
		lblSkillName.text = skill.skill_name;  //  技能名
		lblSkillDesc.text = skill.skill_desc; //技能描述
		// The turn label joins a localized prefix with the skill's froze_time.
		lblhuihe.text = ChineseConfig.Login[UIClass.LanguangType][7] + skill.froze_time;
		SystemStruct.StateProperty captainskill =(SystemStruct.StateProperty) SystemConfig.StateTable[p.passive_skill];  
		lblCaptainSkillName.text = captainskill.state_name;  //  队长技能名
		lblCaptainSkillDesc.text = captainskill.state_desc; //队长技能描述

		// Each call adds another model under modelTagert, and Bind does not remove earlier ones.
		GameObject tempModel =  NGUITools.AddChild(modelTagert, NetworkResources.GetInstance().getPetModelPrefab(p.pet_model));
		tempModel.transform.localRotation = Quaternion.Euler(0, 0, 0);
		tempModel.transform.localPosition = Vector3.zero;
		// The model is scaled up 33 times. Layer 8 is set on the root and then on every child
		// transform, so the whole hierarchy shares that layer.
		tempModel.transform.localScale = new Vector3(33, 33, 33);
		tempModel.layer=8;
		

        tempModel.GetComponent<Animator>().SetInteger("state", 10);
		
        foreach (Transform child in tempModel.GetComponentsInChildren<Transform>())
		{
			child.gameObject.layer = 8;
		}
        Debug.Log("pet.main_property  " + p.main_property);
        // int.Parse throws if main_property is not numeric. Values other than 1, 2 and 4 match no
        // case and leave all three sprites as they were.
        switch (int.Parse(p.main_property))
        {
            case 1:
                icon.spriteName = "004_shuxing1";
                giriname.spriteName = "011_wenzi ";
                giriImage.spriteName = "011_girl2"; 
                break;
            case 2:
                icon.spriteName = "004_shuxing2";
                giriname.spriteName = "011_wenzi4";
                giriImage.spriteName = "011_girl3"; 
                break;
            case 4:
                icon.spriteName = "004_shuxing4";
                giriname.spriteName = "011_wenzi5 ";
                giriImage.spriteName = "011_girl1"; 
                break;
        }
        // Both sprites are resized to the native pixel size of their newly chosen sprite.
        giriname.MakePixelPerfect();
        giriImage.MakePixelPerfect();
	}
}
