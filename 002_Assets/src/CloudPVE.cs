/*
 * init stores the two ids and starts fightRequest on MusicController. fightRequest posts the ids
 * and PVE.teamID. On a parsed reply it stores pveid, loads basic data, the chosen team and the
 * opponent's team, then sets itself as Cloud.instance and closes loading. On a failed reply it
 * returns early, and Resend.Of wraps fightRequest so that a retry runs it again from the start.
 */
using System.Collections;
using Boomlagoon.JSON;

// 天地会（PVE）的战斗：向服务器要这场战斗（编号、对手的队伍和玩家数据），带上自己选的天地会队伍进入战斗
public class CloudPVE : Cloud
{
	private string userID;
	private string opponentID;

	public void init(string userID, string opID)
	{
		this.userID = userID;
		this.opponentID = opID;
		MusicController.Instance.StartCoroutine(fightRequest());
	}

	private IEnumerator fightRequest()
	{
		string postString = "userid=" + userID + "&opid=" + opponentID + "&team=" + PVE.teamID;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.PveApi + "/fight", postString, true);
		string requestString = string.Empty;
		yield return MusicController.Instance.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) => {
			requestString = value;
		}, httpString[1], true));
		Debua.TORVEFEN(requestString);
		JSONObject json = HttpClass.WebReturnDelegate(requestString, Resend.Of(fightRequest), "send");
		if (json == null)
			yield break;

		PVE.pveID = int.Parse(json["pveid"].Str);
		// 当天免费次数用完后挑战要花钻石
		LoadData.LoadBasic(json["basic"].Array);
		LoadData.InitFightTeamPropertyList(PVE.teamID);
		LoadData.LoadPlayer2Info(json["pet_team"].Array, json["refit_part"].Obj);
		Cloud.instance = this;
		UIClass.LoadingClose(2);
	}
}
