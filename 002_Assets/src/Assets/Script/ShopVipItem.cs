/*
 * Fills one benefit row: setInfo puts the text into infoLabel and the sprite name into Icon.
 */
using UnityEngine;

public class ShopVipItem : MonoBehaviour {
	
	public UILabel infoLabel;
	public UISprite Icon;
	// Use this for initialization
	void Start () {
	
	}
	public void setInfo(string info,string iconName){

		infoLabel.text = info;
		Icon.spriteName=iconName;
	}
}
