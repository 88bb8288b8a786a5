/*
 * Plays a scripted close-up of a pet attacking up to four enemies. Start places the camera and the
 * UIParent container, spawns every enemy named in EnemyModelNameQueue and then the pet under
 * UIParent, starts the pet's effects and begins the chain 0.2 s later. Each step sets the pet's
 * animator state and moves or snaps the container, then starts the next step by Invoke or by an
 * iTween oncomplete routed back to this object. enemyHit puts all enemies in state 1 and schedules
 * their return to 0. finalAtk sets them all to 5, and destroyAll ends the sequence with callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skill006 : CloseUp
{
	private Animator _petModelAnimator;
	private GameObject _petModel;
	private List<GameObject> _enemyModelList;
	public GameObject UIParent;
	public Camera MyCamera;
	
	private string _modePath = "Prefabs/Pet/pet_alone/";
	private string _animatorEnemyPath = "animator/BigSkillEnemyHit";
	private string _animatorPetPath = "animator/YZ_ZD_006_packet_skill";
	
	/// <summary>
	/// Only two camera poses are applied: index 0 in Start and index 1 in backFx. Otherwise the
	/// camera stays still while the container moves.
	/// </summary>
	private Vector3[] _cameraPosArr = {
		new Vector3(0f,2.466892f,-14.23244f),
		new Vector3(-7.874518f,-0.1314499f,6.57809f),
		new Vector3(-5.42076f,-0.7242829f,11.24317f),
		new Vector3(-3.4f,2.34f,-16.67f),
		new Vector3(-7.525f,6.243f,-13.9f),
	};
	private Vector3[] _cameraAngleArr = {
		new Vector3(0,0,0),
		new Vector3(4.088092f,41.38035f,10.31352f),
		new Vector3(8.021508f,16.7833f,7.67735f),
		new Vector3(6.26f,80.89f,-2.77f),
		new Vector3(13.051f,28.518f,-6.416f)
	};
	
	/// <summary>
	/// Container poses are used in index order 0 to 9 along the chain, except index 10, which
	/// backFx snaps to before the tween back to 5. The angle array pairs with this one index for
	/// index.
	/// </summary>
	private Vector3[] _containerPosArr = {
			new Vector3(-10.68196f,2.225314f,-5.920631f),
			new Vector3(3.795944f,0.4864819f,7.824273f),
			new Vector3(12.60609f,2.155188f,-0.8877554f),
			new Vector3(9.271902f,5.883541f,-18.15685f),
			
			new Vector3(10.03174f,0.4732548f,6.412952f),
			new Vector3(0.09876251f,-0.2201417f,8.22986f),
			new Vector3(-4.328365f,-0.883765f,10.02607f),
			
			new Vector3(-9.491106f,-1.996518f,10.26261f),
			new Vector3(-5.414388f,-4.20405f,20.16221f),
			new Vector3(-4.391456f,-1.398237f,6.623113f),
			new Vector3(-1.749924f,-3.64926f,23.36073f),

	};
	private Vector3[] _containerAngleArr = {
			new Vector3(10.12689f,-8.608765f,0.4069386f),
			new Vector3(-5.216461f,109.7906f,8.701495f),
			new Vector3(-9.865936f,155.7124f,2.331293f),
			new Vector3(-6.72345f,-128.3225f,-10.77338f),
			
			new Vector3(-10.08392f,135.5163f,7.724597f),
			new Vector3(1.136056f,78.22397f,12.62803f),
			new Vector3(-7.798035f,120.7814f,10.02748f),
			
			new Vector3(-12.19412f,157.1469f,3.496595f),
			new Vector3(3.473659f,-96.67603f,-11.80136f),
			new Vector3(-5.276276f,92.22254f,11.1211f),
			new Vector3(-3.876343f,100.8109f,12.08032f)

	};
	
	private Vector3[] _petPosArr = {
			new Vector3(10f,0f,0f),
			/**敌对面前 不隐藏*/
			new Vector3(14.46158f,-2.43223f,0.06023026f),
			new Vector3(-3.036922f,-0.02543384f,0.1153896f),
			new Vector3(1.800768f,-0.02543351f,0.1153903f),
	};
	private Vector3[] _petAngleArr = {
		new Vector3(0,-90,0),
		new Vector3(0,-90,0),
		new Vector3(0,-90,0),
		new Vector3(0,-90,0),
	};
	
	/// <summary>
	/// One slot per enemy in EnemyModelNameQueue order. A queue longer than four would index past
	/// this array in Start and throw.
	/// </summary>
	private Vector3[] _enemyPosArr = {
		new Vector3(-10f,0f,0f),
		new Vector3(-10f,0f,2f),
		new Vector3(-10f,0f,-2f),
		new Vector3(-12f,0f,0f),
	};
	
	void Start(){
		
		MyCamera.transform.localPosition = _cameraPosArr[0];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);
		
		UIParent.transform.localPosition = _containerPosArr[0];
		UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);
		
		if(string.IsNullOrEmpty(EnemyModelName))
		{
			EnemyModelName = "YZ_ZD_008_GSQ";
		}
		_enemyModelList = new List<GameObject>();
		// An empty queue spawns no enemies, and the hit states set later then have nothing to
		// drive.
		List<string> names = EnemyModelNameQueue;
		int length = names.Count;
		for(int i = 0; i < length; i++)
		{
			string name = names[i];
			/**
			 * 加载仇人
			 * */
			GameObject enemyModelPrefab = NetworkResources.GetInstance().getPetModelPrefab(name);
			GameObject enemyModel = (GameObject)GameObject.Instantiate(enemyModelPrefab);
			Transform[] enemyModelChildren = enemyModel.GetComponentsInChildren<Transform>();
			foreach(Transform t in enemyModelChildren){
				t.gameObject.layer = 16;
			}
			
			enemyModel.transform.parent = UIParent.transform;
			enemyModel.transform.localPosition = _enemyPosArr[i];
			enemyModel.transform.localRotation = Quaternion.Euler(new Vector3(0f,90f,0f));
			enemyModel.transform.localScale = Vector3.one * 55;
			
			RuntimeAnimatorController animatorController = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
			Animator animator = enemyModel.GetComponent<Animator>();
			animator.runtimeAnimatorController = animatorController;
			// Root motion is off, so the enemies' animations don't carry them away from the
			// positions set here.
			animator.applyRootMotion = false;
			
			_enemyModelList.Add(enemyModel);
		}
		
		if(string.IsNullOrEmpty(PetModelName))
		{
			PetModelName = "YZ_ZD_006_GSP";
		}
		
		GameObject petModelPrefab = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
		_petModel = (GameObject)GameObject.Instantiate(petModelPrefab);

		// Passing true includes inactive children, so parts of the pet that start hidden also get
		// layer 16 before they are shown.
		Transform[] petModelChildren = _petModel.GetComponentsInChildren<Transform>(true);
		foreach(Transform t in petModelChildren){
			t.gameObject.layer = 16;
		}

		_petModel.transform.parent = UIParent.transform;
		_petModel.transform.localPosition = _petPosArr[0];
		_petModel.transform.localRotation = Quaternion.Euler(_petAngleArr[0]);
		_petModel.transform.localScale = Vector3.one * 55;

		RuntimeAnimatorController petAnimatorController = Resources.Load(_animatorPetPath) as RuntimeAnimatorController;
		_petModelAnimator = _petModel.GetComponent<Animator>();
		_petModelAnimator.runtimeAnimatorController = petAnimatorController;
		
		_petModelAnimator.applyRootMotion = false;
		// State 1 is set before the chain starts. Later steps raise it in turn, from 2 in back up
		// to 8 in finalAtk.
		_petModelAnimator.SetInteger("state",1);
		
		playEffects();
		// Invoke and iTween callbacks look methods up by name string, so renaming rorateContainer1
		// or any other step needs the matching string changed too.
		Invoke("rorateContainer1",0.2f);
	}

	private void playEffects()
	{
		transform.GetComponent<EffectsManager>().playEffects(_petModel);
	}
	
	
	/// <summary>
	/// Sets every enemy to state 1 now and back to 0 after time seconds. Called from
	/// rorateContainer1 at 0.2 s with 1.3, the reset lands at 1.5 s, the same moment back runs.
	/// </summary>
	private void enemyHit(float time){
		setEnemyState(1);
		Invoke("resetEnemyState",time);
	}
	private void resetEnemyState(){
		setEnemyState(0);
	}
	
	private void rorateContainer1(){
		enemyHit(1.3f);
		
		iTween.MoveTo(UIParent, iTween.Hash("position",_containerPosArr[1], "time", 1.5f, "islocal", true));
		iTween.RotateTo(UIParent, iTween.Hash("rotation",_containerAngleArr[1], "time", 1.5f, "islocal", true));
		// The 1.5 s container tween is still running when back fires at 1.3 s, so the pet's move
		// overlaps the end of the drift.
		Invoke("back",1.3f);
	}
	
	private void back(){
		_petModelAnimator.SetInteger("state",2);
		iTween.MoveTo(_petModel, iTween.Hash ("position", _petPosArr[1], "time", 0.3f,"easetype", iTween.EaseType.linear ,"islocal", true));
		// The pet's move takes 0.3 s, so rotateContainer2 starts 0.2 s after it ends.
		Invoke("rotateContainer2", 0.5f);
	}
	
	private void rotateContainer2(){
		pao();
		iTween.MoveTo(UIParent, iTween.Hash("position",_containerPosArr[2], "time", 0.3f, "islocal", true));
		// Completion is routed to this object by oncompletetarget, since the tween runs on
		// UIParent, which doesn't hold these methods.
		iTween.RotateTo(UIParent, iTween.Hash("rotation",_containerAngleArr[2], "time", 0.3f, "islocal", true, "oncomplete", "rotateContainer3", "oncompletetarget", gameObject));
	}
	
	private void rotateContainer3(){
		iTween.MoveTo(UIParent, iTween.Hash("position",_containerPosArr[3], "time", 0.5f, "islocal", true));
		iTween.RotateTo(UIParent, iTween.Hash("rotation",_containerAngleArr[3], "time", 0.5f, "islocal", true));
		// Waits 0.8 s, which is 0.3 s past the end of the 0.5 s tween, before the next move.
		Invoke("rotateContainer4",0.8f);
	}
	
	private void pao(){
		_petModelAnimator.SetInteger("state",3);
	}
	
	private void rotateContainer4(){
		iTween.MoveTo(UIParent, iTween.Hash("position",_containerPosArr[4], "time", 0.5f, "islocal", true));
		iTween.RotateTo(UIParent, iTween.Hash("rotation",_containerAngleArr[4], "time", 0.5f, "islocal", true, "oncomplete", "rotateContainer5", "oncompletetarget", gameObject));
	}
	
	
	private void rotateContainer5(){
		_petModelAnimator.SetInteger("state",4);
		
		enemyHit(1.0f);
		
		iTween.MoveTo(UIParent, iTween.Hash("position",_containerPosArr[5], "time", 1.0f, "islocal", true));
		iTween.RotateTo(UIParent, iTween.Hash("rotation",_containerAngleArr[5], "time", 1.0f, "islocal", true, "oncomplete", "backFx", "oncompletetarget", gameObject));
	}
	
	private void backFx(){
		// Only y is reset to 0, keeping the x and z the pet reached in back.
		_petModel.transform.localPosition = new Vector3(_petModel.transform.localPosition.x,0,_petModel.transform.localPosition.z);
		// Snaps the container to pose 10 and the camera to pose 1 at once. rotateContainer10 then
		// tweens the container back to pose 5 after 1 s.
		UIParent.transform.localPosition = _containerPosArr[10];
		UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[10]);
		MyCamera.transform.localPosition = _cameraPosArr[1];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[1]);
		_petModelAnimator.SetInteger("state",5);
		
		Invoke("rotateContainer10",1.0f);
	}
	
	private void rotateContainer10(){
		iTween.MoveTo(UIParent, iTween.Hash("position",_containerPosArr[5], "time", 1.0f, "islocal", true));
		iTween.RotateTo(UIParent, iTween.Hash("rotation",_containerAngleArr[5], "time", 1.0f, "islocal", true, "oncomplete", "rotateContainer6", "oncompletetarget", gameObject));
		// Starts at the same moment as the 1.0 s container tween. The pet's own 0.5 s move
		// finishes first, so the state-7 step runs while the container is still moving.
		rushToEnemy();
	}
	
	private void rushToEnemy(){
		
		_petModelAnimator.SetInteger("state",6);
		iTween.MoveTo(_petModel, iTween.Hash ("position", _petPosArr[2], "time", 0.5f,"easetype", iTween.EaseType.linear ,"islocal", true, "oncomplete", "rotateContainer6", "oncompletetarget", gameObject));
	}
	
	private void rotateContainer6(){
		
		_petModelAnimator.SetInteger("state",7);
		
		iTween.MoveTo(UIParent, iTween.Hash("position",_containerPosArr[6], "time", 0.5f, "islocal", true));
		iTween.RotateTo(UIParent, iTween.Hash("rotation",_containerAngleArr[6], "time", 0.5f, "islocal", true, "oncomplete", "rotateContainer7", "oncompletetarget", gameObject));
	}
	
	private void rotateContainer7(){
		
		// The enemies' 2 s hit starts 0.2 s into this 0.5 s tween.
		Invoke("enemyHit2",0.2f);
		
		iTween.MoveTo(UIParent, iTween.Hash("position",_containerPosArr[7], "time", 0.5f, "islocal", true));
		iTween.RotateTo(UIParent, iTween.Hash("rotation",_containerAngleArr[7], "time", 0.5f, "islocal", true, "oncomplete", "rotateContainer8", "oncompletetarget", gameObject));
	}
	private void enemyHit2(){
		enemyHit(2.0f);
	}
	private void rotateContainer8(){
		iTween.MoveTo(UIParent, iTween.Hash("position",_containerPosArr[8], "time", 0.6f, "islocal", true));
		iTween.RotateTo(UIParent, iTween.Hash("rotation",_containerAngleArr[8], "time", 0.6f, "islocal", true));
		// The 0.6 s tween is followed by 0.7 s of hold before rotateContainer9 snaps the container
		// to pose 9.
		Invoke("rotateContainer9",1.3f);
	}
	private void rotateContainer9(){
		UIParent.transform.localPosition = _containerPosArr[9];
		UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[9]);
		
		Invoke("finalAtk",0.5f);
	}
	private void finalAtk(){
		_petModelAnimator.SetInteger("state",8);
		
		// State 5 gets no scheduled reset; it holds until teardown 1.2 s later, 0.9 s after the
		// pet's 0.3 s final move ends.
		setEnemyState(5);
		
		iTween.MoveTo(_petModel, iTween.Hash ("position", _petPosArr[3], "time", 0.3f,"easetype", iTween.EaseType.linear ,"islocal", true));
		
		Invoke("destroyAll",1.2f);
	}
	
	/// <summary>
	/// Drives the same integer parameter on every spawned enemy, and does nothing when the list is
	/// empty.
	/// </summary>
	private void setEnemyState(int state){
		foreach(GameObject enemyModel in _enemyModelList){
			Animator animator = enemyModel.GetComponent<Animator>();
			animator.SetInteger("state",state);
		}
	}
	
	private void destroyAll()
	{
		// Music stop and callback come before Destroy, so the caller is notified while this object
		// still exists.
		MusicController.Instance.Stop();
		if (callback != null) { callback(); }
		Destroy (this.gameObject);
	}
	
	void Update(){
		
	}
}
