/*
 * Drives a pet detail screen that shows one pet's stats, model and skills, and swaps a right-hand
 * panel between details, level-up feeding, property feeding, evolution and refit-part views. Start
 * fills labels, binds buttons and calls ShowDetails. ClickEvent filters clicks and hands them to
 * ChangeRightPanel, which tweens panels and schedules a builder with Invoke; that builder, or
 * SetPanelChangeState, clears _panelChanging when it finishes. Picks gather in _selectPetList and
 * the _add* totals, and ConfirmSubmit turns them into coroutine posts to the bag API whose replies
 * reload PlayerConfig through LoadData before ShowDetails redraws. After an upgrade, a timed
 * Invoke chain plays effects and counts the gains up over ten ticks before selection is reset.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;
using Spine;

/// <summary>
/// One instance per opened panel; Instance points at the most recent one. A preview panel opened
/// from the evolution tree overwrites Instance in its own Start, and closing it sets Instance to
/// null.
/// </summary>
public class PetPropertyController : MonoBehaviour {
    
    /// <summary>
    /// Signature of the close/refresh hook: CloseEvent calls it once and then drops it, while
    /// ShowDetails(true) calls it and keeps it.
    /// </summary>
    public delegate void NeedCallBack();

    /// <summary>
    /// Set in Start and cleared in CloseEvent.
    /// </summary>
    public static PetPropertyController Instance;

    public UIPanel RightPanel;
    public UILabel Coins;
    public UILabel Name;
    public UISprite ColorIcon;
    public UISprite Star;
    public UISprite Lock;
    public UILabel LV;
    public UILabel Exp;
    public UILabel Caost;
    public UILabel ATK;
    public UILabel HP;
    public UISprite MainProp;
    public UISprite SecProp;

    public GameObject Fly;
    public GameObject Direction;
    /// <summary>
    /// ShowDetails activates the first added_level entries of this array and deactivates the rest.
    /// </summary>
    public GameObject[] Tupo;

    public UILabel Skill1Name;
    public UILabel Skill1CD;
    public UILabel Skill1Desc;

    public UILabel Skill2Name;
    public UILabel Skill2Desc;

    
    /// <summary>
    /// Set by whoever opens the panel; the evolution tree uses it so a closed preview panel can
    /// turn EvolutionFX back on through SetEvolutionFX.
    /// </summary>
    public NeedCallBack CallBackFN;

    /// <summary>
    /// When true, CloseEvent asks MainSceneContoller to show its root UI before this panel is
    /// destroyed.
    /// </summary>
    public bool MainCallBack ;
    /// <summary>
    /// Must be set before Start runs: it makes ShowDetails build a level-1 placeholder pet from
    /// PetID instead of reading an owned pet, pushes the panel to z -2000 and hides every tab but
    /// the last.
    /// </summary>
    public bool IsPreview;
    /// <summary>
    /// Key into PlayerConfig.UserPetList; only read when IsPreview is false.
    /// </summary>
    public string PetAutoID = string.Empty;
    /// <summary>
    /// Pet table id for the placeholder pet; only read in preview mode.
    /// </summary>
    public string PetID = string.Empty;

    public GameObject CloseBtn;

    public GameObject ModelObj;

    public GameObject LeftMenu;
    public GameObject RightMenu;

    /// <summary>
    /// Tab buttons, dispatched by GameObject name. Btn[3] is the one tab ClickEvent lets through
    /// even when it is already current, so code calls ClickEvent(Btn[3]) to rebuild after a submit;
    /// Btn[1] gets its sprite from the evolution type.
    /// </summary>
    public GameObject[] Btn;

    public UISprite RightTitle;
    /// <summary>
    /// Index 0 is details, 1 is shared by the upgrade and property tabs, 2 is evolution and 3 is
    /// refit parts, as ChangeRightPanel picks them.
    /// </summary>
    public GameObject[] RightPanels;

    public GameObject RightUpgradeSV;

    public GameObject RightEvolutionSV;

    public GameObject RightRefitPartSV;
    /// <summary>
    /// These three arrays are indexed by part_type minus one, so part types "1" to "3" map to slots
    /// 0 to 2.
    /// </summary>
    public GameObject[] RefitPartsBtn;
    public GameObject[] RefitPartsAddIcon;
    public UISprite[] RefitPartsIcon;

    #region Evolution

    public GameObject EvolutionTree;
    /// <summary>
    /// Slot arrays for the evolution tree; ShowEvolutionTree starts filling at slot 1 when the tree
    /// has exactly two entries, otherwise at slot 0.
    /// </summary>
    public GameObject[] EvolutionTreeModelObj;
    public UISprite[] EvolutionTreeSprite;

    public GameObject ShowNowPet;
    public GameObject ShowEvolutionPet;

    public UIEventListener Btn_showEvolution;

    public UILabel UpgradeCoin;
    public UILabel EvolutionCoin;

    public ChangeLanguageTypeSp01 EvolutionBtn;
    public UIEventListener ConfirmUpgrade;
    public UIEventListener ConfirmEvolution;
    public UIEventListener UpgradeQuickBtn;

    public GameObject EvolutionFX;
    public GameObject UpgradeFX;
    #endregion

    /// <summary>
    /// Tutorial step stored by NewbieApi and read by NewbieClickEvent and NewbieStateCheck.
    /// </summary>
    private SystemStruct.NewbieState _currentNewbieState;

    private string _addPlusColor = "[00ff00]{0}[-]";

    /// <summary>
    /// Name of the tab last accepted by ClickEvent; null at first, so the first click on any tab
    /// goes through.
    /// </summary>
    private string  _currentTabName;
    private string _petModelName;
    private GameObject _petModel;
    /// <summary>
    /// _upgradeType is 1 for level-up feeding, 2 for property feeding and 3 for evolution type "2";
    /// _upgradeCurrentType is the type the icons in _petIconList were built for, and a mismatch in
    /// ChangeRightPanel destroys them.
    /// </summary>
    private int _upgradeType = 1 , _upgradeCurrentType =1 ;
    
    /// <summary>
    /// True while a panel switch or submit is in progress; ClickEvent ignores tab clicks until the
    /// scheduled builder resets it.
    /// </summary>
    private bool _panelChanging;
    
    /// <summary>
    /// Clip-region offset added to every right-panel tween target; stays zero until
    /// GetRightPanelOffset runs.
    /// </summary>
    private Vector3 _rightPanelOffsetV3 = Vector3.zero;

    /// <summary>
    /// Feeding candidates, sorted; index i matches icon i in _petIconList, which QuickQuery relies
    /// on.
    /// </summary>
    private List<PlayerStruct.PlayerPetInfo> _petList = new List<PlayerStruct.PlayerPetInfo>();
    private List<GameObject> _petIconList = new List<GameObject>();

    /// <summary>
    /// Free selection slots, 10 at most; each pick takes one and each deselect returns one, and
    /// CleanData resets it to 10.
    /// </summary>
    private int _selectTotalPetNum = 10;

	/// <summary>
	/// Picks in click order; a pick's position sets the number on its badge, and deselecting
	/// renumbers the rest from 1.
	/// </summary>
	private List<PetPropertyUpgradeClass> _selectPetList = new List<PetPropertyUpgradeClass>();

    /// <summary>
    /// Cleared by SelectUpgradePetEvent when the level cap is reached, which ends the QuickQuery
    /// loop early.
    /// </summary>
    private bool _quickQuery = true;
    
    /// <summary>
    /// Forces UpgradeCreatePetIcon to rebuild _petList instead of reusing it; set when the feeding
    /// type changes or after an upgrade.
    /// </summary>
    private bool _upgradeListRefresh ;

    /// <summary>
    /// Models spawned into the evolution tree, in slot order; NewbieApi points at entries 1 and 3.
    /// </summary>
    private List<GameObject> _evolutionTreeModeList = new List<GameObject>();

    /// <summary>
    /// The pet being shown (owned, or a placeholder in preview) and its static table row; most
    /// labels and submits read these two.
    /// </summary>
    private PlayerStruct.Pet _pet;
    private SystemStruct.Pet _sys_pet;

    private  bool _showMax =false;

    public GameObject Guangsu;

    public UILabel   ExpLbl;
    public UILabel   TuPoLbl;
    public UILabel   LeaderLbl;
    public UILabel   AtkLbl;
    public UILabel   HpLbl;
    public UILabel   MoneyLbl;
    public UILabel   ZhuDongSkillLbl;
    public UILabel   CaptionSkillLbl;

	/// <summary>
	/// Order matters: Instance and _currentRightPanel must be set before ShowDetails and the tab
	/// handlers run, and the panel offset is read half a second later.
	/// </summary>
	void Start () {
        // Each label takes the string at a fixed slot of the entry for the current
        // UIClass.LanguangType.
        ExpLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][8];
        TuPoLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][9];
        LeaderLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][10];
        AtkLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][11];
        HpLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][12];
        MoneyLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][13];
        ZhuDongSkillLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][0];
        CaptionSkillLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][1];
        Instance = this;
        if (IsPreview){
            transform.localPosition = new Vector3(0,0,-2000);
            // Stops one short of the end, so only the last tab stays visible in preview.
            for (var i = 0; i < Btn.Length - 1; i++)
            {
                Btn[i].SetActive(false);
            }
        } else {
            transform.localPosition = new Vector3(0, 0, -1000);
        }

        _currentRightPanel = RightPanels[0];

        HightLightCancelBtn();

        BindBtn();

        ShowDetails();

        // Until this runs, _rightPanelOffsetV3 is zero, so any panel tween started earlier aims at
        // an unshifted position.
        Invoke("GetRightPanelOffset", 0.5f);

        CanPress = true;

        // Both confirm buttons and the lock sprite share ConfirmSubmit, which tells them apart by
        // GameObject name ("upgrade", "evolution", "lock").
        ConfirmUpgrade.onClick = ConfirmSubmit;
        ConfirmEvolution.onClick = ConfirmSubmit;
        UpgradeQuickBtn.onClick = QuickQuery;

        UIEventListener.Get(Lock.gameObject).onClick = ConfirmSubmit;
        Btn_showEvolution.onClick = ShowComperToEvoultion;
	}

    /// <summary>
    /// Opens EvolutionShowPanel above this one at z -1500 and hands it the current pet, its table
    /// row, the evolution target id and this controller. It reads _evolutionTable, which
    /// ShowDetails fills only for non-preview pets that have an evolution entry.
    /// </summary>
    private void ShowComperToEvoultion(GameObject go)
    {
        GameObject EvolutionShowPanel = NGUITools.AddChild(GameObject.FindWithTag("UIParent"), NetworkResources.GetInstance().UIBundle.Load("EvolutionShowPanel") as GameObject);
        EvolutionShowPanel.transform.localPosition = new Vector3(0, 0, -1500);
        EvolutionShowPanel.GetComponent<EvolutionShowControlls>().Nowpet = _pet;
        EvolutionShowPanel.GetComponent<EvolutionShowControlls>().NextPetid = this._evolutionTable.target_pet_id;
        EvolutionShowPanel.GetComponent<EvolutionShowControlls>().nowSysPet = this._sys_pet;
        EvolutionShowPanel.GetComponent<EvolutionShowControlls>().ParentGam = this;
    }
    
    /// <summary>
    /// Takes x and y of the right panel's final clip region as the offset, then slides the current
    /// panel onto it.
    /// </summary>
    private void GetRightPanelOffset()
    {
        _rightPanelOffsetV3 = new Vector3(RightPanel.finalClipRegion.x, RightPanel.finalClipRegion.y, 0);

        TweenPosition.Begin(_currentRightPanel, 0.5f, _rightPanelOffsetV3);
    }

	/// <summary>
	/// Runs after HightLightCancelBtn has greyed every tab, so whitening the last tab here makes it
	/// the one shown as selected at startup.
	/// </summary>
	private void BindBtn(){
		UIEventListener.Get(CloseBtn).onClick = CloseEvent;

		foreach (var  go in Btn)
        {
            UIEventListener.Get(go).onClick = ClickEvent;
        }

        foreach (var _Cs in Btn[Btn.Length-1].GetComponentsInChildren<UISprite>())
        {
            _Cs.color = new Color(1f, 1f, 1f);
        }
	}

    /// <summary>
    /// Greys every sprite under every tab (128/255 per channel); ClickEvent then whitens the
    /// clicked tab.
    /// </summary>
    private void HightLightCancelBtn(){
        foreach (var item in Btn)
        {
            foreach (var _Cs in item.GetComponentsInChildren<UISprite>())
            {
                _Cs.color = new Color(128/255f, 128/255f, 128/255f);
            }
        }
    }

    /// <summary>
    /// Guards run in this order: preview mode, tutorial step, CanPress (false during the upgrade
    /// animation), a running panel switch, a missing evolution entry, and a repeat click on the
    /// current tab.
    /// </summary>
    private void ClickEvent(GameObject go)
    {
        if (IsPreview)
            return;

        // NewbieStateCheck returns true when a tutorial is running and this tab is not the one the
        // current step expects.
        if (NewbieStateCheck(go.name))
        {
            Debug.Log("No Change");
            return;
        }
    
        if (!CanPress)
        {
            return;
        }

        if (_panelChanging)
            return;

        if (go.name == "evolution" && !SystemConfig.PetEvolutionTable.ContainsKey(_pet.PetID))
        {
            AlertController.ErrorBtn(ChineseConfig.PetPropertyVar[UIClass.LanguangType][3],null);
            return;
        }

        // A repeat click on the current tab is ignored except on Btn[3], which callers use to
        // force a rebuild.
        if (_currentTabName == go.name && _currentTabName != Btn[3].name)
        {
            return;
        }

        // Leaving the evolution tab removes the tree models and brings back the side menus that
        // evolution type "1" hid.
        if (_currentTabName == "evolution")
        {
            ClearEvolutionTreeModeList();
            NGUITools.SetActive(EvolutionTree, false);
            MenuShowHide(true);
        }

        _currentTabName = go.name;

        // The builder that ChangeRightPanel schedules, or SetPanelChangeState, resets this.
        _panelChanging = true;

        HightLightCancelBtn();

        foreach (var item in go.GetComponentsInChildren<UISprite>())
        {
            item.color = new Color(1f, 1f, 1f);
        }

        ChangeRightPanel(go);
    }

    /// <summary>
    /// Also bound directly as the click handler of the refit-part buttons, so it can run without
    /// ClickEvent's guards. It first slides the current panel out to x+600, then picks the panel
    /// index from the button name.
    /// </summary>
    private void ChangeRightPanel(GameObject go)
    {

        TweenPosition.Begin(_currentRightPanel, 0.5f,  new Vector3(600, 0, 0) + _rightPanelOffsetV3);

        Debug.Log("_upgradeListRefresh=" + _upgradeListRefresh);

        var _panelIndex = 0;

        switch (go.name)
        {
            case "details":
                _panelIndex = 0;
                
                // Details has no builder to run, so the flag is released once the 0.5 s slide
                // ends.
                Invoke("SetPanelChangeState", 0.5f);

                RightTitle.spriteName = "004_xiangxishuxing2";
                break;

            case "upgrade":
                _panelIndex = 1;

                RightTitle.spriteName = "004_shengji2";

                _upgradeType = 1;

                 // 0.6 s lets the 0.5 s slide finish before icons are built.
                 Invoke("UpgradeCreatePetIcon", 0.6f);
                NGUITools.SetActive(UpgradeQuickBtn.gameObject, true);
                break;

            case "evolution":
                _panelIndex = 2;

                // Type "1" hides both menus and shows the tree, and panel 2 is not slid in. Type
                // "2" lists materials in panel 2 and slides it in here, because the shared tween
                // at the end skips index 2.
                if (_evolutionTable.type == "1")
                {
                    RightTitle.spriteName = "004_wenzi50";

                    MenuShowHide(false);

                    Invoke("ShowEvolutionTree", 0.6f);
                }
                else if (_evolutionTable.type == "2")
                {
                    RightTitle.spriteName = "004_wenzi32";

                    // Setting 3 makes the type check below destroy the feeding icons, so the
                    // upgrade tab rebuilds them later.
                    _upgradeType = 3;
                    Invoke("EvlutionCreateItem", 0.6f);

                    TweenPosition.Begin(RightPanels[_panelIndex], 0.5f,  new Vector3(0, 0, 0) + _rightPanelOffsetV3);
                    
                    _currentRightPanel = RightPanels[_panelIndex];
                }
                break;

            case "property":
                _panelIndex = 1;

                RightTitle.spriteName = "004_shuxiangqianghua2";

                _upgradeType = 2;

                Invoke("UpgradeCreatePetIcon", 0.6f);
                NGUITools.SetActive(UpgradeQuickBtn.gameObject, false);
                break;

            case "wp1":
            case "wp2":
            case "wp3":
                _panelIndex = 3;

                // Takes the third character of the name, so "wp2" gives part type "2".
                _refitPartType = go.name.Substring(2, 1);

                // Old rows are destroyed now; RefitPartCreateItem builds the new rows once the
                // slide has finished.
                if (_refitPartList.Count > 0)
                {
                    for (var i = _refitPartList.Count - 1; i >= 0; i--)
                    {
                        NGUITools.Destroy(_refitPartList[i]);
                        _refitPartList.RemoveAt(i);
                    }
                }
                Invoke("RefitPartCreateItem", 0.6f);
                break;
        }

        // The flag is cleared before the call, so ShowDetails loads the owned pet from UserPetList
        // instead of the placeholder.
        if (IsPreview)
        {
            IsPreview = false;
            ShowDetails(false);
        }

            // Cleared first so ShowDetails draws the real pet; the true argument also fires
            // CallBackFN.
            if (_evolutionPreview)
            {
                _evolutionPreview = false;
                ShowDetails(true);
            }

            Debug.Log("_upgradeType=" + _upgradeType);
            Debug.Log("_upgradeCurrentType=" + _upgradeCurrentType);

        // Icons bind their click handler only when created, so moving between feeding types
        // destroys them all to get new ones with the right handler.
        if (_upgradeType != _upgradeCurrentType)
        {
            for (var i = _petIconList.Count - 1; i >= 0; i--)
            {
                NGUITools.Destroy(_petIconList[i]);
                _petIconList.RemoveAt(i);
            }

            _upgradeCurrentType = _upgradeType;

            _upgradeListRefresh = true;
        }
            
        RightTitle.MakePixelPerfect();

        // The evolution case places its own panel, or none for type "1".
        if (_panelIndex != 2)
        {
           var _tPosition = TweenPosition.Begin(RightPanels[_panelIndex], 0.5f, new Vector3(0, 0, 0) + _rightPanelOffsetV3);
            _currentRightPanel = RightPanels[_panelIndex];
        }
      }

    /// <summary>
    /// show=false slides the left menu to -600 and the right menu to +600 and parks the model at x
    /// -800; show=true brings them back to zero and the model to x -100. modelAction=true leaves
    /// the model alone for callers that tween it themselves.
    /// </summary>
    private void MenuShowHide(bool show, bool modelAction = false)
    {
        if (!show)
        {
            TweenPosition.Begin(LeftMenu, 0.5f, new Vector3(-600, 0, 0));

            if (!modelAction)
                TweenPosition.Begin(ModelObj, 0.5f, new Vector3(-800, -180, 150));
            TweenPosition.Begin(RightMenu, 0.5f, new Vector3(600, 0, 0));
        }
        else
        {
            TweenPosition.Begin(LeftMenu, 0.5f, Vector3.zero);

            if (!modelAction)
                TweenPosition.Begin(ModelObj, 0.5f, new Vector3(-100, -180, 150));

            TweenPosition.Begin(RightMenu, 0.5f, Vector3.zero);
        }
    }

    /// <summary>
    /// Looks up the tree id for the evolution target in PetTreeRelationTable, then the tree in
    /// PetTreeTable as rows whose first entry is a pet id. Each row gets a model in its slot: the
    /// target is named "ok" and gets EvolutionFX and ShowEvolutionPet, the current pet gets
    /// ShowNowPet, and every model gets a sprite with the same name so EvolutionTreeClickModel can
    /// tell them apart.
    /// </summary>
    private void ShowEvolutionTree()
    {
        NGUITools.SetActive(EvolutionTree, true);

        // Clears the models left from a previous opening so slots are not filled twice.
        ClearEvolutionTreeModeList();

		var _evolutionTreeID = (string) SystemConfig.PetTreeRelationTable[_evolutionTable.target_pet_id];

		var _treeList = (List<List<string>>) SystemConfig.PetTreeTable[_evolutionTreeID];

        var _treeListStartIndex = 0;

        // With two rows the slots are shifted by one: i runs 1 and 2 while reading rows 0 and 1.
        // Otherwise i runs from 0 over every row.
        if (_treeList.Count == 2)
        {
            _treeListStartIndex = 1;
        }
        else {
            _treeListStartIndex = 0;
        }

        for (var i = _treeListStartIndex; i < _treeList.Count + _treeListStartIndex; i++)
        {

			var _tSysPet = (SystemStruct.Pet) SystemConfig.PetTable[_treeList[i - _treeListStartIndex][0]];

			var _go = NetworkResources.GetInstance().getPetModelPrefab(_tSysPet.pet_model);

            // A missing prefab falls back to a fixed default model id.
            if (_go == null)
            {
                _go = NetworkResources.GetInstance().getPetModelPrefab("YZ_ZD_000");
            }

            var _model = NGUITools.AddChild(EvolutionTreeModelObj[i], _go);

            if (_evolutionTable.target_pet_id == _tSysPet.pet_id)
            {
                _model.name = "ok";

                EvolutionFX.transform.parent = EvolutionTreeModelObj[i].transform;
                EvolutionFX.transform.localPosition = Vector3.zero;
                NGUITools.SetActive(EvolutionFX, true);


                ShowEvolutionPet.transform.parent = EvolutionTreeModelObj[i].transform;
                ShowEvolutionPet.transform.localPosition = new Vector3(0, -0.015f, 0);

                NGUITools.SetActive(ShowEvolutionPet, true);
            } 
            else if(_evolutionTable.pet_id == _tSysPet.pet_id)
            {
                _model.name = _tSysPet.pet_id;

                ShowNowPet.transform.parent = EvolutionTreeModelObj[i].transform;
                ShowNowPet.transform.localPosition = new Vector3(0, -0.015f, 0);
                ShowNowPet.transform.rotation = new UnityEngine.Quaternion(0f, 0f, 0f, 0f);
                NGUITools.SetActive(ShowNowPet, true);
            }
            else {

                _model.name = _tSysPet.pet_id;
                
            }


            NGUITools.SetActive(EvolutionTreeSprite[i].gameObject,true);

            EvolutionTreeSprite[i].spriteName = "004_dengjidi0"+_tSysPet.pet_star;
            // The click handler reads this name, so it must match the model's name.
            EvolutionTreeSprite[i].name = _model.name;

            UIEventListener.Get(EvolutionTreeSprite[i].gameObject).onClick = EvolutionTreeClickModel;

            // Layer 5 is Unity's built-in UI layer, so the model shows in the UI camera; children
            // with "fx_" or "FX_" in their name are removed.
            foreach (var item in _model.GetComponentsInChildren<Transform>())
            {
                item.gameObject.layer = 5;

                if (item.name.Contains("fx_") || item.name.Contains("FX_"))
                {
                    NGUITools.Destroy(item.gameObject);
                }
            }

			// Loads the animator controller named by UIClass for this model from
			// Resources/animator and starts it in state 0.
			var _AnimatorController = UIClass.GetModelAnimatorName(_tSysPet.pet_model);

            var _controller = Resources.Load("animator/" + _AnimatorController) as RuntimeAnimatorController;
            _model.GetComponent<Animator>().runtimeAnimatorController = _controller;
            _model.GetComponent<Animator>().SetInteger("state",0);

            // Collider sized to the small UI-scale model.
            var box = _model.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 0.02f, 0);
            box.size = new Vector3(0.03f,0.05f,0.01f);

            _evolutionTreeModeList.Add(_model);
        }

        // Releases the tab-click guard set in ClickEvent.
        _panelChanging = false;
    }

    /// <summary>
    /// Destroys the tree models from the end so removing them does not shift the indexes still to
    /// visit.
    /// </summary>
    private void ClearEvolutionTreeModeList()
    {
        if (_evolutionTreeModeList.Count > 0)
        {
            for (var i = _evolutionTreeModeList.Count - 1; i >= 0; i--)
            {
                NGUITools.Destroy(_evolutionTreeModeList[i]);
                _evolutionTreeModeList.RemoveAt(i);
            }
        }
            
        _evolutionTreeModeList.Clear();
    }

    /// <summary>
    /// Clicking the target ("ok") closes the tree, goes back through Btn[3] and opens
    /// EvolutionShowPanel with ShowType 1. Clicking any other pet, when no tutorial is running,
    /// opens a second panel of this type in preview mode for that pet id.
    /// </summary>
    private void EvolutionTreeClickModel(GameObject go)
    {
        if (go.name == "ok")
        {
            ClearEvolutionTreeModeList();
            NGUITools.SetActive(EvolutionTree, false);

            // Because the current tab is evolution, ClickEvent also brings back the side menus
            // before switching.
            ClickEvent(Btn[3]);

            GameObject EvolutionShowPanel = NGUITools.AddChild(GameObject.FindWithTag("UIParent"), NetworkResources.GetInstance().UIBundle.Load("EvolutionShowPanel") as GameObject);
            EvolutionShowPanel.transform.localPosition = new Vector3(0, 0, -1500);
            EvolutionShowPanel.GetComponent<EvolutionShowControlls>().Nowpet = _pet;
            EvolutionShowPanel.GetComponent<EvolutionShowControlls>().NextPetid = this._evolutionTable.target_pet_id;
            EvolutionShowPanel.GetComponent<EvolutionShowControlls>().ShowType = 1;
            EvolutionShowPanel.GetComponent<EvolutionShowControlls>().nowSysPet = this._sys_pet;
            EvolutionShowPanel.GetComponent<EvolutionShowControlls>().ParentGam = this;

        }
        else if (NewbieController.Instance == null)
        {
            NGUITools.SetActive(EvolutionFX, false);

            var _root = GameObject.FindGameObjectWithTag("UIParent");

            var _go = NGUITools.AddChild(_root, NetworkResources.GetInstance().UIBundle.Load("PetPropertyPanel") as GameObject);

            var _controller = _go.GetComponent<PetPropertyController>();
            _controller.IsPreview = true;
            _controller.PetID = go.name;
            // EvolutionFX stays hidden while the preview is open; the preview calls this hook when
            // it closes.
            _controller.CallBackFN = SetEvolutionFX;

            // Raises every panel of the preview by one depth so it draws over this one.
            foreach (var item in _go.GetComponentsInChildren<UIPanel>())
            {
                item.depth += 1;
            }
        }

    }

    private void SetEvolutionFX()
    {
        NGUITools.SetActive(EvolutionFX, true);
    }

    /// <summary>
    /// Rebuilds one row per material id of the evolution entry and sets _noEvolution when any
    /// material is short. Rows go down 92 units from (4, 146), so row 2 sits at y = -38.
    /// </summary>
    private void EvlutionCreateItem()
    {
        for (var i = _evolutionMeterials.Count - 1; i >= 0; i--)
        {
            NGUITools.Destroy(_evolutionMeterials[i]);
            _evolutionMeterials.RemoveAt(i);
        }

        var _itemPos = new Vector3(4f, 146f, 0);

        var _init = 92;

		var _evolutionMeterial = (SystemStruct.PetEvolutionMeterial) SystemConfig.PetEvolutionMeterialTable[_evolutionTable.evolution_id]; 

		var _tempNum = new Hashtable();

        var _tempItem = new List<string>();

        // Starts as "can evolve"; any missing material below sets it, and ConfirmSubmit refuses
        // evolution while it is true.
        _noEvolution = false;

        for (var i = 0; i < _evolutionMeterial.item_ids.Count; i++)
        {
            var _item = NGUITools.AddChild(RightEvolutionSV, NetworkResources.GetInstance().UIBundle.Load("EvolutionItem") as GameObject).GetComponent<PetPropertyEvolutionClass>();
            _item.ItemID =  _evolutionMeterial.item_ids[i];

			var _tSysRes = (SystemStruct.ResourceType) SystemConfig.ResTable[_evolutionMeterial.item_ids[i]];

			// Type "1" materials are pets. Each row claims one owned pet with that PetID that is
			// neither the pet being evolved nor already claimed, so a pet listed twice needs two
			// spare copies: with one spare, the first row shows "1/1" and the second shows a red
			// 0.
			if (_tSysRes.Type == "1")
            {		
                var _count = _tempItem.Count;
                foreach (PlayerStruct.Pet item2 in PlayerConfig.UserPetList.Values)
                {
                    if (item2.PetID == _evolutionMeterial.item_ids[i])
                    {
                        if (!_tempItem.Contains(item2.AutoPetID) && item2.AutoPetID != _pet.AutoPetID)
                        {
                            _tempItem.Add(item2.AutoPetID);
                            break;
                        }
                    }
                }

                if (_tempItem.Count > _count)
                {
                    _item.Num.text = "1/1";
                }
                else {
                    _item.Num.text = "[ff0000]0[-]/1";
                    _noEvolution = true;
                }
            }
            else if(_tSysRes.Type == "2")
            {
                if (PlayerConfig.UserItemList.ContainsKey(_evolutionMeterial.item_ids[i]))
                {
                    var _tempItem2 = (PlayerStruct.Item) PlayerConfig.UserItemList[_evolutionMeterial.item_ids[i]];

                    if (_tempNum.ContainsKey(_evolutionMeterial.item_ids[i]))
                    {
                        var num = (int) _tempNum[_evolutionMeterial.item_ids[i]];
                        _tempNum[_evolutionMeterial.item_ids[i]] = num + 1;
                    } else {
                        _tempNum.Add( _evolutionMeterial.item_ids[i], 1);
                    }

                    if (int.Parse( _tempItem2.Amount )>= (int) _tempNum[_evolutionMeterial.item_ids[i]])
                    {
                        _item.Num.text = _tempItem2.Amount + "/1";
                    }
                    else {
                        _item.Num.text = "[ff0000]0[-]/1";
                        _noEvolution = true;
                    }
                }
                else {
                    _item.Num.text = "[ff0000]0[-]/1";
                    _noEvolution = true;
                }
            }

            _item.transform.localPosition = _itemPos + new Vector3(0, -_init * i, 0);

            _evolutionMeterials.Add(_item.gameObject);
        }

        // Both the coin label and the button sprite depend on the evolution entry loaded in
        // ShowDetails.
        EvolutionCoin.text = _evolutionTable.coins_resume;

        if (_evolutionTable.type == "1")
        {
            EvolutionBtn.UispName = "004_jinhua1";
        }
        else {
            EvolutionBtn.UispName = "004_tupo";
        }

        _tempNum.Clear();
        _tempItem.Clear();
        _panelChanging = false;
    }

    private void SetPanelChangeState()
    {
        _panelChanging = false;
    }

    /// <summary>
    /// Lists refit parts of the current _refitPartType. An equipped part of that type, if any,
    /// comes first with no select handler, and its id is skipped in the inventory pass. Each owned
    /// inventory part of the type with a nonzero Amount follows with SelectBtn bound.
    /// </summary>
    private void RefitPartCreateItem()
    {
        // This local hides the field of the same name; the field, which RefitSubmit posts, is set
        // only in SelectedRefitPart.
        var _refitPartID = string.Empty;

        var _itemPos = new Vector3(4f, 146f, 0);

        var _index = 0;

        var _addPos = 0;

        if (PlayerConfig.UserRefitList.ContainsKey(_pet.AutoPetID))
        {
			var _refitParts = (List<PlayerStruct.RefitPart>) PlayerConfig.UserRefitList[_pet.AutoPetID];

			for (var i = 0; i < _refitParts.Count; i++)
            {

				var _sysRefitPart = (SystemStruct.RefitParts)SystemConfig.RefitPartsTable[_refitParts[i].PartID];
				
                 if (_sysRefitPart.part_type == this._refitPartType)
                 {
					 var _item = NGUITools.AddChild(RightRefitPartSV, NetworkResources.GetInstance().UIBundle.Load("RefitPartItem") as GameObject).GetComponent<PetPropertyRefitPartClass>();
					 _item.ItemID = _sysRefitPart.part_id;
					 _refitPartID = _item.ItemID;
					 _item.HasRefit = true;

					 _item.transform.localPosition = _itemPos;

					 _refitPartList.Add(_item.gameObject);

					 _index++;

					 _addPos = 50;

					 // Only the first equipped part of the type is listed.
					 break;
				 }
			}
		}

        var _init = 92;

		foreach (PlayerStruct.Item refitPart in PlayerConfig.UserItemList.Values)
        {
			var _tSysRes = (SystemStruct.ResourceType) SystemConfig.ResTable[refitPart.ItemID];

			if (_tSysRes.Type == "3")
            {
				var _SysResRefit = (SystemStruct.RefitParts) SystemConfig.RefitPartsTable[refitPart.ItemID];
				
                if (_SysResRefit.part_type == this._refitPartType && _refitPartID!=refitPart.ItemID && refitPart.Amount!="0")
                {
					var _item2 = NGUITools.AddChild(RightRefitPartSV, NetworkResources.GetInstance().UIBundle.Load("RefitPartItem") as GameObject).GetComponent<PetPropertyRefitPartClass>();
					_item2.ItemID = refitPart.ItemID;
					
                    UIEventListener.Get(_item2.SelectBtn).onClick = SelectedRefitPart;

					// Rows step down 92 units. With an equipped part, _index starts at 1 and an
					// extra 50 is added, so the first inventory row sits at y = 146 - 92 - 50 = 4;
					// without one, rows sit at 146, 54, -38 and so on.
					_item2.transform.localPosition = _itemPos + new Vector3(0, -_init * _index - _addPos, 0);

					_refitPartList.Add(_item2.gameObject);

					_index++;
				}
			}

		}

        _refitPartListCount = _refitPartList.Count;

        _panelChanging = false;
    }

    /// <summary>
    /// The button is a child of the row, so the part id is read from the parent's
    /// PetPropertyRefitPartClass. The confirm dialog's OK leads to SelectedRefitPartOK.
    /// </summary>
    private void SelectedRefitPart(GameObject go)
    {
        _refitPartID = go.transform.parent.GetComponent<PetPropertyRefitPartClass>().ItemID;

		_alert = AlertController.ErrorTwoBtn(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][18], SelectedRefitPartOK , null);
    }

    private void SelectedRefitPartOK(GameObject go)
    {
        if (_alert != null)
        {
            NGUITools.Destroy(_alert);
        }

        // Started by name, as RefitSubmit is a coroutine on this component.
        StartCoroutine("RefitSubmit");
    }

    /// <summary>
    /// Resets the selection, then reuses _petList unless a refresh is due. Otherwise it rebuilds
    /// the list without pets in a team, the pet being upgraded and pets locked through PlayerPrefs.
    /// Type 1 keeps pet_type up to 2, type 2 keeps pet_type 3 to 4. After sorting, it builds icons
    /// in a coroutine.
    /// </summary>
    private void UpgradeCreatePetIcon()
    {
        CleanData();

        Debug.Log(_upgradeListRefresh);

        if (_petList.Count > 0 && !_upgradeListRefresh)
        {
            // Reusing the list needs no icon rebuild, so the switch guard is released here.
            _panelChanging = false;

            return;
        }

        _petList.Clear();

        Debua.TORVEFEN("_petList.Count :  " + _petList.Count + " _upgradeType  " + _upgradeType);

		// The loop variable hides the field _pet, so the pet being upgraded is reached as
		// this._pet.
		foreach (PlayerStruct.Pet _pet in PlayerConfig.UserPetList.Values)
        {
			var tempPets = new PlayerStruct.PlayerPetInfo();

            if (PlayerConfig.UserPetAutoIDInTeam.Contains(_pet.AutoPetID))
                continue;

            if (_pet.AutoPetID == this._pet.AutoPetID)
                continue;

            // The same PlayerPrefs key that the lock toggle in ConfirmSubmit writes.
            if (PlayerPrefs.HasKey(PlayerConfig.UserID + _pet.AutoPetID))
                continue;

            tempPets.pet = _pet;
            tempPets.sys_pet =  (SystemStruct.Pet) SystemConfig.PetTable[ _pet.PetID];

            if (_upgradeType == 1 && int.Parse(tempPets.sys_pet.pet_type) <=2)
            {
                _petList.Add(tempPets);
            }
            else if (_upgradeType == 2 && (int.Parse(tempPets.sys_pet.pet_type) >=3 && int.Parse(tempPets.sys_pet.pet_type) <=4))
            {
                _petList.Add(tempPets);
            }
		}

        // Higher pet_type comes first. Within a type above 1, higher stars come first; within type
        // 1 and below, lower stars come first. For example, type 2 pets come before type 1 pets,
        // and a 1-star type 1 pet comes before a 3-star one.
        _petList.Sort(delegate(PlayerStruct.PlayerPetInfo pets1, PlayerStruct.PlayerPetInfo pets2)
        {
        	var type1 = int.Parse( pets1.sys_pet.pet_type);
        	var type2 = int.Parse( pets2.sys_pet.pet_type);
        	var star1 = int.Parse( pets1.sys_pet.pet_star);
        	var star2 = int.Parse( pets2.sys_pet.pet_star);

            if (type2 == type1)
            {
                if (type1 > 1)
                {
                    return star2.CompareTo(star1);
                }
                else
                {
                    return star1.CompareTo(star2);
                }
            }
            else
            {
                return type2.CompareTo(type1);
            }
        });

        StartCoroutine("_createPetIcon");
    }

    /// <summary>
    /// Lays icons on a 4-column grid, 104 units apart, starting at (-156, 146); icon 5 goes to
    /// column 1, row 1, at (-52, 42). Existing icons are reused in place with their badge hidden,
    /// new ones are created at 0.9 scale, and surplus icons are destroyed first.
    /// </summary>
    private IEnumerator _createPetIcon()
    {
        const int num = 4;

		var _petIconPosition = new Vector3(-156f, 146f, 0);

		var _initOffset = 104;

        if (_petIconList.Count > _petList.Count)
        {
            for (var i = _petIconList.Count - 1; i >= _petList.Count; i--)
            {
                NGUITools.Destroy(_petIconList[i]);
                _petIconList.RemoveAt(i);
            }
        }

        RightUpgradeSV.GetComponent<UIScrollView>().ResetPosition();

        for (var i = 0; i < _petList.Count; i++)
        {
            GameObject icon;
            // A reused icon keeps its position and click handler; only its pet and display are
            // refreshed.
            if (_petIconList.Count > i)
            {
                icon = _petIconList[i];

                var _sc = icon.GetComponent<PetPropertyUpgradeClass>();

                _sc.Number.SetActive(false);

                _sc.Pet = _petList[i].pet;

                _sc.IsFreash = true;

                _sc.SetInfo();

            } else {

                icon = NGUITools.AddChild(RightUpgradeSV, NetworkResources.GetInstance().UIBundle.Load("UpgradePet") as GameObject);

                icon.GetComponent<PetPropertyUpgradeClass>().Pet = _petList[i].pet;

                icon.transform.localScale = Vector3.one * 0.9f;
                
                icon.transform.localPosition = _petIconPosition + new Vector3(_initOffset * (i % num), -_initOffset * (i / num), 0);

                if (_upgradeType == 1)
                {
                    // The lambda passes the default showAlert=true, which a plain method group
                    // could not supply.
                    UIEventListener.Get(icon).onClick = delegate(GameObject selected) { SelectUpgradePetEvent(selected); };
                }
                else if(_upgradeType == 2)
                {
                    UIEventListener.Get(icon).onClick = SelectUpPropertyPetEvent ;
                }

                _petIconList.Add(icon);
            }
            
            // Yielding an object makes Unity resume next frame, so one icon is made per frame;
            // QuickQuery only sees icons already made.
            yield return icon;

        }

        // Both flags are released only after the last icon, so tab clicks wait for the full grid.
        _upgradeListRefresh = false;
        _panelChanging = false;
    }

    /// <summary>
    /// Toggles a pick for property feeding. Picking takes a slot, numbers the badge by pick order
    /// and adds floor(Exp_val) to _addAtk for pet_type "3" or to _addHp for "4". Unpicking returns
    /// the slot, renumbers the others and subtracts the same amount. When no slots are left, a new
    /// pick is ignored before the badge is touched.
    /// </summary>
    private void SelectUpPropertyPetEvent(GameObject go)
    {
               var _sc = go.GetComponent<PetPropertyUpgradeClass>();

        var _node = _sc.Number;

        if (!_node.activeSelf)
        {
            if (_selectTotalPetNum <= 0)
            {
                return;
            }

            _selectTotalPetNum -= 1;
            _selectPetList.Add(_sc);

            var _sprite = _node.transform.FindChild("Sprite").GetComponent<UISprite>();

            _sprite.spriteName = "004_xuanze" + _selectPetList.Count;
            _sprite.MakePixelPerfect();
                      
            
            if (_sc.Pet_type == 3.ToString())
            {
                _addAtk += Mathf.FloorToInt(_sc.Exp_val);
            }
            else if (_sc.Pet_type == 4.ToString())
            {
                _addHp += Mathf.FloorToInt(_sc.Exp_val);
            }

        }
        else {
            _selectTotalPetNum += 1;
            _selectPetList.Remove(_sc);

            for (var i = 0; i < _selectPetList.Count; i++)
            {
                var _sprite = _selectPetList[i].Number.transform.FindChild("Sprite").GetComponent<UISprite>();
                _sprite.spriteName = "004_xuanze" + (i + 1);
                _sprite.MakePixelPerfect();
            }

            if (_sc.Pet_type == 3.ToString())
            {
                _addAtk -= Mathf.FloorToInt(_sc.Exp_val);
            }
            else if (_sc.Pet_type == 4.ToString())
            {
                _addHp -= Mathf.FloorToInt(_sc.Exp_val);
            }
        }       
        // The badge flips after the labels are updated; the early return above leaves it
        // unchanged.
        CaculateUpgradeProperty();
        NGUITools.SetActive(go.GetComponent<PetPropertyUpgradeClass>().Number, !_node.activeSelf);
    }

    /// <summary>
    /// Toggles a pick for level-up feeding. Adding is refused while CanPress is false, when the
    /// level plus _addLevel already reaches max_level (which also stops QuickQuery) or when no
    /// slots are left. A pet whose Prop_val matches the main property gives 1.2x exp, floored:
    /// Exp_val 105 gives 126 instead of 105.
    /// </summary>
    private void SelectUpgradePetEvent(GameObject go ,bool showAlert = true)
    {

        var _sc = go.GetComponent<PetPropertyUpgradeClass>();

        var _node = _sc.Number;

        if (!_node.activeSelf)
        {
            if (!CanPress)
            {
                return;
            }

            // Checked before the pick counts, so the pick that pushes the preview to max level is
            // allowed and the next one is refused.
            if (int.Parse(_pet.Level) + _addLevel >= int.Parse(_sys_pet.max_level))
            {
                _quickQuery = false;

                if (showAlert)
                {
                    AlertController.ErrorBtn(ChineseConfig.PetPropertyVar[UIClass.LanguangType][11],null);
                }
                
                return;
            }

            if (_selectTotalPetNum <= 0)
            {
                return;
            }

            _selectTotalPetNum -= 1;
            _selectPetList.Add(_sc);

            var _sprite = _node.transform.FindChild("Sprite").GetComponent<UISprite>();

            _sprite.spriteName = "004_xuanze" + _selectPetList.Count;
            _sprite.MakePixelPerfect();

            if (_sys_pet.main_property == _sc.Prop_val)
            {
                _addExp += Mathf.FloorToInt(_sc.Exp_val *1.2f);
            }
            else
            {
                _addExp += Mathf.FloorToInt(_sc.Exp_val);
            }
        }
        else {

            // While a tutorial runs, picks cannot be undone.
            if (NewbieController.Instance != null)
            {
                return;
            }

            _selectTotalPetNum += 1;
            _selectPetList.Remove(_sc);

            for (var i = 0; i < _selectPetList.Count; i++)
            {
                var _sprite = _selectPetList[i].Number.transform.FindChild("Sprite").GetComponent<UISprite>();
                _sprite.spriteName = "004_xuanze" + (i + 1);
                _sprite.MakePixelPerfect();
            }

            // Subtracts the same floored amount that was added, so _addExp returns to its earlier
            // value.
            if (_sys_pet.main_property == _sc.Prop_val)
            {
                _addExp -= Mathf.FloorToInt(_sc.Exp_val * 1.2f);
            }
            else
            {
                _addExp -= Mathf.FloorToInt(_sc.Exp_val);
            }
        }

        CaculateUpgradeExp();

        NGUITools.SetActive(go.GetComponent<PetPropertyUpgradeClass>().Number, !_node.activeSelf);
    }

    /// <summary>
    /// Redraws ATK and HP for property feeding with the pending _addAtk/_addHp in green. The attack
    /// multiplier is attack_times, parsed with the invariant culture, plus refit bonus
    /// _partList[2]. Cost is level x star x 100 x picks: level 10, 3 stars and 2 picks give 6000.
    /// </summary>
    private void CaculateUpgradeProperty()
    {
        var _atk_addPlus = string.Empty;

        if (int.Parse(_pet.AtkAdded) > 0)
        {
            _atk_addPlus = "+" + _pet.AtkAdded;
        }

        if (_addAtk > 0)
        {
            ATK.text = "(" + _atk.ToString() + _atk_addPlus + " [00ff00](+" + _addAtk.ToString() + ")[-]) x " + (float.Parse(_sys_pet.attack_times, System.Globalization.CultureInfo.InvariantCulture) + _partList[2]).ToString();
        }
        else {
            ATK.text = "(" + _atk.ToString() + _atk_addPlus + ") x " + (float.Parse(_sys_pet.attack_times, System.Globalization.CultureInfo.InvariantCulture) + _partList[2]).ToString();
        }

        var _hp_addPlus = string.Empty;

        if (int.Parse(_pet.HpAdded) > 0)
        {
            _hp_addPlus = "+" + _pet.HpAdded;
        }

        if (_addHp > 0)
        {
            HP.text = _hp.ToString() + _hp_addPlus + " [00ff00](+" + _addHp.ToString() + ")[-] ";
        }
        else {
            HP.text = _hp.ToString() + _hp_addPlus;
        }

        UpgradeCoin.text = (int.Parse(_pet.Level) * int.Parse(_sys_pet.pet_star) * 100 * _selectPetList.Count).ToString();
    }

    /// <summary>
    /// Walks levels from the current one: each step looks up the exp that level needs under
    /// exp_group_id + "_" + level. If the remaining exp is strictly greater, it subtracts and moves
    /// up. For example, with Exp 50, +200, needs 100 then 150: 250 &gt; 100 leaves 150 at +1 level,
    /// then 150 &gt; 150 fails, so _addLevel is 1 and _needExpAll is 250.
    /// </summary>
    private void CaculateUpgradeExp()
    {


        if (_addExp > 0)
        {
            var _settingcamear_addp = (int)_addExp;

            var _settingCameraExp = int.Parse(_pet.Exp) + _settingcamear_addp;

			var _ok = true;

            _addLevel = 0;

            _needExpAll = 0;

            while (_ok && (int.Parse(_pet.Level) + _addLevel) < int.Parse(_sys_pet.max_level))
            {			 
				var _settingCameraExp2 = (string) SystemConfig.PetLevelExpTableList[_sys_pet.exp_group_id + "_" + (int.Parse(_pet.Level) + _addLevel)];

				var _tempint = int.Parse(_settingCameraExp2);

                // The total includes the need of the level where the walk stops, so it becomes the
                // denominator of the Exp label.
                _needExpAll += _tempint;

                if (_settingCameraExp > _tempint)
                {
                    _settingCameraExp -= _tempint;

                    _addLevel++;
                }
                else
                {
                    _ok = false;
                }
            }

			// Stats at the new level plus refit bonuses, minus the current stats (which already
			// hold the bonuses), give the green deltas.
			var _tatk = PlayerConfig.CaculateValue(_sys_pet.attack_factor_a, _sys_pet.attack_factor_b, _sys_pet.attack_factor_c, (int.Parse(_pet.Level) + _addLevel)+"");

			var _thp =  PlayerConfig.CaculateValue(_sys_pet.hp_factor_a, _sys_pet.hp_factor_b, _sys_pet.hp_factor_c, (int.Parse(_pet.Level) + _addLevel)+"");

            _tatk += _partList[0];
            _thp += _partList[1];

            _addAtk = _tatk - _atk;
            _addHp = _thp - _hp;

            var _addPlus = string.Empty;

            if (int.Parse(_pet.AtkAdded) > 0)
            {
                _addPlus = "+" + _pet.AtkAdded;
            }
            Debug.Log("ATK_addPlus=" + _addPlus);

            ATK.text = "(" + _atk.ToString() + _addPlus + " [00ff00](+" + _addAtk.ToString() + ")[-])  x " + (float.Parse(_sys_pet.attack_times, System.Globalization.CultureInfo.InvariantCulture) + _partList[2]).ToString();

            _addPlus = string.Empty;

            if (int.Parse(_pet.HpAdded) > 0)
            {
                _addPlus = "+" + _pet.HpAdded;
            }

            Debug.Log("HP_addPlus=" + _addPlus);
            HP.text = _hp.ToString() + _addPlus + " [00ff00](+" + _addHp.ToString() + ")[-] ";

            // In preview, _addExp is a huge value that drives the walk to max level, so the Exp
            // line is left alone.
            if (!IsPreview)
            { 
                Exp.text = _pet.Exp + " [00ff00](+" + _addExp.ToString() + ")[-] /" + _needExpAll.ToString();
            }

            LV.text = _pet.Level + " [00ff00](+" + _addLevel.ToString() + ")[-] /" + _sys_pet.max_level;

            // Level-up cost uses 50 per unit: level 10, 3 stars and 2 picks give 3000.
            // ConfirmSubmit compares the user's coins with this label's text.
            UpgradeCoin.text = (int.Parse(_pet.Level) * int.Parse(_sys_pet.pet_star) * 50 * _selectPetList.Count).ToString();
        }
        else
        {
            // With no exp pending, all labels return to their plain form and the cost to 0.
            _addLevel = 0;

            var _addPlus = string.Empty;

            if (int.Parse(_pet.AtkAdded) > 0)
            {
                _addPlus = "+" + _pet.AtkAdded;
            }
            ATK.text = "(" + _atk.ToString() + _addPlus + ") x " + (float.Parse(_sys_pet.attack_times, System.Globalization.CultureInfo.InvariantCulture) + _partList[2]).ToString();

            _addPlus = string.Empty;

            if (int.Parse(_pet.HpAdded) > 0)
            {
                _addPlus = "+" + _pet.HpAdded;
            }

			HP.text = _hp.ToString() + _addPlus;

			var _petLvMesKey = _sys_pet.exp_group_id + "_" + _pet.Level;

			Exp.text = _pet.Exp + "/" + (string) SystemConfig.PetLevelExpTableList[_petLvMesKey];
			
            LV.text = _pet.Level + "/" + _sys_pet.max_level;

            UpgradeCoin.text = 0.ToString();
        }
    }

    /// <summary>
    /// Also the target of the close button and of the tutorial's close step. The callback runs once
    /// and is dropped, a Spine title still on screen is destroyed, and the tutorial is advanced
    /// before the panel is removed.
    /// </summary>
    public void CloseEvent(GameObject go){

        if (NewbieStateCheck(go.name))
        {
            return;
        }

        if (MainCallBack)
        {
            MainSceneContoller.Instance.ShowRootUI();
        }

        if (CallBackFN != null)
        {
            CallBackFN();
            CallBackFN = null;
        }

        if (tscg != null)
        {
            Destroy(tscg);
        }

        NewbieCallback();

        Instance = null;
        NGUITools.Destroy(gameObject);
    }

    /// <summary>
    /// Draws a level-1 placeholder of _evolutionPreviewPetID. The local _sys_pet hides the field,
    /// so the field keeps the shown pet's row. Refit bonuses and the +AtkAdded/+HpAdded text still
    /// come from _pet.
    /// </summary>
    private void ShowDetailsEvolutionPreview()
    {
        var _previewPet = new PlayerStruct.Pet();

        _previewPet.Exp = "0";
        _previewPet.Level = "1";

        _previewPet.PetID = _evolutionPreviewPetID;
        _previewPet.AtkAdded = "0";
        _previewPet.HpAdded = "0";
        _previewPet.AutoPetID = "0";

        var _sys_pet = (SystemStruct.Pet)SystemConfig.PetTable[_previewPet.PetID];

        Name.text = _sys_pet.pet_name;
        ColorIcon.spriteName = "004_dengji_" + _sys_pet.pet_star;

        Star.spriteName = GlobalPetsController.GetCurrentStar(_sys_pet.pet_star);
        Star.MakePixelPerfect();

		Lock.spriteName = "004_lock3";
        Lock.MakePixelPerfect();

		var _petLvMesKey = _sys_pet.exp_group_id + "_"+ _previewPet.Level;
        var _exp = (string) SystemConfig.PetLevelExpTableList[_petLvMesKey];
				
		LV.text = "Lv" + _previewPet.Level + "/" + _sys_pet.max_level;
        Exp.text = _previewPet.Exp + "/" + _exp;
        Caost.text = _sys_pet.leadership;

        _atk = PlayerConfig.CaculateValue(_sys_pet.attack_factor_a, _sys_pet.attack_factor_b, _sys_pet.attack_factor_c, _previewPet.Level);
        _hp = PlayerConfig.CaculateValue(_sys_pet.hp_factor_a, _sys_pet.hp_factor_b, _sys_pet.hp_factor_c, _previewPet.Level);

		// By how the list is used: [0] adds to attack, [1] to HP, [2] to the attack multiplier and
		// [3] is subtracted from the skill cooldown.
		_partList = UIClass.GetPetRefitPart(_pet.AutoPetID, _hp, _atk);
		
		_atk += _partList[0];
		_hp += _partList[1];
		
		var _addPlus = string.Empty;

        if (int.Parse(_pet.AtkAdded)>0)
        {
            _addPlus = "+"+ _pet.AtkAdded;
        }

		ATK.text = "(" + _atk.ToString() + _addPlus + ") x " + ((float.Parse(_sys_pet.attack_times, System.Globalization.CultureInfo.InvariantCulture))+_partList[2]);
		
        _addPlus = string.Empty;

        if (int.Parse(_pet.HpAdded) > 0)
        {
            _addPlus = "+" + _pet.HpAdded;
        }

        HP.text = _hp.ToString() + _addPlus ;

        var _lv = int.Parse(_sys_pet.added_level);

        // Shows the first added_level entries: "2" turns on Tupo[0] and Tupo[1] and turns off the
        // rest.
        for (int i = 0; i < Tupo.Length; i++)
        {
            if (i < _lv)
            {
               NGUITools.SetActive(Tupo[i],true);
            }
            else {
                NGUITools.SetActive(Tupo[i], false);
            }
        }

        if (_sys_pet.is_flyer == "1")
        {
            NGUITools.SetActive(Fly, true);
        }

        Direction.GetComponent<UIDirecter>().SetCurrentDirectorTag(_sys_pet.move_direction, _sys_pet.speed_move_direction,0);

        ShowModel(_sys_pet.pet_model);
    }
    /// <summary>
    /// Loads _pet (a placeholder in preview, otherwise owned), then fills every detail label,
    /// skills, evolution tab art, property icons and refit slots, and shows the model. refresh=true
    /// also fires CallBackFN; ShowPet, RefitSubmit and ShowAddAni call it this way after server
    /// data changes.
    /// </summary>
    private void ShowDetails(bool refresh = false)
    {
        if (IsPreview)
        {
            _pet = new PlayerStruct.Pet();
            _pet.Exp = "0";
            _pet.Level = "1";

            _pet.PetID = PetID;
            _pet.AtkAdded= "0";
            _pet.HpAdded = "0";
            _pet.AutoPetID = "0";
        }
        else {
 // Fails with a cast or lookup error if PetAutoID is not in UserPetList, so callers must set it to
 // an owned pet before Start.
 _pet = (PlayerStruct.Pet)PlayerConfig.UserPetList[PetAutoID];
        }

       

        if (_evolutionPreview)
        {
            ShowDetailsEvolutionPreview();
            return;
        }

        Coins.text = PlayerConfig.UserBasic.user_coins;

        _sys_pet = (SystemStruct.Pet)SystemConfig.PetTable[_pet.PetID];

		var _petLvMesKey = _sys_pet.exp_group_id + "_"+ _pet.Level;

		var  _exp = (string) SystemConfig.PetLevelExpTableList[_petLvMesKey];

        Name.text = _sys_pet.pet_name;
        ColorIcon.spriteName = "004_dengji_" + _sys_pet.pet_star;

        Star.spriteName = GlobalPetsController.GetCurrentStar(_sys_pet.pet_star);
        Star.MakePixelPerfect();

        // The PlayerPrefs key is the user id joined with the pet's AutoPetID; the lock toggle
        // writes it and the feeding list skips locked pets.
        if (PlayerPrefs.HasKey(PlayerConfig.UserID + _pet.AutoPetID))
        {
            Lock.spriteName = "004_lock4";
        }
        else {
            Lock.spriteName = "004_lock3";
        }
        Lock.MakePixelPerfect();

        LV.text = "Lv" + _pet.Level + "/" + _sys_pet.max_level;
        Exp.text = _pet.Exp + "/" + _exp;
        Caost.text = _sys_pet.leadership;

        // Attack and HP come from the level formula with the a/b/c factors, then get the
        // refit-part bonuses added.
        _atk = PlayerConfig.CaculateValue(_sys_pet.attack_factor_a, _sys_pet.attack_factor_b, _sys_pet.attack_factor_c, _pet.Level);
        _hp = PlayerConfig.CaculateValue(_sys_pet.hp_factor_a, _sys_pet.hp_factor_b, _sys_pet.hp_factor_c, _pet.Level);

		_partList = UIClass.GetPetRefitPart(_pet.AutoPetID, _hp, _atk);
		
		_atk += _partList[0];
		_hp += _partList[1];
		
		var _addPlus = string.Empty;

        if (int.Parse(_pet.AtkAdded) > 0)
        {
            _addPlus = "+" + _pet.AtkAdded;
        }
		
		ATK.text = "(" + _atk.ToString() + _addPlus + ") x " + (float.Parse(_sys_pet.attack_times , System.Globalization.CultureInfo.InvariantCulture) + _partList[2]);
            
		
        _addPlus = string.Empty;

        if (int.Parse(_pet.HpAdded) > 0)
        {
            _addPlus = "+" + _pet.HpAdded;
        }
        HP.text = _hp.ToString() + _addPlus;

        // "0" means no skill; the skill cooldown shown is froze_time minus the refit reduction.
        if (_sys_pet.main_skill != "0")
        {
          
            var _skillTable = (SystemStruct.SkillProperty) SystemConfig.SkillTable[_sys_pet.main_skill];
            Skill1Name.text = _skillTable.skill_name;
			Skill1CD.text = (float.Parse(_skillTable.froze_time, System.Globalization.CultureInfo.InvariantCulture) - _partList[3]).ToString();
            Skill1Desc.text = _skillTable.skill_desc;

           
        } else {
            Skill1Name.text = ChineseConfig.PetPropertyVar[UIClass.LanguangType][9];
        }

        if (_sys_pet.passive_skill != "0")
        {
          
            var _stateTable = (SystemStruct.StateProperty) SystemConfig.StateTable[_sys_pet.passive_skill];
            Skill2Name.text = _stateTable.state_name;
            Skill2Desc.text = _stateTable.state_desc;

           
        } 

        // Only the first entry for the pet is used; later tabs and submits read _evolutionTable
        // from here.
        if (SystemConfig.PetEvolutionTable.ContainsKey(_pet.PetID) && !IsPreview)
        {
			var _evolutionTableArray = (List<SystemStruct.PetEvolution>) SystemConfig.PetEvolutionTable[_pet.PetID];

			_evolutionTable = _evolutionTableArray[0];

            if (_evolutionTable.type == "1")
            {
                Btn[1].GetComponent<ChangeLanguageTypeSp01>().UispName = "004_jinhua1";

                // The child named "Clone" mirrors the button sprite when present.
                if (Btn[1].transform.childCount > 0)
                {
                    Btn[1].transform.FindChild("Clone").GetComponent<UISprite>().spriteName = "004_jinhua1";
                }
                

            } else if (_evolutionTable.type == "2")
            {
                Btn[1].GetComponent<ChangeLanguageTypeSp01>().UispName = "004_tupo";

                if (Btn[1].transform.childCount >0)
                {
                    Btn[1].transform.FindChild("Clone").GetComponent<UISprite>().spriteName = "004_tupo";
                }
            }
        }
        
        MainProp.spriteName = "004_shuxing" + _sys_pet.main_property;

        if (_sys_pet.secondary_property != "0")
        {
            SecProp.spriteName = "004_shuxing" + _sys_pet.secondary_property;
            NGUITools.SetActive(SecProp.gameObject, true);
        }

        var _lv = int.Parse(_sys_pet.added_level);

        for (int i = 0; i < Tupo.Length; i++)
        {
            if (i < _lv)
            {
                NGUITools.SetActive(Tupo[i], true);
            }
            else
            {
                NGUITools.SetActive(Tupo[i], false);
            }
        }

        if (_sys_pet.is_flyer == "1")
        {
            NGUITools.SetActive(Fly, true);
        }

        Direction.GetComponent<UIDirecter>().SetCurrentDirectorTag(_sys_pet.move_direction, _sys_pet.speed_move_direction,0);

        // A huge exp value makes CaculateUpgradeExp climb to max_level, so a preview shows the
        // pet's max-level stats.
        if (IsPreview)
        {
            _addExp = 90000000;

            CaculateUpgradeExp();
        }
        else if (_sys_pet.refit_position_num != "0")
        {
            var _refitParts = new List<PlayerStruct.RefitPart>(); ;

            if (PlayerConfig.UserRefitList.ContainsKey(_pet.AutoPetID))
            {
                _refitParts = (List<PlayerStruct.RefitPart>)PlayerConfig.UserRefitList[_pet.AutoPetID];

                for (var i = 0; i < _refitParts.Count; i++)
                {
					var _RefitSys = (SystemStruct.RefitParts) SystemConfig.RefitPartsTable[_refitParts[i].PartID];
						
					UIEventListener.Get(RefitPartsBtn[int.Parse(_RefitSys.part_type)-1]).onClick = ChangeRightPanel;

					var _sysRes = (SystemStruct.ResourceType) SystemConfig.ResTable[_refitParts[i].PartID];

					RefitPartsIcon[int.Parse(_RefitSys.part_type)-1].spriteName = _sysRes.Icon;
					NGUITools.SetActive(RefitPartsIcon[int.Parse(_RefitSys.part_type)-1].gameObject,true);
				}
			}
			
			foreach (PlayerStruct.Item item in PlayerConfig.UserItemList.Values)
            {
				var _sysRes = (SystemStruct.ResourceType) SystemConfig.ResTable[item.ItemID];

				if (_sysRes.Type == "3")
                {
					var _sysRef = (SystemStruct.RefitParts) SystemConfig.RefitPartsTable[item.ItemID];
						
					if (int.Parse(_sysRef.part_type)>=1 && int.Parse(_sysRef.part_type)<=3)
                    {
						NGUITools.SetActive(RefitPartsAddIcon[int.Parse(_sysRef.part_type)-1],true);
                        UIEventListener.Get(RefitPartsBtn[int.Parse(_sysRef.part_type)-1]).onClick = ChangeRightPanel;
                    }
				}
			}
		} else {
			foreach (var item in RefitPartsAddIcon)
            {
				NGUITools.SetActive(item,true);
				item.GetComponent<UISprite>().spriteName = "010_anniu1";
				item.GetComponent<UISprite>().MakePixelPerfect();
			}
		}

        if (refresh && CallBackFN != null)
        {
            Debug.Log("ChangeIng>>>>>>>>>>>>>>>>>>>>>");
            CallBackFN();
        }

        // ShowModel skips the rebuild when the model name is unchanged, so refreshes keep the same
        // model object.
        ShowModel(_sys_pet.pet_model);
    }

    /// <summary>
    /// Confirm dialog currently open, destroyed when its OK handler runs.
    /// </summary>
    private GameObject _alert;
    /// <summary>
    /// Part type "1" to "3", taken from the tab name in ChangeRightPanel.
    /// </summary>
    private string _refitPartType;
    /// <summary>
    /// Part id chosen in SelectedRefitPart and posted as rid by RefitSubmit.
    /// </summary>
    private string _refitPartID;
    /// <summary>
    /// Blocks ConfirmSubmit while a submit runs; ShowPet and UpgradeEffectEnd clear it.
    /// </summary>
    private bool _submitApi;
    private int _refitPartListCount;
    private bool _noEvolution;
    private bool _evolutionMeterialsRefresh;
    private bool _evolutionPreview;
    private string _evolutionPreviewPetID = string.Empty;
    private List<GameObject> _evolutionMeterials = new List<GameObject>();
    /// <summary>
    /// First evolution entry for the shown pet, set in ShowDetails.
    /// </summary>
    private SystemStruct.PetEvolution _evolutionTable;

	private List<float> _partList = new List<float>();
    
    /// <summary>
    /// 0, 1 or 2 from the server's "type" (normal, big, super); picks the Spine skin in
    /// UpgradeEffectLVUP.
    /// </summary>
    private int _upgradeLevelUpType;

    private int _upgradeCoins;
    /// <summary>
    /// Shown attack and HP including refit bonuses; ShowAddAni raises them tick by tick.
    /// </summary>
    private float _atk;
    private float _hp;
    /// <summary>
    /// Pending gains from the current picks; float so AddMath can split them into tenths.
    /// </summary>
    private float _addExp;
    private float _addAtk;
    private float _addHp;
    private int _addCost;
    private float _addLevel;

    private List<GameObject> _refitPartList = new List<GameObject>();
    private GameObject _currentRightPanel;

    /// <summary>
    /// False from the end of UpgradeSubmit until ShowAddAni finishes; it blocks tab clicks and new
    /// level-up picks.
    /// </summary>
    private bool CanPress;

    
    /// <summary>
    /// Replaces the shown model only when the model name changes. It falls back to a default
    /// prefab, moves it to the UI layer and strips "fx_"/"FX_" children. Children tagged
    /// HeavyWeapon are moved under the model root and placed with the pose UIClass lists for this
    /// model name. The model starts at y 0.07 and drops to zero after a 0.2 s delay.
    /// </summary>
    private void ShowModel(string pet_model)
    {
        
        if (_petModelName != pet_model)
        {
            _petModelName = pet_model;
            NGUITools.Destroy(_petModel);
        }
        else
        {
            return;
        }

        Debua.TORVEFEN("pet_model   " + pet_model);

       GameObject  model = NetworkResources.GetInstance().getPetModelPrefab(pet_model);
        
         if (model == null)
        {
            model = NetworkResources.GetInstance().getPetModelPrefab("YZ_ZD_000");
        }

         _petModel = NGUITools.AddChild(ModelObj, model);

        foreach (var item in _petModel.GetComponentsInChildren<Transform>() )
        {
            item.gameObject.layer = 5;

            if (item.name.Contains("fx_") || item.name.Contains("FX_"))
            {
                NGUITools.Destroy(item.gameObject);
            }else if(item.tag == "HeavyWeapon"){
                item.parent = _petModel.transform;
                // UIClass keeps parallel lists; the index of the matching model name selects the
                // position and rotation.
                for (int i = 0; i < UIClass.UIModelAnimationHeavy.Count; i++)
                {
                    if(UIClass.UIModelAnimationHeavy[i] == pet_model)
                    {
                        item.localPosition = UIClass.UIModelAnimationHeavyWeaponPOS[i];
                        item.localEulerAngles = UIClass.UIModelAnimationHeavyWeaponROT[i];
                    }
                }
            }
        }

        _petModel.transform.localPosition = new Vector3(0, 0.07f, 0);

        _petModel.transform.localEulerAngles = new Vector3(0, 176, 0);

        var _AnimatorController = UIClass.GetModelAnimatorName(pet_model);

        var _controller = Resources.Load("animator/" + _AnimatorController) as RuntimeAnimatorController;
        _petModel.GetComponent<Animator>().runtimeAnimatorController = _controller;
        _petModel.GetComponent<Animator>().SetInteger("state", 0);

        TweenPosition.Begin(_petModel, 0.5f, Vector3.zero).delay= 0.2f;

        var _tCBs = _petModel.AddComponent<UIEventListener>() as UIEventListener;
        _tCBs.onClick = ShowModleCharacter;
        ModelCheck _pModel = _petModel.AddComponent<ModelCheck>() as ModelCheck;
        _pModel.From = 1;
        _pModel.IsLittle = true;
    }

    /// <summary>
    /// A click on the model sets state 0, then 0.2 s later a random state 1 to 3 (the int
    /// Random.Range excludes its upper bound), then 0.1 s later state -2.
    /// </summary>
    private void ShowModleCharacter(GameObject pt)
    {
        MusicCtrl.PlayEffect("button");
        _petModel.GetComponent<Animator>().SetInteger("state", 0);
        Invoke("delayShowModle",0.2f); 
    }
    private void delayShowModle()
    {
        var _State = UnityEngine.Random.Range(1, 4);
        _petModel.GetComponent<Animator>().SetInteger("state", _State);

        Invoke("resetCurrentPetModle",0.1f);
    }
    private void resetCurrentPetModle()
    {
        _petModel.GetComponent<Animator>().SetInteger("state", -2);
    }

    /// <summary>
    /// OK handler of the high-star warning; it starts the upload without repeating the star check.
    /// </summary>
    private void ConfirmUpgradeSubmit(GameObject go)
    {
        if (_alert != null)
        {
            NGUITools.Destroy(_alert);
        }

        _panelChanging = true;

        NGUITools.SetActive(Guangsu,false);

        StartCoroutine("UpgradeSubmit");
    }

    /// <summary>
    /// Dispatches by button name. Upgrade needs at least one pick and enough coins for the cost
    /// label. Evolution needs max level, all materials and enough coins, plus a leadership check
    /// when the pet is in a team. Lock toggles the PlayerPrefs key.
    /// </summary>
    private void ConfirmSubmit(GameObject go)
    {
        if (_submitApi)
        {
            return;
        }

        switch (go.name)
        {
            case "upgrade":
                Debua.TORVEFEN(_selectPetList.Count);

                if (_selectPetList.Count > 0)
                {
                    // Parses the cost from UpgradeCoin's text, so the label must hold the plain
                    // number set by CaculateUpgradeExp.
                    if (int.Parse(PlayerConfig.UserBasic.user_coins) >= int.Parse(UpgradeCoin.text))
                    {
                        _panelChanging = true;

                        // Outside the tutorial, any pick above 3 stars asks for confirmation first
                        // and hands the upload to ConfirmUpgradeSubmit.
                        if (NewbieController.Instance == null)
                        {
                            foreach (var item in _selectPetList)
                            {
                            	var _sysPets = (SystemStruct.Pet) SystemConfig.PetTable[item.Pet.PetID];
								if (int.Parse(_sysPets.pet_star) > 3)
                                {
                                    _alert = AlertController.ErrorTwoBtn(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][19], ConfirmUpgradeSubmit ,null);
                                    _panelChanging = false;
                                    return;
                                }
                            }
                        }

                        _submitApi = true;
                        Debug.Log(">>>>>>>>>>>>>>>>>guansu");

                        NGUITools.SetActive(Guangsu, false);

                        StartCoroutine("UpgradeSubmit");
                    }
                    else
                    {
                        AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][16],null);
                        Debua.TORVEFEN("UpgradeSubmit cancel");
                    }
                }
                break;

            case "evolution":
                // Level and max_level are compared as strings, so both must use the same digits,
                // such as "30" and "30".
                if (_pet.Level == _sys_pet.max_level && _noEvolution == false && int.Parse( PlayerConfig.UserBasic.user_coins) >= int.Parse( _evolutionTable.coins_resume))
                {
                    if (PlayerConfig.UserPetAutoIDInTeam.Contains(_pet.AutoPetID))
                    {
						var _leg = new List<int>();

						var _teamNames = new List<string>();

						var _keys = new List<string>();

                        foreach (string str in PlayerConfig.UserPetTeamList.Keys)
                        {
                            _keys.Add(str);
                        }

                        // Team keys are sorted numerically so that _leg[i] holds the leadership
                        // total of the i-th team.
                        _keys.Sort(delegate(string val1, string val2) {
                            return int.Parse(val1).CompareTo(int.Parse(val2));
                        });

                        for (int i = 0; i < _keys.Count; i++)
                        {
                            int _petLeg = 0;

							var _pets = (List<PlayerStruct.PetTeam>) PlayerConfig.UserPetTeamList[_keys[i]];

							foreach (var item in _pets)
                            {
								var _forpet = (PlayerStruct.Pet) PlayerConfig.UserPetList[item.AutoPetID];

								var _forSys = (SystemStruct.Pet) SystemConfig.PetTable[_forpet.PetID];

                                _petLeg += int.Parse(_forSys.leadership);

                                if (_forpet.AutoPetID == _pet.AutoPetID)
                                {
                                    if (!_teamNames.Contains(_keys[i]))
                                    {
                                        _teamNames.Add(_keys[i]);
                                    }
                                }
                            }

                            _leg.Add(_petLeg);
                        }

                        if (_teamNames.Count > 0)
                        {
                            foreach (var item in _teamNames)
                            {
                                // Indexes _leg by team key minus one, which matches the sorted
                                // order when the keys run 1, 2, 3 without gaps.
                                var _currentTeam = _leg[int.Parse( item) - 1];

								var _curSys = int.Parse(_sys_pet.leadership);

								var _eleg = int.Parse( ((SystemStruct.Pet) SystemConfig.PetTable[_evolutionTable.target_pet_id]).leadership);

								var _maxLeg = int.Parse( ((SystemStruct.UserLevelProperty) SystemConfig.PlayerLevelTable[PlayerConfig.UserBasic.user_level]).MaxLeadership);

								// Evolution changes the team's leadership by target minus current.
								// With a team at 40, current 8, target 12 and a cap of 43: 40 + 4
								// = 44 > 43, so an alert shows and nothing is sent.
								if ((_currentTeam + (_eleg - _curSys)) > _maxLeg)
                                {
                                    AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][6],null);
                                    return;
                                }
                            }
                        }

                        _submitApi = true;
                        StartCoroutine("EvolutionSubmit");
                    }
                    else {
                        _submitApi = true;
                        StartCoroutine("EvolutionSubmit");
                    }
                }
                else {

                    // Only the first failing condition gets an alert, checked in the order level,
                    // materials, coins.
                    if(_pet.Level != _sys_pet.max_level) {
                        AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][17], null);
                    }
                    else if (_noEvolution)
                    {
                        AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][18], null);
                    }
                    else if (int.Parse(PlayerConfig.UserBasic.user_coins) < int.Parse(_evolutionTable.coins_resume))
                    {
                        AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][16],null);
                    }

                    Debua.TORVEFEN("EvolutionSubmit cancel");
                }
                break;
            case "lock":
                   
                    // The key is stored per user and pet; ShowDetails and UpgradeCreatePetIcon
                    // read the same key.
                    if (!PlayerPrefs.HasKey(PlayerConfig.UserID + _pet.AutoPetID))
                    {
                        PlayerPrefs.SetInt(PlayerConfig.UserID + _pet.AutoPetID, 1);
                        Lock.spriteName = "004_lock4";
                    }
                    else {
                        PlayerPrefs.DeleteKey(PlayerConfig.UserID + _pet.AutoPetID);
                        Lock.spriteName = "004_lock3";
                    }

                    Lock.MakePixelPerfect();
              
                break;
          
        }
    }

    /// <summary>
    /// Posts the upgraded pet and the comma-joined ids of the picks, then reloads basic data, pets
    /// and removed pets or items from the reply. It maps the reply "type" to _upgradeLevelUpType
    /// and starts the effect chain with CanPress off.
    /// </summary>
    public  IEnumerator UpgradeSubmit()
    {
        var _itemList = string.Empty;

        foreach (var item in _selectPetList)
        {
            _itemList += item.Pet.AutoPetID + ",";
        }

        // Drops the trailing comma: "12,15," becomes "12,15". ConfirmSubmit starts this only with
        // at least one pick.
        _itemList = _itemList.Remove(_itemList.Length - 1);

        var _upID = _pet.AutoPetID;


        var postString = "userid=" + PlayerConfig.UserID + "&upid=" + _upID + "&items=" + _itemList;

        var HttpParame = HttpClass.FilterPostString(BasicConfig.ClientBagApi + "/upgrade", postString);

        string requsetText = string.Empty;

        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0], value => requsetText = value , HttpParame[1]));
        Debua.TORVEFEN("Upgrade >>>>>>>>> " + requsetText);

        var getBackJson = HttpClass.WebReturnDelegate(requsetText , this , "UpgradeSubmit");

        // A null result from WebReturnDelegate ends the coroutine without updating data.
        if (getBackJson == null)
            yield break;

        LoadData.LoadBasic(getBackJson["basic"].Array);

        if (getBackJson.ContainsKey("pet") && getBackJson.GetArray("pet") != null)
        {
            LoadData.ReLoadPetList(getBackJson["pet"].Array);
        }

        if (getBackJson.ContainsKey("pet_remove") && getBackJson.GetArray("pet_remove") != null)
        {
            LoadData.RemovePetFromList(getBackJson["pet_remove"].Array);
        }
        if (getBackJson.ContainsKey("item_remove") && getBackJson.GetArray("item_remove") != null)
        {
            LoadData.RemoveResFromItemList(getBackJson["item_remove"].Array);
        }
        _upgradeLevelUpType = 0;

        if (getBackJson["type"].Str != "normal")
        {
            if(getBackJson["type"].Str == "big")
            {
                _upgradeLevelUpType = 1;
            }
            else if(getBackJson["type"].Str == "super")
            {
                _upgradeLevelUpType = 2;
            }
        }

        CanPress = false;

        UpgradeEffect();
    }

    /// <summary>
    /// Public way for other components to start the evolution request.
    /// </summary>
    public void StartEvolution()
    {
        StartCoroutine("EvolutionSubmit");
    }

    /// <summary>
    /// Posts the pet and evolution id, then reloads basic data, pets, removed pets and used items.
    /// Type "1" hands the animation to an EvolutionEffection panel given the old and new model ids
    /// and this controller; other types redraw at once through ShowPet.
    /// </summary>
    public IEnumerator EvolutionSubmit()
    {
        var postString = "userid=" + PlayerConfig.UserID + "&upid=" + _pet.AutoPetID + "&eid=" + _evolutionTable.evolution_id;

        var HttpParame = HttpClass.FilterPostString(BasicConfig.ClientBagApi + "/evolution", postString);

        string requsetText = string.Empty;

        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0], value => requsetText = value, HttpParame[1]));
        Debua.TORVEFEN("requsetText >>>>>>>>> " + requsetText);

        var getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "EvolutionSubmit");

        if (getBackJson == null)
            yield break;

        LoadData.LoadBasic(getBackJson["basic"].Array);

        if (getBackJson.ContainsKey("pet") && getBackJson.GetArray("pet") != null)
        {
            LoadData.ReLoadPetList(getBackJson["pet"].Array);
        }

        if (getBackJson.ContainsKey("pet_remove") && getBackJson.GetArray("pet_remove") != null)
        {
            LoadData.RemovePetFromList(getBackJson["pet_remove"].Array);
        }

        if (getBackJson.ContainsKey("item") && getBackJson.GetArray("item") != null)
        {
            LoadData.RemoveResFromItemList(getBackJson["item"].Array);
        }

        if(_evolutionTable.type == "1"){
            SystemStruct.Pet res = (SystemStruct.Pet)SystemConfig.PetTable[_evolutionTable.target_pet_id];
            GameObject ShowJinHUa = NGUITools.AddChild(GameObject.FindWithTag("UIParent"), NetworkResources.GetInstance().UIBundle.Load("EvolutionEffection") as GameObject);
            ShowJinHUa.transform.localPosition = new Vector3(0, 0, -1500);

            UIEvolutionEffection effectionDetail = ShowJinHUa.GetComponent<UIEvolutionEffection>();
            effectionDetail.Petprotery = this;
            effectionDetail.AutoPetID = _pet.AutoPetID;
            effectionDetail.InitialPetModleID = _sys_pet.pet_model;

            effectionDetail.EvolutedPetModleID = res.pet_model;
            effectionDetail.EvolutedPetID = res.pet_id;
            effectionDetail.ISFly = _sys_pet.is_flyer;

            effectionDetail.generateEvoedPetModle(effectionDetail.InitialPetModleID);

        }else{
            ShowPet();
        }
    }

    /// <summary>
    /// Redraws with refresh, rebuilds through Btn[3], releases _submitApi and advances the
    /// tutorial.
    /// </summary>
    public void ShowPet()
    {
        ShowDetails(true);
        ClickEvent(Btn[3]);
        _submitApi = false;
        Debug.Log("ssss");
        NewbieCallback();
    }

    /// <summary>
    /// Posts the chosen part id for the current pet, reloads pets, items and refit lists, then
    /// redraws and rebuilds through Btn[3].
    /// </summary>
    public IEnumerator RefitSubmit()
    {
        var postString = "userid=" + PlayerConfig.UserID + "&upid=" + _pet.AutoPetID + "&rid=" + _refitPartID;

        var HttpParame = HttpClass.FilterPostString(BasicConfig.ClientBagApi + "/refit", postString);

        string requsetText = string.Empty;

        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0], value => requsetText = value, HttpParame[1]));
        Debua.TORVEFEN("Refit >>>>>> " + requsetText);

        var getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "RefitSubmit");

        if (getBackJson == null)
            yield break;

        if (getBackJson.ContainsKey("pet") && getBackJson.GetArray("pet") != null)
        {
            LoadData.ReLoadPetList(getBackJson["pet"].Array);
        }

        if (getBackJson.ContainsKey("item") && getBackJson.GetArray("item") != null)
        {
            LoadData.RemoveResFromItemList(getBackJson["item"].Array);
        }

        if (getBackJson.ContainsKey("refit_part") && getBackJson.GetArray("refit_part") != null)
        {
            LoadData.ReLoadRefitList(getBackJson["refit_part"].Array);
        }

        ShowDetails(true);

        ClickEvent(Btn[3]);
    }

    /// <summary>
    /// Stores the tutorial step and places a hand pointer over that step's target; tapping it calls
    /// NewbieClickEvent. The SelectHaLuo step needs icon 0, and the two tree steps need
    /// _evolutionTreeModeList entries 1 and 3 to exist.
    /// </summary>
    public void NewbieApi(SystemStruct.NewbieState state)
    {
       

        _currentNewbieState = state;

        var _root = GameObject.FindGameObjectWithTag("UIParent");

        switch (state)
        {
            case SystemStruct.NewbieState.ForcedLevelUp:
                AlertController.NewbieHand(Btn[0].transform.position, false, false, _root, NewbieClickEvent);
                break;
            case SystemStruct.NewbieState.SelectHaLuo:
                AlertController.NewbieHand(_petIconList[0].transform.position, false, false, _root, NewbieClickEvent);

                break;
            case SystemStruct.NewbieState.LevelUpSubmit:

                AlertController.NewbieHand(ConfirmUpgrade.transform.position, false, false, _root, NewbieClickEvent);

                break;
            case SystemStruct.NewbieState.ForcedEvolution:
                AlertController.NewbieHand(Btn[1].transform.position, false, false, _root, NewbieClickEvent);
                break;
            case SystemStruct.NewbieState.SelectHaLuoTarget:
                AlertController.NewbieHand(_evolutionTreeModeList[3].transform.position + new Vector3(0, 0.3f, -1), false, false, _root, NewbieClickEvent);
                break;
            case SystemStruct.NewbieState.SelectTarget:
                AlertController.NewbieHand(_evolutionTreeModeList[1].transform.position + new Vector3(0, 0.3f, -1), false, false, _root, NewbieClickEvent);
                break;
            case SystemStruct.NewbieState.ForcedEvolutionSubmit:
                AlertController.NewbieHand(ConfirmEvolution.transform.position, false, false, _root, NewbieClickEvent);
                break;
            case SystemStruct.NewbieState.ForcedCloseProperty:
                AlertController.NewbieHand(CloseBtn.transform.position, false, false, _root, NewbieClickEvent);
                break;
        }
    }
    
    /// <summary>
    /// Hides every pick badge, empties the selection, zeroes the attack/HP/exp gains and restores
    /// all 10 slots.
    /// </summary>
    private void CleanData()
    {
        if (_selectPetList.Count > 0)
        {
            foreach (var item in _selectPetList)
            {
                NGUITools.SetActive(item.Number, false);
            }
        }

        _selectPetList.Clear();
        _addExp = 0;
        _addAtk = 0;
        _addHp = 0;
       

        _selectTotalPetNum = 10;
    }

    /// <summary>
    /// Does the action of the stored tutorial step. Steps that switch tabs or pick an icon advance
    /// the tutorial after a delay so the switch can settle; the submit, tree and close steps
    /// advance it through their own paths.
    /// </summary>
    public void NewbieClickEvent()
    {
        switch (_currentNewbieState)
        {
            case SystemStruct.NewbieState.ForcedLevelUp:
                ClickEvent(Btn[0]);
                Invoke("NewbieCallback", 1f);
                break;
            case SystemStruct.NewbieState.SelectHaLuo:
                SelectUpgradePetEvent(_petIconList[0]);
                Invoke("NewbieCallback",0.2F);

                break;
            case SystemStruct.NewbieState.LevelUpSubmit:
                ConfirmSubmit(ConfirmUpgrade.gameObject);
                break;
            case SystemStruct.NewbieState.ForcedEvolution:
                ClickEvent(Btn[1]);
                Invoke("NewbieCallback", 1f);
                break;
            case SystemStruct.NewbieState.SelectHaLuoTarget:
                EvolutionTreeClickModel(EvolutionTreeSprite[3].gameObject);
                break;
            case SystemStruct.NewbieState.SelectTarget:
                EvolutionTreeClickModel(EvolutionTreeSprite[1].gameObject);
                break;
            case SystemStruct.NewbieState.ForcedEvolutionSubmit:
                ConfirmSubmit(ConfirmEvolution.gameObject);
                break;
            case SystemStruct.NewbieState.ForcedCloseProperty:
                CloseEvent(CloseBtn);
                break;
        }
    }

    private void NewbieCallback()
    {
        if (NewbieController.Instance != null)
        {
            NewbieController.Instance.Callback();
        }
    }

    /// <summary>
    /// Returns true to block. With no tutorial it always returns false. During a tutorial only the
    /// button the current step expects passes: in ForcedLevelUp, "upgrade" passes and "details" is
    /// blocked, and any name not listed is blocked.
    /// </summary>
    private bool NewbieStateCheck(string btnName)
    {
        bool _State = true;

        if (NewbieController.Instance != null)
        {
            switch (btnName)
            {
                case "close":
                    if (_currentNewbieState == SystemStruct.NewbieState.ForcedCloseProperty)
                    {
                        _State =false;
                    }
                    break;
                case "upgrade":
                    if (_currentNewbieState == SystemStruct.NewbieState.ForcedLevelUp)
                    {
                        _State = false;
                    }
                    break;
                case "evolution":
                    if (_currentNewbieState == SystemStruct.NewbieState.ForcedEvolution )
                    {
                        _State = false;
                    }
                    break;
                case "details":
                    if (_currentNewbieState == SystemStruct.NewbieState.SelectTarget || _currentNewbieState == SystemStruct.NewbieState.SelectHaLuoTarget )
                    {
                        _State = false;
                    }
                    break;
            }
        }
        else {
            _State = false;
        }

        return _State;
    }

    /// <summary>
    /// Picks up to 10 unpicked icons whose pet shares the main property, in list order. It stops
    /// early once a pick hits the level cap (_quickQuery false). Only icons already created are
    /// used.
    /// </summary>
    private void QuickQuery(GameObject go)
    {
        var _count = 0;
        _quickQuery = true;

        if (_petList.Count > 0)
        {
            for (var i =0;i < _petList.Count; i++)
            {
                var _tmpPets = _petList[i];

                if (_tmpPets.sys_pet.main_property == _sys_pet.main_property )
                {
                    if (_petIconList.Count > i)
                    {
                        var _sc = _petIconList[i].GetComponent<PetPropertyUpgradeClass>();

                       if (!_selectPetList.Contains(_sc))
                        { 
                            _count += 1;
                            SelectUpgradePetEvent(_petIconList[i],false);

                            if (_count >= 10)
                            {
                                return;
                            }

                            if(!_quickQuery)
                                return;
                        }
                    }
                }

               

            }
        }

    }

    /// <summary>
    /// Slides the right panel out, hides the menus but not the model, and turns the model to 180
    /// degrees. The effect shows at 0.5 s and UpgradeEffectEnd runs at 2 s.
    /// </summary>
    private void UpgradeEffect()
    {
        TweenPosition.Begin(_currentRightPanel, 0.5f, new Vector3(600, 0, 0));

        MenuShowHide(false,true);

        TweenRotation.Begin(_petModel, 0.5f, Quaternion.Euler(new Vector3(0, 180, 0)));

        Invoke("UpgradeEffectShow", 0.5f);

        Invoke("UpgradeEffectEnd", 2f);
    }

    /// <summary>
    /// Shows the effect, plays state 4 and raises the model slightly over 1 s.
    /// </summary>
    private void UpgradeEffectShow()
    {
        NGUITools.SetActive(UpgradeFX, true);

        _petModel.GetComponent<Animator>().SetInteger("state", 4);

        TweenPosition.Begin(_petModel, 1f, new Vector3(0, 0.02f, 0));
    }

    private void UpgradeEffectModelAnimation()
    {
        _petModel.GetComponent<Animator>().SetInteger("state", 4);
        TweenPosition.Begin(_petModel, 1f, new Vector3(0,0.02f, 0));
    }

    /// <summary>
    /// Plays state 5, then shows the result title.
    /// </summary>
    private void resetAnmator()
    {
        _petModel.GetComponent<Animator>().SetInteger("state", 5);
        UpgradeEffectLVUP();
    }

    private GameObject tscg;
    private SkeletonAnimation skeletonAnimation;
    /// <summary>
    /// Spawns the language-specific Spine title at the root, with no parent, so CloseEvent has to
    /// destroy it separately. It picks the skin and animation from _upgradeLevelUpType and destroys
    /// itself 0.5 s after the animation ends.
    /// </summary>
    private void UpgradeEffectLVUP()
    {
        tscg = NGUITools.AddChild(null, Resources.Load("Spine2D"+UIClass.LanguangType.ToString()+"/shengjichenggong") as GameObject);

        skeletonAnimation = tscg.transform.GetChild(0).GetComponent<SkeletonAnimation>();

        skeletonAnimation.skeleton.SetSlotsToSetupPose();

        switch (_upgradeLevelUpType)
        {
            case 0:
                skeletonAnimation.skeleton.SetSkin("tunshi");
                skeletonAnimation.state.SetAnimation(0, "tunshi", false);
                break;
            case 1:
                skeletonAnimation.skeleton.SetSkin("dachengong");
                skeletonAnimation.state.SetAnimation(0, "dachengong", false);
                break;
            case 2:
                skeletonAnimation.skeleton.SetSkin("chaochenggong");
                skeletonAnimation.state.SetAnimation(0, "chaochenggong", false);
                break;
        }

        skeletonAnimation.state.End += delegate (Spine.AnimationState state, int trackIndex) {
            if (tscg != null)
            {
                Invoke("DeleteTSCGTitle", 0.5f);
            }
        };
    }

    private void DeleteTSCGTitle()
    {
        Destroy(tscg);
    }

    /// <summary>
    /// Returns the model, starts the stat count-up and marks the feeding list for a rebuild with
    /// the reloaded pets. It clears _panelChanging before calling ClickEvent so that guard does not
    /// block it, and releases _submitApi.
    /// </summary>
    private void UpgradeEffectEnd()
    {
        Invoke("resetAnmator", 0.5f);
        TweenPosition.Begin(_petModel, 0.5f,Vector3.zero);
        TweenRotation.Begin(_petModel, 0.5f, Quaternion.Euler(new Vector3(0, 176, 0)));

        AddMath();

        _panelChanging = false;

        ClickEvent(Btn[3]);

        _upgradeListRefresh = true;

        Invoke("ShowGuangsu",0.5f);
        _submitApi = false;

        NGUITools.SetActive(UpgradeFX, false);
    }

    private void ShowGuangsu(){
        NGUITools.SetActive(Guangsu, true);
    }

    /// <summary>
    /// Splits each gain into ten equal steps and ticks ShowAddAni every 0.1 s after 1 s: +250 HP
    /// adds 25 per tick for 10 ticks.
    /// </summary>
    private void AddMath()
    {
        HpAddTime = _addHp / 10f;
        LevelAddTime = _addLevel / 10f;
        AtkAddTime = _addAtk / 10f;
        ExpAddTime = _addExp / 10f;

        times = 0;
        Debug.Log("hp=" + HpAddTime);
        Debug.Log("level=" + LevelAddTime);
        Debug.Log("atk=" + AtkAddTime);
        Debug.Log("exp=" + ExpAddTime);

        InvokeRepeating("ShowAddAni", 1f, 0.1f);
    }

    /// <summary>
    /// Per-tick steps computed by AddMath.
    /// </summary>
    private float HpAddTime;
    private float LevelAddTime;
    private float AtkAddTime;
    private float ExpAddTime;

    /// <summary>
    /// Sum of exp needs across the levels walked in CaculateUpgradeExp.
    /// </summary>
    private int _needExpAll;

    /// <summary>
    /// Moves one step of each gain into the shown values. Level and Exp are drawn as base + step x
    /// ticks. The run ends when _addHp reaches 0 or less, so with no HP gain it ends on the first
    /// tick.
    /// </summary>
    private void ShowAddAni()
    {
            _addHp -= HpAddTime;
            _addLevel -= LevelAddTime;
            _addAtk -= AtkAddTime;
            _addExp -= ExpAddTime;

                _hp += HpAddTime;
                _atk += AtkAddTime;
        times++;

        var _addPlus = string.Empty;

        if (int.Parse(_pet.HpAdded) > 0)
        {
            _addPlus = "+" + _pet.HpAdded;
        }
        HP.text = ((int)_hp).ToString() + _addPlus + " [00ff00](+" + ((int)_addHp).ToString() + ")[-] ";

        LV.text = "Lv" + ((int)(float.Parse(_pet.Level) + LevelAddTime*times)).ToString() + " [00ff00](+" +((int)_addLevel ).ToString()+ ")[-] /" + _sys_pet.max_level;

        _addPlus = string.Empty;

        if (int.Parse(_pet.AtkAdded) > 0)
        {
            _addPlus = "+" + _pet.AtkAdded;
        }

        ATK.text = "(" + ((int)_atk).ToString() + _addPlus + " [00ff00](+" + ((int)_addAtk).ToString() + ")[-] ) x " + ((int)(float.Parse(_sys_pet.attack_times, System.Globalization.CultureInfo.InvariantCulture) + _partList[2]));


        Exp.text = ((int)(float.Parse(_pet.Exp) + ExpAddTime*times)).ToString() + " [00ff00](+" + ((int)_addExp).ToString() + ")[-] /" + _needExpAll;

        // Done: goes back to the property or upgrade tab through ChangeRightPanel directly,
        // bypassing ClickEvent's guards. It restores the menus, redraws from the reloaded data,
        // reopens input, clears picks, advances the tutorial and stops the repeat.
        if (_addHp <= 0)
        {
            if(_upgradeType == 2){
                ChangeRightPanel(Btn[2]);
            } else {
                ChangeRightPanel(Btn[0]);
            }
            MenuShowHide(true, true);

            ShowDetails(true);

            CanPress = true;

            CleanData();
            NewbieCallback();

            CancelInvoke("ShowAddAni");
        }
    }

    /// <summary>
    /// Tick counter, reset to 0 by AddMath.
    /// </summary>
    private int times;
}
