/*
 * From Start, sets the sprite to AnimationPre plus 0 through AnimationLength-1, one frame every
 * animationGap seconds via Invoke. Afterwards it hides the sprite's object or, when looping,
 * restarts at frame 0 without waiting.
 */
using UnityEngine;

public class UITweenSpriteAnimation : MonoBehaviour {

	public UISprite AnimationSprite;
	
	//动画播放的长度
	public int AnimationLength;
	
	//动画前缀
	public string AnimationPre;
	
	//播放间隔
	public float animationGap;
	
	public bool LoopAnimation=false;
	
	//当前动画
	private int currentAnimationIndex;
	
	void Start(){
		showAnimation();
	}
	
	void showAnimation(){
		
		if(currentAnimationIndex<AnimationLength){
			AnimationSprite.spriteName=AnimationPre+currentAnimationIndex.ToString();
			currentAnimationIndex++;
			Invoke("showAnimation",animationGap);
		}else{
			if(!LoopAnimation){
				AnimationSprite.gameObject.SetActive(false);
			}else{
				if(LoopAnimation){
					currentAnimationIndex=0;
					showAnimation();
				}
			}
		}
		
	}
}
