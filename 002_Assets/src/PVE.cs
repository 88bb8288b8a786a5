/*
 * Starts a PVE session and reads the selected PVE team number from per-user PlayerPrefs.
 */
using UnityEngine;
public class PVE
{
    public static int pveID = 0;
    public static void Enter(string userID, string opID)
    {
        UIClass.GameMethod = SystemStruct.GameMethod.Pve;
        CloudPVE client = new CloudPVE();
        client.init(userID, opID);
    }

    public static int teamID
    {
        get
        {
            string str = PlayerConfig.UserBasic.user_id + "PVESElectTeamNO";
            // An unset key reads as 0, so teamID is then 1.
            int i=PlayerPrefs.GetInt(str,0)+1;
            return i;
        }
    }

}        
