/*
 * Receives UI button callbacks and forwards each one to the GameManager singleton, its CarManager,
 * or the Android host activity. Play and shop-start destroy the exhibited cars before calling
 * Restart. Back, main-menu, replay and resume map to GameManager state changes. Host calls go
 * through UnityPlayer.currentActivity by method name.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuItemHandler : MonoBehaviour {
    public virtual void Start()
    {
	
    }

    public virtual void Update()
    {
	
    }

//	调用GameManager中的Restart方法，开始游戏
    public virtual void onClickPlay(GameObject button) {
	GameManager.GetSingleton().GetCarMng().DestroyAllExhibirCar();
	GameManager.GetSingleton().Restart(0f);
    }
//	调用GameManager中的ToExhibirCarScene方法，开始选车
    public virtual void OnClickSelectCar(GameObject button) {
	GameManager.GetSingleton().ToExhibirCarScene();
    }
    public virtual void OnClickScore(GameObject button) {
	GameManager.GetSingleton().ToScoreScene();
    }
    public virtual void onClickTutorial(GameObject button) {
	Debug.Log(" onClickTutorial ");
    }
    public virtual void OnClickMore(GameObject button) {
	AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
	jo.Call("ShowMoreGames");
    }
    public virtual void OnClickFreeCoin(GameObject button) {
	AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
	jo.Call("ShowOfferWal");
    }
    /// <summary>
    /// Makes the same host call as OnClickMore through raw JNI: it attaches the thread, fetches
    /// currentActivity, and invokes ShowMoreGames only when the activity is an instance of the
    /// looked-up class; otherwise nothing happens.
    /// </summary>
    public virtual void ShowSelfMoreGame() {
	AndroidJNI.AttachCurrentThread();
	IntPtr playerClass = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer"); 
	IntPtr activityField = AndroidJNI.GetStaticFieldID(playerClass, "currentActivity", "Landroid/app/Activity;");
	IntPtr activity = AndroidJNI.GetStaticObjectField(playerClass, activityField);
	IntPtr activityClass = AndroidJNI.FindClass("com/garvovex/hotspeed/GameSceneActivity"); 
	IntPtr showMoreGames = AndroidJNI.GetMethodID(activityClass, "ShowMoreGames", "()V");
	if (AndroidJNI.IsInstanceOf(activity, activityClass))
		AndroidJNI.CallVoidMethod(activity, showMoreGames, new jvalue[0]);
    }
    public virtual void OnExhibirPreCar() {
	GameManager.GetSingleton().GetCarMng().ExhibirPreCar();
    }
    public virtual void OnExhibirNextCar() {
	GameManager.GetSingleton().GetCarMng().ExhibirNextCar();
    }
    /// <summary>
    /// Returns silently when the shown car is locked; otherwise it clears the exhibit cars, commits
    /// the selection and restarts with no extra offset.
    /// </summary>
    public virtual void OnExhibirStart() {
	CarManager Car = GameManager.GetSingleton().GetCarMng();
	if( !Car.IsSelectUnlockCar() )
	    return;
	Car.DestroyAllExhibirCar();
	Car.SelectExhibirCar();
	GameManager.GetSingleton().Restart(0);
    }
    public virtual void OnExhibirBack() {
	GameManager.GetSingleton().ToMenuScene((int)GAMESTATE.SHOP);
    }
    /// <summary>
    /// The tapped object's name must be a plain integer index, because int.Parse throws otherwise.
    /// </summary>
    public virtual void OnSelectExhibirCar(GameObject gameObj) {
	GameManager.GetSingleton().GetCarMng().ExhibirThisCar(int.Parse(gameObj.name));
    }
    public virtual void OnBuyExhibirCar(GameObject gameObj) {
	CarManager Car = GameManager.GetSingleton().GetCarMng();
	Car.BuySelectCar();
    }
    /// <summary>
    /// Only sets REPLAY; the actual restart runs in the next LateUpdate.
    /// </summary>
    public virtual void OnClickReplay() {
	GameManager.GetSingleton().Replay();
    }
    public virtual void OnClickResume() {
	GameManager.GetSingleton().ToInGameScene();
    }
    /// <summary>
    /// Passing PAUSE makes ToMenuScene hide and release the race, the same cleanup used for RUNNING
    /// and GAMEOVER.
    /// </summary>
    public virtual void OnClickMainMenu() {
	GameManager.GetSingleton().ToMenuScene((int)GAMESTATE.PAUSE);
    }
    public virtual void OnClickRate() {
	AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
	jo.Call("LoadSelfMarket");
    }
    public virtual void OnClickShare() {
	AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
	jo.Call("ShowShareFromCover");
    }
    public virtual void OnClickShareScore() {
	AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
	// The current run's score is sent to the host as text.
	int score = GameManager.GetSingleton().GetInGameWnd().GetCurScorePoint();
	jo.Call("ShowShareFromScore", score.ToString());
    }
    /// <summary>
    /// Acts only in READY, RUNNING or LOADING, and the button must carry an AudioSetting component.
    /// </summary>
    public virtual void OnClickSound(GameObject button) {
	    int curGameState = GameManager.GetSingleton ().getGameState ();
	    if (curGameState == (int)GAMESTATE.READY ||
	   	 curGameState == (int)GAMESTATE.RUNNING ||
	   	 curGameState == (int)GAMESTATE.LOADING) {
		    
		    AudioSetting tempAudioSet = (AudioSetting)button.GetComponent ("AudioSetting");
		    tempAudioSet.DoOneClick ();
		    
	    }
		    
    }	
}
