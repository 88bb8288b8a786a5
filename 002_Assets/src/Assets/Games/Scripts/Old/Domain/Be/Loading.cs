/*
 * close adds the "UILoadingClose" prefab from the network UI bundle under the object tagged
 * "UIParent" and sets its scene ID to the battle scene. open and the constructor do nothing.
 */
using UnityEngine;

public class Loading {

	public Loading ()
	{
 
	}
	

	
	public static void close()
	{
		GameObject parent = GameObject.FindWithTag("UIParent");
		GameObject loading = NGUITools.AddChild(parent,NetworkResources.GetInstance().UIBundle.Load("UILoadingClose")as GameObject);
		
		UILoading ui = loading.GetComponent<UILoading>();
		
		ui.ScenesID =  (int)GlobalConst.SceneType.BATTLESCENE;
		
		
		
	}
	
	public static void open()
	{
	}
}
