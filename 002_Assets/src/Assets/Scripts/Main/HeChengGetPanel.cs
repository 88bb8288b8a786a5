/*
 * Shows the item received from composing; either button refreshes the storehouse data and closes
 * the panel.
 */
using UnityEngine;

public class HeChengGetPanel : MonoBehaviour
{
	public UIEventListener closeBtn;
	public TipItem composeGetItem;
	public UIEventListener Btn_CHa;

	void Start () 
	{
		closeBtn.onClick = (UIEventListener.VoidDelegate)Close;
		Btn_CHa.onClick = (UIEventListener.VoidDelegate)Close;

	}

	private void Close(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		StoreHousePanelControlls.Instance.DataInitialFunction();
		Destroy(gameObject);
	}

	public void BindGetItem(string id,int count =0)
	{

		// Counts of zero or less are passed as 0.
		if(count >0)
		{
			composeGetItem.BindIcon(id,count);
		}
		else
		{
			composeGetItem.BindIcon(id,0);
		}
		
	}

}
