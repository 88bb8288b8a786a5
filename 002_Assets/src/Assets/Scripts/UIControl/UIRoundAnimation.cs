/*
 * Plays a round-start flourish on two circle sprites and a text sprite. They fade in to half
 * (circles) or full (text) opacity, the circles rotate 90 degrees in opposite directions, and then
 * all three fade out over 0.5 seconds before callback runs and the object is destroyed. Only the
 * left circle's tweens carry eventReceiver, so its timing drives each next step.
 */
using UnityEngine;

public class RoundAnimation : MonoBehaviour {

	public GameObject leftyuan;
	public GameObject righyuan;
	public GameObject spfont;
	
	public voidDelegate callback;
	void Start () {
		Invoke("Setp1",2f);
	}

	/// <summary>
	/// Stores func for Delete and applies one of two sprite sets according to isSelf. It then
	/// starts the chain at once, separately from the delayed Setp1 call queued in Start.
	/// </summary>
	public void setImages(bool isSelf,voidDelegate func)
	{
		callback = func;
		if(isSelf)
		{
			leftyuan.GetComponent<UISprite>().spriteName = "010_zhandougongji2";
			righyuan.GetComponent<UISprite>().spriteName = "010_zhandougongji2";
			spfont.GetComponent<UISprite>().spriteName = "010_zhandougongji22X";
		}
		else
		{
			leftyuan.GetComponent<UISprite>().spriteName = "010_zhandougongji2X";
			righyuan.GetComponent<UISprite>().spriteName = "010_zhandougongji2X";
			spfont.GetComponent<UISprite>().spriteName = "010_zhandougongji1";
		}
		Setp1();
	}

	void Setp1()
	{
		TweenColor TweenScale = TweenColor.Begin(leftyuan,0.25f,new Color(1,1,1,0.5f));
		TweenScale.eventReceiver = gameObject;
		TweenScale.callWhenFinished = "Setp2";

		TweenColor.Begin(righyuan,0.25f,new Color(1,1,1,0.5f));
		
		TweenColor.Begin(spfont,0.25f,new Color(1,1,1,1f));
	}
	
	void Setp2()
	{
		TweenRotation TweenScale = TweenRotation.Begin(leftyuan,0.25f, Quaternion.Euler(0,0,90 ));
		TweenScale.eventReceiver = gameObject;
		TweenScale.callWhenFinished = "Setp3";

		TweenRotation.Begin(righyuan,0.25f, Quaternion.Euler(0,0,-90 ));
	}

	void Setp3()
	{
		TweenColor TweenScale = TweenColor.Begin(leftyuan,0.5f,new Color(1,1,1,0));
		TweenScale.eventReceiver = gameObject;
		TweenScale.callWhenFinished = "Delete";
		
		TweenColor.Begin(righyuan,0.5f,new Color(1,1,1,0));
		
		TweenColor.Begin(spfont,0.5f,new Color(1,1,1,0));
		
	}

	void Delete()
	{
		callback();
		NGUITools.Destroy(gameObject);
	}
}
