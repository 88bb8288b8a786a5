/*
 * Keeps a static list of tutorial hand arrows made from NewbieHand prefabs and placed under the
 * UIHint layer, each with its click button hidden and its Sprite collider off. create takes a
 * world position and can switch the hand to a press or double-click motion. createAt takes an NGUI
 * position and can mirror the hand. moveTo animates only the first arrow in the list, and release
 * frees every arrow and empties the list.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 新手指导 箭头
/// </summary>
public class TutorialArrow  {
	
	/// <summary>
	/// Shared by all callers; arrows stay listed until release runs.
	/// </summary>
	public static List<GameObject> arrows = new List<GameObject>();
	
	private static iSimple sim = new iSimple();
	public static void create(Vector3 pos,int arrowType = 0){
		NewbieHandController nb = AlertController.NewbieHand(Vector3.zero);
		NGUITools.SetActive(nb.ClickBtn, false);
		GameObject arrow = nb.gameObject;
		arrow.transform.parent = GameUIController.instance.UIHint.transform;
		arrow.transform.localPosition = Physics3D.worldToNGUI(pos);
		arrow.transform.localScale = Vector3.one * 0.8f;
		arrow.name = "TutorialArrow ";
		arrows.Add(arrow);
		(sim.search(arrow.transform,"Sprite") as Transform).collider.enabled = false;
		
		// 0 or any other value keeps the default hand animation.
		if(arrowType == 1 ){
			nb.SetPress();
		}else if(arrowType == 2){
			nb.SetDoubleClick();
		}
	}
		
	/// <summary>
	/// 在某位置创建 物体
	/// </summary>
	/// <param name="nguiPos">NGUI 坐标</param>
	/// <param name="mirror">水平对调</param>
	public static GameObject createAt(Vector3 nguiPos , bool mirror = false){
		NewbieHandController nb = AlertController.NewbieHand(Vector3.zero);
		NGUITools.SetActive(nb.ClickBtn, false);
		(sim.search(nb.transform,"Sprite") as Transform).collider.enabled = false;
		nb.transform.parent = GameUIController.instance.UIHint.transform;
		nb.transform.localPosition = nguiPos;
		nb.transform.localScale = Vector3.one * 0.75f;
		nb.name = "TutorialArrow ";
		arrows.Add(nb.gameObject);
		nb.GetComponent<NewbieHandController>().FlipX = mirror;
		return nb.gameObject;
	}
	
	/// <summary>
	/// 移动到某位置 物体
	/// </summary>
	public static void moveTo(Pet pet,Vector3 from,Vector3 to){
		if(arrows.Count==0){
			return ;	
		}
		// A new TutorialArrowAnimation is added on each call, so repeated calls add more than one
		// to the same arrow.
		TutorialArrowAnimation ta = arrows[0].AddComponent<TutorialArrowAnimation>();
		ta.pet = pet;
		ta.from = from;
		ta.to = to;
	}
	
	/// <summary>
	/// 移除箭头
	/// </summary>
	public static void release(){
		for(int i=0;i <arrows.Count;i++){
			GameObject arrow = arrows[i];
			MemoryManager.release(arrow);
		}
		arrows.Clear();
	}
}
