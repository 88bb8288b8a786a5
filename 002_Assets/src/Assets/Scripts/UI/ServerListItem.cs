/*
 * One row of the server list. SetUIVal copies the index, name and localized state of sl into the
 * row's labels.
 */
using UnityEngine;

public class ServerListItem : MonoBehaviour {
    public UILabel lblServerNo;

    public UILabel lblServerName;

    public UILabel lvlServerState;

    public SystemStruct.ServerList sl = new SystemStruct.ServerList();
	// Use this for initialization
	void Start () {
	    
	}

    public void SetUIVal()
    {
		lblServerNo.text = sl.Index;
        lblServerName.text = sl.Name;
		// The state string is parsed as an index into the localized state names, so "0" picks the
		// first name.
		lvlServerState.text = ChineseConfig.ServerState[UIClass.LanguangType][int.Parse(sl.State)];
    }
}
