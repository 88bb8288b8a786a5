/*
 * Shows the items just received: one icon is added under Gird for each [id, amount, type] entry,
 * and OK destroys the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class UseLotsOfBoxShow : MonoBehaviour
{

		public UIEventListener Btn_ok;
		public GameObject Gird;

	
		// Use this for initialization
		void Start ()
		{
					Btn_ok.onClick = new UIEventListener.VoidDelegate (quit);
		}

		void quit (GameObject go)
		{
					Destroy (gameObject);
		}

		//[数据id，数量，资源类别]
		public void Bind (List<string[]> list)
		{
		
			
					for (int i = 0; i < list.Count; i++) {
								string[] temp = list [i];
				
								GameObject tempobj = NGUITools.AddChild (Gird, NetworkResources.GetInstance ().UIBundle.Load ("GetItem") as GameObject);
								Destroy (tempobj.GetComponent<UIPanel> ());
								tempobj.GetComponent<TipItem> ().BindIcon (temp [0], int.Parse (temp [1]));
								tempobj.GetComponent<TipItem> ().spIcon.depth = 3;
								tempobj.GetComponent<TipItem> ().needntTips = true;
				
								// More than five items form rows of five, so item 7 sits at x =
								// -185 + 93*2 = 1, y = 67 - 97 = -30. Five or fewer share one row
								// at y 15, so three items land at x = -74, 19 and 112.
								if (list.Count > 5) {
										tempobj.transform.localPosition = new Vector3 (-185 + 93 * (i % 5), 67 - 97 * (i / 5), 0);
								} else {
										int x = 93 * (i % 5) - ((list.Count - 1) % 5) * 37;
										tempobj.transform.localPosition = new Vector3 (x, 15, 0);	
								}
				
						
				}
		
					// The grid's collider stays off for half a second, and then CanPress turns it
					// back on.
					Gird.collider.enabled = false;
					Invoke ("CanPress", 0.5f);

		}

		private void CanPress ()
		{
					Gird.collider.enabled = true;
		}
}
