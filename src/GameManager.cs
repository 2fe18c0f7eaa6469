/*
 * Central controller for a run: it owns the road, car and score managers, keeps an integer game
 * state, and switches the UI panels, background music and host ads to match. Menu buttons call the
 * To...Scene and Restart methods. Restart places the car ahead of the camera and enters EMERGE,
 * and LateUpdate moves to RUNNING once the car is ready. From then on each frame feeds camera
 * travel to the road pieces and to level progression, which pushes a new Level into the car
 * manager. Escape or Home backs out according to the state, and Release and record saving run
 * before quitting, leaving a race or replaying.
 */
using UnityEngine;
using System;
[Serializable]
public class GameManager : MonoBehaviour {
    [NonSerialized]
    private static GameManager singleton_;
    private RoadPieceManager roadPieceMgr_;
    private ResourceManager resourceMgr_;
    private CarManager carMgr_;
    private HighScoresRecord scoreRcd_;
    /// <summary>
    /// Mutable working copy that is reset from the level table on restart and adjusted in place as
    /// levels rise.
    /// </summary>
    private Level CurrentLevel;
    private int LevelCount;
    /// <summary>
    /// Camera travel that triggers the next level; OnCameraUpdate shows how it grows.
    /// </summary>
    private int nextLevelRange_ = 800;
    private CamSmoothFollow_ cameraFollow_;
    public GameObject ui_menus;
    public GameObject ui_loading;
    public GameObject ui_exhibir;
    public GameObject ui_ingame;
    public UIScoreStatus ui_score;
    private InGameStatus inGameStatus_;
    /// <summary>
    /// Cleared by the first EnsureModelsCreated, so the loading view appears only on the first
    /// race.
    /// </summary>
    private bool needCreateModels = true;
    /// <summary>
    /// Holds GAMESTATE values cast to int; it starts in LOADING, where Escape quits.
    /// </summary>
    private int mGameState = (int )GAMESTATE.LOADING;
    private bool initialized_ = false;
    public AudioSource menubg_sound;
    [NonSerialized]
    public static bool InGameTouch = false;
    public bool testTouch = false;
    public Rect dumy = new Rect(10,10,450,20);
    /// <summary>
    /// Components are looked up by type name, ResourceManager on this object and CamSmoothFollow_
    /// on the main camera, so a main camera must exist when this runs. The managers are created
    /// here, before Start uses them.
    /// </summary>
    public virtual void Awake() {
	    singleton_ = this;
	    resourceMgr_ = GetComponent("ResourceManager") as ResourceManager;	   
	    cameraFollow_ = GetMainCamera().GetComponent("CamSmoothFollow_") as CamSmoothFollow_;
	    initialized_ = false;
	    roadPieceMgr_ = new RoadPieceManager();
	    carMgr_ = new CarManager();
	    scoreRcd_ = new HighScoresRecord();
	    scoreRcd_.Initial();
    }
    public static GameManager GetSingleton(){
	    return singleton_;
    }
    /// <summary>
    /// Loads the saved record first, because the car selection read from it is applied to the car
    /// manager here.
    /// </summary>
    public virtual void Start() {
	    RecordData.LoadRecord();
	    if( ui_menus ) {
		    if( !ui_menus.active )
			    ui_menus.SetActiveRecursively(true);
	    }	
	    
	    PlayBGSound(true);
	    inGameStatus_ = ui_ingame.GetComponent("InGameStatus") as InGameStatus;
	    carMgr_.SelectCar(RecordData.SelectCarIdx(null));
	    SetAdsVisible(true);
    }
    /// <summary>
    /// Saves only when the record reports changes, whereas Release always saves.
    /// </summary>
    public virtual void OnDestroy() {
	    if( RecordData.DataChanged )    
		    RecordData.SaveRecord();
    }
    public virtual void Update() {
	    // Back handling depends on the state: quit from loading or the menu, pause a running race
	    // and mute car and coin sounds, resume from pause, or return to the menu from shop, more,
	    // score or game over.
	    if( Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home)) {
		    if( getGameState() == (int)GAMESTATE.LOADING || getGameState() == (int)GAMESTATE.READY ) {
			    Release();
			    Application.Quit();
		    } else if( getGameState() == (int)GAMESTATE.RUNNING ) {
			    ToPauseScene ();
			    carMgr_.GetCarControl().EnableCarSounds(false);
			    inGameStatus_.EnableCoinSounds(false);
		    }else if( getGameState() == (int)GAMESTATE.PAUSE ) {
			    ToInGameScene();
		    } else if( getGameState() == (int)GAMESTATE.SHOP || getGameState() == (int)GAMESTATE.MORE || getGameState() == (int)GAMESTATE.SCORE || getGameState() == (int)GAMESTATE.GAMEOVER ) {
			    ToMenuScene (getGameState());
		    }
	    }
	    
	    if( testTouch || (getGameState() == (int)GAMESTATE.RUNNING && Input.touchCount > 0) )
			    InGameTouch = true;
	    else
		    InGameTouch = false; 
 		    
    }
    public virtual void LateUpdate() {
	    // EMERGE lasts until the car controller is ready; then the in-game UI is shown and racing
	    // begins. Level and road updates run only in RUNNING, so they wait for this step.
	    if( mGameState == (int)GAMESTATE.EMERGE && carMgr_.GetCarControl().IsReady ) {
		    ShowGameUI();
		    mGameState = (int)GAMESTATE.RUNNING;
	    }
	    if( mGameState == (int)GAMESTATE.RUNNING ) {
		    OnCameraUpdate(GetCameraMoveOffset());
		    carMgr_.UpdateRoadCars();
	    }
	    // Restart inside Do_Replay changes REPLAY to EMERGE, so the replay runs once per Replay
	    // call.
	    if( getGameState() == (int)GAMESTATE.REPLAY )
			    Do_Replay();
    }
    /// <summary>
    /// Lazy one-time setup on the first Restart; later calls do nothing, so CurrentLevel is created
    /// once and reused.
    /// </summary>
    private void Initial() {
	    if( !initialized_ ) {
		    roadPieceMgr_.Initial();
		    carMgr_.Initial();
		    CurrentLevel = new Level();
		    initialized_ = true;
	    }
    }
    /// <summary>
    /// The order matters. timeScale is restored in case the game was paused, and the camera is
    /// reset to follow the car's mass centre. The car is then placed at camera z plus the follow
    /// distance plus offsetZ, which is 0 from the menus and the camera distance offset on replay.
    /// UpdateLevel(true) resets to level 0 before EMERGE.
    /// </summary>
    public virtual void Restart(float offsetZ) {
	    Initial();
	    Time.timeScale = 1;
	    EnsureModelsCreated();
	    SetCameraTraction((int)Camera_Traction.RunCar);
	    roadPieceMgr_.Restart();
	    carMgr_.Restart();
	    CamSmoothFollow_ camsFollow = GetMainCamera().GetComponent("CamSmoothFollow_") as CamSmoothFollow_;
	    camsFollow.Restart(carMgr_.GetRacingCarMassCenter());
	    carMgr_.UpdateCarPosZ(camsFollow.gameObject.transform.position.z + camsFollow.GetConstDistance() + offsetZ);
	    UpdateLevel(true);
	    mGameState = (int)GAMESTATE.EMERGE;
    }
    public virtual ResourceManager GetResourceMng() {
	    return resourceMgr_;
    }
    public virtual RoadPieceManager GetRoadPieceMng() {
	    return roadPieceMgr_;
    }
    public virtual CarManager GetCarMng() {
	    return carMgr_;
    }
    /// <summary>
    /// Tears down the race: clears the in-game counters, releases road pieces and cars, and saves
    /// the record. Restart must run before racing again.
    /// </summary>
    public virtual void Release() {
	    inGameStatus_.Reset();
	    roadPieceMgr_.Release();
	    carMgr_.Release();
	    RecordData.SaveRecord();
    }
    public virtual Camera GetMainCamera() {
	    return Camera.main;
    }
    public virtual float GetCameraMoveOffset() {
	    return cameraFollow_.GetMoveOffset();
    }
    /// <summary>
    /// Adds 20 coins both to this run's display and to the stored gold total.
    /// </summary>
    public virtual void AddSurpassGold() {
	    inGameStatus_.AddCoin(20);
	    RecordData.GoldCount( RecordData.GoldCount(null)+20 );
    }
    public virtual void UpdateMoveDist(float dist) {
	    inGameStatus_.UpdateDistPoint(dist,carMgr_.GetCarScoreFactor());
    }
    public virtual void UpdateCarLife(int life) {
	    inGameStatus_.SetLifeCount(life);
    }
    public virtual void UpdateCarScoreFactor(int factor) {
	    inGameStatus_.UpdateScoreFactor(factor);
	    inGameStatus_.PlayScoreFactorAnim();
    }
    public virtual void UpdateCarSpeedView(int speed) {
	    inGameStatus_.UpdateSpeedLabel(speed);
    }
    public virtual InGameStatus GetInGameWnd() {
	    return inGameStatus_;
    }
    /// <summary>
    /// moveRange is the camera's move offset, and at most one level is gained per call. The
    /// threshold starts at 800 and grows by 800 until it reaches 4800, then by 500: 800, 1600,
    /// 2400, 3200, 4000, 4800, 5300, 5800.
    /// </summary>
    public virtual void OnCameraUpdate(float moveRange) {
	    roadPieceMgr_.OnCameraMove(moveRange);
	    if( moveRange > nextLevelRange_ ) {
		    ++LevelCount;
		    UpdateLevel(false);
		    if( nextLevelRange_ >= 800*2*3 )
			    nextLevelRange_ += 500;
		    else
			    nextLevelRange_ += 800;
		}
	    
    }
    /// <summary>
    /// On restart, the level count, threshold and car counts are reset and entry 0 is copied.
    /// Later levels inside the table are copied, and levels up to 14 add one car to a random type; both cases
    /// then raise turnProbability by 0.1. From level 15 on nothing changes and the car manager is
    /// not updated. Example: level 1 copies L4's 0.2 and ends at 0.3.
    /// </summary>
    public virtual void UpdateLevel(bool isRestart ) {
	    if( isRestart ) {
		    LevelCount = 0;
		    nextLevelRange_ = 800;
		    System.Array.Clear(CurrentLevel.carCount, 0, CurrentLevel.carCount.Length);
		    CurrentLevel.CopyFrom(Levels.ALL_LEVELS[LevelCount]);
	    } else {
		    if( LevelCount < Levels.ALL_LEVELS.Length )
			    CurrentLevel.CopyFrom(Levels.ALL_LEVELS[LevelCount]);
		    else if( LevelCount < 15 ) {
			    // The integer Range excludes the upper bound, so the index is 0, 1 or 2.
			    int carTypeIdx = UnityEngine.Random.Range(0, 3);
			    CurrentLevel.carCount[carTypeIdx] += 1;
		    }else
			    return;
	    CurrentLevel.turnProbability += 0.1f;
	    }
	    carMgr_.UpdateLevel(CurrentLevel);
    }
    public virtual void SetCameraTraction(int tractionType) {
	    cameraFollow_.SetTractionMode(tractionType);
    }
    public virtual int GetCameraTraction() {
	    return cameraFollow_.GetTractionMode();
    }
    public virtual int GetConstFollowDist() {
	    return cameraFollow_.GetConstDistance();	
    }
    public virtual void UpdateCameraRoadCarCountDown() {
	    cameraFollow_.RoadCarCountDown = 4;
    }
    public virtual int getGameState( ) {
	    return mGameState;
    }
    public virtual void setGameState( int state ) {
	    mGameState = state;
    }
    public virtual void ShowLoadingUI() {
	    ShowView(UI_VIEW_TYPE.LOADING);
    }
    public virtual void ShowMenusUI() {
	    NotifyMenuUIVisible();
	    ShowView(UI_VIEW_TYPE.MAIN_MENUS);
    }
    public virtual void ShowGameUI() {
	    SetAdsVisible(false);
	    ShowView(UI_VIEW_TYPE.IN_GAME);
    }
    public virtual void ShowExhibirUI() {
	    SetAdsVisible(false);
	    ExhibirStatus exhibirUI = ui_exhibir.GetComponent("ExhibirStatus") as ExhibirStatus;
	    exhibirUI.UpdateStatus();
	    ShowView(UI_VIEW_TYPE.CAR_SHOP);
	    carMgr_.ShowExhibirBackGround(true);
    }
    public virtual void UpdateExhibirUISelection(int selIdx) {
	    ExhibirStatus exhibirUI = ui_exhibir.GetComponent("ExhibirStatus") as ExhibirStatus;
	    exhibirUI.UpdateView(selIdx);
    }
    public virtual ExhibirStatus GetExhibirView() {
	    return ui_exhibir.GetComponent("ExhibirStatus") as ExhibirStatus;
    }
    private void ShowMoreUI() {
	    SetAdsVisible(false);
	    ShowView(UI_VIEW_TYPE.MORE_GAMES);
    }
    public virtual void ShowScoreUI() {
	    SetAdsVisible(false);
	    Debug.Log("ShowScoreUI ");
	    scoreRcd_.queryScore(0,0,20);
	    ShowView(UI_VIEW_TYPE.SCORE);
    }
    public virtual void ShowGameOverUI() {
	    SetAdsVisible(true);
	    ShowView(UI_VIEW_TYPE.GAME_OVER);
    }
    public virtual void ShowGamePauseUI() {
	    SetAdsVisible(true);
	    ShowView(UI_VIEW_TYPE.GAME_PAUSE);
    }
    // 显示view
    private void ShowView(UI_VIEW_TYPE uitype) {

	    // Each panel is checked in turn: the one matching uitype is activated, the others are
	    // deactivated, and unassigned panels are skipped. Menus and shop start the background
	    // music, in-game and score stop it, and leaving the menus always asks the host to hide
	    // home ads.
	    if( ui_menus ) {
		    if( uitype == UI_VIEW_TYPE.MAIN_MENUS ) {
			    if( !ui_menus.active ) {	
				    ui_menus.SetActiveRecursively(true);
				    PlayBGSound(true);
			    }
		    } else {
			    if( ui_menus.active )
				    ui_menus.SetActiveRecursively(false);
			    HideHomeAds();
		    }
		
	    }
	    if( ui_loading ) {
		    if( uitype == UI_VIEW_TYPE.LOADING ) {
			    if( !ui_loading.active )
				    ui_loading.SetActiveRecursively(true);	
		    }else {
			    if( ui_loading.active )
				    ui_loading.SetActiveRecursively(false);
				
		    }
	    }
	    if( ui_exhibir ) {
		    if( uitype == UI_VIEW_TYPE.CAR_SHOP ) {
			    if( !ui_exhibir.active ) {	
				    ui_exhibir.SetActiveRecursively(true);
				    PlayBGSound(true);
			    }
		    }else {
			    if( ui_exhibir.active )
				    ui_exhibir.SetActiveRecursively(false);
				
		    }
	    }
	    if( ui_ingame ) {
		
		    // The in-game panel stays active under the game-over and pause overlays; only other
		    // views deactivate it and hide the slide ad.
		    if( uitype == UI_VIEW_TYPE.IN_GAME ) {
			    if( !ui_ingame.active ) {	
				    ui_ingame.SetActiveRecursively(true);
				    PlayBGSound(false);
			    }
			    inGameStatus_.HideGameOverPause();
			    ShowSildeAd(false);
			
		    }else if( uitype == UI_VIEW_TYPE.GAME_OVER ) {
			    inGameStatus_.ShowGameOverPanel(true);
			    ShowSildeAd(true);
		    }else if( uitype == UI_VIEW_TYPE.GAME_PAUSE ) {
			
			    inGameStatus_.ShowGamePausePanel(true);
			    ShowSildeAd(true);	
		    }else {
			    if( ui_ingame.active )
				    ui_ingame.SetActiveRecursively(false);
			    ShowSildeAd(false);
		    }
	    }
	    if( ui_score ) {
		    if( uitype == UI_VIEW_TYPE.SCORE ) {
			    if( !ui_score.gameObject.active ) {	
				    ui_score.gameObject.SetActiveRecursively(true);
				    PlayBGSound(false);
			    }
		    }else {
			    if( ui_score.gameObject.active )
				    ui_score.gameObject.SetActiveRecursively(false);
				
		    }
	    }
    }

    public virtual void EnsureModelsCreated() {
	    if( needCreateModels ) {
		    ShowLoadingUI();
		    needCreateModels = false;
	    }
    }


    public virtual void UpdateScoreText(String text)
    {
	    if (ui_score.enabled)
	    {
	    }
    }
    /// <summary>
    /// fromState decides the cleanup: leaving the shop hides the exhibit cars, and leaving a race
    /// releases it. timeScale is reset because pause sets it to 0, and the state becomes READY.
    /// </summary>
    public virtual void ToMenuScene(int fromState) {
	    if( fromState == (int)GAMESTATE.SHOP )
		    carMgr_.HideAllExhibirCar();
	    else if(fromState == (int)GAMESTATE.RUNNING || fromState == (int)GAMESTATE.PAUSE || fromState == (int)GAMESTATE.GAMEOVER ) {
		    carMgr_.HideRacingScene();
		    Release();
	    }
	    inGameStatus_.UpdateScorePoint();
	    Time.timeScale = 1;
        ShowMenusUI();
	    mGameState = (int)GAMESTATE.READY;
    }
    public virtual void ToExhibirCarScene() {
	    carMgr_.ExhibirThisCar(0);
	    CamSmoothFollow_ camsFollow = GetMainCamera().GetComponent("CamSmoothFollow_") as CamSmoothFollow_;
	    camsFollow.ChangeCameraMode((int)CameraFocusMode.SelectCar);
	    inGameStatus_.UpdateScorePoint();
	    ShowExhibirUI();
	    mGameState = (int)GAMESTATE.SHOP;
    }
    /// <summary>
    /// timeScale 0 freezes time-scaled movement while the pause panel is shown; ToInGameScene
    /// restores it to 1.
    /// </summary>
    public virtual void ToPauseScene() {
	    mGameState = (int)GAMESTATE.PAUSE;
	    carMgr_.PauseCarEffect();
	    Time.timeScale = 0;
	    ShowGamePauseUI();
	
    }
    public virtual void ToInGameScene() {
	    mGameState = (int)GAMESTATE.RUNNING;
	    carMgr_.ResumeCarEffect();
	    Time.timeScale = 1;
	    ShowGameUI();
	    carMgr_.GetCarControl().EnableCarSounds(true);
	    inGameStatus_.EnableCoinSounds(true);
    }
    public virtual void ToMoreGameScene() {
	    ShowMoreUI();
	    mGameState = (int)GAMESTATE.MORE;
    }
    public virtual void ToScoreScene() {
	    ShowScoreUI();
	    mGameState = (int)GAMESTATE.SCORE;
    }
    /// <summary>
    /// Called when a crash finishes: resets the speed and multiplier displays, shows the game-over
    /// overlay and asks the host for its ad prompt.
    /// </summary>
    public virtual void CarCrashEnd() {
	    inGameStatus_.ResetSpeedProgress();
	    inGameStatus_.ResetScoreFactor();		
	    ShowView(UI_VIEW_TYPE.GAME_OVER);
	    mGameState = (int)GAMESTATE.GAMEOVER;
	    ShowAdAndPrompt();
    }
    public virtual bool CanRefreshUpdate() {
	    return mGameState == (int)GAMESTATE.RUNNING || mGameState == (int)GAMESTATE.GAMEOVER; 
    }
    public virtual void PlayBGSound(bool enable) {
	    if( enable ) {
		    if( !menubg_sound.isPlaying )
			    menubg_sound.Play();
	    } else {
		    if( menubg_sound.isPlaying )
			    menubg_sound.Stop();
	    }
    }
    public virtual void Replay() {
	    mGameState = (int)GAMESTATE.REPLAY;
    }
    /// <summary>
    /// A stopped engine restarts at the default spot; otherwise the current camera distance offset
    /// carries over into the new run.
    /// </summary>
    private void Do_Replay() {
	    float offsetz = cameraFollow_.GetDistanceOffset();
	    if( carMgr_.GetCarControl().isEngineStoped() )
		    offsetz = 0;
	    inGameStatus_.Reset();
	    RecordData.SaveRecord();
	    Release();
	    Restart(offsetz);
    }
    /// <summary>
    /// Each host call creates the UnityPlayer class proxy, fetches currentActivity and calls a
    /// method by name, so the host activity must define these methods.
    /// </summary>
    public virtual void SetAdsVisible(bool visible) {
	    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
	    if( visible )
		    jo.Call("EnableAds");
	    else
		    jo.Call("DisableAds");
    }
    public virtual void HideHomeAds() {
	    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
	    jo.Call("HideHomeAds");
    }
    public virtual void ShowAdAndPrompt() {
	    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
	    jo.Call("ShowAdAndPrompt");
    }
    public virtual void ShowSildeAd(bool visible) {
	    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
	    if( visible )
		    jo.Call("ShowSildeAd");
	    else
		    jo.Call("HideSildeAd");
    }
    public virtual void NotifyMenuUIVisible() {
	    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
	    jo.Call("OnMainMenuVisible");
    }
    public virtual void LogToAndorid(String msg) {
	    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
	    jo.Call("LogOutput", msg);
    }
    /// <summary>
    /// The host returns an int, and only 1 counts as enabled.
    /// </summary>
    public virtual bool IsOfferWallEnable() {
	    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
	    int ret = jo.Call<int>("IsOfferWallEnable");
	    return ret == 1;
    }
    /// <summary>
    /// Routes the free-coin state to the shop panel in SHOP or to the menu panel in READY; other
    /// states ignore it.
    /// </summary>
    public virtual void UpdateFreeCoinView(bool enable) {
	    if( mGameState == (int)GAMESTATE.SHOP ) {
		    ExhibirStatus exhibirUI = ui_exhibir.GetComponent("ExhibirStatus") as ExhibirStatus;
		    exhibirUI.CheckFreeCoinUI(enable);
	    } else if(mGameState == (int)GAMESTATE.READY ) {
		
		    MenuStatus menuStatus = ui_menus.GetComponent("MenuStatus") as MenuStatus;
		    menuStatus.CheckFreeCoinUI(enable);
	    }
    }
}
