/*
 * Shows a weather or event hint whose text comes from ChineseConfig.WeatherHint, indexed by
 * language and hint type. Lightning and fog hints create a new banner that rises and is then
 * destroyed; other hints slide the shared character hint in and back out.
 */
using UnityEngine;

public class EnvironmentHintState
{
	private const string path = "WeatherHint";
	
	/// <summary>
	/// Shared by Enter and the delayed animations; a second Enter before they fire replaces it.
	/// </summary>
	UILabel label;
	
	private iSimple sim = new iSimple();
	
	public EnvironmentHintState()
	{
	}
	
	public void Enter(EHintType type)
	{
		if( type == EHintType.AppearLightning || type == EHintType.AppearFog)
		{
			GameObject topHint = ResourceCenter.createUI(path,(Transform)null);
			
			label = sim.search(topHint.transform,"Label").GetComponent<UILabel>();

			label.text = ChineseConfig.WeatherHint[UIClass.LanguangType][(int)type];

			topHint.transform.localPosition = new Vector3(0.0f , 200.0f , 0.0f);
			
			AppTimer.Call (topAnim, 1.5f);
		}
		else
		{
			GameObject charactorHint = GameUIController.instance.UICharactorHint;
			
			label = sim.search(charactorHint.transform,"Label").GetComponent<UILabel>();

			label.text = ChineseConfig.WeatherHint[UIClass.LanguangType][(int)type];
			
			Animation3D.create(charactorHint.transform,new Vector3(-500.0f,0,0),Vector3.zero,0.2f);
			
			// The hint slides in from x -500 over 0.2 s and, 1.2 s after Enter, back out to -500.
			AppTimer.Call (backAnim, 1.2f);
		}
	}
	public void topAnim()
	{
		float d = 0.4f;
		Animation3D.create(label.transform.parent , label.transform.parent.localPosition , label.transform.parent.localPosition + new Vector3(0,100.0f,0) , d);
		label.parent.gameObject.AddComponent<DestroySelf>().delTime = d;
	}
	public void backAnim()
	{
		Transform parent = label.transform.parent;
		Animation3D.create(parent,parent.localPosition,new Vector3(-500.0f,0,0),0.2f);
	}
}
