/*
 * init stores the two ids and runs videoRequest on MusicController's instance. The coroutine posts
 * them and waits for the body through a callback. It stops if WebReturnDelegate, given a Resend of
 * itself, returns null. Otherwise it loads the stage and the recorded team, sets the replay text
 * and mode, and registers itself before closing the loading screen.
 */
using System.Collections;
using Boomlagoon.JSON;

// 关卡录像的回放：向服务器要这条录像（关卡的数据、录像时的队伍和操作），进入战斗回放
public class CloudVideo : Cloud
{
	private string stageID;
	private string recordID;

	public void init(string stageID, string recordId)
	{
		this.stageID = stageID;
		this.recordID = recordId;
		MusicController.Instance.StartCoroutine(videoRequest());
	}

	private IEnumerator videoRequest()
	{
		string postString = "userid=" + PlayerConfig.UserID + "&stageid=" + stageID + "&recordid=" + recordID;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientStageApi + "/recordplay", postString, true);
		string requestString = string.Empty;
		yield return MusicController.Instance.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) => {
			requestString = value;
		}, httpString[1], true));
		Debua.TORVEFEN(requestString);
		JSONObject json = HttpClass.WebReturnDelegate(requestString, Resend.Of(videoRequest), "send");
		if (json == null)
			yield break;

		LoadData.LoadStageEntry(json, false);
		LoadData.LoadPlayer2Info(json["pet_team"].Array, json["refit_part"].Obj);
		usePlayer2AsFightList();
		Video.instance.text = json["video"].Str;
		UIClass.GameMethod = SystemStruct.GameMethod.Video;
		// This is set last. FightModeInit only creates a new Cloud when none exists, so it keeps
		// this one.
		Cloud.instance = this;
		UIClass.LoadingClose(2);
	}
}
