using UnityEngine;

/// <summary>
/// Drives one pet icon. SetPetInfo fills the sprites and labels from the pet's table entry, and the
/// press and click handlers open a PetPropertyPanel for the pet on a long press or a click.
/// </summary>
public class UIPetIcon : MonoBehaviour {
	
	
	public UnityEngine.GameObject RedTag;
	public UISprite LockStation;
	public UISprite Icon;
	public UISprite IconBG;
	public UISprite Border;
	public UISprite PetStar;
	public UILabel PetLevel;
	public UILabel PetProp;
	public UISprite MainProp;
	public UISprite SecdProp;
	public UnityEngine.GameObject State;
	public UISprite TuPoLevel;
	public UISprite TuPoBorder;
	public UnityEngine.GameObject PetType;
	public UIEventListener PressEventHandle;
	/// <summary>
	/// SetPetInfo does nothing while AutoPetID is null. Set Pet before calling it.
	/// </summary>
	public PlayerStruct.Pet Pet;
	public bool OpenClick;
	public OtherClick OtherOnClick;
	public bool ShowRed;
	public bool ClearStateAndLock;
	public bool DisablePressAction;
	public bool newPetAction;
	/// <summary>
	/// With 2 the label shows an attack value, and with 3 an hp value, in place of the star. Any
	/// other value shows the star.
	/// </summary>
	public int SortType=1;
	public float ShowLevelAndStarAnimationTime = 2;
	
	
	
	/// <summary>
	/// Blocks new presses until activeEventAction runs, UIClass.EventGap seconds after a press.
	/// </summary>
	private bool eventAction = true;
	/// <summary>
	/// Set on press-down and cleared on release, multi-touch or a click. The delayed showPetDetail
	/// opens the panel through this flag only if it is still true, so a short tap does not count as
	/// a long press.
	/// </summary>
	private bool pressAction = false;
	/// <summary>
	/// Set when a panel opens and cleared 0.5 s later. It also swallows the click that follows a
	/// long press that already opened the panel.
	/// </summary>
	private bool showPetAction = false;
	
	public bool ShowPetType = false;
	
	public bool ShowLevelAndStarAnimation;
	
	private int showAnimationStep = 1;
	
	/// <summary>
	/// Keeps repeated SetPetInfo calls from starting a second animation loop.
	/// </summary>
	private bool animationStep = false;
	
	void Start () {
		
		if(PressEventHandle!=null && !DisablePressAction){
			
			PressEventHandle.onPress = DetailEventHandleFunction;
		}
		
		// The loop's first step fades the label out, so the label starts visible and the star
		// hidden.
		if(ShowLevelAndStarAnimation){
			NGUITools.SetActive(PetStar.gameObject,false);
			NGUITools.SetActive(PetProp.gameObject,true);
		}
			
	}
	
	public  bool NeedColider = false;
	
	public void SetPetInfo(){
		
		if(Pet.AutoPetID!=null){
			
			SystemStruct.Pet sys_pet = (SystemStruct.Pet)SystemConfig.PetTable[Pet.PetID];
			if(PetLevel==null)
				PetLevel = transform.FindChild("level").GetComponent<UILabel>();
			PetLevel.text = Pet.Level;
			Icon.spriteName = sys_pet.pet_icon;
			Border.spriteName = GlobalPetsController.GetCurrentFrameName(sys_pet.pet_star);
			// int.Parse throws on a non-numeric pet_type. Any value above 1 shows the PetType
			// marker.
			if(int.Parse(sys_pet.pet_type)>1)
			{
				ShowPetType = true;
			}
			else
				ShowPetType = false;
			NGUITools.SetActive(PetType,ShowPetType);
			
			PetStar.spriteName = GlobalPetsController.GetCurrentStar(sys_pet.pet_star);
			
			PetStar.MakePixelPerfect();
			
			_setPropLabel(sys_pet);

			
			if(ShowLevelAndStarAnimation){
				if(!animationStep){
					animationStep = true;
					Invoke("_setLeveAndStar",this.ShowLevelAndStarAnimationTime);
				}
				
			}
			else{
				// When the animation is off, SortType picks which of the two is shown.
				if(this.SortType!=2 && this.SortType!=3)
				{
					NGUITools.SetActive(PetStar.gameObject,true);
					NGUITools.SetActive(PetProp.gameObject,false);
				}
				else{
					NGUITools.SetActive(PetStar.gameObject,false);
					NGUITools.SetActive(PetProp.gameObject,true);
				}
			}
			

				
			
			
			MainProp.spriteName = GlobalPetsController.GetCurrentMainPropName(sys_pet.main_property);
			// The sprite name is built by concatenation. For example, a main_property of "3" gives
			// "avatar_bg3".
			IconBG.spriteName = "avatar_bg"+sys_pet.main_property;
			if(sys_pet.secondary_property!="0"){
				NGUITools.SetActive(SecdProp.gameObject,true);
				SecdProp.spriteName =GlobalPetsController.GetCurrentSecondPropName(sys_pet.secondary_property);
			}
			else{
				NGUITools.SetActive(SecdProp.gameObject,false);
			}

			if(sys_pet.added_level!="0"){
				NGUITools.SetActive(TuPoBorder.gameObject,true);
				NGUITools.SetActive(TuPoLevel.gameObject,true);
				// An added_level of "2" gives the sprite "004_shuzi2". "0" hides both the level
				// and its border.
				TuPoLevel.spriteName = "004_shuzi"+sys_pet.added_level;
			}
			else{
				NGUITools.SetActive(TuPoBorder.gameObject,false);
				NGUITools.SetActive(TuPoLevel.gameObject,false);
			}
			
			bool activeColider = false;
			
			if(OpenClick && !DisablePressAction){
				activeColider = true;
				PressEventHandle.onClick = onClickEventHandle;
				
			}
			else{
				PressEventHandle.onClick = null;
			}
			
			// The collider stays enabled when press handling is on or NeedColider is set, even if
			// clicks are off.
			if(!DisablePressAction || NeedColider){
				
				activeColider = true;
			}
			
			if(activeColider){
				
				gameObject.collider.enabled = true;
				
			}
			else
			{
				gameObject.collider.enabled = false;
			}
			
			
			
			NGUITools.SetActive(RedTag,this.ShowRed);
			
			if(this.ClearStateAndLock){
				NGUITools.SetActive(LockStation.gameObject,false);
				NGUITools.SetActive(State,false);
			}
			else{
				
				// A true result hides the lock sprite, and a false result shows it.
				if(GlobalPetsController.setCurrentPetLockStation(Pet.AutoPetID, null))
				{
					NGUITools.SetActive(LockStation.gameObject,false);
				}
				else{
						
					NGUITools.SetActive(LockStation.gameObject,true);
				}
			
				_setFreeStation();
				
			}
			
			
			
		}
		
	}
	
	
	public delegate void OtherClick(UnityEngine.GameObject go);
	
	
	
	void onClickEventHandle(UnityEngine.GameObject go){
		
		MusicCtrl.PlayEffect("button");
		// The first click after a panel opens only resets the flag and does not fire OtherOnClick.
		if(showPetAction){
			showPetAction = false;
			return;
		}
		else{
			pressAction = false;
			
			if(OtherOnClick!=null)
				OtherOnClick(go);
			else
				showPetDetail();
		}
		
	}
	
	void DetailEventHandleFunction(UnityEngine.GameObject pt,bool press){

		
		// Multi-touch and presses inside the gap cancel any pending long press.
		if(eventAction && Input.touchCount<2){
			if(press){
				pressAction = true;	
				eventAction = false;
				Invoke("activeEventAction",UIClass.EventGap);
				// showPetDetail runs after PressEventTime. A release before then clears
				// pressAction, so the panel opens only if the pet is clickable with no
				// OtherOnClick.
				Invoke("showPetDetail",UIClass.PressEventTime);
				
			}
			else
			{
				pressAction = false;	
			}
		}
		else{
			pressAction = false;
		}

	}
	
	
	void activeEventAction(){
		eventAction = true;
		
	}
	void showPetDetail(){
		
		// Newbie states 4 and 8 suppress the panel entirely.
		if(PlayerConfig.UserBasic.newbie_state==4 || PlayerConfig.UserBasic.newbie_state==8)
		{
			return;
		}
	
		if(!showPetAction && (pressAction || (OpenClick && OtherOnClick==null))){
			showPetAction = true;
			GameObject mp = NetworkResources.GetInstance().UIBundle.Load("PetPropertyPanel") as GameObject;
			GameObject go = NGUITools.AddChild(GameObject.FindWithTag("UIParent"),mp);
			// Owned pets are looked up by AutoPetID. With newPetAction set, the panel previews the
			// species by PetID.
			if(!this.newPetAction){
				Debug.Log("sss");
				go.GetComponent<PetPropertyController>().PetAutoID = Pet.AutoPetID;
			}
			else{
				go.GetComponent<PetPropertyController>().PetID = Pet.PetID;
				go.GetComponent<PetPropertyController>().IsPreview = true;
			}
			
			
			
			// Blocks a second panel for 0.5 s.
			Invoke("setShowPetAction",0.5f);
		}
		
		
	}
	
	
	void setShowPetAction(){
		
		showPetAction = false;
		
	}
	
	void _setPropLabel(SystemStruct.Pet sys_pet){

		switch(this.SortType){
		
		case 2:
			// The displayed attack is CaculateValue multiplied by attack_times. For example, a
			// result of 100 with attack_times "3" shows 300.
			PetProp.text = (PlayerConfig.CaculateValue(sys_pet.attack_factor_a,sys_pet.attack_factor_b,sys_pet.attack_factor_c,Pet.Level)*int.Parse(sys_pet.attack_times)).ToString();
			break;
		case 3:
			PetProp.text = PlayerConfig.CaculateValue(sys_pet.hp_factor_a,sys_pet.hp_factor_b,sys_pet.hp_factor_c,Pet.Level).ToString();
			break;
		// Other sort types leave the label text unchanged.
		default:
			break;
			
		}
		
		
	
	}
	
	void _setLeveAndStar(){
		
		// Each step schedules the next. The cycle is: label fades out (0.5 s), star fades in and
		// holds (2 s), star fades out (0.5 s), label fades in and holds (2 s). That is 5 s per
		// cycle, and it repeats.
		switch(showAnimationStep){
		
		case 1:
			if(!PetProp.gameObject.activeSelf){
				NGUITools.SetActive(PetProp.gameObject,true);
			}
			TweenAlpha.Begin(PetProp.gameObject,0.5f,0);
			Invoke("_setLeveAndStar",0.5f);
			break;
		case 2:
			if(!PetStar.gameObject.activeSelf){
				NGUITools.SetActive(PetStar.gameObject,true); 
			}
			TweenAlpha.Begin(PetStar.gameObject,0.5f,1);
			Invoke("_setLeveAndStar",2);
			break;
		case 3:
			TweenAlpha.Begin(PetStar.gameObject,0.5f,0);
			Invoke("_setLeveAndStar",0.5f);
			break;
		case 4:
			TweenAlpha.Begin(PetProp.gameObject,0.5f,1);
			Invoke("_setLeveAndStar",2);
			break;
		
		}
		
		// The step advances after scheduling, so the pending call reads the next step. After 4 it
		// wraps to 1.
		showAnimationStep++;
		if(showAnimationStep>4){
		
			showAnimationStep = 1;
		}
		
	}
	
	void _setFreeStation(){
		
		// This only ever shows State. An icon reused for a pet outside any team keeps its earlier
		// state.
		if(_checkPetInTeam()){
			State.SetActive(true);
			this.Invoke("TeamStateAnimation",0.5f);
		}
		
		
	}
	
	
	void TeamStateAnimation(){
		
		// Without a child there is nothing to pulse.
		if(State.transform.childCount==0){
			return;
		}
			TweenAlpha tta =  TweenAlpha.Begin(State.transform.GetChild(0).gameObject,1,0);
			tta.from = 1;
			tta.to = 0;
			// The first child's alpha swings between 1 and 0, one second each way.
			tta.style = UITweener.Style.PingPong;
	}
	
	private bool _checkPetInTeam(){
		
		
		// Scans every member of every team and returns on the first AutoPetID match.
		foreach(System.Collections.Generic.List<PlayerStruct.PetTeam> pets in PlayerConfig.UserPetTeamList.Values){
			
			foreach(PlayerStruct.PetTeam pt in pets){
				
				
				
				if(pt.AutoPetID==Pet.AutoPetID)
					return true;
			}
			
			
		}
		return false;
	}
	
}
