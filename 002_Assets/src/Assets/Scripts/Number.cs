/*
 * Shows a floating number label at a world position unless data sync is running. Text containing
 * "+" uses font 9; any other text gets a leading "-" and font 10, so "120" shows as "-120", while
 * NumberAnimation.Anim still receives "120".
 */
using System;
using UnityEngine;

public class Number
{
	public Number()
	{
	}

	public static void ShowDamage(Vector3 worldPos, string text)
	{
		if (GameController.instance.isDataSynchroning)
		{
			return ;
		}
		string resourceName = "number";
		GameObject _this = ResourceCenter.createUI(resourceName, (Transform)null);
		_this.transform.localScale = Vector3.one;
		_this.transform.localPosition = Physics3D.worldToNGUI(worldPos);
		UILabel num = _this.GetComponent< UILabel >();
		num.text = text;
		num.fontSize = 55;
		if (text.Contains("+"))
		{
			num.bitmapFont = FontTable.instance.fonts[9];
		}
		else
		{
			num.text = "-" + text;
			num.bitmapFont = FontTable.instance.fonts[10];
		}
		_this.SetActive(false);
		_this.GetComponent< NumberAnimation >().Anim(text);
	}
}
