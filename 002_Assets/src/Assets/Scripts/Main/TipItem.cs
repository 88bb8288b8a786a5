/*
 * Shows an item or pet icon whose details pop up while its button is held. BindIcon reads the
 * resource table and fills either the pet widgets or the item widgets, hiding the other set. On
 * press, the matching tip window is moved into view, reparented under the UIParent object and
 * shown. On release, it is hidden and returned under this object.
 */
using UnityEngine;


public class TipItem : MonoBehaviour 
{
	public UISprite spIcon;					//装备图标
	public UISprite spTipIcon;				//装备放大图标
	public UILabel lblName;					//装备名字
	public UILabel lblDesc;					//装备说明
	public UIEventListener btnShowTip;		//物品提示按钮
	public GameObject TipObj;				//物品提示窗口
	public UILabel lblcount;				//物品数量

	public GameObject SuiPianTitle;

	//仙灵提示相关
	public UILabel[] ChangeLbl;

	public UIEventListener btnShowPetTip;	//仙灵提示按钮
	public GameObject PetTipObj;			//仙灵提示窗口


	
	//  仙灵提示相关数据
	public TipPetIconModel Icon;			//Icon
	public TipPetIconModel TipIcon;			//仙灵信息
	public UILabel lblLDL;					//带兵量
	public UILabel lblHP;					//生命
	public UILabel lblAtk;					//攻击力
	public UILabel lblPetName;				//仙灵名字
	/// <summary>
	/// When true, Start skips wiring the press handlers; ResetPress wires them anyway.
	/// </summary>
	public bool needntTips = false;

	void Start() 
	{
		if(!needntTips)
		{
			btnShowTip.onPress = (UIEventListener.BoolDelegate)ShowTip;
			btnShowPetTip.onPress = (UIEventListener.BoolDelegate)ShowPetTip;
		}

		for(int i = 0;i < ChangeLbl.Length;i++)
		{
			// Label i takes language entry i + 10.
			ChangeLbl[i].text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][i+10];
		}
	}

	public void ResetPress()
	{
		btnShowTip.onPress = (UIEventListener.BoolDelegate)ShowTip;
		btnShowPetTip.onPress = (UIEventListener.BoolDelegate)ShowPetTip;
	}


	/// <summary>
	/// 绑定Icon显示信息
	/// </summary>
	/// <param name="itemID">要绑定物品的ID</param>
	public void BindIcon(string itemID,int count = 0)
	{
		Debug.Log(itemID);
		SystemStruct.ResourceType item =(SystemStruct.ResourceType)SystemConfig.ResTable[itemID];

		// Type 10 sets the button's first child frame from the item's star value; such items then
		// still run the item branch below.
		if (item.Type == "10")
		{
			if(btnShowTip.transform.childCount != 0)
			{
				btnShowTip.transform.GetChild(0).GetComponent<UISprite>().spriteName = "013_kuang" + item.Star;
			}
		}

		if (item.Type == "1") //仙灵
		{
			//这里是界面显示状态改变....
			NGUITools.SetActive(spIcon.gameObject, false);
			NGUITools.SetActive(TipObj, false);
			lblcount.text = string.Empty;
			Icon.SetPetInfo(itemID);
			TipIcon.SetPetInfo(itemID);
			SystemStruct.Pet pet = (SystemStruct.Pet)SystemConfig.PetTable[itemID];
			lblPetName.text = pet.pet_name;
			lblLDL.text = pet.leadership;
			// Stats are shown at level 1, and the attack value is followed by x and the attack
			// count.
			lblHP.text = PlayerConfig.CaculateValue(pet.hp_factor_a,pet.hp_factor_b,pet.hp_factor_c,1+"").ToString();
			lblAtk.text = PlayerConfig.CaculateValue(pet.attack_factor_a,pet.attack_factor_b,pet.attack_factor_c,1+"").ToString()+"x"+pet.attack_times;
		}
		else
		{
			// Type 9 also shows SuiPianTitle, which is never hidden here.
			if(item.Type =="9")
			{
				NGUITools.SetActive(SuiPianTitle, true);
			}
			//这里是界面显示状态改变....
			NGUITools.SetActive(Icon.gameObject, false);
			NGUITools.SetActive(PetTipObj, false);
			//绑定物品名字
			lblName.text = item.Name;
			//绑定物品说明
			lblDesc.text = item.Desc;
			//绑定物品放大图标
			spTipIcon.spriteName = item.Icon;

			//绑定物品小图图标
			spIcon.spriteName = item.Icon;

			// A count above 0 shows the label as x followed by the number; a count of 0 leaves it
			// empty.
			if(count > 0)
			{
				NGUITools.SetActive(lblcount.gameObject, true);
				lblcount.text = "x"+ count.ToString() ;
			}
			else
			{
				lblcount.text = string.Empty;
			}	
		}
	}

	/// <summary>
	/// 显示物品提示信息
	/// </summary>
	/// <param name="go">物品提示触发对象</param>
	/// <param name="state">物品提示状态</param>
	void ShowTip(GameObject go,bool state)
	{
		if (state)
		{
			// Outside the Fight scene, the window's position is clamped before it is moved.
			if(Application.loadedLevelName != "Fight")
			{
				Debug.Log(TipObj.transform.position);
				CheckTipsObj(TipObj);
			}
			// Reassigning the parent keeps the window's world position; on release it goes back
			// under this item.
			TipObj.transform.parent = GameObject.FindWithTag("UIParent").transform;
			NGUITools.SetActive(TipObj, state);
			TipObj.GetComponent<UIPanel>().Refresh();
		}
		else
		{
			NGUITools.SetActive(TipObj, state);
			TipObj.transform.parent = gameObject.transform;
		}
	}

	/// <summary>
	/// 显示仙灵提示信息
	/// </summary>
	/// <param name="go">仙灵提示触发对象</param>
	/// <param name="state">仙灵提示状态(false拿起,true按下)</param>
	void ShowPetTip(GameObject go,bool state)
	{
		if (state)
		{
			if(Application.loadedLevelName != "Fight")
			{
				Debug.Log(PetTipObj.transform.position);
				CheckTipsObj(PetTipObj);
			}
			PetTipObj.transform.parent = GameObject.FindWithTag("UIParent").transform;
			NGUITools.SetActive(PetTipObj, state);
			PetTipObj.GetComponent<UIPanel>().Refresh();
		}
		else
		{
			NGUITools.SetActive(PetTipObj, state);
			PetTipObj.transform.parent = gameObject.transform;
		}
	}

	void CheckTipsObj(GameObject go)
	{
		float x = go.transform.position.x;
		float y = go.transform.position.y;
		float z = go.transform.position.z;
		// World-space clamp: x above 0.3 becomes 0.5 and y above 0.3 becomes 0.28, so (0.4, 0.35)
		// turns into (0.5, 0.28).
		if(x > 0.3f)
		{
			x = 0.5f;
		}
		if(y > 0.3f)
		{
			y = 0.28f;
		}
		go.transform.position = new Vector3(x,y,z);
	}
}
