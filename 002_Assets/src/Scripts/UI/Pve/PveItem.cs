/*
 * Handles the challenge buttons of the PVE opponent list. A click either enters a battle against
 * the chosen opponent or, once five challenges have been used, offers a paid extra attempt. That
 * paid attempt is checked against the VIP allowance and the player's diamonds.
 */
using UnityEngine;

public class PveOpponentsItems : MonoBehaviour {
	public UILabel PlayerName;
	public UILabel PlayerZhandouli;
	public UIPetIcon LadderPet;
	public UILabel PlayerListNum;
	public UIEventListener TiaoZhan;
	private int index;
	private GameObject tempObj;
	/// <summary>
	/// The VIP row is looked up once, when the component is created, so a later VIP level change is
	/// not seen by this instance.
	/// </summary>
	SystemStruct.VIP vip = (SystemStruct.VIP)SystemConfig.VipTable[int.Parse(PlayerConfig.UserBasic.vip_level)];
	// Use this for initialization
	void Start () {
		UIEventListener[] cEventListener = transform.GetComponentsInChildren<UIEventListener>();
		
		foreach (UIEventListener cEvent in cEventListener) {
			if (cEvent.name.Contains("BtnStart")) {	
				cEvent.onClick = btnStart;
			}
		}
	}
	
	public void btnStart(GameObject button) {
		// The last character of the button name is the 1-based slot, e.g. BtnStart3 gives index 3
		// and MyOpponents[2]; only one digit is read.
		index = int.Parse(button.name.Substring(button.name.Length - 1, 1));
		if (PVEContoller.Instance.times < 5) {
				UIClass.pve_end = true;
				UIClass.IsCanResfresh = true;
				PVE.Enter(PlayerConfig.UserID,PVEContoller.MyOpponents[index-1].UserId);
		}
		else if (int.Parse(vip.buy_arena_times) <= (PVEContoller.Instance.times-5)) 
		{
			// Reached when the extra attempts already used (times minus five) reach the VIP
			// allowance, e.g. allowance 2 and times 7.
			AlertController.ErrorBtn(ChineseConfig.PveChangeEnemy[UIClass.LanguangType][6], null);
		}
		else if (PVEContoller.Instance.times >= 5 && PVEContoller.Instance.times < 50) {
			string ErrorText = string.Format(ChineseConfig.PveChangeEnemy[UIClass.LanguangType][3],SystemConfig.ChargesInfo.PveBuyTimes);
			tempObj = AlertController.ErrorTwoBtn(ErrorText, BuyCIshu, null, null, null);
		}
	}
	
	private void BuyCIshu(GameObject go) {
		// Closes the confirmation dialog that btnStart stored before acting.
		Destroy(tempObj);
		if (int.Parse(PlayerConfig.UserBasic.user_diamond) >= int.Parse(SystemConfig.ChargesInfo.PveBuyTimes)) {
			UIClass.IsCanResfresh = true;
			PVE.Enter(PlayerConfig.UserID, PVEContoller.MyOpponents[index-1].UserId);
		}
		else {
			UIClass.AlertObj = AlertController.ErrorTwoBtn(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][2], MainSceneContoller.Instance.openshop, null, null, null);
		}
	}
}
