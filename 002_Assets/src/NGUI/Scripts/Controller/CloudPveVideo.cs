/*
 * init stores the battle id and runs videoRequest on MusicController's instance. The coroutine
 * posts the id and stops if WebReturnDelegate returns null. Otherwise it loads both teams, sets
 * the replay text and mode, and registers itself before closing the loading screen.
 */
using System.Collections;
using Boomlagoon.JSON;

// 天地会对战记录的回放：向服务器要这场战斗的录像（进攻方、防守方的队伍和操作），进入战斗回放
public class CloudPveVideo : Cloud
{
	private string pveID;

	public void init(string pveid)
	{
		this.pveID = pveid;
		MusicController.Instance.StartCoroutine(videoRequest());
	}

	private IEnumerator videoRequest()
	{
		string postString = "userid=" + PlayerConfig.UserID + "&pveid=" + pveID;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.PveApi + "/recordplay", postString, true);
		string requestString = string.Empty;
		yield return MusicController.Instance.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) => {
			requestString = value;
		}, httpString[1], true));
		Debua.TORVEFEN(requestString);
		JSONObject json = HttpClass.WebReturnDelegate(requestString, Resend.Of(videoRequest), "send");
		if (json == null)
			yield break;

		// 进攻方当作我方，防守方当作对手
		LoadData.LoadPlayer2Info(json["pet_team"].Array, json["refit_part"].Obj);
		usePlayer2AsFightList();
		// usePlayer2AsFightList runs between the two loads, so it sees the attacker's team, and
		// the defender's team is what stays loaded as player 2.
		LoadData.LoadPlayer2Info(json["op_pet_team"].Array, json["op_refit_part"].Obj);
		Video.instance.text = json["video"].Str;
		UIClass.GameMethod = SystemStruct.GameMethod.PveVideo;
		Cloud.instance = this;
		UIClass.LoadingClose(2);
	}
}
