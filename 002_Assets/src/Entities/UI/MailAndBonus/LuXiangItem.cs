/*
 * Fills one replay row from a LuXiangVideo: name, level, first-win text and a frame sprite chosen
 * by sex. It then picks a title and description by record type, which also sets luxiangType for
 * the click handler.
 */
using UnityEngine;

public class LuXiangItem : MonoBehaviour
{

	public UILabel TeamerJiNeng;

	public UILabel TeamZhanLi;

	public UILabel PlayerLevel;

	public UILabel PlayerName;

	public UILabel FirstWinTime;

	public UILabel TiTleShow;

	public UISprite PlayerSex;

	public string recordId;

	public UILabel MiaoSu;

	/// <summary>
	/// Set to 0, 1 or 2 for record types "1", "2" and "3". Any other type leaves it unchanged.
	/// </summary>
	public int luxiangType;

	

	private void Start()
	{
	}
	
	private void Update()
	{
	}
	
	public void Bind(SystemStruct.LuXiangVideo luxiang)
	{
		this.PlayerName.text = luxiang.playerName;
		this.PlayerLevel.text = luxiang.playerLevel;
		this.recordId = luxiang.recordId;
	
		this.FirstWinTime.text = ChineseConfig.LuXiang[(int)UIClass.LanguangType][3] + luxiang.FirstTime;
		// A sex value of "1" picks one frame sprite; every other value, including null, picks the
		// other.
		if (luxiang.PlayerSex == "1")
		{
			this.PlayerSex.spriteName = "002_touxiangkuang7";
		}
		else
		{
			this.PlayerSex.spriteName = "002_touxiangkuang4";
		}
		switch (luxiang.recordType)
		{
		case "1":
			this.TiTleShow.text = ChineseConfig.LuXiang[(int)UIClass.LanguangType][0];
			// Type "1" hides the description and leaves TeamZhanLi unset. Types "2" and "3" show
			// TypeValue there.
			NGUITools.SetActive(this.MiaoSu.gameObject, false);
			this.luxiangType = 0;
			break;
		case "2":
			this.TiTleShow.text = ChineseConfig.LuXiang[(int)UIClass.LanguangType][1];
			this.MiaoSu.text = ChineseConfig.LuXiang[(int)UIClass.LanguangType][4];
			this.TeamZhanLi.text = luxiang.TypeValue;
			this.luxiangType = 1;
			break;
		case "3":
			this.TiTleShow.text = ChineseConfig.LuXiang[(int)UIClass.LanguangType][2];
			this.MiaoSu.text = ChineseConfig.LuXiang[(int)UIClass.LanguangType][5];
			this.TeamZhanLi.text = luxiang.TypeValue;
			this.luxiangType = 2;
			break;
		}
	
	}
}
