/*
 * Lets the player choose how many of one box to open. Bind looks up the box, its resource entry
 * and the player's item stack by one id, fills the description labels and records the owned count.
 * The add, subtract and max buttons then move UseBoxAmount between 1 and the smaller of 50 and
 * that count, and refresh the "chosen/owned" label each time. Bind is expected to run before
 * Start, since Start prints AllAmount into the label.
 */
using UnityEngine;

public class UseLotsOfBoxControlls : MonoBehaviour
{

		public UIEventListener Btn_add;
		public UIEventListener Btn_quit;
		public UIEventListener Btn_Jian;
		public UIEventListener Btn_ok;
		public UIEventListener Btn_no;
		public UIEventListener Btn_maxNum;

		public UILabel Num_choose;
		public UILabel Des_BoxHave;
		public UILabel Des_BoxNeed;
		public UILabel Des_boxDes;


		public int UseBoxAmount = 1;
		public UILabel[] OpenLbl;
		public string BOxId;

		//当前的宝箱的数量
		private  int AllAmount;
	
		void Start ()
		{
					OpenLbl [0].text = ChineseConfig.OpenBox [UIClass.LanguangType] [4];
					OpenLbl [1].text = ChineseConfig.OpenBox [UIClass.LanguangType] [5];

					Btn_quit.onClick = new UIEventListener.VoidDelegate (quit);
					Btn_no.onClick = new UIEventListener.VoidDelegate (quit);
					Btn_Jian.onClick = new UIEventListener.VoidDelegate (Jian);
					Btn_add.onClick = new UIEventListener.VoidDelegate (Add);
					Btn_maxNum.onClick = new UIEventListener.VoidDelegate (MaX);

					// Each time the panel opens, the choice resets to 1; if Bind has not run yet,
					// AllAmount is still 0 and the label reads "1/0" until a button is pressed.
					UseBoxAmount = 1;
					Num_choose.text = UseBoxAmount.ToString () + "/" + AllAmount.ToString ();
		}

		public void Bind (string list)
		{
					SystemStruct.Box fb = (SystemStruct.Box)SystemConfig.BoxTable [list];
					SystemStruct.ResourceType fbtInfo = (SystemStruct.ResourceType)SystemConfig.ResTable [list];
					PlayerStruct.Item pitem = (PlayerStruct.Item)PlayerConfig.UserItemList [list];
					// int.Parse throws if the stored amount is not a plain integer, which stops
					// Bind before BOxId or any label is set.
					AllAmount = int.Parse (pitem.Amount);

					BOxId = list;
					Des_BoxHave.text = string.Format (ChineseConfig.OpenBox [UIClass.LanguangType] [0], fbtInfo.Name, pitem.Amount);
					Des_BoxNeed.text = string.Format (ChineseConfig.OpenBox [UIClass.LanguangType] [1], fbtInfo.Name, fb.key_amount);
					Des_boxDes.text = string.Format (ChineseConfig.OpenBox [UIClass.LanguangType] [2], fbtInfo.Name);

		}

		void quit (GameObject go)
		{
					Destroy (gameObject);
		}

		void Add (GameObject go)
		{
					// Both caps apply: with 3 boxes owned the choice stops at 3, and with 80 owned
					// it stops at 50.
					if (UseBoxAmount < 50 && UseBoxAmount < AllAmount) {
								UseBoxAmount++;
					}
			
					Num_choose.text = UseBoxAmount.ToString () + "/" + AllAmount.ToString ();
		}

		void Jian (GameObject go)
		{
					if (UseBoxAmount > 1) {
								UseBoxAmount--;
					}
			
					Num_choose.text = UseBoxAmount.ToString () + "/" + AllAmount.ToString ();
		}

		void MaX (GameObject go)
		{
					// For example, 120 owned gives 50 and 7 owned gives 7.
					if (AllAmount > 50) {
								UseBoxAmount = 50;
					} else {
								UseBoxAmount = AllAmount;
					}
			
			
			
					Num_choose.text = UseBoxAmount.ToString () + "/" + AllAmount.ToString ();
		}

   
}
