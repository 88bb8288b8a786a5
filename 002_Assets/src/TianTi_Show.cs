/*
 * Fills each ShowLbl label with the matching PvP text for the current language and destroys this
 * object when the exit button is clicked.
 */
using UnityEngine;

public class TianTiShow : MonoBehaviour 
{
    public UIEventListener betnexit;
    public UILabel[] ShowLbl;
    void Start () 
    {
        for (int i = 0; i < ShowLbl.Length; i++) 
        {
            ShowLbl[i].text = ChineseConfig.PvpLbl[UIClass.LanguangType][i];
        }
        betnexit.onClick = Quit;
	}
	
	
	void Update () {
	
	}
    void Quit(GameObject go)
    {
        Destroy( gameObject);
    }
}
