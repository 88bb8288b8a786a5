/*
 * Polls the world boss info endpoint every five seconds and reports damage to its attack endpoint.
 * Each poll posts the user id and current stage id, then turns harm_list pairs, cur_hp, my_rank
 * and my_harm into a CommunicationBossWar.commandUpdate call. When the reply carries rlt, it also
 * builds the bonus list, reports a loss or win, and reloads pet, item and basic data through
 * LoadData. Polling runs from Start until CancelInvokeRepeat is called, while sendHarmData can be
 * called at any time and starts its own request.
 */
using UnityEngine;
using System.Collections;

using Boomlagoon.JSON;

using System.Collections.Generic;

public class WorldBossConnect : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // No initial delay, then every 5 seconds; the method is looked up by name, so renaming
        // getHarmDataList stops polling without a compile error.
        InvokeRepeating("getHarmDataList", 0f, 5f);
	}

    public void getHarmDataList() {
        // A new request begins every tick even if the previous reply has not arrived yet.
        StartCoroutine("dataRequest");
    }

    public void CancelInvokeRepeat()
    {
        CancelInvoke("getHarmDataList");
    }

    public IEnumerator dataRequest() {

        string _postString = "userid=" + PlayerConfig.UserID + "&hid=" + UIClass.CurrentStageClearID;

        string[] _httpString = HttpClass.FilterPostString(BasicConfig.WorldBoss + "/info", _postString);

        string _requestString = string.Empty;

        // Waits for the request; the callback stores the reply text, which stays empty if it never
        // fires.
        yield return StartCoroutine(WebAsync.CheckForMissingURL(_httpString[0], _value => {
            _requestString = _value;
        }, _httpString[1], false));

        Debua.TORVEFEN(_requestString);


        // A null result skips all handling for this poll.
        JSONObject _json = HttpClass.WebReturnDelegate(_requestString, this, "dataRequest");
        if (_json != null)
        {

            List<string[]> rank_list = new List<string[]>();
            JSONArray _arr = _json["harm_list"].Array;
            foreach (JSONValue item in _arr)
            {
                // Each entry is re-parsed from its text as an array whose first two elements are
                // read as strings.
                JSONArray _item = JSONArray.Parse(item.ToString());
                rank_list.Add(new string[] { _item[0].Str, _item[1].Str });
            }


            // Numeric fields arrive as strings; int.Parse throws on anything non-numeric, which
            // ends this coroutine.
            int cur_hp = int.Parse(_json["cur_hp"].Str);

            CommunicationBossWar.instance.commandUpdate(rank_list, cur_hp, int.Parse(_json["my_rank"].Str), int.Parse(_json["my_harm"].Str));

            if (_json.ContainsKey("rlt"))
            {
                List<PlayerStruct.AwardBonus> award_list = new List<PlayerStruct.AwardBonus>();
                JSONArray __arr = _json["bonus_list"].Array;
                foreach (JSONValue item in __arr)
                {
                    JSONArray _item = JSONArray.Parse(item.ToString());
                    PlayerStruct.AwardBonus bonus = new PlayerStruct.AwardBonus();
                    bonus.bonus_id = _item[0].Str;
                    bonus.bonus_amount = _item[1].Str;
                    award_list.Add(bonus);
                }


                // An rlt other than lost or win reports neither outcome but still reloads the data
                // below.
                if (_json["rlt"].Str == "lost")
                {
                    CommunicationBossWar.instance.commandFail(int.Parse(_json["my_harm"].Str), int.Parse(_json["my_rank"].Str), int.Parse(_json["get_coins"].Str), award_list);
                }
                else if (_json["rlt"].Str == "win")
                {
                    // A kill value of 1 marks this player as the killer.
                    bool killer = int.Parse(_json["kill"].Str) == 1 ? true : false;

                    CommunicationBossWar.instance.commandSuccess(int.Parse(_json["my_harm"].Str), int.Parse(_json["my_rank"].Str), int.Parse(_json["get_coins"].Str), award_list, killer);
                }


                if (_json.ContainsKey("pet"))
                {
                    LoadData.ReLoadPetList(_json["pet"].Array, false);
                }

                if (_json.ContainsKey("item"))
                {
                    LoadData.ReLoadItemList(_json["item"].Array, false);

                }

                // Runs whenever rlt is present, so such a reply must also carry basic.
                LoadData.LoadBasic(_json["basic"].Array);
            }

        }

    }

    /// <summary>
    /// Each call starts an independent request; calls are not queued or merged.
    /// </summary>
    public void sendHarmData(int harm,int skill_harm)
    {
        StartCoroutine(harmRequest(harm,skill_harm));
    }
    public IEnumerator harmRequest(int harm, int skill_harm)
    {
        string _postString = "userid=" + PlayerConfig.UserID + "&hid=" + UIClass.CurrentStageClearID + "&harm=" + harm + "&skill_harm=" + skill_harm;

        string[] _httpString = HttpClass.FilterPostString(BasicConfig.WorldBoss + "/attack", _postString);

        string _requestString = string.Empty;

        yield return StartCoroutine(WebAsync.CheckForMissingURL(_httpString[0], _value =>
        {
            _requestString = _value;
        }, _httpString[1], true));

        Debua.TORVEFEN(_requestString);


        JSONObject _json = HttpClass.WebReturnDelegate(_requestString, this, "harmRequest");
        // Only a successful parse with error 0 reaches the empty branch, so the reply has no
        // further effect here.
        if (_json != null && int.Parse(_json["error"].Str) == 0)
        {
        }

    }
}
