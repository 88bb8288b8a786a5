/*
 * Plays a timed four-panel comic for the newbie flow and hands control back to NewbieController
 * when it closes. Setp1 starts a chain of Invoke calls and tween callbacks that grows, slides,
 * shakes and unblurs the panels into the quadrants held in pos. SelectJiNiang and ShowFourPicThree
 * show other screens and set isSecond instead. The skip button either jumps the comic to its final
 * layout, plays a two-step shrink before ending, or ends at once when isSecond is set. Every
 * ending path calls NewbieController.Instance.Callback and then destroys this object.
 */
using UnityEngine;

public class FourPIcDemo : MonoBehaviour 
{
	public UILabel lblSelectGirlTitle;
	public Camera uiCamera;
	/*** 实际组件 ***/
	public GameObject pic1;
	public GameObject pic2;
	public GameObject pic3;
	public GameObject pic4;
	public GameObject bg;
	public GameObject mohu;
	public GameObject mohu1;
	public GameObject gotag;
	/*** 记录 ***/
	public UIEventListener btnSkip;
	private int clickCount = 0;
	private bool isPlayFinish = false;
	/// <summary>
	/// Final local positions of the four panels: index 0 is top-left, 1 top-right, 2 bottom-left
	/// and 3 bottom-right, each 240 units across and 160 units up or down from the centre.
	/// </summary>
	private Vector3[] pos = {new Vector3(-240,160,0),new Vector3(240,160,0),new Vector3(-240,-160,0),new Vector3(240,-160,0)};

	public GameObject  Play4Pic2obj;

	public GameObject  Play4Pic3obj;
	public GameObject  Play4Pic3obj1;
	public GameObject  Play4Pic3obj2;

	/// <summary>
	/// Set by SelectJiNiang and ShowFourPicThree; while true, the skip button ends the step at once
	/// instead of handling the comic.
	/// </summary>
	private bool isSecond;

	void Start () 
	{
		lblSelectGirlTitle.text = ChineseConfig.FourPic[UIClass.LanguangType][0];
		btnSkip.onClick = (UIEventListener.VoidDelegate)Skip;
		Play4Pic3obj.GetComponent<UIEventListener>().onClick = (UIEventListener.VoidDelegate)EndToStory;

	}

	private void EndToStory(GameObject go)
	{
		NewbieController.Instance.Callback();
		NGUITools.Destroy(gameObject);
	}


	public void ShowFourPicThree()
	{
		NGUITools.SetActive(Play4Pic3obj,true);
		NGUITools.SetActive(Play4Pic3obj1,true);
		NGUITools.SetActive(Play4Pic3obj2,true);
		isSecond = true;
		Invoke("StoryThreeStep1",0.25f);
	}

	private void StoryThreeStep1()
	{

		// Fades Play4Pic3obj1 to transparent white over 0.5 s; the tween then calls
		// StoryThreeStep2 by name on this object, which fades Play4Pic3obj2 the same way.
		TweenColor trc = TweenColor.Begin(Play4Pic3obj1,0.5f,new Color(1,1,1,0));
		trc.eventReceiver = gameObject;
		trc.callWhenFinished ="StoryThreeStep2";
	}

	private void StoryThreeStep2()
	{
		TweenColor.Begin(Play4Pic3obj2,0.25f,new Color(1,1,1,0));
	}


	public void SelectJiNiang()
	{
		NGUITools.SetActive(Play4Pic2obj,true);
		isSecond = true;
	}

	/// <summary>
	/// 开始播放本地四格漫画
	/// </summary>
	public void Setp1()
	{
		// Timeline from this call: pic1 grows for 0.5 s, moves to pos[0] at 1.0 s, pic2 slides in
		// over 3 s from 1.5 s, pic3 appears and shakes at 5.0 s and settles at 6.5 s, the blur
		// layers fade from 7.0 s, and Finish runs at 10.0 s.
		TweenScale.Begin(pic1,0.5f,new Vector3(1,1,1));
		Invoke("ReadToStep1Move",0.5f);
	}
	private void ReadToStep1Move()
	{
		Invoke("SetpMove",0.5f);
	}

	private void SetpMove()
	{
		TweenPosition.Begin(pic1,0.5f,pos[0]);
		Invoke("Setp2",0.5f);
	}

	private void Setp2()
	{
		TweenPosition.Begin(pic2,3,pos[1]);
		Invoke("ReadToSetp3",3);
	}

	private void ReadToSetp3()
	{
		Invoke("Setp3",0.5f);
	}

	private void Setp3()
	{
		NGUITools.SetActive(pic3,true);
		iTween.ShakePosition(pic3,new Vector3(0f,0.1f,0),1);
		Invoke("Setp3Move",1.5f);
		
	}
	
	private void Setp3Move()
	{
		TweenScale.Begin(pic3,0.5f,Vector3.one);
		TweenPosition.Begin(pic3,0.5f,pos[2]);
		Invoke("Setp4",0.5f);
	}
	
	private void Setp4()
	{
		NGUITools.SetActive(mohu,true);
		NGUITools.SetActive(mohu1,true);
		// pic4 is only activated here, not tweened, while mohu and then mohu1 are faded to
		// transparent over 1 s and 2 s.
		NGUITools.SetActive(pic4,true);
		//设置模糊存实现
		TweenColor.Begin(mohu,1f,new Color(1,1,1,0));
		Invoke("Setp4_2",1);
	}

	private void Setp4_2()
	{
		TweenColor.Begin(mohu1,2f,new Color(1,1,1,0));
		Invoke("Finish",2f);
	}

	/// <summary>
	/// 四格漫画播放结束
	/// </summary>
	private void Finish()
	{
		// Marks the comic as played, so the next skip press runs the closing animation instead of
		// fast-forwarding.
		isPlayFinish = true;
	}

	private void Skip(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		// After SelectJiNiang or ShowFourPicThree, the skip button ends the step without any
		// animation.
		if(isSecond)
		{
			End();
			return;
		}
		if(isPlayFinish)
		{
			// Disabling the button's collider stops further presses while Close runs its chain of
			// tweens.
			go.collider.enabled = false;
			Close();
		}
		else
		{
			//移除说有任务直接摆正关闭
			CancelInvoke();
			Destroy(pic1.GetComponent<TweenPosition>());
			Destroy(pic2.GetComponent<TweenPosition>());
			Destroy(pic3.GetComponent<TweenPosition>());
			Destroy(pic4.GetComponent<TweenPosition>());
			Destroy(pic3.GetComponent<iTween>());
			NGUITools.SetActive(mohu,false);
			NGUITools.SetActive(mohu1,false);
			//所有格子以位置复原
			pic1.transform.localPosition = pos[0];
			pic2.transform.localPosition = pos[1];
			pic3.transform.localPosition = pos[2];
			pic4.transform.localPosition = pos[3];

			pic1.transform.localScale = Vector3.one;
			pic2.transform.localScale = Vector3.one;
			pic3.transform.localScale = Vector3.one;
			pic4.transform.localScale = Vector3.one;
			NGUITools.SetActive(pic1,true);
			NGUITools.SetActive(pic2,true);
			NGUITools.SetActive(pic3,true);
			NGUITools.SetActive(pic4,true);
			// The next skip press now goes through the closing branch.
			isPlayFinish = true;
		}
	}

	private void Close()
	{
		// Flattens gotag to 0.005 height over 0.25 s, waits 0.25 s, shrinks its width the same
		// way, then waits 0.25 s more and calls End, about 1 s in all.
		TweenScale trs = TweenScale.Begin(gotag,0.25f,new Vector3(1,0.005f,1));
		trs.eventReceiver = gameObject;
		trs.callWhenFinished = "ReadyToClose2";
	}

	private void ReadyToClose2()
	{
		Invoke("Close2",0.25f);
	}

	private void Close2()
	{
		TweenScale trs = TweenScale.Begin(gotag,0.25f,new Vector3(0.005f,0.005f,1));
		trs.eventReceiver = gameObject;
		trs.callWhenFinished = "ReadyToEnd";
	}

	private void ReadyToEnd()
	{
		Invoke("End",0.25f);
	}


	/// <summary>
	/// Shared exit: reports the step as done to NewbieController, then destroys this comic object.
	/// </summary>
	private void End()
	{
		NewbieController.Instance.Callback();
		NGUITools.Destroy(gameObject);
	}



}
