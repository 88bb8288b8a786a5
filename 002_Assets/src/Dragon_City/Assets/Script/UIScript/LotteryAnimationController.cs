/*
 * Plays the result sequence of a lottery draw and offers a repeat draw. ShowAnimation spawns a
 * Spine animation and a background overlay; when the Spine track ends, ShowLight spawns a light
 * effect and, 0.5 s later, starts ShowGetItems. ShowGetItems places one drawn item every 0.2 s and
 * then hands off to LotteryController.Instance.ShowCurrentNewPetDetail. A separate timed chain of
 * Invoke calls, starting at activeCoinsAnim, swaps machine sprites and toggles tweens, and it also
 * ends in ShowGetItems. Start sets the machine sprite and wires the close and repeat buttons. The
 * repeat button checks tickets or the currency balance, then either calls LotteryActionEvent and
 * destroys this object or opens an alert.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using static PlayerStruct;
using static SystemStruct;

public class LotteryAnimationController : MonoBehaviour
{

	public GameObject NiudanStarShinee;                     //扭蛋开的时候的星星
	public GameObject MachineShinee;                        //扭蛋Shine
	public GameObject MachineCircle;                        //扭蛋金色Circle
	public GameObject MachineObj;						    //换装前的牛蛋机械
	public Animation MachineAnim;							//换装前的牛蛋动画
	public TweenRotation TurnAroundBon;						//转牛蛋机器
	public TweenRotation TurnAroundBon2;                    //转牛蛋机器 (2)
	public GameObject BonsFrame;                            //转牛蛋机器(骨头)
	public GameObject BonsFrame2;                           //转牛蛋机器(骨头) (2)

	public GameObject CoinsIcon;							//牛蛋币图标
	public TweenRotation ShineeIcon;						//牛蛋币闪光 
	public TweenRotation TurnKey;							//转牛蛋机器的钥匙

	public TweenScale NiuDanAnim;							//从牛蛋机掉下来的牛蛋机
	public GameObject NiuDanOpen;							//打开牛蛋机
	public Animation NiudanOpenAnim;						//牛蛋机打开时的后门动画
	public GameObject NiuDanCircle;							//牛蛋机的光环
	public UISprite NiuDanYanhua;							//牛蛋机的烟花

	public Transform AwardTrans;							//抽到宠物的transform位置
	public UIEventListener CloseAnimationShow;              //关闭动画显示
	public GameObject LotteryInfoPanel;						//抽奖信息面板
	public UISprite LotterySprite;							//抽奖类型图标
	public UILabel LotteryValue;							//抽奖当前价格
	public UIEventListener LotteryEvent;					//消费抽奖的按钮
	public ChangeLanguageTypeSp01 spTitle;                  //标题

	/// <summary>
	/// Index into UIClass.shilianchouGetList of the next item ShowGetItems will place. It only ever
	/// increases.
	/// </summary>
	private int currentAwardIndex;                          //当前牛蛋的索引
	/// <summary>
	/// Set to true while a click is being debounced. activeEventAction clears it UIClass.EventGap
	/// seconds later, and both button handlers ignore clicks until then.
	/// </summary>
	private bool eventAction;                               //控制双击
	/// <summary>
	/// Selects the branch in SetTitleSP and LotteryEventFunction: 1, 2 or 3. SetTitleSP treats any
	/// other value like its last branch, while LotteryEventFunction does nothing for it.
	/// </summary>
	private int LotteryType;								//是初次摇奖还是再次摇奖
	/// <summary>
	/// The value 1 takes the single-draw path. Every other value takes the ten-draw path.
	/// </summary>
	private int LotterYCount;								//消费类型
	/// <summary>
	/// Holds the ticket confirmation alert so that ShowUseJuan can destroy it.
	/// </summary>
	private	GameObject AllTk;								//所有提示框

	private GameObject NiuDanAnimationBG;					//放大的遮罩
	private GameObject ShowNiuDanAnimation;					//扭蛋震动画面预设
	private GameObject NiuDanLight;							//扭蛋光环预设

	public float ActiveAnimation = 0.2f;					//动画时间
	public float AnimationTime = 0.2f;	                    //动画时间
	/// <summary>
	/// Frame counter for the firework sprite. It runs from 1 to 6 and is never reset, so a second
	/// pass of showNiuDanOpenYanhuaAnim skips straight to its final step.
	/// </summary>
	private int niudanTurnPos = 1;
	/// <summary>
	/// Grid origin for the drawn items, which are laid out in rows of five. For example, index 7
	/// goes to column 2, row 1, which is (-300+2*150, 65+1*(-130)) = (0, -65).
	/// </summary>
	private Vector3 initialPostion = new Vector3(-300, 0f, 0f);	//第一个宠物的位置
	private float xGap = 150;                                   //牛蛋动物之间的x坐标间隔
	private float yGap = -130;                                  //牛蛋动物之间的y坐标间隔

	/// <summary>
	/// Entry point for the result display: it stores type and count, sets the title sprites and
	/// spawns the Spine prefab. A type of 2 loads a different prefab folder entry.
	/// </summary>
	public void ShowAnimation (int type, int count)
	{
		LotteryType = type;
		LotterYCount = count;
		SetTitleSP ();
		if (LotteryType == 2) {
			ShowNiuDanAnimation = NGUITools.AddChild (MusicController.Instance.gameObject, Resources.Load ("Spine2D" + UIClass.LanguangType + "/JinBiNiuDanAnimation") as GameObject);
		} else {
			ShowNiuDanAnimation = NGUITools.AddChild (MusicController.Instance.gameObject, Resources.Load ("Spine2D" + UIClass.LanguangType + "/NiuDanAnimation") as GameObject);
		}
		// The Spine object is parented under MusicController's object and placed at x 1500, not
		// under the UI parent the overlay uses.
		ShowNiuDanAnimation.transform.localPosition = new Vector3 (1500, 0f, -500);
		NiuDanAnimationBG = NGUITools.AddChild (GameObject.FindWithTag ("UIParent"), NetworkResources.GetInstance ().UIBundle.Load ("OpenBoxBg") as GameObject);
		NiuDanAnimationBG.transform.localPosition = Vector3.zero;
		// When the first child's Spine animation track ends, ShowLight runs, and that is what
		// starts the reward layout.
		ShowNiuDanAnimation.transform.GetChild (0).GetComponent<SkeletonAnimation> ().state.End += delegate(Spine.AnimationState state, int trackIndex) {
			ShowLight ();
		};
	}

	void ShowLight ()
	{
		NiuDanLight = NGUITools.AddChild (MusicController.Instance.gameObject, Resources.Load ("Spine2D" + UIClass.LanguangType + "/NiuDanLightAnimation") as GameObject);
		NiuDanLight.transform.localPosition = new Vector3 (1500, 0f, 0f);
		// Invoke resolves the method by its string name, so renaming ShowGetItems would silently
		// break this step.
		Invoke ("ShowGetItems", 0.5f);
	}

	//设置标题
	public void SetTitleSP ()
	{
		// The repeat button's first child carries the language-aware label sprite. Both it and the
		// title are set from the type/count pair below.
		ChangeLanguageTypeSp01 txtShowItem = LotteryEvent.transform.GetChild (0).GetComponent<ChangeLanguageTypeSp01> ();
		if (LotteryType == 1) {
			if (LotterYCount == 1) {
				spTitle.UispName = "007_wenzi10";
				txtShowItem.UispName = "007_wenzi8_1";
			} else {
				spTitle.UispName = "007_wenzi10_1";
				txtShowItem.UispName = "007_wenzi8_1";
			}
		} else if (LotteryType == 2) {
			if (LotterYCount == 1) {
				txtShowItem.UispName = "007_wenzi8";
				spTitle.UispName = "007_wenzi11_1";
			} else {
				txtShowItem.UispName = "007_wenzi8_1";
				spTitle.UispName = "007_wenzi11";
			}
		} else {
			if (LotterYCount == 1) {
				txtShowItem.UispName = "007_wenzi8_1";
				spTitle.UispName = "007_wenzi9_1";
			} else {
				txtShowItem.UispName = "007_wenzi8_2";
				spTitle.UispName = "007_wenzi9";
			}
		}
	}

	void Start ()
	{
		// lotteryType is compared as a string. "2" gets one machine sprite and every other value
		// gets the other.
		if (LotteryController.Instance.lotteryType == "2") {
			UISprite spriteObj = MachineAnim.gameObject.GetComponent<UISprite> ();
			spriteObj.spriteName = "007_putongniudan";
			spriteObj.MakePixelPerfect ();
		} else {
			UISprite spriteObj = MachineAnim.gameObject.GetComponent<UISprite> ();
			spriteObj.spriteName = "007_jingseniudan";
			spriteObj.MakePixelPerfect ();
		}

		// Cleared here so the close button cannot destroy the screen until NewPetShowDone is set
		// back to true.
		LotteryController.Instance.NewPetShowDone = false;

		CloseAnimationShow.onClick = CloseAnimationShowFunction;
		// While a NewbieController instance exists, the repeat button gets no click handler.
		if (NewbieController.Instance == null) {
			LotteryEvent.onClick = LotteryEventFunction;
		}

		setCurrentLotteryInfo ();
	}

	private void CloseAnimationShowFunction (GameObject pt)
	{
		MusicCtrl.PlayEffect ("button");
		// Only a single touch, or a mouse click, outside the debounce window is accepted.
		if (eventAction == false && Input.touchCount < 2) {
			eventAction = true;
			Invoke ("activeEventAction", UIClass.EventGap);
			// Closing does nothing until the new-pet display is done. When it is, the shared
			// controller flags are reset and the click position is recorded before this object is
			// destroyed.
			if (LotteryController.Instance.NewPetShowDone == true) {
				if (NewbieController.Instance != null) {
                    NewbieController.Instance.Callback();
				}
				LotteryController.Instance.actionEvent = true;
				LotteryController.Instance.useTicket = false;
				LotteryController.Instance.clickDowPosition = Input.mousePosition;
				Destroy (gameObject);
			}
		}
	}

	/// <summary>
	/// Repeat-draw handler. Every path that can afford the draw sets useTicket to false, calls
	/// LotteryActionEvent and destroys this screen. Every path that cannot afford it opens an alert
	/// pointing to the shop or the coin purchase.
	/// </summary>
	private void LotteryEventFunction (GameObject pt)
	{
		MusicCtrl.PlayEffect ("button");
		if (eventAction == false && Input.touchCount < 2) {
			eventAction = true;
			Invoke ("activeEventAction", UIClass.EventGap);
            if (LotteryType == 1) { //黄金牛蛋
				if (LotterYCount == 1) {//单次抽取
					// Item amounts and user balances are stored as strings and parsed with
					// int.Parse, which throws on text that is not a number.
					if (PlayerConfig.UserItemList.ContainsKey ("50008")) {//检查是否免费券
                        Item currentItem = (Item)PlayerConfig.UserItemList["50008"];
						if (int.Parse (currentItem.Amount) > 0) {
							// A single-draw ticket with an amount above 0 asks for confirmation,
							// and confirming runs ShowUseJuan. No diamond check happens on this
							// path.
							AllTk = AlertController.ErrorTwoBtn (string.Format (ChineseConfig.LotteryVar [UIClass.LanguangType] [1],currentItem.Amount), ShowUseJuan, null, null, null);
						} else {
                            if (int.Parse(PlayerConfig.UserBasic.user_diamond) >= 288)
                            {//288竹蜂蜜
                                LotteryController.Instance.useTicket = false;
                                LotteryController.Instance.LotteryActionEvent();
                                Destroy(gameObject);
                            }
                            else
                            {
                                UIClass.AlertObj = AlertController.ErrorTwoBtn(string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][16], "288"), MainSceneContoller.Instance.openshop, null, null, null);
                            }
						}
					} else {
                        if (int.Parse(PlayerConfig.UserBasic.user_diamond) >= 288)
                        {//288
                            LotteryController.Instance.useTicket = false;
                            LotteryController.Instance.LotteryActionEvent();
                            Destroy(gameObject);
                        }
                        else
                        {
                            UIClass.AlertObj = AlertController.ErrorTwoBtn(string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][16], "288"), MainSceneContoller.Instance.openshop, null, null, null);
                        }
					}
				} else {//10次抽取
					// The ten-draw path checks item "50009" and needs 2590 diamonds when no ticket
					// is available.
					if (PlayerConfig.UserItemList.ContainsKey ("50009")) {//检查是否存在抽奖券
						Item currentItem = (Item)PlayerConfig.UserItemList ["50009"];
						if (int.Parse (currentItem.Amount) > 0) {
							AllTk = AlertController.ErrorTwoBtn (string.Format (ChineseConfig.LotteryVar [UIClass.LanguangType] [2],currentItem.Amount), ShowUseJuan, null, null, null);
							return;
						} else {
                            if (int.Parse(PlayerConfig.UserBasic.user_diamond) >= 2590)
                            {
                                LotteryController.Instance.useTicket = false;
                                LotteryController.Instance.LotteryActionEvent();
                                Destroy(gameObject);
                            }
                            else
                            {
                                UIClass.AlertObj = AlertController.ErrorTwoBtn(string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][16], "2590"), MainSceneContoller.Instance.openshop, null, null, null);
                            }
						}
					} else {
                        if (int.Parse(PlayerConfig.UserBasic.user_diamond) >= 2590)
                        {
							LotteryController.Instance.useTicket = false;
							LotteryController.Instance.LotteryActionEvent ();
							Destroy (gameObject);
						} else {
							UIClass.AlertObj = AlertController.ErrorTwoBtn(string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][16], "2590"), MainSceneContoller.Instance.openshop, null, null, null);
						}
					}
                    Debug.Log("sss");
				}
            } else if (LotteryType == 2)
            { //铜币牛蛋
                // Type 2 is paid in coins: 10000 for a single draw and 90000 for ten. A shortfall
                // opens confirmBuyCoins instead of the shop.
                if (LotterYCount == 1)
                {//单次抽取
                    if (int.Parse(PlayerConfig.UserBasic.user_coins) >= 10000)
                    {//10000铜币检查
                        LotteryController.Instance.useTicket = false;
                        LotteryController.Instance.LotteryActionEvent();
                        Destroy(gameObject);
                    }
                    else
                    {
                        UIClass.AlertObj = AlertController.ErrorTwoBtn(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][20], confirmBuyCoins, null, null, null);
                    }
				} else {//10次抽取
                    if (int.Parse(PlayerConfig.UserBasic.user_coins) >= 90000)
                    {
                        //如果铜币够直接抽奖
                        LotteryController.Instance.useTicket = false;
                        LotteryController.Instance.LotteryActionEvent();
                        Destroy(gameObject);
                    }
                    else
                    {
                        UIClass.AlertObj = AlertController.ErrorTwoBtn(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][20], confirmBuyCoins, null, null, null);
                    }
				}
			} else if (LotteryType == 3) { //带随机宠物的牛蛋
				// Type 3 uses diamonds with no ticket check: 198 for a single draw and 1800 for
				// ten.
				if (LotterYCount == 1) {//单次抽取
                    if (int.Parse(PlayerConfig.UserBasic.user_diamond) >= 198)
                    {//198
                        LotteryController.Instance.useTicket = false;
                        LotteryController.Instance.LotteryActionEvent();
                        Destroy(gameObject);
                    }
                    else
                    {
                        UIClass.AlertObj = AlertController.ErrorTwoBtn(string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][16], "198"), MainSceneContoller.Instance.openshop, null, null, null);
                    }
				} else {//10次抽取
                    if (int.Parse(PlayerConfig.UserBasic.user_diamond) >= 1800)
                    {
                        LotteryController.Instance.useTicket = false;
                        LotteryController.Instance.LotteryActionEvent();
                        Destroy(gameObject);
                    }
                    else
                    {
                        UIClass.AlertObj = AlertController.ErrorTwoBtn(string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][16], "1800"), MainSceneContoller.Instance.openshop, null, null, null);
                    }
                }
			}
		}
	}

    /// <summary>
    /// Replaces any alert that is currently shown with a coin purchase confirmation.
    /// </summary>
    void confirmBuyCoins(GameObject go)
    {
        if (UIClass.AlertObj != null)
        {
            NGUITools.Destroy(UIClass.AlertObj);
        }
        UIClass.AlertObj = AlertController.BuyEventConfirm("coin", MusicController.Instance.BuyCoin, MainSceneContoller.Instance.openshop, null);
    }

	/// <summary>
	/// Destroy is deferred until the end of the frame, so the lines after destroying this object
	/// still run. useTicket is set to true before the draw is triggered.
	/// </summary>
	void ShowUseJuan (GameObject go)
	{
		Destroy (gameObject);
		Destroy (AllTk);
		LotteryController.Instance.useTicket = true;
		LotteryController.Instance.LotteryActionEvent ();
	}

	private void activeEventAction ()
	{
		eventAction = false;
	}

	/// <summary>
	/// Expects at least two entries: index 0 is the sprite name and index 1 is the price text.
	/// </summary>
	void setCurrentLotteryInfo ()
	{
		List<string> lotteryInfo = LotteryController.Instance.GetCurrentLotteryType ();
		LotterySprite.spriteName = lotteryInfo [0];
		LotteryValue.text = lotteryInfo [1];
	}

	//显示烟花动画
	void activeAnimationShow ()
	{
		showNiuDanOpenYanhuaAnim ();
	}

	/// <summary>
	/// First step of the timed machine chain. With AnimationTime at 0.2, the coin moves for 0.1 s,
	/// the shine starts at 0.1, the key at 0.3, the capsule scale at 0.5, the bones animation at
	/// 0.7, the rotation at 0.9, the pause at 1.2, the second rotation at 1.45, and the stop at
	/// 1.65.
	/// </summary>
	private void activeCoinsAnim ()
	{
		CoinsIcon.gameObject.SetActive (true);
		// The coin tween and the switch to the shine both take AnimationTime / 2, so the coin is
		// hidden just as it arrives.
		TweenPosition.Begin (CoinsIcon.gameObject, AnimationTime / 2f, ShineeIcon.transform.localPosition);
		Invoke ("activeShineeAnim", AnimationTime / 2f);
	}

	private void activeShineeAnim ()
	{
		CoinsIcon.gameObject.SetActive (false);
		ShineeIcon.gameObject.SetActive (true);
		ShineeIcon.enabled = true;
		Invoke ("activeTurnKeyAnim", AnimationTime);
	}

	private void activeTurnKeyAnim ()
	{
		ShineeIcon.gameObject.SetActive (false);
		TurnKey.gameObject.SetActive (true);
		TurnKey.enabled = true;
		// lotteryType "2" uses the second rotating frame and bone set. Otherwise the first set is
		// used.
		if (LotteryController.Instance.lotteryType == "2") {
			MachineAnim.gameObject.GetComponent<UISprite> ().spriteName = "007_benti3";
			TurnAroundBon2.gameObject.SetActive (true);
			BonsFrame2.gameObject.SetActive (true);
			TurnAroundBon2.enabled = true;
		} else {
			MachineAnim.gameObject.GetComponent<UISprite> ().spriteName = "007_benti";
			TurnAroundBon.gameObject.SetActive (true);
			BonsFrame.gameObject.SetActive (true);
			TurnAroundBon.enabled = true;
		}
		Invoke ("activeNiuDanScaleAnim", AnimationTime);
	}

	private void activeNiuDanScaleAnim ()
	{
		// The rotation tween is disabled and the angles are zeroed, so the frame comes to rest
		// upright.
		if (LotteryController.Instance.lotteryType == "2") {
			MachineAnim.gameObject.GetComponent<UISprite> ().spriteName = "007_benti3";
			TurnAroundBon2.enabled = false;
			TurnAroundBon2.transform.localEulerAngles = Vector3.zero;
		} else {
			MachineAnim.gameObject.GetComponent<UISprite> ().spriteName = "007_benti";
			TurnAroundBon.enabled = false;
			TurnAroundBon.transform.localEulerAngles = Vector3.zero;
		}
		TurnKey.gameObject.SetActive (false);
		NiuDanAnim.gameObject.SetActive (true);
		NiuDanAnim.enabled = true;
		Invoke ("getOutTheBones", AnimationTime);
	}

	private void getOutTheBones ()
	{
		NiuDanAnim.GetComponent<Animation> ().Play ();
		Invoke ("activeNiuDanPositionAnim", AnimationTime);
	}

	/// <summary>
	/// The rotation tween runs for 0.3 s, pauses for 0.25 s, then runs again for AnimationTime.
	/// </summary>
	private void activeNiuDanPositionAnim ()
	{
		NiuDanAnim.GetComponent<TweenRotation> ().enabled = true;
		NiuDanAnim.GetComponent<Animation> ().Stop ();
		Invoke ("disactiveNiuDanNextPositionAnim", 0.3f);
	}

	private void disactiveNiuDanNextPositionAnim ()
	{
		NiuDanAnim.GetComponent<TweenRotation> ().enabled = false;
		Invoke ("activeNiuDanNextPositionAnim", 0.25f);

	}

	private void activeNiuDanNextPositionAnim ()
	{
		NiuDanAnim.GetComponent<TweenRotation> ().enabled = true;

		Invoke ("stopNiuDanMove", AnimationTime);
	}

	/// <summary>
	/// Position and rotation are reset before the offset of 40 down and the half-height squash, so
	/// the result does not depend on where the tweens stopped.
	/// </summary>
	private void stopNiuDanMove ()
	{
		NiuDanAnim.GetComponent<TweenRotation> ().enabled = false;
		NiuDanAnim.transform.localPosition = Vector3.zero;
		NiuDanAnim.transform.eulerAngles = Vector3.zero;
		NiuDanAnim.transform.localPosition -= new Vector3 (0, 40, 0);
		NiuDanAnim.transform.localScale = new Vector3 (1f, 0.5f, 1);

		// With AnimationTime at 0.2, this waits about 0.057 s.
		Invoke ("showNiudanOpen", AnimationTime / 3.5f);
	}

	//显示牛蛋打开后的动画
	private void showNiudanOpen ()
	{
		NiuDanAnim.gameObject.SetActive (false);
		MachineObj.gameObject.SetActive (false);
		NiuDanOpen.gameObject.SetActive (true);
		NiudanOpenAnim.Play ();
		showNiuDanOpenYanhuaAnim ();
	}

	/// <summary>
	/// Calls itself every 0.1 s, showing sprite suffixes 1 through 6 over 0.6 s. The seventh call
	/// hides the firework, shows the circle and stars, moves the opened machine up to y 200 and
	/// then starts ShowGetItems.
	/// </summary>
	private void showNiuDanOpenYanhuaAnim ()
	{
		if (niudanTurnPos < 7) {
			NiuDanYanhua.spriteName = "007_texiao" + niudanTurnPos;
			niudanTurnPos++;
			Invoke ("showNiuDanOpenYanhuaAnim", 0.1f);
		} else {
			NiuDanYanhua.gameObject.SetActive (false);
			NiuDanCircle.gameObject.SetActive (true);
			NiudanStarShinee.gameObject.SetActive (true);
			TweenPosition.Begin (NiuDanOpen.gameObject, AnimationTime, new Vector3 (0, 200, 0));
			Invoke ("ShowGetItems", AnimationTime + 0.2f);
		}
	}

	//播放获得物品的动画
	void ShowGetItems ()
	{
		// The overlay is destroyed again on every step, because each item is placed by a fresh
		// call.
		Destroy (NiuDanAnimationBG);
		Debug.Log ("ShowGetItems = " + UIClass.shilianchouGetList.Count + "currentAwardIndex = " + currentAwardIndex);
		// Each call places one item and schedules itself 0.2 s later until the list is used up.
		// For example, a ten-item list takes ten calls plus a final one.
		if (currentAwardIndex < UIClass.shilianchouGetList.Count) {
			Vector3 finalPosition = initialPostion + new Vector3 (xGap * (currentAwardIndex % 5), 65 + yGap * (currentAwardIndex / 5), 0f);
			// A single item is centred at the origin and the info panel appears at once. With more
			// items, the panel appears when the last one is placed.
			if (UIClass.shilianchouGetList.Count == 1) {
				finalPosition = new Vector3 (0, 0, 0);
				LotteryInfoPanel.gameObject.SetActive (true);
			} else if (currentAwardIndex == UIClass.shilianchouGetList.Count - 1) {
				LotteryInfoPanel.gameObject.SetActive (true);
			}

			string currentPetKey = UIClass.shilianchouGetList [currentAwardIndex].ToString ();
			// Each drawn key is appended, so duplicates in the draw produce duplicate entries.
			PlayerConfig.PetCountList.Add (currentPetKey);
			GameObject obj = UIClass.GenerateCurrentObj ("GetItem", AwardTrans);
			// Every item starts at (0, 220) and tweens to its grid slot over 0.25 s.
			obj.transform.localPosition = new Vector3 (0, 220, 0f);
			TipItem getItem = obj.GetComponent<TipItem> ();
			getItem.BindIcon (currentPetKey, 0);
			ResourceType currentType = (ResourceType)SystemConfig.ResTable [currentPetKey];
			// The star rating is parsed from the resource table, and items with more than 3 stars
			// get a circle effect at 0.8 scale.
			if (int.Parse (currentType.Star) > 3) {
				GameObject AnimeCircle = UIClass.GenerateCurrentObj ("LotteryCircle", obj.transform);
				AnimeCircle.transform.localPosition = Vector3.zero;
				AnimeCircle.transform.localScale = new Vector3 (0.8f, 0.8f, 1f);
			}
			TweenPosition.Begin (obj.gameObject, 0.25f, finalPosition);
			currentAwardIndex++;
			Invoke ("ShowGetItems", 0.2f);
		} else {
			// Once every item is placed, the Spine objects are removed 0.25 s later, and the
			// controller is pointed at the first drawn pet.
			Invoke ("dest", 0.25f);
			UIClass.CurrentLotteryPetIndex = 0;
			LotteryController.Instance.ShowCurrentNewPetDetail ();
		}
	}

    /// <summary>
    /// Destroys the light effect and the Spine animation objects that ShowLight and ShowAnimation
    /// created.
    /// </summary>
    void dest()
    {
        Destroy(NiuDanLight);
        Destroy(ShowNiuDanAnimation);
    }
}
