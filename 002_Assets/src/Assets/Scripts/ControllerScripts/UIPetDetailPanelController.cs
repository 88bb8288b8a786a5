/*
 * Runs a pet detail screen: a model shown under PetModleTrans that turns while dragged, and three
 * side panels that slide in from their buttons while the middle panel slides aside.
 * SetCurrentPetModle must run before any drag, because it creates the model and registers the
 * press handler that Update relies on. The exit button first slides every panel back when one is
 * open. It destroys the screen only when pressed with none open.
 */
using UnityEngine;

public class UIPetDetailPanelController : MonoBehaviour {

	public UIEventListener ExitEvent;

	public UIEventListener PetModleTrans;
	
	//拖动值
	private bool StartMoveflg;
	private Vector3 StartMoveV3;
	private bool turnAround=false;
	
	//显示的宠物模型
	private GameObject petModle;

	//精灵信息更改面板三个控制按钮
	public UIEventListener btnUpdate;
	public UIEventListener btnBreak;
	public UIEventListener btnChange;
	//三个面板
	public GameObject BreakPanel;
	public GameObject UpdatePanel;
	public GameObject ChangePanel;
	public GameObject MiddlePanel;
	//这三个按钮创建出的面板的状态
	bool isOpen;

	void Start () {
		ExitEvent.onClick = ExitEventFunction;

		//绑定事件
		btnBreak.onClick = ShowBreakPanel;
		btnChange.onClick = ShowChangePanel;
		btnUpdate.onClick = ShowUpdatePanel;
	}

	void Update(){
		// A press on the model sets turnAround, and releasing the mouse clears both flags to end
		// the drag.
		if(turnAround){
			if (Input.GetMouseButtonDown(0)){
				StartMoveflg = false;
				StartMoveV3 = Input.mousePosition;
				StartMoveflg = true;
			}
			if (Input.GetMouseButtonUp(0)){
				StartMoveflg = false;
				turnAround = false;
			}
			if (StartMoveflg){
				// Each frame the target yaw adds twice the horizontal mouse movement since the
				// last frame, so a 5 pixel move left aims 10 degrees further round, eased in by
				// the Lerp.
				Vector3 petEdulerAngle = new Vector3(0, 
				                                     petModle.transform.localEulerAngles.y+(StartMoveV3.x-Input.mousePosition.x)*2, 
				                                     0);
				//旋转模型,但略有延迟
				petModle.transform.localEulerAngles=Vector3.Lerp(petModle.transform.localEulerAngles,
				                                       petEdulerAngle,
				                                       Time.deltaTime*20);
				StartMoveV3 = Input.mousePosition;
			}
		}
	}

	void ExitEventFunction (GameObject pt){
		MusicCtrl.PlayEffect ("button");
		//判断是否退出界面还是，退出这个详细提示信息
		if (isOpen)
		{
			// All three side panels are sent back, whichever one was opened.
			TweenPosition.Begin(BreakPanel,0.25f,new Vector3(300,325,0));
			TweenPosition.Begin(UpdatePanel,0.25f, new Vector3(300, 325, 0));
			TweenPosition.Begin(ChangePanel,0.25f, new Vector3(300, 325, 0));
			TweenPosition.Begin(MiddlePanel,0.25f, Vector3.zero);

			isOpen = false;
		}
		else {NGUITools.Destroy(gameObject);} 
	}

	private void PressEventHandle(GameObject pt,bool press){
		if(press){
			turnAround=true;
		}
	}

	public void SetCurrentPetModle(string petName){
		if(petName=="0"){petName="YZ_ZD_000";}

		petModle = NGUITools.AddChild(PetModleTrans.gameObject,
		                              NetworkResources.GetInstance().getPetModelPrefab(petName));
		petModle.transform.localPosition = new Vector3(10, -130, 500);
		petModle.transform.localScale = new Vector3(8000, 8000, 8000);
		petModle.transform.eulerAngles = new Vector3(0, 180, 0);
		// GetComponentsInChildren includes the model root, so the whole hierarchy moves to layer
		// 8.
		foreach(Transform pt in petModle.GetComponentsInChildren<Transform>()){
			pt.gameObject.layer=8;
		}

		//停止动画操作
		var petAnimat = petModle.GetComponent<Animator>();
		petAnimat.SetInteger("state", 0);

		PetModleTrans.onPress = PressEventHandle;

	}

	void ShowUpdatePanel(GameObject go){
		MusicCtrl.PlayEffect("button");
		TweenPosition.Begin(UpdatePanel, 0.25f, new Vector3(-240, 325, 0));
		TweenPosition.Begin(MiddlePanel,0.25f, new Vector3(-200, 0, 0));
		isOpen = true;
	}

	void ShowBreakPanel(GameObject go ){
		MusicCtrl.PlayEffect("button");
		TweenPosition.Begin(BreakPanel, 0.25f, new Vector3(-240, 325, 0));
		TweenPosition.Begin(MiddlePanel,0.25f, new Vector3(-200, 0, 0));
		isOpen = true;
	}

	void ShowChangePanel(GameObject go){
		MusicCtrl.PlayEffect("button");
		TweenPosition.Begin(ChangePanel, 0.25f, new Vector3(-240, 325, 0));
		TweenPosition.Begin(MiddlePanel,0.25f, new Vector3(-200, 0, 0));
		isOpen = true;
	}
}
