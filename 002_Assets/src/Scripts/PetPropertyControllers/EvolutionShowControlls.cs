/*
 * Shows a pet evolution preview. Bind fills two side-by-side panels, one for the current pet at
 * its max level and one for the target pet NextPetid, each with its 3D model. When ShowType is 1,
 * ShowItem lists the required materials, checks them against what the player owns and sets
 * _noEvolution if any is short. Clicking a material runs ShowItemGet, which lists the stages it
 * comes from and links to them. JinHuaShow checks level, materials, coins and team leadership,
 * then destroys this panel and calls ParentGam.StartEvolution. Nowpet, nowSysPet and NextPetid
 * must be set before Start runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EvolutionShowControlls : MonoBehaviour {

	public UILabel NowPet_name;
	public UILabel NowPet_atk;
	public UILabel NowPet_hp;
	public UILabel NowPet_leader;
	public UILabel NowPet_atktimes;
	public UILabel NowPet_level;
	public UISprite NowPet_star;
	public UISprite NowPet_Guangquan;
	public UIDirecter NowPet_zhanwei;
	public GameObject NowPet_isfly;
	
	public UILabel NextPet_name;
	public UILabel NextPet_atk;
	public UILabel NextPet_hp;
	public UILabel NextPet_leader;
	public UILabel NextPet_atktimes;
	public UILabel NextPet_level;
	public UISprite NextPet_star;
	public UISprite NextPet_Guangquan;
	public UIDirecter NextPet_zhanwei;
	public GameObject NextPet_isfly;

	public GameObject ShowModelPlace;
	public GameObject ShowItems;
	public PlayerStruct.Pet Nowpet;
	public SystemStruct.Pet nowSysPet;
	public string NextPetid;
	
	public UIEventListener Btn_quit;

	public GameObject JinHuaPlace;
	public GameObject JinHuaList;
	public UIEventListener Btn_JinHua;
	/// <summary>
	/// Set only by ShowItem, which runs only when ShowType is 1. In every other mode it stays
	/// false, and JinHuaShow refuses to evolve while it is true.
	/// </summary>
	private bool _noEvolution = false;
	
	/// <summary>
	/// A value of 1 shows the material list (JinHuaPlace); any other value shows ShowItems instead.
	/// </summary>
	public int ShowType = 0;

	public PetPropertyController ParentGam;

	public GameObject ShowItamMessagePanel;
	public GameObject ItemStageList;
	public GameObject ItemMessgeShow;

	private string PressId;

	public UILabel AtkLbl,HpLbl,LeaderLbl,AtkTimesLbl;
	
	// Use this for initialization
	private void Start () {
		AtkLbl.text = ChineseConfig.GeNaKuLbl [UIClass.LanguangType] [11];
		HpLbl.text = ChineseConfig.GeNaKuLbl [UIClass.LanguangType] [12];
		LeaderLbl.text = ChineseConfig.GeNaKuLbl [UIClass.LanguangType] [10];
		AtkTimesLbl.text = ChineseConfig.GeNaKuLbl [UIClass.LanguangType] [14];

		// In newbie mode the buttons get no click handlers. Instead the newbie hand placed on the
		// evolve button calls BewBw, which runs JinHuaShow directly.
		if(NewbieController.Instance != null) {
			AlertController.NewbieHand(Btn_JinHua.transform.position, false, false, null, BewBw);
		} else {
			Btn_quit.onClick = QUit;
			Btn_JinHua.onClick = JinHuaShow;
		}
		Bind ();
		if (ShowType == 1) {
			JinHuaPlace.SetActive(true);
			ShowItems.SetActive(false);
			ShowItem();
		} else {
			JinHuaPlace.SetActive(false);
			ShowItems.SetActive(true);
		}
	}

	private void QUit (GameObject go) {
		UIClass.ItemGetId = null;
		Destroy (this.gameObject);
	}
	
	private void Bind () {
		SystemStruct.Pet NextSysPet=(SystemStruct.Pet)SystemConfig.PetTable[NextPetid as string];
		// Every method in this class uses the first entry of the current pet's PetEvolutionTable
		// list as its evolution rule.
		SystemStruct.Pet NowSysPet=(SystemStruct.Pet)SystemConfig.PetTable[Nowpet.PetID as string];
		
		List<SystemStruct.PetEvolution> sysPetEvoList=(List<SystemStruct.PetEvolution>)SystemConfig.PetEvolutionTable[Nowpet.PetID as string];
		SystemStruct.PetEvolution sysPetEvo=sysPetEvoList[0];

		NowPet_name.text = NowSysPet.pet_name;
		// The current pet is shown at max level: its level text reads max/max, and attack and HP
		// are computed at max_level.
		NowPet_level.text = NowSysPet.max_level+"/"+NowSysPet.max_level;
		NowPet_atk.text = PlayerConfig.CaculateValue(NowSysPet.attack_factor_a,NowSysPet.attack_factor_b,NowSysPet.attack_factor_c,NowSysPet.max_level).ToString ();
		NowPet_hp.text = PlayerConfig.CaculateValue(NowSysPet.hp_factor_a,NowSysPet.hp_factor_b,NowSysPet.hp_factor_c,NowSysPet.max_level).ToString ();
		NowPet_leader.text = NowSysPet.leadership;
		NowPet_atktimes.text = NowSysPet.attack_times;
		// The frame and star sprite names append pet_star, so a 3-star pet uses "004_star3".
		NowPet_Guangquan.spriteName="004_dengjidi0" + NowSysPet.pet_star;
		NowPet_star.spriteName = "004_star" + NowSysPet.pet_star;
		NowPet_star.MakePixelPerfect();
		NowPet_zhanwei.SetCurrentDirectorTag(NowSysPet.move_direction,NowSysPet.speed_move_direction,0);
		if(NowSysPet.is_flyer == "1") {
			NGUITools.SetActive(NowPet_isfly,true);
		}
		
		NextPet_name.text = NextSysPet.pet_name;
		// When level_retain is "1", the target is shown at its own max level with the level text
		// "currentMax/targetMax". Otherwise it is shown as "1/targetMax" with attack and HP
		// computed at level "1".
		if(sysPetEvo.level_retain=="1") {
			NextPet_level.text = NowSysPet.max_level+"/"+NextSysPet.max_level;
			NextPet_atk.text = PlayerConfig.CaculateValue(NextSysPet.attack_factor_a,NextSysPet.attack_factor_b,NextSysPet.attack_factor_c,NextSysPet.max_level).ToString ();
			NextPet_hp.text = PlayerConfig.CaculateValue(NextSysPet.hp_factor_a,NextSysPet.hp_factor_b,NextSysPet.hp_factor_c,NextSysPet.max_level).ToString ();
		} else {
			NextPet_level.text = "1/"+NextSysPet.max_level;
			NextPet_atk.text = PlayerConfig.CaculateValue(NextSysPet.attack_factor_a,NextSysPet.attack_factor_b,NextSysPet.attack_factor_c,"1").ToString ();
			NextPet_hp.text = PlayerConfig.CaculateValue(NextSysPet.hp_factor_a,NextSysPet.hp_factor_b,NextSysPet.hp_factor_c,"1").ToString ();			
		}
		NextPet_leader.text = NextSysPet.leadership;
		NextPet_atktimes.text = NextSysPet.attack_times;
		NextPet_Guangquan.spriteName="004_dengjidi0" + NextSysPet.pet_star;
		NextPet_star.spriteName = "004_star" + NextSysPet.pet_star;
		NextPet_star.MakePixelPerfect();
		NextPet_zhanwei.SetCurrentDirectorTag(NextSysPet.move_direction,NextSysPet.speed_move_direction,0);
		if(NextSysPet.is_flyer == "1") {
			NGUITools.SetActive(NextPet_isfly,true);
		}
		// The two models are mirrored about the centre of ShowModelPlace, at x -0.055 and +0.055.
		ShowModel(NowSysPet.pet_model,new Vector3(-0.055f,-0.033f,0f));
		ShowModel(NextSysPet.pet_model,new Vector3(0.055f,-0.033f,0f));
	}
	
	//显示模型
	private void ShowModel(string pet_model,Vector3 Showplace) {
		UnityEngine.Object prefab = NetworkResources.GetInstance().getPetModelPrefab(pet_model);
		// Falls back to the "YZ_ZD_000" prefab when no prefab is found for pet_model.
		if(prefab==null) {
			prefab = NetworkResources.GetInstance().getPetModelPrefab("YZ_ZD_000");
		}
		GameObject model=NGUITools.AddChild(ShowModelPlace, prefab as GameObject);
		Transform[] objs=model.GetComponentsInChildren<Transform>();
		foreach(Transform o in objs) {
			// Layer 5 is Unity's built-in UI layer, so every part of the model renders with the
			// UI.
			o.gameObject.layer = 5;
			// Children whose names contain fx_ or FX_ are removed. HeavyWeapon children are moved
			// to the model root and, if pet_model appears in UIModelAnimationHeavy, take the
			// position and rotation at the same index from the two parallel lists.
			if(o.name.Contains("fx_") || o.name.Contains("FX_")) {
				NGUITools.Destroy(o.gameObject);
			} else if(o.tag=="HeavyWeapon") {
				o.parent = model.transform;
				for(int i=0;i<UIClass.UIModelAnimationHeavy.Count;i++) {
					if(UIClass.UIModelAnimationHeavy[i]==pet_model) {
						o.localPosition = UIClass.UIModelAnimationHeavyWeaponPOS[i];
						o.localEulerAngles = UIClass.UIModelAnimationHeavyWeaponROT[i];
					}
				}
			}
		}
		model.transform.localPosition = new Vector3(Showplace.x,Showplace.y,Showplace.z);
		model.transform.localEulerAngles = new Vector3(0,176,0);
		string animatorcontroller = UIClass.GetModelAnimatorName(pet_model);
		RuntimeAnimatorController controller = Resources.Load ("animator/" +animatorcontroller) as RuntimeAnimatorController;
		model.GetComponent<Animator> ().runtimeAnimatorController = controller;
		model.GetComponent<Animator> ().SetInteger ("state", 0);
		ModelCheck Mc=model.AddComponent<ModelCheck>();
		Mc.From=1;
		Mc.IsLittle=true;
	}
	
	private void ShowItem () {
		List<SystemStruct.PetEvolution> sysPetEvoList=(List<SystemStruct.PetEvolution>)SystemConfig.PetEvolutionTable[Nowpet.PetID as string];
		SystemStruct.PetEvolution sysPetEvo=sysPetEvoList[0];
		SystemStruct.PetEvolutionMeterial sysPetEvoMeterial=(SystemStruct.PetEvolutionMeterial)SystemConfig.PetEvolutionMeterialTable[sysPetEvo.evolution_id];
		// nd counts how often each item ID has appeared in the material list so far. A material
		// listed twice therefore needs an Amount of at least 2 on its second row.
		Hashtable nd = new Hashtable ();

		// dele collects the AutoPetIDs already claimed as pet materials. Each owned pet can
		// satisfy one requirement at most, and the evolving pet itself is never claimed.
		List<string> dele = new List<string> ();
		_noEvolution = false;
		for (int i=0;i<sysPetEvoMeterial.item_ids.Count;i++) {
			GameObject newmessage=NGUITools.AddChild(JinHuaList,NetworkResources.GetInstance().UIBundle.Load("EvolutionShowItem") as GameObject);
			PetPropertyEvolutionClass message = newmessage.GetComponent<PetPropertyEvolutionClass>();
			message.Xgap=-103;
			message.ItemID=sysPetEvoMeterial.item_ids[i];
			SystemStruct.ResourceType Sysres = (SystemStruct.ResourceType)SystemConfig.ResTable[sysPetEvoMeterial.item_ids[i]];
			// Type "1" materials are pets and type "2" are items. Any other type leaves the row's
			// count text unchanged and does not affect _noEvolution.
			if(Sysres.Type=="1") {
				int before = dele.Count;
				foreach(PlayerStruct.Pet p in PlayerConfig.UserPetList.Values) {
					Debug.LogError(p.PetID);
					// Claims the first matching owned pet that is not yet claimed. If none is
					// found, dele does not grow and the row shows a red 0/1.
					if(p.PetID==sysPetEvoMeterial.item_ids[i] && !dele.Contains(p.AutoPetID) && p.AutoPetID!=Nowpet.AutoPetID) {
						dele.Add(p.AutoPetID);
						break;
					}
				}
				Debua.TORVEFEN(dele.Count+"     "+i,null);
				if(dele.Count>before) {
					message.Num.text = "1/1";
				} else {
					message.Num.text = "[ff0000]0[-]/1";
					_noEvolution = true;
				}
			} else if (Sysres.Type=="2") {
				if(PlayerConfig.UserItemList.ContainsKey(sysPetEvoMeterial.item_ids[i])) {
					PlayerStruct.Item Item=(PlayerStruct.Item)PlayerConfig.UserItemList[sysPetEvoMeterial.item_ids[i]];

					if(nd.ContainsKey(sysPetEvoMeterial.item_ids[i])) {
						int no = (int)nd[sysPetEvoMeterial.item_ids[i]];
						nd[sysPetEvoMeterial.item_ids[i]] = no+1;
					} else {
						nd.Add(sysPetEvoMeterial.item_ids[i],1);
					}


					// The row passes while the owned Amount covers every occurrence so far, and it
					// then shows "Amount/1", for example "3/1". With Amount 1 and the item listed
					// twice, the first row shows "1/1" and the second shows a red "0/1".
					if(int.Parse(Item.Amount)>=((int)nd[sysPetEvoMeterial.item_ids[i]])) {
						message.Num.text = Item.Amount+"/1";
					} else {
						message.Num.text = "[ff0000]0[-]/1";
						_noEvolution = true;
					}
				} else {
					message.Num.text = "[ff0000]0[-]/1";
					_noEvolution = true;
				}
			}
			// Rows stack downward 85 units apart from y=90: 90, 5, -80.
			newmessage.transform.localPosition = new Vector3(0,(90-i*85),0);
			newmessage.GetComponent<UIEventListener>().onClick = ShowItemGet;
		}
	}

	private void ShowItemGet(GameObject go) {
		// Rebinds the evolve button to BacktoJinHua and swaps its label sprite, so the same button
		// leaves this detail view. BacktoJinHua restores both.
		Btn_JinHua.onClick = BacktoJinHua;
		JinHuaList.SetActive(false);
		ShowItamMessagePanel.gameObject.SetActive(true);
		Btn_JinHua.transform.GetChild(0).GetComponent<UISprite>().spriteName = "004_wenzi53";
		Btn_JinHua.transform.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
		// Destroy takes effect at the end of the frame, so childCount does not shrink while these
		// loops clear the old rows.
		for(int i=0;i<ItemStageList.transform.childCount;i++) {
			GameObject go2 = ItemStageList.transform.GetChild(i).gameObject;
			Destroy(go2);
		}


		for(int i=0;i<ItemMessgeShow.transform.childCount;i++) {
			GameObject go2 = ItemMessgeShow.transform.GetChild(i).gameObject;
			Destroy(go2);
		}


		// QUit clears ItemGetId again.
		UIClass.ItemGetId = go.GetComponent<PetPropertyEvolutionClass>().ItemID;
		// The clicked row is cloned into ItemMessgeShow with its click handler removed, so the
		// copy cannot reopen this view.
		GameObject ChildGo = Instantiate(go) as GameObject;
		ChildGo.GetComponent<UIEventListener>().onClick = null;
		ChildGo.transform.parent = ItemMessgeShow.transform;
		ChildGo.transform.localPosition = new Vector3(0,85,0);
		ChildGo.transform.localScale = Vector3.one;

		List<string> stage = (List<string>)SystemConfig.ResOriginTable[go.GetComponent<PetPropertyEvolutionClass>().ItemID];
		List<string[]> Deleteid = new List<string[]>();
		// Holds the first three entries of UIClass.NewbieStageList; those stages are never added
		// with kind "0".
		int[] NewbieArray = new int[3];


		for(int i=0;i<NewbieArray.Length;i++)
		{
			NewbieArray[i] = UIClass.NewbieStageList[i];

		}
		if(stage!=null) {
			foreach(string s in stage) {

				SystemStruct.Stage sstage = (SystemStruct.Stage)SystemConfig.StageList[s];
				// A stage gets kind "0" (opened by JoinAtk) when it is in StageHistory and is not
				// one of the three newbie stages. It gets kind "1" (opened by JoinHuodongAct) when
				// its map_id is missing from WorldTable. A stage that meets both conditions is
				// added twice.
				if(PlayerConfig.StageHistory.ContainsKey(s)&&int.Parse(s)!=NewbieArray[0]&&int.Parse(s)!=NewbieArray[1]&&int.Parse(s)!=NewbieArray[2])
				{
						string[] newOne = new string[2];
						newOne[0] = s;
						newOne[1] = "0";
						Deleteid.Add(newOne);
				}
				if(!SystemConfig.WorldTable.ContainsKey(sstage.map_id))
				{
						string[] newOne = new string[2];
											newOne[0] = s;
											newOne[1] = "1";
											Deleteid.Add(newOne);
				}
			}
		}

		for(int i=0;i<Deleteid.Count;i++) {
			GameObject item=NGUITools.AddChild(ItemStageList,NetworkResources.GetInstance().UIBundle.Load("ItemsGetStage") as GameObject);
			// Rows step down 46 units from y=18. Each row is named with its stage ID, and JoinAtk
			// parses that name into CurrentStageID.
			item.transform.localPosition = new Vector3(0,18-46*i,0);
			item.name = Deleteid[i][0];
			SystemStruct.Stage elestage = (SystemStruct.Stage)SystemConfig.StageList[Deleteid[i][0]];

			item.transform.FindChild("Name").GetComponent<UILabel>().text = elestage.stage_name;
			if(Deleteid[i][1]=="1") {
				item.GetComponent<UIEventListener>().onClick = JoinHuodongAct;
			} else {
				item.GetComponent<UIEventListener>().onClick = JoinAtk;
			}
		}

		// When no stage qualifies, one placeholder row with a fixed label and no click handler is
		// shown.
		if(Deleteid.Count==0) {
			GameObject item=NGUITools.AddChild(ItemStageList,NetworkResources.GetInstance().UIBundle.Load("ItemsGetStage") as GameObject);
			item.transform.localPosition = new Vector3(0,15,0);
			item.transform.FindChild("Name").GetComponent<UILabel>().text = ChineseConfig.PetPropertyVar[UIClass.LanguangType][12];
		}
	}
	private void JoinHuodongAct (GameObject go) {
		if(WargnerLibraryPanelControlls.Instance!=null) {
			// When that library panel instance exists, the named clone under the UIParent-tagged
			// object is destroyed first, then the parent property panel, and finally this panel.
			Destroy(GameObject.FindWithTag("UIParent").transform.FindChild("ZenlalioLibraryPanel(Clone)").gameObject);
		}
		Destroy(ParentGam.gameObject);
		MainSceneContoller.Instance.showActFuben();
		Destroy(this.gameObject);
	}

	private void BacktoJinHua (GameObject go) {
		JinHuaList.SetActive(true);
		ShowItamMessagePanel.gameObject.SetActive(false);
		Btn_JinHua.transform.GetChild(0).GetComponent<UISprite>().spriteName = "004_jinhua1";
		Btn_JinHua.transform.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
		Btn_JinHua.onClick = JinHuaShow;
	}

	private void JoinAtk (GameObject go) {
		if(WargnerLibraryPanelControlls.Instance!=null) {
			Destroy(GameObject.FindWithTag("UIParent").transform.FindChild("ZenlalioLibraryPanel(Clone)").gameObject);
		}
		Destroy(ParentGam.gameObject);
		MainSceneContoller.Instance.ShowRootUI();
		// go.name holds the stage ID set in ShowItemGet, so this parse depends on that naming.
		UIClass.CurrentStageID = int.Parse (go.name);
		MainSceneContoller.Instance.showlinkfuben(go);
		Destroy(this.gameObject);
	}
	private void BewBw () {
		JinHuaShow(null);
	}

	private void JinHuaShow (GameObject go) {
		List<SystemStruct.PetEvolution> sysPetEvoList=(List<SystemStruct.PetEvolution>)SystemConfig.PetEvolutionTable[Nowpet.PetID as string];
		SystemStruct.PetEvolution sysPetEvo=sysPetEvoList[0];
		// Evolution needs three things: the pet at max level, every material owned, and coins at
		// least coins_resume.
		if((Nowpet.Level==nowSysPet.max_level)&&(!_noEvolution)&&(int.Parse(PlayerConfig.UserBasic.user_coins)>=int.Parse(sysPetEvo.coins_resume))) {

			// A pet that belongs to a team gets an extra check. Each team it is in must stay
			// within the player's MaxLeadership once the evolved pet's leadership replaces the
			// current one.
			if(PlayerConfig.UserPetAutoIDInTeam.Contains(Nowpet.AutoPetID)) {
				List<int> listnum = new List<int>();
				List<string> listname = new List<string>();
				List<string> listname2 = new List<string>();
				
				foreach(string sss in PlayerConfig.UserPetTeamList.Keys) {
					listname2.Add(sss);
				}
				// Team keys are sorted numerically, and listnum[k] holds the total leadership of
				// the k-th sorted team. Indexing listnum by int.Parse(key)-1 therefore relies on
				// the keys being 1..n. For example, team total 50, current pet 10, target 15 and
				// max 54 gives 50+5=55>54, so an alert shows and nothing evolves.
				listname2.Sort((val1,val2)=>int.Parse(val1).CompareTo(int.Parse(val2)));
				for(int sss=0;sss<listname2.Count;sss++) {
					int num = 0;
					List<PlayerStruct.PetTeam> aaa = (List<PlayerStruct.PetTeam>)PlayerConfig.UserPetTeamList[listname2[sss]];
					foreach(PlayerStruct.PetTeam ppp in aaa) {
						PlayerStruct.Pet pokemon = (PlayerStruct.Pet)PlayerConfig.UserPetList[ppp.AutoPetID];
						SystemStruct.Pet sysPet = (SystemStruct.Pet)SystemConfig.PetTable[pokemon.PetID];
						num+=int.Parse(sysPet.leadership);
						if(pokemon.AutoPetID==Nowpet.AutoPetID && !listname.Contains(listname2[sss])) {
							listname.Add(listname2[sss]);
						}
					}
					listnum.Add(num);
				}

				if(listname.Count>0) {
					foreach(string sss in listname) {
						int lead = listnum[int.Parse(sss)-1];
						int nlead = int.Parse(nowSysPet.leadership);
						int lead2 = int.Parse(((SystemStruct.Pet)SystemConfig.PetTable[sysPetEvo.target_pet_id]).leadership);
						int _maxleader=int.Parse(((SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable[PlayerConfig.UserBasic.user_level]).MaxLeadership);
						if((lead+(lead2-nlead))>_maxleader) {
							AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][6],null);
							return;
						}
					}
				}
				Destroy(this.gameObject);
				ParentGam.StartEvolution();
			} else {
				Destroy(this.gameObject);
				ParentGam.StartEvolution();
			}
		} else {
			// The checks run in order (level, materials, coins), so only the first failing
			// condition is reported.
			if(Nowpet.Level!=nowSysPet.max_level) {
				AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][17],null);
				return;
			}
			if(_noEvolution) {
				AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][18],null);
				return;
			}
			if(int.Parse(PlayerConfig.UserBasic.user_coins)<int.Parse(sysPetEvo.coins_resume)) {
				AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][16],null);
				return;
			}
		}
	}
}
