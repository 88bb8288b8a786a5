/*
 * Plays one story as a sequence of dialog steps. PlayStory loads the steps and Test advances
 * playstep, sets the background, shows and positions the speaker's portrait, and starts ShowText,
 * which types the body one character every 0.05 seconds. A tap on the background or fast button
 * completes the text and calls reset, which hides the portrait and moves on, or on the last step
 * ends through DelaySkip; the skip button ends at once. Both endings fire the newbie callback
 * while newbie_state is below 9, may run the stored callback, and release this object.
 */
using UnityEngine;
using System.Collections.Generic;
public class StoryDemo : MonoBehaviour
{
	public static  StoryDemo Instance;
	public UILabel lblRoleName;
	public GameObject rolename;
	public UILabel lblbody;
	public GameObject rolePicM;
	public GameObject rolePicW;
	public bool isOver;
	public UIEventListener btnSkip;
	public UIEventListener bgSkip;
	public UIEventListener btnFast;
	private StoryXML sx;
	/// <summary>
	/// -1 means no step has started; Test increments before reading, so the first step is index 0.
	/// </summary>
	private int playstep=-1;
	private int textlen;
	private List<SystemStruct.StorySetp> list = new List<SystemStruct.StorySetp>();
	public UISprite textbg;
	public voidDelegate callback;
	public UIAtlas defaultBG;
	public UIAtlas storyBG1;
	void Start ()
	{
		Instance=this;
		btnSkip.onClick = Skip;
		bgSkip.onClick = SkipByBG;
		btnFast.onClick = SkipByBG;
		textbg.width=Screen.width+300;
		if(Application.loadedLevelName == "Main")
		{
			this.gameObject.transform.localPosition = new Vector3(0, 0, -1000);
		}
	}
	private void Skip(GameObject go){
		go.collider.enabled = false;
		bgSkip.collider.enabled = false;
		btnFast.collider.enabled = false;
		MusicCtrl.PlayEffect("button");
		if(PlayerConfig.UserBasic.newbie_state<9)
		{
		  NewbieController.Instance.Callback();
		}
		
		// Here the callback runs only when GameController.instance exists and both this callback
		// and StoryController's tempcallback are set; both are then cleared so it runs once.
		if(GameController.instance!=null)
		{
			if(callback!=null)
			{	
				if(StoryController.Instance.tempcallback!=null)
				{
				callback();	
				callback=null;
					StoryController.Instance.tempcallback=null;
				}
			}
		}
		MemoryManager.release(this.gameObject,true);
	}
	private void DelaySkip()
	{
		btnSkip.collider.enabled = false;
		bgSkip.collider.enabled = false;
		btnFast.collider.enabled = false;
		if(PlayerConfig.UserBasic.newbie_state<9)
		{
		  NewbieController.Instance.Callback();
		}
		if(GameController.instance!=null)
		{
			if(callback!=null)
			{
				callback();	
				callback=null;
				StoryController.Instance.tempcallback=null;
			}
		}
		MemoryManager.release(this.gameObject,true);
	}
	private void SkipByBG(GameObject go){
		MusicCtrl.PlayEffect("button");
		bgSkip.gameObject.collider.enabled=false;
		// Ignores taps before the first step starts or when playstep is past the end of the list.
		if((playstep) >= list.Count || playstep == -1)
			return;
		SystemStruct.StorySetp step = list[playstep];
		CancelInvoke("ShowText");
		lblbody.text = step.Body ;
		textlen = 0;
		reset();
	}
    public void PlayStory(int index)
	{
		Debug.Log("Play_story_"+index);
	 	sx=new StoryXML(index);
		ReadyToBegin();
    }

    private void ReadyToBegin()
    {
        list = sx.list;
        Test();
    }

	public void Test()
	{
		if(playstep==-1)
		{
			bgSkip.gameObject.collider.enabled=false;
		}
		else
		{
			bgSkip.gameObject.collider.enabled = true;
		}
		playstep++;
		bgSkip.gameObject.collider.enabled = true;
		// reset calls Test only while playstep is below the last index, so this index stays in
		// range.
		SystemStruct.StorySetp step = list[playstep];
		if(step.BGImage=="1")
		{
			bgSkip.gameObject.GetComponent<UISprite>().atlas=storyBG1;
			bgSkip.gameObject.GetComponent<UISprite>().spriteName="001_baozhadeshiyanshi";
		}
		else{
			bgSkip.gameObject.GetComponent<UISprite>().atlas=defaultBG;
			bgSkip.gameObject.GetComponent<UISprite>().spriteName="004_zhanwei";
		}
		// RoleTpye 1 is the player: the nickname, or slot 0 of the Story text when it is empty,
		// and rolePicM for sex 1 or rolePicW otherwise, created once and kept in RoleUser.
		if(int.Parse(step.RoleTpye)==1){
			if(string.IsNullOrEmpty( PlayerConfig.UserBasic.nickname))
			{
				lblRoleName.text = ChineseConfig.Story[UIClass.LanguangType][0];
			}else
			{
				lblRoleName.text =PlayerConfig.UserBasic.nickname;
			}
			
			int sex = int.Parse(PlayerConfig.UserBasic.sex);
			if(RoleUser == null)
			{
				if(sex == 1){
					RoleUser = NGUITools.AddChild(this.gameObject,rolePicM);

				}else{
					RoleUser = NGUITools.AddChild(this.gameObject,rolePicW);
				}
				
			}
			LastGo = RoleUser;
		}
		else 
		{
			lblRoleName.text = step.RoleName;
			string roleBundle=string.Empty;
			Debug.Log("current role = " + step.RoleImage) ;
			// Each numbered role loads its bundle and its portrait is created on first use, then
			// kept in its own field for later steps.
			switch (step.RoleImage)
			{
			case "-1":
				break;
			case "1":
				roleBundle="RoleAsilan";
				break;
			case "2":
				roleBundle="RoleXiaYa";
				break;
			case "3":
				roleBundle="RoleJiLa";
				break;
			case "4":
				roleBundle="RoleBlackMan";
				break;
			case "5":
				roleBundle="RoleKaiwen";
				break;
			case "6":
				roleBundle="RoleKaiwenBlack";
				break;
			case "7":
				roleBundle="RoleDr";
				break;
			case "8":
				roleBundle="RoleAI";
				break;
			case "9":
				roleBundle="RoleLisi";
				break;
			default:
				roleBundle="Roleboy";
				break;
			}
			
			GameObject rep=NetworkResources.GetInstance().UIBundle.Load(roleBundle) as GameObject;
			switch (step.RoleImage)
			{
			case "1":
				if(RoleAsLan == null)
				{
					RoleAsLan = NGUITools.AddChild(this.gameObject,rep);
				}
				LastGo = RoleAsLan;
				break;
			case "2":
				if(RoleXiaya == null)
				{
					RoleXiaya = NGUITools.AddChild(this.gameObject,rep);
				}
				LastGo = RoleXiaya;
				break;
			case "3":
				if(RoleJila == null)
				{
					RoleJila = NGUITools.AddChild(this.gameObject,rep);
				}
				LastGo = RoleJila;
				break;
			case "4":
				if(RoleBlackMan == null)
				{
					RoleBlackMan = NGUITools.AddChild(this.gameObject,rep);
				}
				LastGo = RoleBlackMan;
				break;
			case "5":
				if(RoleKaiwen == null)
				{
					RoleKaiwen = NGUITools.AddChild(this.gameObject, rep);
				}
				LastGo = RoleKaiwen;
				break;
			case "6":
				if(RoleKaiwenBlack == null)
				{
					RoleKaiwenBlack = NGUITools.AddChild(this.gameObject, rep);
				}
				LastGo = RoleKaiwenBlack;
				break;
			case "7":
				if(RoleDr == null)
				{
					RoleDr = NGUITools.AddChild(this.gameObject, rep);
				}
				LastGo = RoleDr;
				break;
			case "8":
				if(RoleAI == null)
				{
					RoleAI = NGUITools.AddChild(this.gameObject, rep);
				}
				LastGo = RoleAI;
				break;
			case "9":
				if(RoleLisi == null)
				{
					RoleLisi = NGUITools.AddChild(this.gameObject, rep);
				}
				LastGo = RoleLisi;
				break;
			// Values other than "1" to "9", including "-1", leave LastGo null, so that step shows
			// no portrait.
			default:
				LastGo=null;
				break;
			}
			if(LastGo!=null)
			{
				LastGo.GetComponent<UISprite>().depth=1;
			}
		}

		if(LastGo!=null)
		{
	 	// RolePos counts from 1: 1 is left at x -330, 2 right at x 300, 3 centre at x 0; any other
	 	// value is out of range for the array.
	 	LastGo.transform.localPosition = RolePos[(int.Parse(step.RolePos))-1];
		// Full alpha undoes the hiding that reset applied to the previous speaker.
		LastGo.GetComponent<UISprite>().color=new Color(1,1,1,1);
		}
		InvokeRepeating("ShowText",0.05f, 0.05f);
	}

	private Vector3[] RolePos = new Vector3[] {new Vector3(-330,-320,0),new Vector3(300,-320,0),new Vector3(0,-320,0)};
    private GameObject RoleUser;
    private GameObject RoleAsLan;
    private GameObject RoleJila;
    private GameObject RoleXiaya;
    private GameObject RoleBlackMan;
    private GameObject RoleKaiwen;
    private GameObject RoleKaiwenBlack;
    private GameObject RoleDr;
    private GameObject RoleAI;
    private GameObject RoleLisi;
	private GameObject LastGo;
	

	private void ShowText()
	{
		textlen ++;
		SystemStruct.StorySetp step = list[playstep];
		// textlen rises before each draw, so "Hello" shows "He", "Hel", "Hell", "Hello" on ticks 1
		// to 4 and stops on tick 5; finishing does not advance the story, a tap is needed.
		if(textlen >= step.Body.Length)
		{
			CancelInvoke("ShowText");
			textlen = 0;
		}
		else
		lblbody.text = step.Body.Substring(0, textlen + 1);
	}

	public void reset()
	{
		// On the last step the tap ends the story through DelaySkip instead of advancing.
		if(playstep==list.Count-1)
		{
			DelaySkip();
		}
		else
		{
		// The current portrait is made transparent before Test shows the next speaker.
		if(int.Parse(list[playstep].IsHide) == 1)
		{
			if(LastGo!=null)
			{
			LastGo.GetComponent<UISprite>().color=new Color(1,1,1,0);
			}
		}
		else if(LastGo!=null){
			LastGo.GetComponent<UISprite>().color=new Color(1,1,1,0);
			}
		Test();
	}
	}

}
