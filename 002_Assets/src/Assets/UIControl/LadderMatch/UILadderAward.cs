/*
 * Fills a ladder-reward row. The first award's LadderLevel picks the rank icon and the localized
 * rank name, then one GetItem entry per award is laid out in a horizontal line, and currentType
 * restyles the background sprites.
 */
using UnityEngine;
using System.Collections.Generic;


public class UILadderAward : MonoBehaviour 
{
	public UISprite AwardIcon;
	public UILabel AwardTag;
	public Transform AwardTrans;
	
	private Vector3 awardItemInitialPosition = new Vector3(-181,0,0);
	private float xGap = 90f ;
    public List<UISprite> AwardBG; 
	
	/// <summary>
	/// currentAwardList needs at least one entry, and every LadderLevel and AwardNum must parse as
	/// an integer. Level "1" reads name index 0.
	/// </summary>
	public void SetCurrentAwardDetail(List<LadderAwardStruct> currentAwardList, bool currentType = false)
	{
        AwardIcon.spriteName = "009_duanwei" + currentAwardList[0].LadderLevel ;
        AwardIcon.MakePixelPerfect() ;
		AwardIcon.transform.localScale = new Vector3(0.4f,0.4f,1f);
        AwardTag.text = ChineseConfig.LadderLevelVar[UIClass.LanguangType][int.Parse(currentAwardList[0].LadderLevel) - 1] ;
		
		for(int i = 0 ; i < currentAwardList.Count ; i++)
		{
			GameObject award = UIClass.GenerateCurrentObj("GetItem",AwardTrans) ;
			award.GetComponent<TipItem>().needntTips = true;
			// Items sit 90 units apart starting at x -181, so the third award lands at -181 + 180
			// = -1.
			award.transform.localPosition = awardItemInitialPosition + new Vector3(xGap * i ,0,0);
			award.transform.localScale = new Vector3(0.8f,0.8f,1f);
			// Removing the item's own UIPanel leaves its widgets to the enclosing panel.
			Object.Destroy(award.GetComponent<UIPanel>()) ;
			
			TipItem item = award.GetComponent<TipItem>();
			item.BindIcon(currentAwardList[i].AwardID,int.Parse(currentAwardList[i].AwardNum));
		}
        if (currentType)
        {
            for (int i = 0; i < AwardBG.Count; i++)
            {
                AwardBG[i].spriteName = "006_di1";
                AwardBG[i].width = 730;
                AwardBG[i].height = 147;
            }
        }
	}
}
