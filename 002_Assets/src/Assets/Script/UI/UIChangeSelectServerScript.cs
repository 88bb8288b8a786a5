/*
 * Builds the server selection list: for each entry in SystemConfig.ServerList it adds one prefab
 * row under listPanel, fills the row from that entry, and wires its click to
 * LoginController.instance.UserSelectServer.
 */
using UnityEngine;


public class UIChangeSelectServerScript : MonoBehaviour
{
    public GameObject serverListPrefab;
    public GameObject lastSelectedServer;
    
    public GameObject listPanel;

    // Use this for initialization
    void Start()
    {

    }
    public void BindServerList()
    {
        for (int i = 0;i < SystemConfig.ServerList.Count;i++)
        {
            GameObject item;
            item = NGUITools.AddChild(listPanel, this.serverListPrefab);
            // Rows step down 62 units from y = 22, so row 0 sits at 22, row 1 at -40 and row 2 at
            // -102.
            item.transform.localPosition = new Vector3(0, 22 - 62 * i,0);
            item.GetComponent<ServerListItem>().sl = SystemConfig.ServerList[i];
            item.GetComponent<ServerListItem>().SetUIVal();
            item.GetComponent<UIEventListener>().onClick = LoginController.instance.UserSelectServer;
           
        }
        
    }
}
