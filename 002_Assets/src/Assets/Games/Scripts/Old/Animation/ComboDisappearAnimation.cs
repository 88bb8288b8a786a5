/*
 * Counts a pet's combo up on screen and then blows it away. init runs only outside data sync and
 * only when ComboCount is positive; it creates the "ComboDisappear" prefab, which must carry this
 * component, and shakes the camera. Start places the display 50 units above the pet, capped at y
 * 280, and calls frameAnim every rate seconds. Each tick schedules frame1 to frame4 to show the
 * next number. Once the count passes ComboCount, the ticks stop and the fade-out clones, scales
 * and fades the display, then releases it after 0.5 seconds.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Combo 框架
/// </summary>
public class ComboDisappearAnimation : GameBase
{

	public Pet beAttacker ;
	public float big = 2;
	public float small = 1;
	public float MAX = 10;
	private int comboNum;
	public float rate = 0.14f;
	/// <summary>
	/// Delays, as fractions of rate, before frame1, frame2, frame3 and frame4, so the list needs at
	/// least four entries.
	/// </summary>
	public List<float> timeArray ;
	public int ComboCount = 3;
	private float delta = 13;
	private const float numberAnimTime = 0.8f;
	private UILabel comboLabel;
	private UISprite comboSprite;

	/// <summary>
	/// 初始化combo
	/// </summary>
	void Start()
	{
		
		comboLabel = sim.search(transform,"combo").GetComponent<UILabel>();
		comboSprite = sim.search(transform,"sprite").GetComponent<UISprite>();
		
		Vector3 p = Vector3.zero + new Vector3(0,50,0);
		
		if(beAttacker!=null )
		{
			ComboCount = beAttacker.ComboCount;
			// Above six hits, the interval shrinks so the whole count fits in 0.8 seconds: 10 hits
			// give 0.08 seconds per tick. Up to six hits keep the configured rate.
			rate = (beAttacker.ComboCount <= 6)?rate: numberAnimTime / beAttacker.ComboCount;
			
			p = Physics3D.worldToNGUI(beAttacker.transform.localPosition) + new Vector3(0,50,0);
		}
		
		//限制最大位置
		if(p.y > 280){
			p = new Vector3(p.x, 280 , p.z);
		}
		
		transform.localPosition =p;
		
		InvokeRepeating("frameAnim",rate,rate);

	}



	/// <summary>
	/// 动画
	/// </summary>
	void frameAnim()
	{
		comboNum++;
		
		// With ComboCount 3, ticks 1 to 3 show numbers and tick 4 ends the count.
		if(comboNum <= ComboCount){
			Invoke("frame1",rate*timeArray[0]);
		}
		
		else{
			// With no argument, CancelInvoke also cancels frame steps still pending from the last
			// tick.
			CancelInvoke();
			fadeoutAnim();
		}
		
	}



	/// <summary>
	/// FRAME1动画状态
	/// </summary>
	void frame1()
	{
		comboLabel.alpha = 0;
		comboLabel.text = comboNum.ToString();
		
		comboLabel.transform.localPosition = new Vector3(0,delta,0);
		comboLabel.transform.localScale = Vector3.one;

		
		Invoke("frame2",rate * timeArray[1]);
		
	}



	/// <summary>
	/// FRAME2动画状态
	/// </summary>
	void frame2()
	{
		
		comboLabel.transform.localPosition = new Vector3(0,delta,0);
		comboLabel.transform.localScale = Vector3.one;
		
		comboLabel.alpha = 0.5f;
		comboSprite.alpha = 0.5f;
		
		Invoke("frame3",rate*timeArray[2]);
	}



	/// <summary>
	/// FRAME3动画状态
	/// </summary>
	void frame3()
	{
		
		comboLabel.alpha = 1;
		comboSprite.alpha = 1;
		
		comboLabel.transform.localPosition = new Vector3(0,0,0);
		// The number pops at big scale, and frame4 shrinks it back to normal.
		comboLabel.transform.localScale= Vector3.one * big;
		
		
		
		Invoke("frame4",rate*timeArray[3]);
	}



	/// <summary>
	/// FRAME4动画状态
	/// </summary>
	void frame4()
	{
		comboLabel.transform.localPosition = new Vector3(0,delta,0);
		comboLabel.transform.localScale = Vector3.one;
		
	}



	/// <summary>
	/// combo淡出动画
	/// </summary>
	void fadeoutAnim()
	{
		comboLabel.transform.localPosition = Vector3.zero;
		comboLabel.transform.localScale = Vector3.one;
		comboSprite.transform.localScale = Vector3.one;
		
		comboSprite.alpha = 1;
		
		comboLabel.alpha = 1;

		//淡出左右拷贝combo
		cloneAnim();
		
		// Uses the pet's world position here, where Start used its local position.
		transform.localPosition = (beAttacker == null ) ? Vector3.zero: Physics3D
				.worldToNGUI(beAttacker.transform.position);
		comboSprite.alpha = 1;
				
		// The fade starts about four frames later, after the clone has been made.
		Invoke("fadeout",Time.deltaTime * 4 );
		
		Invoke("animCallback",0.5f);
	}



	/// <summary>
	/// 拷贝combo并执行动画
	/// </summary>
	void cloneAnim()
	{
		// The clone copies the display as it stands. Removing this component stops the copy from
		// running its own count, and ComboCloneAnimation gives it a short life instead.
		GameObject clone = Instantiate(this.gameObject) as GameObject;
		sim.removeCompontent<ComboDisappearAnimation>(clone.transform);
		
		ComboCloneAnimation cc = clone.AddComponent<ComboCloneAnimation>();
		cc.beAttacker = beAttacker;
	}



	/// <summary>
	/// combo淡出
	/// </summary>
	void fadeout()
	{
		float t = 0.16f;
			
		// Over 0.16 seconds the display grows from 1 to MAX times its size while the sprite and
		// label fade from opaque to clear.
		Animation3D.scale(transform,Vector3.one,Vector3.one * MAX, t, null);
		
		UIAnimation.alpha(comboSprite.transform,1,0,t);
		
		UIAnimation.alpha(comboLabel.transform,1,0,t);
	}
	
	private void animCallback()
	{
		sim.release(transform);
	}
	
	/// <summary>
	/// combo初始化 静态接口
	/// </summary>
	/// <param name='pet'>
	/// Pet.
	/// </param>
	public static void init ( Pet pet)
	{
		//是否处于数据同步状态
		if (GameController.instance.isDataSynchroning)
	    {
			return;
	    }

		if(pet.ComboCount <=0)
			 return;
		
		GameObject anim = ResourceCenter.createUI("ComboDisappear",GameUIController.instance.UIHint);
		
		ComboDisappearAnimation comAnim = anim.GetComponent<ComboDisappearAnimation>();
		
		comAnim.beAttacker = pet;
		
		Environments.instance.shakeCameraDelay(0.1f,0.5f);
		
	}
}
