/*
 * Spawns one floating hit number for each damage entry under GameUIController's hint layer. Each
 * number is nudged by a random offset and given a start delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class HItMainContoller : MonoBehaviour
{
	public static HItMainContoller instance ;
	private int left = 0;
	private int right = 0;
	private int critcount = 0;
	private int damagecount = 0;
	void Start ()
	{
		instance = this;
	}
	public void  ShowDamage(List< SystemStruct.Damage> list)
	{
		critcount =0;
		damagecount = 0;
		int[] tempList = new int[]{-60,-50,-40,-30,-20,-10,0,10,20,30,40,50,60};
		int x; 
		// The fixed seed 12 makes every call produce the same sequence of offsets.
		System.Random m = new System.Random(12);
		int y;
		Vector3 tempPos;
		for(int i =0;i< list.Count;i++)
		{

			SystemStruct.Damage tempDamage = list[i];
			GameObject tempObj = NGUITools.AddChild(GameUIController.instance.UIHint, NetworkResources.GetInstance().UIBundle.Load("HitObj",typeof(GameObject))as GameObject);
			// Next(0,13) picks an index from 0 to 12, so each axis shifts by -60 to 60 in steps of
			// 10.
			x =  tempList[m.Next(0,13)];
			y = tempList[m.Next(0,13)];
			 tempPos = new Vector3(tempDamage.pos.x+x,tempDamage.pos.y+y,tempDamage.pos.z);
			HitContoller hit = tempObj.GetComponent<HitContoller>();
			hit.isCrit = tempDamage.isCrit;
			hit.pos = tempPos;
			// A damage value of 0 is shown as a miss.
			hit.isMiss = tempDamage.damageValue == 0?true:false;
			hit.isSurmount = tempDamage.isSurmount;
			hit.isSelfSurmount = tempDamage.isSelfSurmount;

			if(tempDamage.isCrit && !tempDamage.isMiss)
			{
				// Critical hits are staggered 0.25 s apart, with the first crit starting at 0; all
				// other hits wait 0.25 s.
				hit.SettingHit(tempDamage.attackerProperty,tempDamage.damageValue,0.25f*critcount);
				critcount++;
			}
			else
			{
				hit.SettingHit(tempDamage.attackerProperty,tempDamage.damageValue,0.25f);
			}


		}
	}

}
