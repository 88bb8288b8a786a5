/*
 * Sets a transform's scale from platform and screen size: 0.9 for a 960x640 iPhone screen, 1 for
 * any other iPhone screen 640 pixels high, and 0.8 for every other iPhone and for all other
 * platforms.
 */
using UnityEngine;

/// <summary>
/// 适配iPhone4S
/// </summary>
public class Iphone4SAdapt {
	public void adapt(Transform ts){
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			if( Screen.width == 960 && Screen.height == 640 ){
				ts.localScale = Vector3.one * 0.9f;
			}
			else if( Screen.height == 640 ){
				ts.localScale = Vector3.one ;
			}
			else{
				ts.localScale = Vector3.one * 0.8f;
			}
		}else {
			ts.localScale = Vector3.one * 0.8f;
		}
	}
}
