/*
 * Shows one stage node with its number and its stars from PlayerConfig.StageHistory. A stage with
 * no history sets MapContoller.Instance.currentstageid instead. When several nodes have no
 * history, the value left is from whichever of them ran Start last.
 */
using UnityEngine;

public class StageResult : MonoBehaviour {

	public UISprite star1,star2,star3,bg;
	public UILabel lblindex;
	public SystemStruct.Stage stage;
	public int index;
	public GameObject currentStage;

	// Use this for initialization
	void Start () {
	Bind();
	}
	
	void Bind()
	{
		lblindex.text=(index+1).ToString();
		gameObject.name=index.ToString();
		if(PlayerConfig.StageHistory.ContainsKey(stage.stage_id))
		{
			PlayerStruct.Stage infoStage=(PlayerStruct.Stage)PlayerConfig.StageHistory[stage.stage_id];
			// Star count equals how many of the three low bits of stage_star are set, e.g. 5
			// (binary 101) shows 2 and 7 shows 3. Any other value leaves the node unchanged.
			switch(int.Parse( infoStage.stage_star))
			{
				case 1:
				case 2:
				case 4:
				showstar(1);
				break;
				case 3:
				case 5:
				case 6:
				showstar(2);
				break;
				case 7:
				showstar(3);
				break;
				
				default:break;
			}
		}
		else
		{
			MapContoller.Instance.currentstageid=stage.stage_id;
		}
		
	}
	
	void showstar(int num)
	{
		// All three stars are reset first. One star then lights only the middle sprite, two stars
		// light the outer pair, and three light all of them.
		star1.spriteName="003_star_2";
		star2.spriteName="003_star_2";
		star3.spriteName="003_star_2";
		switch(num)
		{
				case 1:
				star2.spriteName="003_star_1";
				break;
				case 2:
				star1.spriteName="003_star_1";
				star3.spriteName="003_star_1";
				break;
				case 3:
				star1.spriteName="003_star_1";
				star2.spriteName="003_star_1";
				star3.spriteName="003_star_1";
				break;
		}
		bg.spriteName="003_jiedian1";
		// Any node with a star count gets the bg sprite swapped and the currentStage marker
		// hidden.
		NGUITools.SetActive(currentStage,false);
	}
}
