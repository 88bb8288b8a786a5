/*
 * Runs the turn exchange of a networked PvP match over HTTP. The local side posts its own actions
 * to the move endpoint, and while waiting it polls the round endpoint for the opponent's actions,
 * which it appends to act_queue to be handled one by one. PvpConfig.actIndex is the shared step
 * counter: polling only accepts steps above it, and a successful send advances it by one.
 * pvpGameOverState stops further polling and sending once an escape or game over is seen from the
 * server or triggered locally, and the matching win or lose panel is shown.
 */
using UnityEngine;
using Boomlagoon.JSON;
using System.Collections;
using System.Collections.Generic;

public class PvpConnect: MonoBehaviour {
	
	/// <summary>
	/// Opponent actions waiting to be processed, in arrival order; escape and gameover entries are
	/// never added here.
	/// </summary>
	public List<PlayerStruct.PvpStruct> act_queue = new List<PlayerStruct.PvpStruct>();
    /// <summary>
    /// The action handed to sendRoundData. sendData reads it when building the request and again
    /// after the reply, to decide whether to resume polling.
    /// </summary>
    private PlayerStruct.PvpStruct pre_act;
    private bool pvpGameOverState;
	void Start() {
        pvpGameOverState = false;
        // The side that does not move first starts polling at once, after 3 seconds and then every
        // 2 seconds; the other side starts polling after its first successful move.
        if (PvpConfig.Role != PvpConfig.Ahead)
        {
            InvokeRepeating("waitRoundData", 3f, 2f);
        }
	}
	/// <summary>
	///  轮询对手的行为
	/// </summary>
	public void waitRoundData() {
        if (pvpGameOverState) return;
		StartCoroutine("RoundRequest");
	}
	
	public IEnumerator RoundRequest()
	{
		string postString="role="+PvpConfig.Role+"&pvpid="+PvpConfig.PvpId+"&step="+PvpConfig.actIndex;
		string[] httpString=HttpClass.FilterPostString(BasicConfig.PvpApi+"/round",postString);
		string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) =>
        {
            requestString = value;
        }, httpString[1], false));
        Debua.TORVEFEN(requestString,null);
		JSONObject json=HttpClass.WebReturnDelegate(requestString,this,"RoundRequest");

        JSONArray list = (JSONArray)json.GetArray("list");
        int role=0;
        string act = "";
        foreach (var item in list)
        {
            JSONObject json_r = JSONObject.Parse(item.ToString());
            // Entries at or below actIndex are skipped, so repeated polls that return the same
            // list do not queue an action twice; actIndex then moves up to each new step.
            if (int.Parse(json_r["step"].Str) <= PvpConfig.actIndex)
            {
                continue;
            }
            PvpConfig.actIndex = int.Parse(json_r["step"].Str);
            // An escape ends the match: the role that escaped loses, so the panel is chosen by
            // comparing the entry's role with the local role.
            if (json_r["act"].Str == "escape")
            {
                pvpGameOverState = true;
                CancelInvoke("waitRoundData");
                if (int.Parse(json_r["role"].Str) == PvpConfig.Role)
                {
                    GameObject lost = ResourceCenter.createUI("UIFightLose", GameUIController.instance.UIHint);
                    lost.GetComponent<UIFightLose>().ShowLose(int.Parse(json_r["score_pre"].Str), int.Parse(json_r["score_change"].Str));
                    
                }
                else
                {
                    GameObject win = ResourceCenter.createUI("UIFightWin", GameUIController.instance.UIHint);
                    win.GetComponent<UIFightWin>().ShowWin(int.Parse(json_r["score_pre"].Str), int.Parse(json_r["score_change"].Str),0);
                }
                break;
            }
            if (json_r["act"].Str == "gameover")
            {
                pvpGameOverState = true;
                CancelInvoke("waitRoundData");
                // The win or loss is read from rlt on the outer response, while the scores come
                // from the entry itself.
                if (json["rlt"].Str == "win")
                {
                    GameObject win = ResourceCenter.createUI("UIFightWin", GameUIController.instance.UIHint);
                    win.GetComponent<UIFightWin>().ShowWin(int.Parse(json_r["score_pre"].Str), int.Parse(json_r["score_change"].Str),0);
                }
                else if (json["rlt"].Str == "lost")
                {
                    GameObject lost = ResourceCenter.createUI("UIFightLose", GameUIController.instance.UIHint);
                    lost.GetComponent<UIFightLose>().ShowLose(int.Parse(json_r["score_pre"].Str), int.Parse(json_r["score_change"].Str));
                    
                }
                break;
            }
            // Any other action is queued with its role and its start and end positions; role and
            // act keep the values of the last one queued.
            PlayerStruct.PvpStruct _act = new PlayerStruct.PvpStruct();
            _act.role = int.Parse(json_r["role"].Str);
            _act.act = json_r["act"].Str;
            _act.startPos = int.Parse(json_r["startpos"].Str);
            _act.endPos = int.Parse(json_r["endpos"].Str);
            //队列化，逐个处理
            act_queue.Add(_act);
            role = int.Parse(json_r["role"].Str);
            act = json_r["act"].Str;
        }
        //是新增动作且非自己操作则连接
        if (role > 0 && role != PvpConfig.Role)
        {
            if (act == "move" || act == "timeout" || act == "escape")
            {
                CancelInvoke("waitRoundData");
            }
        } 
		
		yield break;
	}
	/// <summary>
	/// 发送角色操作信息
	/// </summary>
	public void sendRoundData(PlayerStruct.PvpStruct data) {
        if (pvpGameOverState) return;

        pre_act = data;
		StartCoroutine("sendData");
	}
	
	public IEnumerator sendData()
	{
		// The request carries the current step plus the action's name and its start and end
		// positions.
		string postString="role="+PvpConfig.Role+"&step="+PvpConfig.actIndex+"&pvpid="+PvpConfig.PvpId;
        postString = postString + "&act=" + pre_act.act + "&startpos=" + pre_act.startPos + "&endpos=" + pre_act.endPos;
		string[] httpString=HttpClass.FilterPostString(BasicConfig.PvpApi+"/move",postString);
		string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) =>
        {
            requestString = value;
        }, httpString[1]));
        Debua.TORVEFEN(requestString,null);
		JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "sendData");
        if (pvpGameOverState) yield break;
		if (json != null)
		{
            // Only an error value of 0 counts as accepted; actIndex is then advanced, so later
            // polls skip this step.
            if (int.Parse(json["error"].Str) == 0)
            {
                PvpConfig.actIndex+=1;
                if (json.ContainsKey("act"))
                {
                    // The reply can carry the match outcome or an opponent action directly.
                    if (json["act"].Str == "escape")
                    {
                        pvpGameOverState = true;
                        if (int.Parse(json["role"].Str) == PvpConfig.Role)
                        {
                            GameObject lost = ResourceCenter.createUI("UIFightLose", GameUIController.instance.UIHint);
                            // Here score_change is passed negated to ShowLose, unlike the other
                            // lose panels in this class.
                            lost.GetComponent<UIFightLose>().ShowLose(int.Parse(json["score_pre"].Str), int.Parse(json["score_change"].Str) * -1);
                        }
                        else
                        {
                            GameObject win = ResourceCenter.createUI("UIFightWin", GameUIController.instance.UIHint);
                            win.GetComponent<UIFightWin>().ShowWin(int.Parse(json["score_pre"].Str), int.Parse(json["score_change"].Str),0);
                        }
                    }
                    else if (json["act"].Str == "gameover")
                    {
                        pvpGameOverState = true;
                        if (json["rlt"].Str == "win")
                        {
                            GameObject win = ResourceCenter.createUI("UIFightWin", GameUIController.instance.UIHint);
                            win.GetComponent<UIFightWin>().ShowWin(int.Parse(json["score_pre"].Str), int.Parse(json["score_change"].Str),0);
                        }
                        else if (json["rlt"].Str == "lost")
                        {
                            GameObject lost = ResourceCenter.createUI("UIFightLose", GameUIController.instance.UIHint);
                            lost.GetComponent<UIFightLose>().ShowLose(int.Parse(json["score_pre"].Str), int.Parse(json["score_change"].Str));

                        }
                    }
                    else
                    {
                        PlayerStruct.PvpStruct act = new PlayerStruct.PvpStruct();
                        // An action that comes back with the reply belongs to the other role (1
                        // becomes 2, 2 becomes 1) and is queued with both positions set to 0.
                        act.role = PvpConfig.Role == 1 ? 2 : 1;
                        act.act = json["act"].Str;
                        act.startPos = 0;
                        act.endPos = 0;
                        act_queue.Add(act);
                    }
                    // Whenever the reply carries an act, polling is cancelled; it is restarted
                    // below only after a move.
                    CancelInvoke("waitRoundData");
                }
                // After a successful move that did not end the match, polling restarts after 5
                // seconds and then runs every 2 seconds to wait for the opponent.
                if (pre_act.act == "move" && pvpGameOverState == false)
                {
                    InvokeRepeating("waitRoundData", 5f, 2f);
                }
            }
		}
		yield break;
	}
	
	/// <summary>
	/// Flags the match as over and stops polling before the escape request, so no poll or send runs
	/// while leaving.
	/// </summary>
	public void Escape()
    {
        pvpGameOverState = true;
	    CancelInvoke("waitRoundData");
		StartCoroutine("sendEscapeData");
	}
	
	public IEnumerator sendEscapeData(){
		string postString="role="+PvpConfig.Role+"&pvpid="+PvpConfig.PvpId;
		string[] httpString=
		HttpClass.FilterPostString(BasicConfig.PvpApi+"/escape",postString);
		string requestString=string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],(value)=>
		{
			requestString=value;
		},httpString[1]));
        Debua.TORVEFEN(requestString, null);
		JSONObject json = HttpClass.WebReturnDelegate(requestString,this,"sendEscapeData");
        // On success the battle is released and the main scene is entered; any other error leaves
        // the scene as it is.
        if (int.Parse(json["error"].Str) == 0)
        {
            GameController.instance.releaseGame();
            SceneController.enterMain();
        }
	}
	/// <summary>
	/// Marks the match over locally before reporting the result, so polling and further sends stop
	/// at once.
	/// </summary>
	public void GameOver(bool win)
    {
        pvpGameOverState = true;
	    CancelInvoke("waitRoundData");
        StartCoroutine(sendGameOverData(win));
	}
	public IEnumerator sendGameOverData(bool win)
	{
        string winstr = win ? "1" : "0";
		// The local result is sent as rlt 1 or 0, together with the user id.
		string postString="role="+PvpConfig.Role+"&pvpid="+PvpConfig.PvpId+"&act=gameover&userid="+PlayerConfig.UserID+"&rlt="+winstr;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.PvpApi + "/result", postString);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) =>
        {
            requestString = value;
        }, httpString[1]));
        Debua.TORVEFEN(requestString,null);
        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "sendGameOverData");
        if (json != null && int.Parse(json["error"].Str) == 0)
        {
            // The panel follows the server's rlt, not the win argument: only "win" shows the win
            // panel, and any other value shows the lose panel.
            if (json["rlt"].Str == "win")
            {
                GameObject winobj = ResourceCenter.createUI("UIFightWin", GameUIController.instance.UIHint);
                winobj.GetComponent<UIFightWin>().ShowWin(int.Parse(json["score_pre"].Str), int.Parse(json["score_change"].Str),0);
            }
            else
            {
                GameObject lost = ResourceCenter.createUI("UIFightLose", GameUIController.instance.UIHint);
                lost.GetComponent<UIFightLose>().ShowLose(int.Parse(json["score_pre"].Str), int.Parse(json["score_change"].Str));
            }
        }
		yield break;
	}
}
