/*
 * Runs one fight scene. Awake stores the singleton, hands this controller to FightModeInit and
 * builds and initialises a GameManager. Start sets up the UI and asks Environments to load,
 * passing EnterFight as the callback. Update forwards each frame to GameManager.GameUpdate until
 * GameState becomes GameOver. initNet reads FightMode to decide which network component to attach.
 * releaseGame ends the fight through endGame, releases the manager and several shared singletons,
 * and clears a set of static instances.
 */
using UnityEngine;

public class GameController : GameBase {
	/// <summary>
	/// Assigned in Awake, so other scripts can reach this controller only after it has awoken.
	/// </summary>
	public static GameController instance;
		
	public EGameState GameState;
	public EFightMode FightMode;
	public GameManager gameManager;
	public WorldBossConnect bossConnect;
	public PvpConnect pvpConnect;
	
	public bool controlPower = true;
	public bool isWaitingCommand = false;
	public bool isDataSynchroning = false;
	public bool usePlayerData = false;
	public bool isPetControl = false;
	public bool enableAutoFight = false;
	private bool m_isTouching = false;
	private float lastTime;
	
	private void Awake() {
		MemoryManager.unloadUnsed();
		instance = this;
		initGame();
	}
	
	private void Start() {
		Debug.Log("start ");
		lastTime= RealTime.time;
		initUI();
		// The fight starts only when Environments finishes loading and calls EnterFight. Until
		// then GameState keeps its default value.
		Environments.instance.loading(EnterFight);
	}
	
	private void Update() {
		// releaseGame calls endGame, which sets GameOver, before it nulls gameManager. This early
		// return therefore also keeps GameUpdate from running on a released manager.
		if(GameState==EGameState.GameOver)
			return;
		gameManager.GameUpdate();
	}
	
	private void initGame() {
		initFightMode();
		gameManager = new GameManager();
		gameManager.GameInit();
		Environments.instance.initArtData();
		MusicController.Instance.PlayFight();
	}
	
	private void initUI() {
		GameUIController.instance.init();
	}
	
	private void initFightMode() {
		FightModeInit fm = new FightModeInit();
		fm.initMode(UIClass.GameMethod,this);
	}
	
	public void initNet() {
		Debug.Log("FightMode "+FightMode);
		// Only PVP also creates the countdown timer. BOSS attaches only its connection, and any
		// other mode attaches nothing.
		if(FightMode==EFightMode.PVP) {
			pvpConnect = gameObject.AddComponent<PvpConnect>();
			initCommunicationCountdown();
		} else if(FightMode==EFightMode.BOSS) {
			bossConnect = gameObject.AddComponent<WorldBossConnect>();	
		}
	}
	
	private void initCommunicationCountdown(){
		// The timer lives on its own new root GameObject named pvpTimer, so destroying this
		// controller's object does not remove it. The local countDown reference is not used after
		// this.
		GameObject go=new GameObject(){name="pvpTimer"};
		CommunicationCountdown countDown=go.AddComponent<CommunicationCountdown>();
	}

	private void EnterFight() {
		// PVP, PVE and BOSS enter TimeScaleState with true. Every other mode passes false.
		bool needScaleState = false;
		if(FightMode == EFightMode.PVP 
			|| FightMode == EFightMode.PVE 
			|| FightMode == EFightMode.BOSS){
			needScaleState = true;
		}
		
		TimeScaleState.GetInstance().Enter(needScaleState);
		
		GameState = EGameState.GameStart;
		gameManager.petManager.moveToNextProcedure(ProcedureDefines.PROCEDURE_newFight);
	}

	public void nextScreen() {
		// Advances the shared screen counter, then re-runs GameInit on the existing manager rather
		// than building a new one.
		Cloud.instance.currentScreen++;
		gameManager.GameInit();
	}

	public bool isTouching{
		get { return this.m_isTouching; }
		set{
			m_isTouching = value;
			
			// 当手指离开屏幕时响应
			if(!m_isTouching
				&& gameManager != null
				&& gameManager.petManager != null){
				gameManager.petManager.clearCombo();
			}
		}
	}
	
	/// <summary>
	/// 开启数据同步(pvp和worldboss使用)
	/// </summary>
	public void enabelDataSynchronization() {
		isDataSynchroning = true;
	}
	
	public void disableDataSynchronization() {
		isDataSynchroning = false;
	}
	
	/**
	 * 结束游戏时的相关处理
	 * */
	public void endGame(){
		GameState = EGameState.GameOver;
		if(gameManager != null && gameManager.petManager != null){
			// By the time the pet manager is moved to a null procedure, GameState is already
			// GameOver, so Update has stopped forwarding.
			gameManager.petManager.moveToNextProcedure(null);
		}
	}
	
	public void releaseGame () {
		Debug.Log("release Game ");
		// Returns silently when the manager or pet manager is missing. Because gameManager is
		// nulled below, a second call does nothing.
		if (gameManager==null) return;
		if (gameManager.petManager==null) return;
		endGame();
		
		gameManager.release();
		gameManager = null;
		
		MoveHighlightState.GetInstance().release();
		TouchDispatcher.GetInstance().release();
		ResourceCenter.GetInstance().release();
		NotificationCenter.instance.release();
		
		Cloud.instance = null;
		Recorder.instance = null;
		Communication.instance = null;
		CommunicationBossWar.instance = null;
		VideoTutorial.instance = null;
		
		// Pairs with the Enter call made in EnterFight.
		TimeScaleState.GetInstance().Exit();
	}
}
