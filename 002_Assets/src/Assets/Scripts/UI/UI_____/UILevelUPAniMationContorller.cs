/*
 * Shows a level-up label for 1.5 seconds: a Type of 0 hides ISBaoJi, 1.5 picks one sprite, any
 * other value picks the other, and then the object destroys itself.
 */
using UnityEngine;


public class LevelAniMationShow:MonoBehaviour{
	public UISprite ISBaoJi;
	
	public float Type;
	void Start () {
		bind();
		Invoke("Destroy",1.5f);
	}

	void bind(){
		if(Type == 0)
			ISBaoJi.gameObject.SetActive(false);
		else if(Type == 1.5f)
			ISBaoJi.spriteName="004_donghuadiwenzi1";
		else
			ISBaoJi.spriteName="004_donghuadiwenzi2";
	}

	void Destroy(){
		Destroy(gameObject);
	}
}
