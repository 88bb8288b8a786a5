/*
 * Spawns a short-lived skill-ready effect at a pet's screen position on the UIHint layer, and does
 * nothing during data sync. Start gives the effect a DestroySelf timer of 0.1 seconds in both
 * video replay modes and 1 second otherwise.
 */
using UnityEngine;

/// <summary>
/// 技能完成提示(白色波)
/// </summary>
public class SkillOK : GameBase {
	const string path = "skillOK";
	
	public static void init(AbstractPet pet){
		if( GameController.instance.isDataSynchroning ){
			return;
		}
		GameObject go =  ResourceCenter.createUI(path, GameUIController.instance.UIHint);
		go.transform.localPosition = Physics3D.worldToNGUI(pet.transform.localPosition);
		go.AddComponent<SkillOK>();
		go.transform.localScale = Vector3.one * 0.8f;
	}
	
	void Start () {
		if(GameController.instance.FightMode  == EFightMode.VIDEO
			|| GameController.instance.FightMode == EFightMode.PVEVIDEO ){
			gameObject.AddComponent<DestroySelf>().delTime = 0.1f;
		}else {
			gameObject.AddComponent<DestroySelf>().delTime = 1;
		}
	}
}
