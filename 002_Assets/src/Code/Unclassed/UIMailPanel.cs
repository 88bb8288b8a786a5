/*
 * Shows the user's mail list. On Start it fetches mail from the server and lets LoadData.LoadMail
 * fill PlayerConfig.UserMailList. It then sorts that list and creates one row per mail under grid,
 * 130 units apart. Other code goes through the static Instance to drop or refresh a row, and Close
 * clears the new-message flag only when no row is unread.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;
using System.Collections.Generic;

public class UIMailPanel : MonoBehaviour
{	
	public GameObject grid;
	public GameObject mailItemPrefab;
	public UIEventListener btnClose;
	public static UIMailPanel Instance;
	
	/// <summary>
	/// Row objects in display order; each row's height comes from its index in this list.
	/// </summary>
	private ArrayList maillist=new ArrayList();
	
	// Use this for initialization
	void Start () {
		Instance = this;
		btnClose.onClick = Close;
		UIClass.CanOpenMail = true;
		BindMail();
	}

    /// <summary>
    /// 删除邮件后刷新邮件界面
    /// </summary>
    public void ReLoadMailListAfterDelete(string msgID)
    {
        foreach (GameObject item in maillist)
        {
            if (item.GetComponent<MailItem>().mi.MessageID == msgID)
            {
                // The loop breaks right after removing, because changing an ArrayList during
                // foreach would make the next step throw.
                Destroy(item);
                maillist.Remove(item);
                break;
            }
        }

        for (int i = 0; i < maillist.Count; i++)
        {
            GameObject go = (GameObject)maillist[i];
            // Remaining rows are restacked from the top: index 2 sits at y = 120 - 260 = -140.
            go.transform.localPosition = new Vector3(0, 120 - i * 130, 0);
        }
    }

    public void ReloadMailList(string msgID,bool isGet = false)
    {
        foreach (GameObject item in maillist)
        {
            if (item.GetComponent<MailItem>().mi.MessageID == msgID)
            {
                PlayerStruct.MailItem tem = item.GetComponent<MailItem>().mi;
                // IsRead becomes "2" when the mail is collected and "1" when it is only read;
                // every row with that id is updated.
                tem.IsRead = isGet ? "2" : "1";  
                item.GetComponent<MailItem>().MailDataBind(tem);
            }
        }
    }
	
	void BindMail()
	{
        StartCoroutine("LoadMail");
	}
	
	public IEnumerator LoadMail()
	{
		string postString="userid="+PlayerConfig.UserID+"&act=list"; 
		string[] httpString=HttpClass.FilterPostString(BasicConfig.ClientUserApi+"/mail",postString);
		string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) =>
        {
            requestString = value;
        }, httpString[1]));
        Debua.TORVEFEN(requestString, null);
		JSONObject json=HttpClass.WebReturnDelegate(requestString,this,"LoadMail");
		if(json==null)
			yield break;
		// Any positive error stops loading and leaves the current rows as they are.
		if(json.ContainsKey("error"))
			if(json.GetNumber("error")>0)
			    yield break;

		LoadData.LoadMail(json);       
		LoadUseMail();
	}

    void LoadUseMail()
    {
        maillist.Clear();
        // Rows with the lower IsRead string come first, so unread "0" precedes "1" and "2"; within
        // the same state, newer Date values come first.
        PlayerConfig.UserMailList.Sort(delegate(PlayerStruct.MailItem x, PlayerStruct.MailItem y)
        {
            if (x.IsRead == y.IsRead)
                return y.Date.CompareTo(x.Date);
            else
                return x.IsRead.CompareTo(y.IsRead);
        });
        for (int i = 0; i < PlayerConfig.UserMailList.Count; i++) 
		{
			PlayerStruct.MailItem mailItem = PlayerConfig.UserMailList[i];	
			GameObject go = NGUITools.AddChild(grid, mailItemPrefab);
			go.name = mailItem.MessageID;
		    go.transform.localPosition= new Vector3(0,120-i*130,0);
			go.GetComponent<MailItem>().MailDataBind(mailItem);
			maillist.Add(go);
		}
    }
	
	void Close(GameObject go)
	{
        MusicCtrl.PlayEffect("button");
        // isread ends true only if there is at least one row and none has IsRead "0"; an empty
        // list keeps the new-message flag set.
        bool isread = false;
        foreach (GameObject item in maillist)
        {
            PlayerStruct.MailItem tem = item.GetComponent<MailItem>().mi;
            if (tem.IsRead == "0")
            {
                isread = false;
                break;
            }
            else
                isread = true;
        }
        if (isread)
        {
            PlayerConfig.UserBasic.NewMsg = false;
            MainSceneContoller.Instance.CheckRedIcon();
        }
        MainSceneContoller.Instance.resetPetPanelPos();
        Destroy(this.gameObject);
	}
}
