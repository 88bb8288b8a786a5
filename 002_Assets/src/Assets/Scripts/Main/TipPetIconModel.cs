/*
 * Fills a pet icon's sprites from the pet table entry for an ID, building sprite names from the
 * entry's star, property and level fields.
 */
using UnityEngine;

public class TipPetIconModel : MonoBehaviour
{
	public UISprite Icon;
	public UISprite IconBG;
	public UISprite Border;
	public UISprite MainProp;
	public UISprite SecdProp;
	public UISprite TuPoLevel;
	public UISprite TuPoBorder;
	public UISprite spStar;
	public GameObject peiyu;
	public string PetID;



    /// <summary>
    /// 更新信息
    /// </summary>
	public void SetPetInfo(string PetID)
	{
		SystemStruct.Pet cur = (SystemStruct.Pet)SystemConfig.PetTable[PetID];
		Icon.spriteName = cur.pet_icon;
		Border.spriteName = GlobalPetsController.GetCurrentFrameName(cur.pet_star);
		MainProp.spriteName = GlobalPetsController.GetCurrentMainPropName(cur.main_property);
		IconBG.spriteName = "avatar_bg" + cur.main_property;
		
		// A value of 0 means no secondary property, so its sprite is hidden.
		if(cur.secondary_property != "0")
		{
			NGUITools.SetActive(SecdProp.gameObject,true);
			SecdProp.spriteName = GlobalPetsController.GetCurrentSecondPropName(cur.secondary_property);
		}
		else
		{
			NGUITools.SetActive(SecdProp.gameObject,false);
		}

		// The level badge and its border show only when added_level is not 0.
		if(cur.added_level != "0")
		{
			NGUITools.SetActive(TuPoBorder.gameObject,true);
			NGUITools.SetActive(TuPoLevel.gameObject,true);
			TuPoLevel.spriteName = "004_shuzi" + cur.added_level;
		}
		else
		{
			NGUITools.SetActive(TuPoBorder.gameObject,false);
			NGUITools.SetActive(TuPoLevel.gameObject,false);
		}

		if(cur.max_level == "1")
		{
			// peiyu is only switched on here, never off.
			NGUITools.SetActive(peiyu,true);
		}
		spStar.spriteName = "004_star" + cur.pet_star;
		spStar.MakePixelPerfect();
		// The 0.8 scale is set after MakePixelPerfect.
		spStar.transform.localScale = new Vector3(0.8f,0.8f,1);
	}
}
