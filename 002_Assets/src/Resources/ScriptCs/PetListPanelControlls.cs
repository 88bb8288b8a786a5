/*
 * Drives a pet list panel built from NGUI tiles laid out six to a row and eighteen to a page, plus
 * a ChaiJie mode that sends chosen pets to the bag API's decompose endpoint. ShowPetInList builds
 * the first two pages, then MoveEveryThree adds and destroys whole pages as the scroll view is
 * dragged, keeping each page's tiles in AllPetMessga under its page number. Pets reach ChaiJie
 * either by tapping tiles (ChoosePetToChaijie, up to six) or through QuickChoose, which steps
 * through the weakest candidates six at a time. ChaiJiePets asks for confirmation when four- or
 * five-star pets are included, and the ChaiJiePet coroutine then posts them and shows the rewards.
 * Bag space can be bought through EnlargeGridServer, and most button handlers share the CanPress
 * flag that ignores repeat taps for 0.3 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System;

public class UIPetListPanelControlls : MonoBehaviour
{
	/// <summary>
	/// Pets picked by hand for ChaiJie, in tap order; a pet's index plus one is the number sprite
	/// shown on its tile.
	/// </summary>
	private List<PlayerStruct.ZenlalioPet> SelectPetList = new List<PlayerStruct.ZenlalioPet>();
	public GameObject PetListPlace;
	public GameObject PetPlace;
	public UILabel BagPackKongJian;
	public UIEventListener Btn_ListPet;
	public UIEventListener Btn_ChaiJie;
	public GameObject PetChaiJiePanel;
	public UILabel ChaiJieChooseNum;
	/// <summary>
	/// True while the list shows ChaiJie candidates; decides which pets are listed, which click
	/// handler tiles get, and whether empty and expand tiles are drawn.
	/// </summary>
	public bool IsChaiJie = false;
	public static UIPetListPanelControlls Instance;
	/// <summary>
	/// The frames that show pets queued for ChaiJie; ChaiJiePet and ZiDongMove address indices 0 to
	/// 5 directly, so the array needs at least six entries.
	/// </summary>
	public GameObject[] ChaiJie_KuangPet;
	public UIEventListener Btn_ChaiJie_QuitChoose;
	public UIEventListener Btn_ChaiJie_ChaiJie;
	List<SystemStruct.ChaiJieGet> ChaiGetList = new List<SystemStruct.ChaiJieGet>();
	private bool IsContainSixing = false;
	private bool IsContainWuxing = false;
	/// <summary>
	/// Count of hand-picked pets, kept equal to SelectPetList.Count by ChoosePetToChaijie and
	/// capped there at six.
	/// </summary>
	private int ChooseChaiJiePetNum = 0;
	/// <summary>
	/// The single expand-bag tile; MoveEveryThree creates one only while this is null, and
	/// enlaregeCurrentGrid moves it after a purchase.
	/// </summary>
	private GameObject UnLock;
	private GameObject TkObj;
	/// <summary>
	/// Reply of the last decompose request, kept so ZiDongMove can load its basic block three
	/// seconds later.
	/// </summary>
	private JSONObject getBackJsons;
	/// <summary>
	/// Set whenever the ChaiJie list must be rebuilt from fresh candidates on the next
	/// ChooseChaiJiePet.
	/// </summary>
	private bool IsFirstJoinChaiJie = false;
	/// <summary>
	/// Which batch of six QuickChoose shows; raised on each press and set back to 0 once the last
	/// batch wraps around.
	/// </summary>
	private int QuickChaiJieTemp = 0;
	private bool isQuickChai = false;
	/// <summary>
	/// Bag capacity: configured bag_space plus the player's additional_bag_space. Tiles placed past
	/// it show their IsHave marker.
	/// </summary>
	private int NowBagPackConut = 0;
	public GameObject jianTou ;
	private int  AllpetsNums = 0;
	List<PetListItems> AllPets = new List<PetListItems>();
	/// <summary>
	/// ChaiJie candidates filtered and sorted by ShowPetInList; MoveEveryThree pages through this
	/// list instead of re-reading the player's pets.
	/// </summary>
	List<PlayerStruct.ZenlalioPet> AllCaiPet = new List<PlayerStruct.ZenlalioPet>();
	UIScrollView mScrollView;
	Vector3 FinilPos;//拖动结束的位置
	Vector3 StartPos;//拖动开始的位置
	string SiXingPetName = string.Empty;//4星的名字
	string WuXingPetName = string.Empty;//5星的名字
	private List<PlayerStruct.ZenlalioPet> newPetList = new List<PlayerStruct.ZenlalioPet>();
	/// <summary>
	/// Pets chosen by QuickChoose, sent instead of SelectPetList while isQuickChai is set.
	/// </summary>
	ArrayList PetNameList = new ArrayList();
	NewbieHandController NewChangeTeam;
	/// <summary>
	/// Last tile built while the newbie guide runs; MainNewGuide points the guide hand at it.
	/// </summary>
	GameObject newBUgThings;
	/// <summary>
	/// Sort mode for the normal list, one of the ListPetByWhat values handled in ListPetSelect.
	/// </summary>
	int PetListType = (int)SystemStruct.ListPetByWhat.ByQuality;
	/// <summary>
	/// Debounce flag: a handler clears it and CanPreeBtn sets it again 0.3 seconds later, so taps
	/// in between are ignored.
	/// </summary>
	bool CanPress = true;
	/// <summary>
	/// Page number as a string mapped to the List&lt;GameObject&gt; of tiles built for that page;
	/// pages more than one away from PageNum are destroyed and removed.
	/// </summary>
	System.Collections.Hashtable AllPetMessga = new Hashtable();//放置每一页面的宠物信息
	int PageNum = 1;
	/// <summary>
	/// Scroll panel position for page 1; MoveEveryThree springs the panel to this y plus 396 per
	/// further page, 396 being three rows of 132.
	/// </summary>
	Vector3 NowPos = new Vector3(-55f, 91f, 0f);
	Vector2 Offsets = new Vector2(10, -96);

	// Use this for initialization
	void Start()
	{
		CanPress = true;
		Instance = this;
		PetListPlace.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();
		// Handlers are wired only outside the newbie guide; while it runs these buttons stay
		// unwired and the guide drives the panel through MainNewGuide.
		if (NewbieController.Instance == null)
		{
			Btn_ChaiJie.onClick = ShowChaiJiePanel;
			foreach (var kuang in ChaiJie_KuangPet)
			{
				kuang.GetComponent<UIEventListener>().onClick = ChooseChaiJiePet;
			}
			Btn_ChaiJie_ChaiJie.onClick = ChaiJiePets;
			Btn_ChaiJie_QuitChoose.onClick = QuickChoose;
			Btn_ListPet.onClick = ReListPet;
		}
		// Capacity is re-read in Reset and at the end of enlaregeCurrentGrid as well.
		NowBagPackConut = SystemConfig.ConfigInfo.bag_space + PlayerConfig.UserBasic.additional_bag_space;
		PageNum = 1;
		mScrollView = PetListPlace.transform.parent.GetComponent<UIScrollView>();
		// Drag start and finish positions are compared in MoveEveryThree to decide whether to page
		// forward or back.
		mScrollView.onDragFinished = MoveEveryThree;
		mScrollView.onDragStarted = MoveBefor;
	}

	void MoveBefor()
	{
		// Records where the scroll view sits when a drag begins.
		StartPos = mScrollView.gameObject.transform.localPosition;
	}

	//是在滑动结束的时候产生的
	void MoveEveryThree()
	{
		// The scroll view's localPosition moves while dragging; its change in y since MoveBefor
		// decides the page step.
		FinilPos = mScrollView.gameObject.transform.localPosition;
		List<PlayerStruct.ZenlalioPet> AllShowPets = new List<PlayerStruct.ZenlalioPet>();
		int EveryPetInBag = 0;
		// ChaiJie pages come from the cached AllCaiPet; the normal list is fetched and sorted
		// again with the current PetListType so its indices line up with the tiles ShowPetInList
		// built.
		if (IsChaiJie)
		{
			AllShowPets = AllCaiPet;
			EveryPetInBag = AllShowPets.Count;
		}
		else
		{
			// The fetched list is sorted in place by ListPetSelect before any index into it is
			// used.
			AllShowPets = GlobalPetsController.TurnPlayerPetBeZenlalioPet(false);
			ListPetSelect(PetListType, AllShowPets);
			// The normal list spans at least the bag capacity, since empty tiles fill it out to
			// that size.
			if (AllShowPets.Count >= NowBagPackConut)
			{
				EveryPetInBag = AllShowPets.Count;
			}
			else
			{
				EveryPetInBag = NowBagPackConut;
			}
		}
		// A drag of more than 80 units upward moves forward one page while a page exists past the
		// current one; for 40 slots, 40 / 18 + 1 = 3, so PageNum stops at 3.
		if (FinilPos.y - StartPos.y > 80)
		{
			if (PageNum < EveryPetInBag / 18 + 1)
			{
				PageNum++;
				// Only three pages stay loaded: on reaching page 3 or later, page PageNum - 2 is
				// destroyed and dropped from the cache.
				if (PageNum >= 3)
				{
					//清空第一个
					if (AllPetMessga.ContainsKey((PageNum - 2).ToString()))
					{
						Debug.Log("add=" + PageNum);
						List<GameObject> ClearGameobj = (List<GameObject>)AllPetMessga[(PageNum - 2).ToString()];
						Debug.Log(ClearGameobj.Count);
						foreach (var objs in ClearGameobj)
						{
							Destroy(objs);
						}
						AllPetMessga.Remove((PageNum - 2).ToString());
					}
				}
				// Builds page PageNum + 1, whose items have indices PageNum * 18 up to (PageNum +
				// 1) * 18, capped by the list length; at PageNum 2 that is items 36 to 53.
				if (PageNum >= 2)
				{
					//添加一个
					int EveryPetInBag1 = 0;
					// EveryPetInBag1 ends as the count of slots filled so far, and later places
					// the empty and expand tiles.
					if (AllShowPets.Count < (PageNum + 1) * 18)
					{
						EveryPetInBag1 = AllShowPets.Count;
					}
					else
					{
						EveryPetInBag1 = (PageNum + 1) * 18;
					}
					List<GameObject> PetICons = new List<GameObject>();
					for (int i = PageNum * 18; i < EveryPetInBag1; i ++)
					{
						PlayerStruct.ZenlalioPet NowP = AllShowPets[i];
						GameObject AllInfoGameObj = UIClass.GenerateCurrentObj("PetDetail_newtest2", PetListPlace.transform);
						// Grid slot for index i: six columns 143 apart and rows 132 apart; i = 19
						// gives column 1, row 3, position (-209, -346).
						AllInfoGameObj.transform.localPosition = new Vector3(-352 + 143 * (i % 6), 50 - 132 * (i / 6), 0);
						AllInfoGameObj.GetComponent<PetListItems>().Bind(NowP, PetListType);
						AllInfoGameObj.GetComponent<PetListItems>().PetIcon.gameObject.collider.enabled = false;
						AllPets.Add(AllInfoGameObj.GetComponent<PetListItems>());
						// Here IsHave shows for tiles whose 0-based index is above the capacity.
						if (i > NowBagPackConut)
						{
							AllInfoGameObj.GetComponent<PetListItems>().IsHave.SetActive(true);
						}
						AllInfoGameObj.GetComponent<PetListItems>().NowInListNum = i;
						// In ChaiJie mode a tap toggles the pet's selection; otherwise it opens
						// the pet's detail panel.
						if (IsChaiJie)
						{
							AllInfoGameObj.GetComponent<UIEventListener>().onClick = ChoosePetToChaijie;
						}
						else
						{
							AllInfoGameObj.GetComponent<UIEventListener>().onClick = ShowPetsAllMessage;
						}
						PetICons.Add(AllInfoGameObj);
					}
					//添加格子
					if (NowBagPackConut <= (PageNum + 1) * 18 && EveryPetInBag1 < NowBagPackConut && !IsChaiJie)
					{
						for (int i = EveryPetInBag1; i < NowBagPackConut; i++)
						{
							GameObject EmptyOBJ = UIClass.GenerateCurrentObj("EmptyGrid_newtest", PetListPlace.transform);
							EmptyOBJ.transform.localPosition = new Vector3(-352 + 143 * (i % 6), 50 - 132 * (i / 6), 0);
							EveryPetInBag1++;
							PetICons.Add(EmptyOBJ);
						}
					}
					else if (NowBagPackConut > (PageNum + 1) * 18 && EveryPetInBag1 < NowBagPackConut && !IsChaiJie)
					{
						for (int i = EveryPetInBag1; i < (PageNum + 1) * 18; i++)
						{
							GameObject EmptyOBJ = UIClass.GenerateCurrentObj("EmptyGrid_newtest", PetListPlace.transform);
							EmptyOBJ.transform.localPosition = new Vector3(-352 + 143 * (i % 6), 50 - 132 * (i / 6), 0);
							EveryPetInBag1++;
							PetICons.Add(EmptyOBJ);
						}
					}
					// The expand tile goes right after the last tile when that slot still falls on
					// this page and no such tile exists yet.
					if (EveryPetInBag1 < (PageNum + 1) * 18 && !IsChaiJie && UnLock == null)
					{
						GameObject label = UIClass.GenerateCurrentObj("EnlargeGrid_newtest", PetListPlace.transform);
						UnLock = label;
						label.transform.localPosition = new Vector3(-352 + 143 * (EveryPetInBag1 % 6), 50 - 132 * (EveryPetInBag1 / 6), 0);
						label.GetComponent<UIEventListener>().onClick = UnLockBagPack;
						PetICons.Add(label);
					}
					// Hashtable.Add throws on an existing key, so this relies on page PageNum + 1
					// not being cached already.
					AllPetMessga.Add((PageNum + 1).ToString(), PetICons);
				}
			}
		}
		else if (FinilPos.y - StartPos.y < -80 && PageNum > 1)
		{
			PageNum--;
			if (PageNum >= 1)
			{
				//清空后面的
				if (AllPetMessga.ContainsKey((PageNum + 2).ToString()))
				{
					Debug.Log("Delet Pet=" + PageNum);
					List<GameObject> ClearGameobj = (List<GameObject>)AllPetMessga[(PageNum + 2).ToString()];
					Debug.Log(ClearGameobj.Count);
					foreach (var objs in ClearGameobj)
					{
						Destroy(objs);
					}
					AllPetMessga.Remove((PageNum + 2).ToString());
				}
			}
			// Rebuilds page PageNum - 1 from items (PageNum - 2) * 18 up to (PageNum - 1) * 18;
			// going from page 3 back to 2 rebuilds items 0 to 17.
			if (PageNum >= 2)
			{
				//添加一个
				int EveryPetInBag1 = 0;
				if (AllShowPets.Count < (PageNum - 1) * 18)
				{
					EveryPetInBag1 = AllShowPets.Count;
				}
				else
				{
					EveryPetInBag1 = (PageNum - 1) * 18;
				}
				List<GameObject> PetICons = new List<GameObject>();
				for (int i = (PageNum - 2) * 18; i < EveryPetInBag1; i++)
				{
					PlayerStruct.ZenlalioPet NowP = AllShowPets[i];
					GameObject AllInfoGameObj = UIClass.GenerateCurrentObj("PetDetail_newtest2", PetListPlace.transform);
					AllInfoGameObj.transform.localPosition = new Vector3(-352 + 143 * (i % 6), 50 - 132 * (i / 6), 0);
					AllInfoGameObj.GetComponent<PetListItems>().Bind(NowP, PetListType);
					AllInfoGameObj.GetComponent<PetListItems>().PetIcon.gameObject.collider.enabled = false;
					if (i > NowBagPackConut)
					{
						AllInfoGameObj.GetComponent<PetListItems>().IsHave.SetActive(true);
					}
					AllInfoGameObj.GetComponent<PetListItems>().NowInListNum = i;
					if (IsChaiJie)
					{
						AllInfoGameObj.GetComponent<UIEventListener>().onClick = ChoosePetToChaijie;
					}
					else
					{
						AllInfoGameObj.GetComponent<UIEventListener>().onClick = ShowPetsAllMessage;
					}
					PetICons.Add(AllInfoGameObj);
				}
				// Empty tiles fill that earlier page only when the pet list ends before the page
				// does.
				if (AllShowPets.Count < (PageNum - 1) * 18 && !IsChaiJie)
				{
					for (int i = EveryPetInBag1; i < (PageNum - 1) * 18; i++)
					{
						GameObject EmptyOBJ = UIClass.GenerateCurrentObj("EmptyGrid_newtest", PetListPlace.transform);
						EmptyOBJ.transform.localPosition = new Vector3(-352 + 143 * (i % 6), 50 - 132 * (i / 6), 0);
						PetICons.Add(EmptyOBJ);
					}
				}
				AllPetMessga.Add((PageNum - 1).ToString(), PetICons);
			}
		}
		// Last slot index for the down-arrow check; the normal list adds one for the expand tile.
		// With 30 slots AndPlus is 31 and 31 / 18 + 1 = 2, so the arrow hides on page 2.
		int AndPlus = EveryPetInBag - 1;
		if (!IsChaiJie)
		{
			AndPlus = EveryPetInBag + 1;
		}
		Debug.Log(AndPlus);
		if (PageNum >= AndPlus / 18 + 1)
		{
			jianTou.SetActive(false);
		}
		else
		{
			jianTou.SetActive(true);
		}
		//选择的紫合
		if (IsChaiJie)
		{
			foreach (var pets in SelectPetList)
			{
				int i = SelectPetList.IndexOf(pets);
				//当前的
				if (AllPetMessga.ContainsKey(PageNum.ToString()))
				{
					List<GameObject> nowpetsObjs = (List<GameObject>)AllPetMessga[PageNum.ToString()];
					foreach (var item in nowpetsObjs)
					{
						if (item.GetComponent<PetListItems>().ZenlalioPet.AutoPetID == pets.AutoPetID)
						{
							item.GetComponent<PetListItems>().IsChaijie = true;
							item.GetComponent<PetListItems>().ZZ.SetActive(true);
							item.GetComponent<PetListItems>().ChaiJieNum.gameObject.SetActive(true);
							item.GetComponent<PetListItems>().ChaiJieNum.spriteName = ("004_xuanze" + (i + 1));
							item.GetComponent<PetListItems>().ChaiJieNum.MakePixelPerfect();
						}
					}
				}
				//后边的
				if (AllPetMessga.ContainsKey((PageNum + 1).ToString()))
				{
					List<GameObject> nowpetsObjs = (List<GameObject>)AllPetMessga[(PageNum + 1).ToString()];
					foreach (var item in nowpetsObjs)
					{
						if (item.GetComponent<PetListItems>().ZenlalioPet.AutoPetID == pets.AutoPetID)
						{
							item.GetComponent<PetListItems>().IsChaijie = true;
							item.GetComponent<PetListItems>().ZZ.SetActive(true);
							item.GetComponent<PetListItems>().ChaiJieNum.gameObject.SetActive(true);
							item.GetComponent<PetListItems>().ChaiJieNum.spriteName = ("004_xuanze" + (i + 1));
							item.GetComponent<PetListItems>().ChaiJieNum.MakePixelPerfect();
						}
					}
				}
				//前边的
				if (AllPetMessga.ContainsKey((PageNum - 1).ToString()))
				{
					List<GameObject> nowpetsObjs = (List<GameObject>)AllPetMessga[(PageNum - 1).ToString()];
					foreach (var item in nowpetsObjs)
					{
						if (item.GetComponent<PetListItems>().ZenlalioPet.AutoPetID == pets.AutoPetID)
						{
							item.GetComponent<PetListItems>().IsChaijie = true;
							item.GetComponent<PetListItems>().ZZ.SetActive(true);
							item.GetComponent<PetListItems>().ChaiJieNum.gameObject.SetActive(true);
							item.GetComponent<PetListItems>().ChaiJieNum.spriteName = ("004_xuanze" + (i + 1));
							item.GetComponent<PetListItems>().ChaiJieNum.MakePixelPerfect();
						}
					}
				}
			}
		}
		//回归定位
		SpringPanel.Begin(PetListPlace.transform.parent.GetComponent<UIScrollView>().panel.cachedGameObject, new Vector3(NowPos.x, NowPos.y + 396 * (PageNum - 1), 0), 8f);
	}

	/// <summary>
	/// Returns the panel to the normal list: clears the page cache, selection and ChaiJie state,
	/// re-reads capacity and rebuilds. PetPropertyController calls it back after a detail panel,
	/// and OtherUse calls it when leaving ChaiJie.
	/// </summary>
	public void Reset()
	{
		Instance = this;
		AllPetMessga.Clear();
		PageNum = 1;
		CanPress = true;
		SelectPetList.Clear();
		PetListType = 0;
		ChooseChaiJiePetNum = 0;
		IsChaiJie = false;
		PetPlace.SetActive(true);
		PetChaiJiePanel.SetActive(false);
		NowBagPackConut = SystemConfig.ConfigInfo.bag_space + PlayerConfig.UserBasic.additional_bag_space;
		// Counter text is the pet count over the capacity, such as 24/30.
		BagPackKongJian.text = PlayerConfig.UserPetList.Count.ToString() + "/" + (SystemConfig.ConfigInfo.bag_space + PlayerConfig.UserBasic.additional_bag_space).ToString();
		ChaiJieChooseNum.gameObject.SetActive(false);
		// Empties the ChaiJie frames back to their placeholder sprite.
		foreach (var kaung in ChaiJie_KuangPet)
		{
			kaung.transform.FindChild("PetIcon").gameObject.SetActive(false);
			kaung.transform.FindChild("Sprite").gameObject.SetActive(true);
		}
		QuickChaiJieTemp = 0;
		ShowPetInList();
		PetListPlace.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();
	}

	//显示宠物一次加载两页
	void ShowPetInList()
	{
		// Rebuilds pages 1 and 2 from scratch. Unity's Destroy takes effect at the end of the
		// frame, so children stay in place while this loop walks them by index.
		AllPetMessga.Clear();
		for (int i = 0; i < PetListPlace.transform.childCount; i++)
		{
			GameObject obj = PetListPlace.transform.GetChild(i).gameObject;
			Destroy(obj);
		}
		int EveryPetInBag = 0;
		List<PlayerStruct.ZenlalioPet> AllShowPets = GlobalPetsController.TurnPlayerPetBeZenlalioPet(false);
		AllpetsNums = AllShowPets.Count;
		if (IsChaiJie)
		{
			List<GameObject> objs1 = new List<GameObject>();
			List<GameObject> objs2 = new List<GameObject>();
			AllCaiPet.Clear();
			foreach (var pets in AllShowPets)
			{
				//不是精英&没有被使用过
				if (UnityEngine.PlayerPrefs.HasKey(PlayerConfig.UserID + pets.AutoPetID) == false &&
				    PlayerConfig.UserRefitList.ContainsKey(pets.AutoPetID) == false && int.Parse(pets.MaxLevel) != 1 && GlobalPetsController.setCurrentPetStation(pets.AutoPetID) != "1" && pets.LeaderValue != "0" && SystemConfig.CanChaiJiePetLIst.Contains(pets.PetID))
				{
					AllCaiPet.Add(pets);
				}
			}
			//按照品质->星级->等级排序
			ListPetSelect(1, AllCaiPet);
			//拆解只需要给筛选,不需要其他的加载
			if (AllCaiPet.Count > 36)
			{
				for (int i = 0; i < 36; i++)
				{
					PlayerStruct.ZenlalioPet NowP = AllCaiPet[i];
					GameObject AllInfoGameObj = UIClass.GenerateCurrentObj("PetDetail_newtest2", PetListPlace.transform);
					AllInfoGameObj.transform.localPosition = new Vector3(-352 + 143 * (i % 6), 50 - 132 * (i / 6), 0);
					AllInfoGameObj.GetComponent<PetListItems>().Bind(NowP, (int)SystemStruct.ListPetByWhat.ByNone);
					AllInfoGameObj.GetComponent<PetListItems>().PetIcon.gameObject.collider.enabled = false;
					EveryPetInBag++;
					if (EveryPetInBag > NowBagPackConut)
					{
						AllInfoGameObj.GetComponent<PetListItems>().IsHave.SetActive(true);
					}
					AllInfoGameObj.GetComponent<UIEventListener>().onClick = ChoosePetToChaijie;
					// EveryPetInBag is the 1-based count at this point, so the first 18 tiles go
					// to page 1 and the rest to page 2.
					if (EveryPetInBag <= 18)
					{
						objs1.Add(AllInfoGameObj);
					}
					else
					{
						objs2.Add(AllInfoGameObj);
					}
				}
			}
			else
			{

				for (int i = 0; i < AllCaiPet.Count; i++)
				{
					PlayerStruct.ZenlalioPet NowP = AllCaiPet[i];
					GameObject AllInfoGameObj = UIClass.GenerateCurrentObj("PetDetail_newtest2", PetListPlace.transform);
					AllInfoGameObj.transform.localPosition = new Vector3(-352 + 143 * (i % 6), 50 - 132 * (i / 6), 0);
					AllInfoGameObj.GetComponent<PetListItems>().Bind(NowP, (int)SystemStruct.ListPetByWhat.ByNone);
					AllInfoGameObj.GetComponent<PetListItems>().PetIcon.gameObject.collider.enabled = false;
					EveryPetInBag++;
					if (EveryPetInBag > NowBagPackConut)
					{
						AllInfoGameObj.GetComponent<PetListItems>().IsHave.SetActive(true);
					}
					AllInfoGameObj.GetComponent<UIEventListener>().onClick = ChoosePetToChaijie;
					if (EveryPetInBag <= 18)
					{
						objs1.Add(AllInfoGameObj);
					}
					else
					{
						objs2.Add(AllInfoGameObj);
					}
				}
			}
			// Both pages are registered even when empty, so later lookups by key find a list.
			AllPetMessga.Add(PageNum.ToString(), objs1);
			AllPetMessga.Add((PageNum + 1).ToString(), objs2);
		}
		else
		{
			// Sorting happens in place on the fetched list, and MoveEveryThree repeats it so later
			// pages follow the same order.
			ListPetSelect(PetListType, AllShowPets);
			AllPets.Clear();
			int MaxNums = 36;
			if (AllShowPets.Count < 36)
			{
				MaxNums = AllShowPets.Count;
			}
			List<GameObject> objs1 = new List<GameObject>();
			List<GameObject> objs2 = new List<GameObject>();
			for (int i = 0; i < MaxNums; i++)
			{
				PlayerStruct.ZenlalioPet NowP = AllShowPets[i];
				GameObject AllInfoGameObj = UIClass.GenerateCurrentObj("PetDetail_newtest2", PetListPlace.transform);
				AllInfoGameObj.transform.localPosition = new Vector3(-352 + 143 * (EveryPetInBag % 6), 50 - 132 * (EveryPetInBag / 6), 0);
				AllInfoGameObj.GetComponent<PetListItems>().Bind(NowP, PetListType);
				AllInfoGameObj.GetComponent<PetListItems>().PetIcon.gameObject.collider.enabled = false;
				EveryPetInBag++;
				// NowInListNum here is the 1-based position, which enlaregeCurrentGrid compares
				// with the capacity.
				AllInfoGameObj.GetComponent<PetListItems>().NowInListNum = EveryPetInBag;
				// While the newbie guide runs, tiles get no click handler and the last one built
				// is kept for the guide hand.
				if (NewbieController.Instance != null && i == MaxNums - 1)
				{
					newBUgThings = AllInfoGameObj;
				}else if(NewbieController.Instance == null){
					AllInfoGameObj.GetComponent<UIEventListener>().onClick = ShowPetsAllMessage;
				}
				if (EveryPetInBag <= 18)
				{
					objs1.Add(AllInfoGameObj);
				}
				else
				{
					objs2.Add(AllInfoGameObj);
				}
			}
			// Empty tiles fill up to the capacity, or up to 36 when the capacity reaches past page
			// 2. Example: 10 pets and 25 slots give 15 empty tiles at indices 10 to 24.
			if (NowBagPackConut <= 36 && EveryPetInBag < NowBagPackConut)
			{
				for (int i = EveryPetInBag; i < NowBagPackConut; i++)
				{
					GameObject EmptyOBJ = UIClass.GenerateCurrentObj("EmptyGrid_newtest", PetListPlace.transform);
					EmptyOBJ.transform.localPosition = new Vector3(-352 + 143 * (EveryPetInBag % 6), 50 - 132 * (EveryPetInBag / 6), 0);
					EveryPetInBag++;
					if (EveryPetInBag <= 18)
					{
						objs1.Add(EmptyOBJ);
					}
					else
					{
						objs2.Add(EmptyOBJ);
					}
				}
			}
			else if (NowBagPackConut > 36 && EveryPetInBag < NowBagPackConut)
			{
				for (int i = EveryPetInBag; i < 36; i++)
				{
					GameObject EmptyOBJ = UIClass.GenerateCurrentObj("EmptyGrid_newtest", PetListPlace.transform);
					EmptyOBJ.transform.localPosition = new Vector3(-352 + 143 * (EveryPetInBag % 6), 50 - 132 * (EveryPetInBag / 6), 0);
					EveryPetInBag++;
					if (EveryPetInBag <= 18)
					{
						objs1.Add(EmptyOBJ);
					}
					else
					{
						objs2.Add(EmptyOBJ);
					}
				}
			}
			// The expand tile takes the next slot if it lands within the first two pages; with 25
			// slots it sits at index 25, column 1 of row 4, on page 2.
			if (EveryPetInBag < 36)
			{
				GameObject label = UIClass.GenerateCurrentObj("EnlargeGrid_newtest", PetListPlace.transform);
				UnLock = label;
				label.transform.localPosition = new Vector3(-352 + 143 * (EveryPetInBag % 6), 50 - 132 * (EveryPetInBag / 6), 0);
				label.GetComponent<UIEventListener>().onClick = UnLockBagPack;

				if (EveryPetInBag <= 18)
				{
					objs1.Add(label);
				}
				else
				{
					objs2.Add(label);
				}
			}
			AllPetMessga.Add(PageNum.ToString(), objs1);
			AllPetMessga.Add((PageNum + 1).ToString(), objs2);
		}
		PetListPlace.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();
	}

	//为每一个框框添加监听，控制显示宠物的信息
	void ShowPetsAllMessage(GameObject go)
	{
		if (!CanPress)
		{
			return;
		}
		CanPress = false;
		Invoke("CanPreeBtn", .3f);
		Debug.Log("is Pointing");
		// In the newbie guide, the guide's click marker is removed and the guide is advanced
		// before the panel opens.
		if (NewbieController.Instance != null)
		{
			Destroy(GameObject.FindWithTag("UIParent").transform.FindChild("NewbieClick(Clone)").gameObject);
			NewbieController.Instance.Callback();
		}
		// The detail panel is loaded from the UI bundle under the object tagged UIParent and told
		// which pet to show.
		GameObject AllInfoGameObj = NGUITools.AddChild(GameObject.FindWithTag("UIParent"), NetworkResources.GetInstance().UIBundle.Load("PetPropertyPanel") as GameObject);
		AllInfoGameObj.GetComponent<PetPropertyController>().PetAutoID = go.GetComponent<PetListItems>().ZenlalioPet.AutoPetID;
		// Reset rebuilds the list when the detail panel invokes this callback.
		AllInfoGameObj.GetComponent<PetPropertyController>().CallBackFN = Reset;
	}

	//显示拆解的宠物
	void ShowChaiJiePanel(GameObject go)
	{
		if (!CanPress)
		{
			return;
		}
		CanPress = false;
		Invoke("CanPreeBtn", .3f);
		// The frames are cleared first and, on a return visit, refilled from SelectPetList.
		foreach (var kuang in ChaiJie_KuangPet)
		{
			kuang.transform.FindChild("PetIcon").gameObject.SetActive(false);
			kuang.transform.FindChild("Sprite").gameObject.SetActive(true);
		}
		PetPlace.SetActive(false);
		// Entering ChaiJie the first time only switches state; the candidate list is built later
		// by ChooseChaiJiePet because IsFirstJoinChaiJie is set.
		if (IsChaiJie)
		{
			PetChaiJiePanel.SetActive(true);
			ShowPetMessageInKuang();
		}
		else
		{
			AllPetMessga.Clear();
			PageNum = 1;
			PetListPlace.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();
			IsChaiJie = true;
			IsFirstJoinChaiJie = true;
			PetChaiJiePanel.SetActive(true);
			ChooseChaiJiePetNum = 0;
			// While in ChaiJie, the library's back button leaves to the normal list through
			// OtherUse instead of its usual handler.
			WargnerLibraryPanelControlls.Instance.Btn_back.onClick = OtherUse;
		}
	}

	//选择要拆解宠物的界面
	void ChooseChaiJiePet(GameObject go)
	{
		if (!CanPress)
		{
			return;
		}
		CanPress = false;
		Invoke("CanPreeBtn", .3f);
		Debug.Log("Is NotQuick");
		PetChaiJiePanel.SetActive(false);
		PetPlace.SetActive(true);
		// The list is rebuilt only when candidates may have changed since the last build;
		// otherwise the loaded tiles and their marks are reused.
		if (IsFirstJoinChaiJie)
		{
			IsFirstJoinChaiJie = false;
			ShowPetInList();
		}
		// Opening the list switches to hand-picked mode, so ChaiJiePets sends SelectPetList, not
		// the QuickChoose batch.
		isQuickChai = false;
		ChaiJieChooseNum.gameObject.SetActive(true);
		// Format string 2 takes the current pick count.
		ChaiJieChooseNum.text = string.Format(ChineseConfig.Chaijie[UIClass.LanguangType][2], ChooseChaiJiePetNum);
	}

	//拆解的选择宠物界面
	void ChoosePetToChaijie(GameObject go)
	{
		if (!CanPress)
		{
			return;
		}
		CanPress = false;
		Invoke("CanPreeBtn", .3f);
		// Selecting adds the pet at the end of SelectPetList and shows the new count as its
		// number; a seventh pick is ignored.
		if (!go.GetComponent<PetListItems>().IsChaijie)
		{
			if (ChooseChaiJiePetNum < 6)
			{
				ChooseChaiJiePetNum++;
				go.GetComponent<PetListItems>().IsChaijie = true;
				go.GetComponent<PetListItems>().ZZ.SetActive(true);
				go.GetComponent<PetListItems>().ChaiJieNum.gameObject.SetActive(true);
				go.GetComponent<PetListItems>().ChaiJieNum.spriteName = ("004_xuanze" + ChooseChaiJiePetNum);
				go.GetComponent<PetListItems>().ChaiJieNum.MakePixelPerfect();
				SelectPetList.Add(go.GetComponent<PetListItems>().ZenlalioPet);
			}
		}
		else
		{
			// Deselecting removes the pet and renumbers the rest on the loaded pages by their new
			// index; with A, B, C picked as 1, 2, 3, removing B makes C show 2.
			ChooseChaiJiePetNum--;
			go.GetComponent<PetListItems>().IsChaijie = false;
			go.GetComponent<PetListItems>().ZZ.SetActive(false);
			go.GetComponent<PetListItems>().ChaiJieNum.gameObject.SetActive(false);
			SelectPetList.Remove(go.GetComponent<PetListItems>().ZenlalioPet);
			foreach (var item in SelectPetList)
			{
				int i = SelectPetList.IndexOf(item);
				//当前的
				if (AllPetMessga.ContainsKey(PageNum.ToString()))
				{
					List<GameObject> nowpetsObjs = (List<GameObject>)AllPetMessga[PageNum.ToString()];
					foreach (var objs in nowpetsObjs)
					{
						if (objs.GetComponent<PetListItems>().ZenlalioPet.AutoPetID == item.AutoPetID)
						{
							objs.GetComponent<PetListItems>().ChaiJieNum.spriteName = ("004_xuanze" + (i + 1));
							objs.GetComponent<PetListItems>().ChaiJieNum.MakePixelPerfect();
						}
					}
				}
				//后边的
				if (AllPetMessga.ContainsKey((PageNum + 1).ToString()))
				{
					List<GameObject> nowpetsObjs = (List<GameObject>)AllPetMessga[(PageNum + 1).ToString()];
					foreach (var objs in nowpetsObjs)
					{
						if (objs.GetComponent<PetListItems>().ZenlalioPet.AutoPetID == item.AutoPetID)
						{
							objs.GetComponent<PetListItems>().ChaiJieNum.spriteName = ("004_xuanze" + (i + 1));
							objs.GetComponent<PetListItems>().ChaiJieNum.MakePixelPerfect();
						}
					}
				}
				//前边的
				if (AllPetMessga.ContainsKey((PageNum - 1).ToString()))
				{
					List<GameObject> nowpetsObjs = (List<GameObject>)AllPetMessga[(PageNum - 1).ToString()];
					foreach (var objs in nowpetsObjs)
					{
						if (objs.GetComponent<PetListItems>().ZenlalioPet.AutoPetID == item.AutoPetID)
						{
							objs.GetComponent<PetListItems>().ChaiJieNum.spriteName = ("004_xuanze" + (i + 1));
							objs.GetComponent<PetListItems>().ChaiJieNum.MakePixelPerfect();
						}
					}
				}
			}
		}
		ChaiJieChooseNum.text = string.Format(ChineseConfig.Chaijie[UIClass.LanguangType][2], ChooseChaiJiePetNum);
	}

	//显示在拆解框中的宠物
	void ShowPetMessageInKuang()
	{
		// Fills frames in selection order; the six-pick cap keeps i inside the six frames.
		int i = 0;
		foreach (var pets in SelectPetList)
		{
			ChaiJie_KuangPet[i].transform.FindChild("Sprite").gameObject.SetActive(false);
			UIPetIcon Picon = ChaiJie_KuangPet[i].transform.FindChild("PetIcon").GetComponent<UIPetIcon>();
			Picon.gameObject.SetActive(true);
			Picon.Pet.AutoPetID = pets.AutoPetID;
			Picon.Pet.Level = pets.Level;
			Picon.Pet.PetID = pets.PetID;
			Picon.SetPetInfo();
			i++;
		}
	}

	//选择结束开始拆宠
	void ChaiJiePets(GameObject go)
	{
		if (!CanPress)
		{
			return;
		}
		CanPress = false;
		Invoke("CanPreeBtn", .3f);
		SiXingPetName = string.Empty;
		WuXingPetName = string.Empty;
		IsContainSixing = false;
		IsContainWuxing = false;
		// Nothing to send in the active mode brings up error message 9 and stops.
		if ((SelectPetList.Count <= 0 && !isQuickChai) ||
		    (isQuickChai && PetNameList.Count <= 0))
		{
			GameObject obj1 = AlertController.ErrorBtn(ChineseConfig.Chaijie[UIClass.LanguangType][9]);
			return;
		}
		//判断宠物是否可拆
		if (isQuickChai)
		{
			foreach (PlayerStruct.ZenlalioPet pets in PetNameList)
			{
				// Star rating comes from the pet's PetTable entry, not from StarLevel on the owned
				// pet.
				SystemStruct.Pet sysP = (SystemStruct.Pet)SystemConfig.PetTable[pets.PetID];
				int nowStar = int.Parse(sysP.pet_star);
				if (nowStar == 4)
				{
					SiXingPetName += "[" + sysP.pet_name + "]" + ",";
					IsContainSixing = true;
				}
				if (nowStar == 5)
				{
					WuXingPetName += "[" + sysP.pet_name + "]" + ",";
					IsContainWuxing = true;
				}
			}
		}
		else
		{
			foreach (var pets in SelectPetList)
			{
				SystemStruct.Pet sysP = (SystemStruct.Pet)SystemConfig.PetTable[pets.PetID];
				int nowStar = int.Parse(sysP.pet_star);
				if (nowStar == 4)
				{
					SiXingPetName += "[" + sysP.pet_name + "]" + ",";
					IsContainSixing = true;
				}
				if (nowStar == 5)
				{
					WuXingPetName += "[" + sysP.pet_name + "]" + ",";
					IsContainWuxing = true;
				}
			}
		}

		//如果4星或5星宠物存在则提示,否则直接拆解
		if (IsContainSixing || IsContainWuxing)
		{
			// Message template 6 names both groups, 3 only four-star pets and 7 only five-star
			// pets; the confirm button runs ComeON, which starts the request.
			string TanpanString = string.Empty;
			if (IsContainWuxing && IsContainSixing)
			{
				TanpanString = string.Format(ChineseConfig.Chaijie[UIClass.LanguangType][6], SiXingPetName, WuXingPetName);
			}
			else if (IsContainSixing && !IsContainWuxing)
			{
				TanpanString = string.Format(ChineseConfig.Chaijie[UIClass.LanguangType][3], SiXingPetName);
			}
			else if (!IsContainSixing && IsContainWuxing)
			{
				TanpanString = string.Format(ChineseConfig.Chaijie[UIClass.LanguangType][7], WuXingPetName);
			}
			TkObj = AlertController.ErrorTwoBtn(TanpanString, ComeON);
		}
		else
		{
			// With no four- or five-star pets the request starts at once.
			StartCoroutine("ChaiJiePet");
		}
	}

	//拆解的监听
	void ComeON(GameObject go)
	{
		// Closes the confirm alert before starting the same request.
		Destroy(TkObj);
		StartCoroutine("ChaiJiePet");
	}

	//AUTO的拆解，通过排序找到最小的6个
	void QuickChoose(GameObject go)
	{
		if (!CanPress)
		{
			return;
		}
		CanPress = false;
		Invoke("CanPreeBtn", .3f);
		// Auto-picking discards any hand-picked selection and marks the list for rebuild, since
		// its selection marks no longer apply.
		SelectPetList.Clear();
		ChooseChaiJiePetNum = 0;
		Debug.Log("ItIs Quick");
		PetNameList.Clear();
		newPetList.Clear();
		IsFirstJoinChaiJie = true;
		isQuickChai = true;
		// Each press moves on to the next batch of six.
		QuickChaiJieTemp++;
		List<PlayerStruct.ZenlalioPet> AllShowPets = GlobalPetsController.TurnPlayerPetBeZenlalioPet(false);
		foreach (var pets in AllShowPets)
		{
			// Same candidate test as ShowPetInList.
			if (UnityEngine.PlayerPrefs.HasKey(PlayerConfig.UserID + pets.AutoPetID) == false &&
			    PlayerConfig.UserRefitList.ContainsKey(pets.AutoPetID) == false && int.Parse(pets.MaxLevel) != 1 && GlobalPetsController.setCurrentPetStation(pets.AutoPetID) != "1" && pets.LeaderValue != "0" && SystemConfig.CanChaiJiePetLIst.Contains(pets.PetID))
			{
				newPetList.Add(pets);
			}
		}
		//按星级->等级从小到大排序
		newPetList.Sort((pets1, pets2) =>
		                {
			// Ascending by StarLevel, then Level, so the lowest pets come first.
			int type1 = int.Parse(pets1.StarLevel);
			int type2 = int.Parse(pets2.StarLevel);
			if (type1 == type2)
			{
				int acq1 = int.Parse(pets1.Level);
				int acq2 = int.Parse(pets2.Level);
				return acq1.CompareTo(acq2);
			}
			else
				return type1.CompareTo(type2);
		});
		if (newPetList.Count > 0)
		{
			// Six or fewer candidates all go into the frames in sorted order.
			if (newPetList.Count <= 6)
			{
				foreach (var pets in newPetList)
				{
					int i = newPetList.IndexOf(pets);
					ChaiJie_KuangPet[i].transform.FindChild("PetIcon").gameObject.SetActive(true);
					ChaiJie_KuangPet[i].transform.FindChild("Sprite").gameObject.SetActive(false);
					UIPetIcon Picon = ChaiJie_KuangPet[i].transform.FindChild("PetIcon").gameObject.GetComponent<UIPetIcon>();
					Picon.Pet.PetID = pets.PetID;
					Picon.Pet.AutoPetID = pets.AutoPetID;
					Picon.Pet.Level = pets.Level;
					Picon.SetPetInfo();
					PetNameList.Add(pets);
				}
			}
			else
			{
				// Batches walk up the sorted list: batch n fills frames from index n*6 - 1 down to
				// n*6 - 6. With 14 candidates, press 1 shows 5 to 0, press 2 shows 11 to 6, press
				// 3 finds 18 >= 14 and shows the last six, 13 to 8, then resets so press 4 starts
				// over.
				int i = (QuickChaiJieTemp) * 6;
				if (i >= newPetList.Count)
				{
					for (int j = 0; j < 6; j++)
					{
						PlayerStruct.ZenlalioPet pets = newPetList[newPetList.Count - j - 1];
						ChaiJie_KuangPet[j].transform.FindChild("PetIcon").gameObject.SetActive(true);
						ChaiJie_KuangPet[j].transform.FindChild("Sprite").gameObject.SetActive(false);
						UIPetIcon Picon = ChaiJie_KuangPet[j].transform.FindChild("PetIcon").gameObject.GetComponent<UIPetIcon>();
						Picon.Pet.PetID = pets.PetID;
						Picon.Pet.AutoPetID = pets.AutoPetID;
						Picon.Pet.Level = pets.Level;
						Picon.SetPetInfo();
						PetNameList.Add(pets);
					}
					QuickChaiJieTemp = 0;
				}
				else
				{
					for (int j = 0; j < 6; j++)
					{
						PlayerStruct.ZenlalioPet pets = newPetList[QuickChaiJieTemp * 6 - j - 1];
						ChaiJie_KuangPet[j].transform.FindChild("PetIcon").gameObject.SetActive(true);
						ChaiJie_KuangPet[j].transform.FindChild("Sprite").gameObject.SetActive(false);
						UIPetIcon Picon = ChaiJie_KuangPet[j].transform.FindChild("PetIcon").gameObject.GetComponent<UIPetIcon>();
						Picon.Pet.PetID = pets.PetID;
						Picon.Pet.AutoPetID = pets.AutoPetID;
						Picon.Pet.Level = pets.Level;
						Picon.SetPetInfo();
						PetNameList.Add(pets);
					}
				}
			}
		}
		else
		{
			// No candidate at all shows error message 8.
			GameObject obj1 = AlertController.ErrorBtn(ChineseConfig.Chaijie[UIClass.LanguangType][8]);
		}

	}

	//宠物窝按钮的的回调
	void OtherUse(GameObject go)
	{
		if (!CanPress)
		{
			return;
		}
		CanPress = false;
		Invoke("CanPreeBtn", .3f);
		// Leaving ChaiJie: Reset restores the normal list and the back button gets the library's
		// own handler again.
		Reset();
		WargnerLibraryPanelControlls.Instance.Btn_back.onClick = WargnerLibraryPanelControlls.Instance.BackToMainControlls;
	}

	//背包格子扩大监听回调
	void UnLockBagPack(GameObject go)
	{
		if (!CanPress)
		{
			return;
		}
		CanPress = false;
		Invoke("CanPreeBtn", .3f);
		Debug.Log("ssss");
		// Diamonds are compared as parsed integers with the BagExpansion cost; if short, the
		// alert's second button opens the shop, otherwise it confirms and calls
		// enlargeCurrentGrid.
		string ExpansionDiamond = SystemConfig.ChargesInfo.BagExpansion;
		if (int.Parse(PlayerConfig.UserBasic.user_diamond) < int.Parse(ExpansionDiamond))
		{
			UIClass.AlertObj = AlertController.ErrorTwoBtn(string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][17], "250"), MainSceneContoller.Instance.openshop);
			return;
		}
		string BtnLabel = string.Format(ChineseConfig.ZenlalioTipsVar[UIClass.LanguangType][11], ExpansionDiamond);
		UIClass.AlertObj = AlertController.ErrorTwoBtn(BtnLabel, enlargeCurrentGrid);
	}

	//给当前界面放置的框框
	public void enlargeCurrentGrid(GameObject pt)
	{
		// Closes the confirm alert kept in UIClass.AlertObj before starting the purchase request.
		if (UIClass.AlertObj != null)
		{
			Destroy(UIClass.AlertObj);
		}
		StartCoroutine("EnlargeGridServer");
	}

	IEnumerator EnlargeGridServer()
	{
		// Posts the user ID to the bag API's buy path and waits for the text reply.
		string postString = "userid=" + PlayerConfig.UserID;
		string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientBagApi + "/buy", postString, false);
		string requsetText = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0], (string value) => { requsetText = value; }, HttpParame[1], true, null));
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "EnlargeGridServer");
		UIClass.Yululu("Enlarge >>>>>> " + requsetText);
		// A null result from WebReturnDelegate ends the coroutine with nothing changed here.
		if (getBackJson == null)
		{
			yield break;
		}
		// Error 0 means success: the returned basic data is loaded before the grid is extended;
		// any other code shows the server's msg.
		if (getBackJson["error"].Number == 0)
		{
			LoadData.LoadBasic(getBackJson["basic"].Array);
			enlaregeCurrentGrid();
		}
		else
		{
			AlertController.ErrorBtn(getBackJson["msg"].Str);
		}
	}

	//增加完空间后刷新格子显示
	void enlaregeCurrentGrid()
	{
		// Extends the grid by five slots. NowBagPackConut still holds the old capacity until the
		// last lines re-read it, so each range below runs from old to old + 5.
		List<PlayerStruct.ZenlalioPet> AllPet = GlobalPetsController.TurnPlayerPetBeZenlalioPet(false);
		// Pets fit in the old capacity: five empty tiles go at indices old to old + 4 and the
		// expand tile moves to old + 5; with 30 slots that is index 35, position (363, -610).
		if (AllPet.Count <= NowBagPackConut)
		{
			for (int i = NowBagPackConut; i < NowBagPackConut + 5; i++)
			{
				GameObject EmptyOBJ = UIClass.GenerateCurrentObj("EmptyGrid_newtest", PetListPlace.transform);
				EmptyOBJ.transform.localPosition = new Vector3(-352 + 143 * (i % 6), 50 - 132 * (i / 6), 0);
			}
			UnLock.transform.localPosition = new Vector3(-352 + 143 * ((NowBagPackConut + 5) % 6), 50 - 132 * ((NowBagPackConut + 5) / 6), 0);
		}
		else
		{
			//代表可以少填充几格
			if (AllPet.Count >= NowBagPackConut + 5)
			{
				// At least five pets sat past the old capacity, so only their over-capacity
				// markers are cleared, on the current and previous pages, for positions up to old
				// + 5.
				List<GameObject> nowpetsObjs = (List<GameObject>)AllPetMessga[PageNum.ToString()];
				foreach (var obj in nowpetsObjs)
				{
					PetListItems NowP = obj.GetComponent<PetListItems>();
					if (NowP != null)
					{
						if (NowP.NowInListNum <= NowBagPackConut + 5)
						{
							NowP.IsHave.SetActive(false);
						}
					}
				}
				// Hashtable returns null for a missing key, so on page 1 the previous page becomes
				// an empty list.
				List<GameObject> nowpetsObjs1 = (List<GameObject>)AllPetMessga[(PageNum - 1).ToString()] ?? new List<GameObject>();
				foreach (var obj in nowpetsObjs1)
				{
					PetListItems NowP = obj.GetComponent<PetListItems>();
					if (NowP != null)
					{
						if (NowP.NowInListNum <= NowBagPackConut + 5)
						{
							NowP.IsHave.SetActive(false);
						}
					}
				}
			}
			//代表不够五格,需要添加格子
			if (AllPet.Count < NowBagPackConut + 5)
			{
				// Fewer than five pets sat past the old capacity: their markers are cleared and
				// counted, empty tiles fill from WrittenPetNum + 1 up to old + 4, and the expand
				// tile moves to old + 5.
				int WrittenPetNum = NowBagPackConut;
				List<GameObject> nowpetsObjs = (List<GameObject>)AllPetMessga[PageNum.ToString()];
				foreach (var obj in nowpetsObjs)
				{
					PetListItems NowP = obj.GetComponent<PetListItems>();
					if (NowP != null)
					{
						if (NowP.NowInListNum < NowBagPackConut + 5 && NowP.NowInListNum > NowBagPackConut)
						{
							NowP.IsHave.SetActive(false);
							WrittenPetNum++;
							Debug.Log(WrittenPetNum);
						}
					}
				}
				List<GameObject> nowpetsObjs1 = (List<GameObject>)AllPetMessga[(PageNum - 1).ToString()] ?? new List<GameObject>();
				foreach (var obj in nowpetsObjs1)
				{
					PetListItems NowP = obj.GetComponent<PetListItems>();
					if (NowP != null)
					{
						if (NowP.NowInListNum < NowBagPackConut + 5 && NowP.NowInListNum > NowBagPackConut)
						{
							NowP.IsHave.SetActive(false);
							WrittenPetNum++;
							Debug.Log(WrittenPetNum);
						}
					}
				}
				Debug.Log(WrittenPetNum);
				for (int i = WrittenPetNum + 1; i < NowBagPackConut + 5; i++)
				{
					GameObject EmptyOBJ = UIClass.GenerateCurrentObj("EmptyGrid_newtest", PetListPlace.transform);
					EmptyOBJ.transform.localPosition = new Vector3(-352 + 143 * (i % 6), 50 - 132 * (i / 6), 0);
					Debug.Log(i);
				}
				UnLock.transform.localPosition = new Vector3(-352 + 143 * ((NowBagPackConut + 5) % 6), 50 - 132 * ((NowBagPackConut + 5) / 6), 0);
			}
		}
		// Capacity and the counter text are re-read from config after the tiles are placed.
		NowBagPackConut = SystemConfig.ConfigInfo.bag_space + PlayerConfig.UserBasic.additional_bag_space;
		BagPackKongJian.text = PlayerConfig.UserPetList.Count.ToString() + "/" + (SystemConfig.ConfigInfo.bag_space + PlayerConfig.UserBasic.additional_bag_space).ToString();
	}

	//拆宠
	IEnumerator ChaiJiePet()
	{
		// Frames and the QuickChoose button stop taking taps until ZiDongMove turns them back on
		// three seconds after the reply.
		for (int i = 0; i < 6; i++)
		{
			ChaiJie_KuangPet[i].gameObject.collider.enabled = false;
		}
		Btn_ChaiJie_QuitChoose.gameObject.collider.enabled = false;
		string ChaiPet = string.Empty;
		// Builds the upids value as IDs joined by "|"; pets 101 and 205 give "101|205|" before the
		// trailing bar is dropped.
		if (isQuickChai)
		{
			foreach (PlayerStruct.ZenlalioPet ss in PetNameList)
			{
				ChaiPet += ss.AutoPetID + "|";
			}
		}
		else if (!isQuickChai)
		{
			foreach (PlayerStruct.ZenlalioPet chaipet in SelectPetList)
			{
				ChaiPet += chaipet.AutoPetID + "|";
			}
		}
		ChaiGetList.Clear();
		// ChaiJiePets starts this only with at least one pet in the active mode, so there is
		// always a trailing bar to remove.
		ChaiPet = ChaiPet.Remove(ChaiPet.Length - 1);
		Debug.Log("ChaiPet = " + ChaiPet);
		string postString = "userid=" + PlayerConfig.UserID + "&upids=" + ChaiPet;
		string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientBagApi + "/decompose", postString, false);
		string requesetText = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0], (string value) => { requesetText = value; }, HttpParame[1], true, null));
		Debug.Log("ChaiJie>>>>>>>>" + requesetText);
		getBackJsons = HttpClass.WebReturnDelegate(requesetText, this, "ChaiJiePet");
		// On a null reply the coroutine stops before any local state is cleared.
		if (getBackJsons == null)
		{
			yield break;
		}
		//更新宠物信息
		if (getBackJsons.ContainsKey("pet") && getBackJsons.GetArray("pet") != null)
		{
			// Pet and item lists are reloaded only when the reply carries them.
			LoadData.ReLoadPetList(getBackJsons.GetArray("pet"), false);
		}
		//更新物品信息
		if (getBackJsons.ContainsKey("item") && getBackJsons.GetArray("item") != null)
		{
			LoadData.ReLoadItemList(getBackJsons.GetArray("item"), false);
		}
		
		// Each get_items entry is an array read as pet ID, item ID, count and type, in that order.
		foreach (var item in getBackJsons.GetArray("get_items"))
		{
			// Each entry is re-parsed from its text form into a JSONArray so it can be read by
			// index.
			JSONArray temp = JSONArray.Parse(item.ToString());
			SystemStruct.ChaiJieGet chaiGet = new SystemStruct.ChaiJieGet();
			chaiGet.PetId = temp[0].Str;
			chaiGet.ItemId = temp[1].Str;
			chaiGet.ItemNums = temp[2].Str;
			chaiGet.ItemTypes = temp[3].Str;
			ChaiGetList.Add(chaiGet);
		}
		//清理数据
		LoadData.RemovePetFromList(ChaiPet.Split('|'));
		ChooseChaiJiePetNum = 0;
		SelectPetList.Clear();
		IsFirstJoinChaiJie = true;
		isQuickChai = false;
		IsContainSixing = false;
		IsContainWuxing = false;
		newPetList.Clear();
		AllPetMessga.Clear();
		PageNum = 1;
		QuickChaiJieTemp = 0;
		PetNameList.Clear();
		foreach (var chaikuang in ChaiJie_KuangPet)
		{
			chaikuang.transform.FindChild("PetIcon").gameObject.SetActive(false);
		}
		SiXingPetName = string.Empty;
		WuXingPetName = string.Empty;
		//Icons生成
		for (int i = 0; i < ChaiGetList.Count; i++)
		{
			// One reward icon per get_items entry, placed on the frame with the same index. Types
			// "4" and "5" scatter as coins when tapped, others as item icons.
			GameObject tip = NGUITools.AddChild(PetChaiJiePanel.transform.GetChild(0).gameObject, NetworkResources.GetInstance().UIBundle.Load("GetItemIcons") as GameObject);
			Vector3 nowpo = ChaiJie_KuangPet[i].transform.localPosition;
			tip.transform.localPosition = nowpo;
			GetItemIcons tipitem = tip.GetComponent<GetItemIcons>();
			tipitem.IconNums.text = ChaiGetList[i].ItemNums;
			tipitem.Icons.gameObject.GetComponent<UISprite>().spriteName = ChaiGetList[i].ItemId;
			if (ChaiGetList[i].ItemTypes == "4" || ChaiGetList[i].ItemTypes == "5")
			{
				tipitem.IsIcon = false;
				tipitem.Icons.gameObject.GetComponent<UIEventListener>().onClick = MoneyMove;
			}
			else
			{
				tipitem.IsIcon = true;
				tipitem.Icons.gameObject.GetComponent<UIEventListener>().onClick = IconMove;
			}
		}
		// Frames show their placeholder again.
		for (int i = 0; i < ChaiJie_KuangPet.Length; i++)
		{
			ChaiJie_KuangPet[i].transform.FindChild("Sprite").gameObject.SetActive(true);
		}
		// The basic block is loaded and input restored three seconds later rather than at once.
		Invoke("ZiDongMove", 3f);
	}

	//加载第一次返回的数据防止万一点的过快导致数据问题
	void ZiDongMove()
	{
		//拆解之后的数据加载
		LoadData.LoadBasic(getBackJsons["basic"].Array);
		// Turns back on the six frames and the QuickChoose button disabled at the start of
		// ChaiJiePet.
		for (int i = 0; i < 6; i++)
		{
			ChaiJie_KuangPet[i].gameObject.collider.enabled = true;
		}
		Btn_ChaiJie_QuitChoose.gameObject.collider.enabled = true;
	}

	//点击金币发散
	void MoneyMove(GameObject go)
	{
		// The listener sits on the Icons child, so GetItemIcons is on its parent; IsMove is
		// cleared before the coin animation starts.
		GameObject obj = go.transform.parent.gameObject;
		obj.GetComponent<GetItemIcons>().IsMove = false;
		obj.GetComponent<GetItemIcons>().CoinMove();
	}

	//点击物族发散
	void IconMove(GameObject go)
	{
		// Same as MoneyMove but runs the item-icon animation.
		GameObject obj = go.transform.parent.gameObject;
		obj.GetComponent<GetItemIcons>().IsMove = false;
		obj.GetComponent<GetItemIcons>().IconMove();
	}

	//选择哪一种方式排序
	void ReListPet(GameObject go)
	{
		if (!CanPress)
		{
			return;
		}
		CanPress = false;
		Invoke("CanPreeBtn", .3f);
		// Opens the sort panel beside this panel and routes each of its sort buttons to
		// ListPetControlls.
		GameObject AllInfoGameObj = UIClass.GenerateCurrentObj("PetSortPanel", gameObject.transform.parent.transform);
		foreach (var obj in AllInfoGameObj.GetComponent<UIPetWarehouseSort>().SortEventHandle)
		{
			obj.onClick = ListPetControlls;
		}
	}

	//按哪个属性排列
	void ListPetControlls(GameObject go)
	{
		if (!CanPress)
		{
			return;
		}
		CanPress = false;
		Invoke("CanPreeBtn", .3f);
		// Picks the sort mode from the tapped button's name; an unknown name leaves PetListType as
		// it was, but the list is still rebuilt.
		switch (go.name)
		{
		case "qua_btn":
			PetListType = (int)SystemStruct.ListPetByWhat.ByQuality;
			break;
		case "atk_btn":
			PetListType = (int)SystemStruct.ListPetByWhat.ByAtk;
			break;
		case "hp_btn":
			PetListType = (int)SystemStruct.ListPetByWhat.ByHp;
			break;
		case "level_btn":
			PetListType = (int)SystemStruct.ListPetByWhat.ByLevel;
			break;
		case "prop_btn":
			PetListType = (int)SystemStruct.ListPetByWhat.ByProperty;
			break;
		case "time_btn":
			PetListType = (int)SystemStruct.ListPetByWhat.ByGetTime;
			break;
		}
		//排序完了之后在重新刷新界面
		PageNum = 1;
		// Rebuilding from page 1 applies the new order; the object two levels above the tapped
		// button is then destroyed.
		ShowPetInList();
		Destroy(go.transform.parent.parent.gameObject);
	}

	//宠物排序
	void ListPetSelect(int Index, List<PlayerStruct.ZenlalioPet> allpet)
	{
		// Sorts allpet in place. Each mode first orders by pet_type from PetTable, smallest first;
		// the remaining keys run largest first except in ByGetTime. An Index with no case leaves
		// the list as it was, int.Parse throws on a non-numeric field, and List.Sort is not
		// stable, so pets equal on every key keep no fixed order.
		switch (Index)
		{
		// ByLevel: Level, then StarLevel, both descending.
		case (int)SystemStruct.ListPetByWhat.ByLevel:
			allpet.Sort((pets1, pets2) =>
			            {
				SystemStruct.Pet sys1 = ((SystemStruct.Pet)SystemConfig.PetTable[pets1.PetID]);
				SystemStruct.Pet sys2 = ((SystemStruct.Pet)SystemConfig.PetTable[pets2.PetID]);
				int pet1 = int.Parse(sys1.pet_type);
				int pet2 = int.Parse(sys2.pet_type);
				if (pet1 == pet2)
				{
					int type1 = int.Parse(pets1.Level);
					int type2 = int.Parse(pets2.Level);
					if (type2 == type1)
					{
						int acq1 = int.Parse(pets1.StarLevel);
						int acq2 = int.Parse(pets2.StarLevel);
						return acq2.CompareTo(acq1);
					}
					else
						return type2.CompareTo(type1);
				}
				else
					return pet1.CompareTo(pet2);
			});
			break;
		// ByHp: HpValue, StarLevel, then Level, each descending.
		case (int)SystemStruct.ListPetByWhat.ByHp:
			{
				allpet.Sort((pets1, pets2) =>
				            {
					SystemStruct.Pet sys1 = ((SystemStruct.Pet)SystemConfig.PetTable[pets1.PetID]);
					SystemStruct.Pet sys2 = ((SystemStruct.Pet)SystemConfig.PetTable[pets2.PetID]);
					int pet1 = int.Parse(sys1.pet_type);
					int pet2 = int.Parse(sys2.pet_type);
					if (pet1 == pet2)
					{
						int type1 = int.Parse(pets1.HpValue);
						int type2 = int.Parse(pets2.HpValue);
						if (type2 == type1)
						{
							int acq1 = int.Parse(pets1.StarLevel);
							int acq2 = int.Parse(pets2.StarLevel);
							if (acq1 == acq2)
							{
								int acq3 = int.Parse(pets1.Level);
								int acq4 = int.Parse(pets2.Level);
								return acq4.CompareTo(acq3);
							}
							else
								return acq2.CompareTo(acq1);
						}
						else
							return type2.CompareTo(type1);
					}
					else
						return pet1.CompareTo(pet2);
				});
				break;
			}
		// ByAtk: AtkValue, StarLevel, then Level, each descending.
		case (int)SystemStruct.ListPetByWhat.ByAtk:
			{
				allpet.Sort((pets1, pets2) =>
				            {
					SystemStruct.Pet sys1 = ((SystemStruct.Pet)SystemConfig.PetTable[pets1.PetID]);
					SystemStruct.Pet sys2 = ((SystemStruct.Pet)SystemConfig.PetTable[pets2.PetID]);
					int pet1 = int.Parse(sys1.pet_type);
					int pet2 = int.Parse(sys2.pet_type);
					if (pet1 == pet2)
					{
						int type1 = int.Parse(pets1.AtkValue);
						int type2 = int.Parse(pets2.AtkValue);
						if (type2 == type1)
						{
							int acq1 = int.Parse(pets1.StarLevel);
							int acq2 = int.Parse(pets2.StarLevel);
							if (acq1 == acq2)
							{
								int acq3 = int.Parse(pets1.Level);
								int acq4 = int.Parse(pets2.Level);
								return acq4.CompareTo(acq3);
							}
							else
								return acq2.CompareTo(acq1);
						}
						else
							return type2.CompareTo(type1);
					}
					else
						return pet1.CompareTo(pet2);
				});
				break;
			}
		// ByQuality: StarLevel, then Level, both descending. Within one pet_type, star 5 level 10
		// comes before star 5 level 3, which comes before star 4 level 40.
		case (int)SystemStruct.ListPetByWhat.ByQuality:
			{
				allpet.Sort((pets1, pets2) =>
				            {
					SystemStruct.Pet sys1 = ((SystemStruct.Pet)SystemConfig.PetTable[pets1.PetID]);
					SystemStruct.Pet sys2 = ((SystemStruct.Pet)SystemConfig.PetTable[pets2.PetID]);
					int pet1 = int.Parse(sys1.pet_type);
					int pet2 = int.Parse(sys2.pet_type);
					if (pet1 == pet2)
					{
						int type1 = int.Parse(pets1.StarLevel);
						int type2 = int.Parse(pets2.StarLevel);
						if (type2 == type1)
						{
							int acq1 = int.Parse(pets1.Level);
							int acq2 = int.Parse(pets2.Level);
							return acq2.CompareTo(acq1);
						}
						else
							return type2.CompareTo(type1);
					}
					else
						return pet1.CompareTo(pet2);
				});
				break;
			}
		// ByProperty: MainProperty, StarLevel, then Level, each descending.
		case (int)SystemStruct.ListPetByWhat.ByProperty:
			
			{
				allpet.Sort((pets1, pets2) =>
				            {
					SystemStruct.Pet sys1 = ((SystemStruct.Pet)SystemConfig.PetTable[pets1.PetID]);
					SystemStruct.Pet sys2 = ((SystemStruct.Pet)SystemConfig.PetTable[pets2.PetID]);
					int pet1 = int.Parse(sys1.pet_type);
					int pet2 = int.Parse(sys2.pet_type);
					if (pet1 == pet2)
					{
						int type1 = int.Parse(pets1.MainProperty);
						int type2 = int.Parse(pets2.MainProperty);
						if (type2 == type1)
						{
							int acq1 = int.Parse(pets1.StarLevel);
							int acq2 = int.Parse(pets2.StarLevel);
							if (acq1 == acq2)
							{
								int acq3 = int.Parse(pets1.Level);
								int acq4 = int.Parse(pets2.Level);
								return acq4.CompareTo(acq3);
							}
							else
								return acq2.CompareTo(acq1);
						}
						else
							return type2.CompareTo(type1);
					}
					else
						return pet1.CompareTo(pet2);
				});
				break;
			}
		// ByGetTime: AutoPetID ascending, by subtracting the parsed IDs.
		case (int)SystemStruct.ListPetByWhat.ByGetTime:
			{
				allpet.Sort((pets1, pets2) =>
				            {
					SystemStruct.Pet sys1 = ((SystemStruct.Pet)SystemConfig.PetTable[pets1.PetID]);
					SystemStruct.Pet sys2 = ((SystemStruct.Pet)SystemConfig.PetTable[pets2.PetID]);
					int pet1 = int.Parse(sys1.pet_type);
					int pet2 = int.Parse(sys2.pet_type);
					if (pet1 == pet2)
					{
						int type1 = int.Parse(pets1.AutoPetID);
						int type2 = int.Parse(pets2.AutoPetID);
						return type1 - type2;
					}
					else
						return pet1.CompareTo(pet2);
				});
				break;
			}
		// ByNone: StarLevel, MainProperty, then Level, each descending; the property and level
		// steps read pets2 first to get that order.
		case (int)SystemStruct.ListPetByWhat.ByNone:
			allpet.Sort((pets1, pets2) =>
			            {
				SystemStruct.Pet sys1 = ((SystemStruct.Pet)SystemConfig.PetTable[pets1.PetID]);
				SystemStruct.Pet sys2 = ((SystemStruct.Pet)SystemConfig.PetTable[pets2.PetID]);
				int pet1 = int.Parse(sys1.pet_type);
				int pet2 = int.Parse(sys2.pet_type);
				if (pet1 == pet2)
				{
					int type1 = int.Parse(pets1.StarLevel);
					int type2 = int.Parse(pets2.StarLevel);
					if (type2 == type1)
					{
						int property1 = int.Parse(pets2.MainProperty);
						int property2 = int.Parse(pets1.MainProperty);
						if (property1 == property2)
						{
							int lv1 = int.Parse(pets2.Level);
							int lv2 = int.Parse(pets1.Level);
							return lv1.CompareTo(lv2);
						}
						else
							return property1.CompareTo(property2);
					}
					else
						return type2.CompareTo(type1);
				}
				else
					return pet1.CompareTo(pet2);
			});
			break;
		}
	}

	/// <summary>
	/// Called through Invoke by name 0.3 seconds after a handler clears CanPress.
	/// </summary>
	private void CanPreeBtn()
	{
		CanPress = true;
	}

	#region 新手引导
	/// <summary>
	/// 新手引导
	/// </summary>
	/// <param name="state">State.</param>
	public void MainNewGuide(SystemStruct.NewbieState state)
	{
		// SelectHaLuo points the guide hand at the tile kept in newBUgThings, set only when
		// ShowPetInList ran with the guide active; ChangePageToPetTeam points it at the first tab.
		MusicCtrl.PlayEffect("button");
		switch (state)
		{
		case SystemStruct.NewbieState.SelectHaLuo:
			NewChangeTeam = AlertController.NewbieHand(newBUgThings.transform.position, false, false, null, NewBindCon);
			break;
		case SystemStruct.NewbieState.ChangePageToPetTeam:
			AlertController.NewbieHand(WargnerLibraryPanelControlls.Instance.btn_biaoqian[0].transform.position, false, false, null, NewBidControll1);
			break;
		}
	}

	void NewBindCon()
	{
		// Guide callback: opens the kept tile's detail panel as if it were tapped, subject to
		// CanPress.
		ShowPetsAllMessage(newBUgThings);
	}

	void NewBidControll1()
	{
		// Guide callback: switches the library to its first tab.
		WargnerLibraryPanelControlls.Instance.ChangeBiaoQian(WargnerLibraryPanelControlls.Instance.btn_biaoqian[0].gameObject);
	}
	#endregion
}
