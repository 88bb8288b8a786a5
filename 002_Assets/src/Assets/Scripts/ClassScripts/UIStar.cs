/*
 * Draws a star rating under this transform in one of three ways. With propetYStar set it uses a
 * single sprite named by level. Otherwise it builds a row of Star objects spaced by starGap and
 * centred by shifting this transform, or spawns LotteryStar objects one every 0.2 seconds through
 * a self-rescheduling Invoke. Only the row form records its objects in starList, which
 * ResetCurrentStar destroys.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStar : MonoBehaviour {

	public bool propetYStar=false;
	
	private int currentStarIndex;

	private int allStarNum;
	
	public UISprite starSprite;
	
	private Vector3 starScale=new Vector3(.5f,.5f,1);
	
	private float starGap=20f;
	
	private List<GameObject> starList=new List<GameObject>();
	
	private float starAnimationShowGap=50f;
	
	private Vector3 currentStarShowPosition=Vector3.zero;
	
	public void SetStarAnimationShow(int starLevel){
		allStarNum=starLevel;
		
		currentStarIndex=0;
		
		// The start x is -25*(level-1) with a 50 step, which centres the row; level 3 spawns stars
		// at -50, 0 and 50.
		if(starLevel==2){
			currentStarShowPosition=new Vector3(-25f,0,0);
		}else if(starLevel==3){
			currentStarShowPosition=new Vector3(-50f,0,0);
		}else if(starLevel==4){
			currentStarShowPosition=new Vector3(-75f,0,0);
		}else if(starLevel==5){
			currentStarShowPosition=new Vector3(-100f,0,0);
		}
		
		Invoke("setCurrentStarAnimation",.2f);
	}
	
	void setCurrentStarAnimation(){
		
		if(currentStarIndex<allStarNum){
			
			GameObject starObj = UIClass.GenerateCurrentObj("LotteryStar", transform);
			starObj.transform.localPosition=currentStarShowPosition;
			starObj.transform.localScale=new Vector3(.8f,.8f,1);
			
			currentStarShowPosition+=new Vector3(starAnimationShowGap,0,0);
			
			currentStarIndex++;
			
			Invoke("setCurrentStarAnimation",.2f);
		}
	}
	
	public void SetCurrentStarNum(int starLevel,bool positionUpdate=true) {
		if(propetYStar){
			starSprite.spriteName="004_star"+starLevel.ToString();
			starSprite.MakePixelPerfect();
		}else{
			// Once set, the 30 gap stays in starGap for later calls on this instance.
			if(!positionUpdate){
				starGap=30f;
			}

			// Stars sit at i*starGap and this transform then moves left by (level-1)*starGap/2, so
			// three stars at 0, 20 and 40 end up at -20, 0 and 20.
			for(int i = 0; i < starLevel; i++) {
				GameObject starObj = UIClass.GenerateCurrentObj("Star", transform);
				
				starObj.transform.localPosition = new Vector3(i * starGap, 0, 0);
				starObj.transform.localScale = starScale;
				starObj.GetComponent<UISprite>().depth = 10;
				
				starList.Add(starObj);
			}
			if(!positionUpdate){ return;}
			if(starLevel==2){
				transform.localPosition=new Vector3(-(starGap/2),transform.localPosition.y,0);
			}else if(starLevel==3){
				transform.localPosition=new Vector3(-(starGap),transform.localPosition.y,0);
			}else if(starLevel==4){
				transform.localPosition=new Vector3( -(starGap+starGap/2),transform.localPosition.y,0);
			}else if(starLevel==5){
				transform.localPosition=new Vector3(-(starGap*2),transform.localPosition.y,0);
			}

		}
	}
	
	public void ResetCurrentStar(){
		if(propetYStar){return;}
		for(int i=0;i<starList.Count;i++){
			Destroy(starList[i].gameObject);
		}
	}
	
}
