/*
 * Shows up to eight direction arrows from two bit masks passed as decimal strings. A bit set in
 * both masks gets the highlighted sprite, a bit set only in the normal mask gets the normal
 * sprite, and every other arrow is hidden. A nonzero order also sets the order sprite and halves
 * the arrow scale.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDirecter : MonoBehaviour {

	public List<UISprite> DirectorTag;

	private List<int> directList=new List<int>();

	private string directHighName = "010_jt2";
	private string directNormalName = "010_jt1";

	private Vector3 adjustScle = new Vector3(.5f, .5f, 1f);

	public void SetCurrentDirectorTag(string normalMove="1",string highMove="2",int adjustModleOrder=0){
		if(adjustModleOrder!=0){
			directHighName = "010_jt2";
			directNormalName = "010_jt1";
			
			string arrowName="004_biaoji"+adjustModleOrder.ToString();

			UISprite orderSprite=transform.FindChild("order").GetComponent<UISprite>();
			orderSprite.spriteName=arrowName;
			orderSprite.MakePixelPerfect();
		}
		int normalCompNumber=int.Parse(normalMove);
		int highCompNumber=int.Parse(highMove);
		
		addDirectorValue();
		// Arrow i tests bit value 2^i; with normal "5" and high "4", arrow 0 shows normal, arrow 2
		// shows highlighted, and a high-only bit stays hidden.
		for(int i = 0; i < DirectorTag.Count; i++) {
			int normalNumber = normalCompNumber & directList[i];
			int highNumber = highCompNumber & directList[i];
			
			//高亮显示
			if(normalNumber > 0 && highNumber > 0) {
				DirectorTag[i].gameObject.SetActive(true);
				DirectorTag[i].spriteName = directHighName;
				
				//一般显示
			}else if(normalNumber > 0) {
				DirectorTag[i].gameObject.SetActive(true);
				DirectorTag[i].spriteName = directNormalName;
				
				//不用显示
			}else {
				DirectorTag[i].gameObject.SetActive(false);
			}

			DirectorTag[i].MakePixelPerfect();
			if(adjustModleOrder!=0){
				DirectorTag[i].transform.localScale=adjustScle;
			}
		}
	}

	private void addDirectorValue() {
		directList.Add(1);
		directList.Add(2);
		directList.Add(4);
		directList.Add(8);
		directList.Add(16);
		directList.Add(32);
		directList.Add(64);
		directList.Add(128);
	}
}
