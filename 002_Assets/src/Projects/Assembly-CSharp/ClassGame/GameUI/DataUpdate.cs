/*
 * UpdateStage and UpdatePve add a new DataUpdate to the GameController's object, store the result
 * and start the matching coroutine by name. Each coroutine posts the result, waits for the reply
 * through a callback, and stops when WebReturnDelegate returns null. ClearStage then reloads basic
 * data plus any pets and items. On a win it stores the stars, next stage and diamonds before the
 * win screen. PveResult only clears stageStar and shows a screen.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

// 战斗结束后把胜负交给服务器，用回答更新玩家数据（金币、经验、宠物、道具、关卡进度），再显示胜利或失败界面
public class DataUpdate : MonoBehaviour
{
	//这一关的星级：三个星级条件各占一位（见 EnumStageStar），0 为没有星
	public static string stageStar = "0";

	private bool isWin;

	//关卡、远征、活动关卡
	public static void UpdateStage(bool win)
	{
		DataUpdate du = GameController.instance.gameObject.AddComponent<DataUpdate>();
		du.isWin = win;
		// This string must match the method name exactly.
		du.StartCoroutine("ClearStage");
	}

	//竞技场
	public static void UpdatePve(bool win)
	{
		DataUpdate du = GameController.instance.gameObject.AddComponent<DataUpdate>();
		du.isWin = win;
		du.StartCoroutine("PveResult");
	}

	//hid 为进关卡时服务器给的这一场的编号；服务器按回合数和倒下的宠物数定星级
	public IEnumerator ClearStage()
	{
		//星级条件要的：打了几个回合，我方倒下了几只
		PetManagerState petManager = ApplicationBase.GetPetManager();
		int round = petManager.RoundCount + 1;
		// Five pets in FightList with three left in getPets sends dead=2.
		int dead = PlayerConfig.FightList.Count - petManager.getPets().Count;
		string postString = "userid=" + PlayerConfig.UserID + "&stageid=" + UIClass.CurrentStageID.ToString() + "&hid=" + UIClass.CurrentStageClearID + "&rlt=" + (isWin ? "1" : "0")
			+ "&round=" + round + "&dead=" + dead;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientStageApi + "/clear", postString);
		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) => { requestString = value; }, httpString[1]));

		Debua.TORVEFEN(requestString);

		// The string names this coroutine, so keep it matching if the method is renamed.
		JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "ClearStage");
		if (json == null)
		{
			yield break;
		}
		LoadData.LoadBasic(json.GetArray("basic"));
		if (json.ContainsKey("pet") && json.GetArray("pet") != null)
		{
			LoadData.ReLoadPetList(json.GetArray("pet"), false);
		}
		if (json.ContainsKey("item") && json.GetArray("item") != null)
		{
			LoadData.ReLoadItemList(json.GetArray("item"), false);
		}

		if (isWin)
		{
			stageStar = json["star"].Str;
			UIClass.NextStageID = json["next_stage"].Str;
			// int.Parse throws if the diamond value is not a whole number.
			UIClass.CurrentStageClearDiamondNum = int.Parse(json["diamond"].Str);
			LoadData.LoadStageHistoryAddPlus(UIClass.CurrentStageID.ToString(), stageStar);
			new GameUIBalance().win();
		}
		else
		{
			new GameUIBalance().lose();
		}
	}

	//pveid 为开始竞技场战斗时服务器给的这一场的编号
	public IEnumerator PveResult()
	{
		string postString = "userid=" + PlayerConfig.UserID + "&pveid=" + PVE.pveID.ToString() + "&rlt=" + (isWin ? "1" : "0");
		string[] httpString = HttpClass.FilterPostString(BasicConfig.PveApi + "/result", postString);
		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) => { requestString = value; }, httpString[1]));

		Debua.TORVEFEN(requestString);

		JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "PveResult");
		if (json == null)
		{
			yield break;
		}

		//竞技场没有星级
		stageStar = "0";
		if (isWin)
		{
			new GameUIBalance().win();
		}
		else
		{
			new GameUIBalance().lose();
		}
	}
}
