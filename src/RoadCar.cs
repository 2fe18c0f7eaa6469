/*
 * Moves one traffic car along a three-lane road and hands it to physics once it crashes. While the
 * engine runs, LateUpdate enforces speed floors and caps, counts down the brake and contact
 * timers, runs execTurn to switch lanes through stepWithAngle, and moves the car by mVelocity each
 * frame. Locate places the car ahead of the camera in a lane chosen through CarManager, keeps the
 * per-lane counts up to date, resets lights and smoke, and then calls StartEngine. StopEngine
 * releases the rigidbody, after which FixedUpdate damps its velocity for a short time and feeds
 * its forward motion to the wheel fire effects. DoWheelSmoke starts a countdown whose callback
 * sets explosionTest, so the next LateUpdate runs DoExplosion.
 */
using System;
using UnityEngine;

[Serializable]
public class RoadCar : MonoBehaviour
{
	/// <summary>
	/// Modes for Locate: CENTER places the car a set distance ahead of the camera, and FRONT places
	/// it behind the current head car of a lane.
	/// </summary>
	private const int LOCATE_CENTER = 0;
	private const int LOCATE_FRONT = 1;

	/// <summary>
	/// Values held in mState; turnLeft and turnRight set the turn states, and resetAfterTurn sets
	/// the state back to forward.
	/// </summary>
	private const int ROAD_CAR_FORWARD = 1;
	private const int TURN_LEFT = 4;
	private const int TURN_RIGHT = 5;

	/// <summary>
	/// Indices into lightObjects; EnableCarLight handles the brake index differently from the two
	/// indicators.
	/// </summary>
	private const int LIGHT_L = 0;
	private const int LIGHT_R = 1;
	private const int LIGHT_BRAKE = 2;

	public virtual void Awake()
	{
		// The spawn rotation is stored once and used as the straight-ahead heading every time the
		// car is placed or straightened.
		baseEuler_ = transform.rotation.eulerAngles;
	}

	public virtual void Start()
	{
		ToBeRemove=false;
		TurnTested=false;
	}

	public virtual void FixedUpdate()
	{
		if (!enginerRunning_){
			// stopTime is 0 while the engine runs, so this damping only covers the first 0.2 s
			// after StopEngine and is skipped after an explosion so the blast forces are not
			// overwritten. With a fixed step of 0.02 the velocity loses 2% per step, about 18%
			// over ten steps.
			if (stopTime > 0 && !explosCrash_){
	            if (Time.time - stopTime < 0.2f){
	                mVelocity = mVelocity * (1.0f - Time.fixedDeltaTime);
	                rigidbody.AddForce( mVelocity - gameObject.rigidbody.velocity, ForceMode.VelocityChange);
				}
			}
            
            // The gap since the last recorded z is divided by one fixed step and reported, and
            // then the record moves up; a gap of 1 unit or less reports 0.
            if (transform.position.z - lastStopPos.z > 1) {
                UpdateFireBallSpeed( (transform.position.z - lastStopPos.z) / Time.fixedDeltaTime);
                lastStopPos.z = transform.position.z;
            } else {
                UpdateFireBallSpeed( 0);
            }
        }



		// The camera countdown only advances while the car lies within 30 units behind to 50 units
		// ahead of the camera in z.
		if (! (gameObject.transform.position.z <= (Camera.main.transform.position.z - 30.0f)) )
			if (! (gameObject.transform.position.z >= (Camera.main.transform.position.z + 50.0f)) )
				GameManager.GetSingleton().UpdateCameraRoadCarCountDown();
		
		if (car_type == (int)CarType.Mujik_MiniGruz)
		{
			UpdateEffectActive( GameManager.GetSingleton().GetCarMng().IsCarEffectActive());
		}
	}
	public virtual void LateUpdate()
	{
		// All per-frame driving, scoring and explosion checks wait until the manager allows a
		// refresh.
		if (!GameManager.GetSingleton().CanRefreshUpdate())
			return;

		if (enginerRunning_) {
			mMinSpeed = CarManager.RoadCarMinSpeed;

			// gearDown sets this to 4, so the brake light stays lit for four refreshed frames
			// after the last braking call.
			if (gearDownCount > 0)
			{
				gearDownCount--;
			}
			if (gearDownCount <= 0)
			{
				EnableCarLight( LIGHT_BRAKE, false);
			}

			// Contact counters fall by one each frame; while either is positive, a speed under 30
			// is raised to the minimum speed.
			if (AABBTouched_Left > 0 || AABBTouched_Right > 0)
			{
				if (AABBTouched_Left > 0) 
					AABBTouched_Left--;
				if (AABBTouched_Right > 0) 
					AABBTouched_Right--;

				if (getSpeed() < 30)
					setSpeed( getMinSpeed());
			}

			// A car that has fallen behind the camera is held 2 below the player's minimum speed
			// while the racing car is not crashed, so it keeps dropping back.
			if (! (gameObject.transform.position.z >= Camera.main.transform.position.z) )
			{
				if (!GameManager.GetSingleton().GetCarMng().IsRacingCarCrash())
				{
					if (! (getSpeed() <= GameManager.GetSingleton().GetCarMng().GetCarControl().GetMinSpeed() ) )  // speedDown only when car too close
					{
						setSpeed( GameManager.GetSingleton().GetCarMng().GetCarControl().GetMinSpeed() - 2.0f);
					}
				}
			}
			
			// The turn step runs before the translation, so its lane change and speed floor apply
			// to this frame's movement.
			execTurn( Time.smoothDeltaTime);
			
			// Translate without a Space argument moves along the car's own axes, so a yawed car
			// also drifts sideways.
			dumyVelocity = mVelocity * Time.smoothDeltaTime; // time * meters/sec
			transform.Translate( dumyVelocity);
		}

		// A stopped car that falls behind the camera in auto camera mode is marked as scored, so
		// it never pays overtaking gold.
		if (!enginerRunning_ && GameManager.GetSingleton().GetCameraTraction() == (int)Camera_Traction.Auto )
		{
			if (! (transform.position.z >= Camera.main.transform.position.z) )
			{
				scoreAdded = true;
			}
		}
		
		if (!scoreAdded)
		{
			// Gold is paid once when the running car is more than 10 units ahead in z; Locate
			// clears scoreAdded for the next pass.
			if (! (GameManager.GetSingleton().GetCarMng().GetRunningCarPos().z - transform.position.z <= 10) )
			{
				GameManager.GetSingleton().AddSurpassGold();
				scoreAdded=true;
			}
		}
		
		if (explosionTest)
		{
			DoExplosion();
		}
	}
	
	/// <summary>
	/// processOne guards the lane bookkeeping, so each turn moves the lane index exactly once; at
	/// the edge lanes 0 and 2, the lane and counts stay unchanged and no sideways step is taken.
	/// </summary>
	private void execTurn(float delayTime){
		CarManager cmng=null;
		if (mState == TURN_LEFT) {
			cmng = null;
			// For example, a left turn from lane 1 lowers the count of lane 1 by one and raises
			// the count of lane 0 by one.
			if (processOne && trafficLane > 0) {
				cmng = GameManager.GetSingleton().GetCarMng ();
				cmng.UpdateRoadCarCount ( trafficLane, -1);
				processOne = false;
				trafficLane --;
				cmng.UpdateRoadCarCount ( trafficLane, 1);
			}
		} else if (mState == TURN_RIGHT) {
			if (processOne && trafficLane < 2) {
				cmng = GameManager.GetSingleton().GetCarMng ();
				cmng.UpdateRoadCarCount ( trafficLane, -1);
				processOne = false;
				trafficLane = 1 + trafficLane;
				cmng.UpdateRoadCarCount ( trafficLane, 1);
			}

		}
		
		if (getSpeed () < getMinSpeed())
			setSpeed (getMinSpeed());

		if (!processOne){
			if (mState == TURN_LEFT || mState == TURN_RIGHT)
			{
				float newX = GameManager.GetSingleton().GetCarMng().GetTrafficLaneX (trafficLane);
				stepWithAngle( newX, delayTime);
			}
		}
		
		
		// With no turn in progress, any leftover yaw is slerped back to the base heading.
		if (processOne && mState == ROAD_CAR_FORWARD) {
			if (Mathf.Abs (transform.rotation.eulerAngles.y - baseEuler_.y) > 0.01f)
				gameObject.transform.rotation = Quaternion.Slerp ( gameObject.transform.rotation, Quaternion.Euler ( baseEuler_), delayTime);
		}
	}
	
	public virtual void Locate(int locateMode)
	{
		float newZ = 0.0f;
		// Integer Random.Range excludes its upper bound, so the lane is 0, 1 or 2.
		int newLane = UnityEngine.Random.Range( 0, 3);
		
		CarManager cmg = GameManager.GetSingleton().GetCarMng ();
		float cameraMoveOffset = GameManager.GetSingleton().GetCameraMoveOffset();

		if (locateMode == LOCATE_FRONT) {
			// In FRONT mode the random lane is only a hint passed to the manager, which returns
			// the lane actually used.
			newLane = cmg.GetMinRoadCarLane( newLane);
			float laneHeadZ = cmg.GetLaneOffset( newLane);
			// If the lane head is more than 118 ahead of the camera offset, the car goes 100 to
			// 149 beyond it; otherwise the racing car speed plus 100 to 169 is added.
			if (laneHeadZ > 0){
				if (laneHeadZ - cameraMoveOffset > 118)
					newZ = laneHeadZ + UnityEngine.Random.Range ( 100, 150);
				else
					newZ = laneHeadZ + cmg.GetRacingCarSpeed() + UnityEngine.Random.Range ( 100, 170);
			}
			else{
				newZ = cameraMoveOffset + cmg.GetRacingCarSpeed() + UnityEngine.Random.Range ( 100, 150);
			}
		}
		else if (locateMode == LOCATE_CENTER){
			// The CENTER distance is capped at an absolute z of 160, whatever the camera offset
			// is.
			newZ = cameraMoveOffset + mInitDistance + (UnityEngine.Random.value) * CarManager.CarDistribution;
			if (newZ > 160)
				newZ = 160;
		}

		cmg.SetLaneOffsetObj ( newLane, this.gameObject);
		
		// A trafficLane of -1 means the car has not been counted in any lane yet, so nothing is
		// removed.
		if (trafficLane != -1)
			cmg.UpdateRoadCarCount ( trafficLane, -1); // remove the front traffic count
		trafficLane = newLane;
		cmg.UpdateRoadCarCount ( trafficLane, 1);
		
		mVelocity = Vector3.zero;
		// The speed is spread around mInitSpeed by half of mSpeedDistribute; with 50 and 15 it
		// falls between 42.5 and 57.5.
		mVelocity.z = mInitSpeed + mSpeedDistribute * (UnityEngine.Random.value - 0.5f);
		
		mState = ROAD_CAR_FORWARD;
		
		ResetCarLight ();
		
		float computedX = GameManager.GetSingleton().GetCarMng().GetTrafficLaneX( newLane);
		dumyPosition.x = computedX;
		dumyPosition.y = 0;
		dumyPosition.z = newZ;
		
		gameObject.transform.position = dumyPosition;
		gameObject.transform.eulerAngles = baseEuler_;
		dumyPosition = Vector3.zero;
		
		// These flags allow a new turn and a new overtaking reward after the car is placed again.
		turnDirty = true;
		processOne = true;
		turnEnabled = true;
		TurnTested = false;
		scoreAdded = false;

		ResetCarLight ();
		ResetWheelSmoke ();

		// If this car started the wheel-explosion countdown, that countdown is stopped because the
		// car has just been placed again.
		if ( (car_type == (int)CarType.Mujik_MiniGruz) && ( gameObject.name == explosCarName_))
        {
            InGameStatus inWnd = GameManager.GetSingleton().GetInGameWnd();
            if (inWnd.IsExploCTStarted())
                inWnd.StopExplosionCT();
        }

		StartEngine ();
	}

	public virtual void setInitSpeed(float speedValue){
		this.mInitSpeed = speedValue;
	}
	public virtual void setMinSpeed(float speedValue){
		this.mMinSpeed = speedValue;
	}
	public virtual float getMinSpeed(){
		return mMinSpeed;
	}
	public virtual int getTrafficLane(){
		return trafficLane;
	}

	public virtual float getSpeed(){
		return this.mVelocity.z;
	}
	public virtual void setSpeed(float speed){
		this.mVelocity.z = speed;
	}

	public virtual int getState(){
		return mState;
	}
	public virtual void gearDown(){
		gearDown( 2.0f);
	}
	
	/// <summary>
	/// The sign of the step is ignored. The step is only applied while the speed is above the
	/// minimum, so it can fall below it by less than one step (30.5 minus 2 gives 28.5); execTurn
	/// restores the floor on the next frame.
	/// </summary>
	public virtual void gearDown(float speed){
		if (speed < 0)
			speed = -speed;

		if (mVelocity.z > this.mMinSpeed)
			mVelocity.z -= speed;

		gearDownCount = 4;

		UpdateFireBallSpeed( mVelocity.z);

		EnableCarLight( LIGHT_BRAKE, true);
	}
	
	public virtual void gearUp(){
		gearUp( 2.0f);
	}

	public virtual void gearUp(float speed){
		mVelocity.z += speed;
		UpdateFireBallSpeed( mVelocity.z);
	}
	
	/// <summary>
	/// A turn is refused while the car is touching another car in lane trafficLane + 1, and it is
	/// also refused while turnDirty is false, which means a turn is already under way.
	/// </summary>
	public virtual void turnLeft(){
		if (AABBTouched_Left > 0 || AABBTouched_Right > 0)
		{
			if (AABBTouchLane == (1 + trafficLane))
			{
				return;
			}
		}
		
		if (!turnDirty)
			return;
			
		mState = TURN_LEFT;
		turnDirty = false;
		
		EnableCarLight( LIGHT_L, true);
	}
	
	public virtual void turnRight(){
		if (AABBTouched_Left > 0 || AABBTouched_Right > 0)
		{
			if (AABBTouchLane == (-1 + trafficLane))
			{
				return;
			}
		}
		
		if (!turnDirty)
			return;
			
		mState = TURN_RIGHT;
		turnDirty = false;
		EnableCarLight( LIGHT_R, true);
	}
	
	private void resetAfterTurn(){
		processOne = true;
		turnDirty = true;
		mState = ROAD_CAR_FORWARD;
		
		EnableCarLight( LIGHT_L, false);
		EnableCarLight( LIGHT_R, false);
	}
	/// <summary>
	/// The target is overshot by 5 so the Lerp does not slow toward the lane centre without ever
	/// reaching it; once the car passes the centre it is snapped 0.01 beyond it and the turn ends.
	/// The car yaws while more than 30% of the half lane width remains and then straightens.
	/// </summary>
	private void stepWithAngle(float newPosX, float deltaTime){
		dumyPosition = transform.position;
		Quaternion turnAngle = new Quaternion();
		
		if (mState == TURN_LEFT){
			dumyPosition.x = Mathf.Lerp( transform.position.x, newPosX-5, CarManager.RoadCarStepSpeedX*deltaTime);
			if (dumyPosition.x <= newPosX)
			{
				dumyPosition.x = newPosX - 0.01f;
				resetAfterTurn();
			}
			
			if (dumyPosition.x - newPosX > (CarManager.TrafficLaneHalfWidth * 0.3f))
			{
				turnAngle = Quaternion.Euler( baseEuler_.x, (baseEuler_.y - CarManager.RoadCarRotateSpeedY), baseEuler_.z);
				transform.rotation = Quaternion.Slerp( gameObject.transform.rotation, turnAngle, deltaTime);
			}
			else {
				transform.rotation = Quaternion.Slerp( gameObject.transform.rotation, Quaternion.Euler( baseEuler_), deltaTime);
			}
		}
		else if (mState == TURN_RIGHT){
			dumyPosition.x = Mathf.Lerp( transform.position.x, newPosX+5, CarManager.RoadCarStepSpeedX*deltaTime);
			if (dumyPosition.x >= newPosX){
				dumyPosition.x = newPosX + 0.01f;
				resetAfterTurn();
			}
			
			if (newPosX - dumyPosition.x > (CarManager.TrafficLaneHalfWidth * 0.3f))
			{
				turnAngle = Quaternion.Euler( baseEuler_.x, (baseEuler_.y + CarManager.RoadCarRotateSpeedY), baseEuler_.z);
				transform.rotation = Quaternion.Slerp( gameObject.transform.rotation, turnAngle, deltaTime);
			}
			else {
				transform.rotation = Quaternion.Slerp( gameObject.transform.rotation, Quaternion.Euler( baseEuler_), deltaTime);
			}
		}
		
		transform.position = dumyPosition;
	}
	
	/// <summary>
	/// Position X and Y and all rotation are frozen, so only Translate steers the car and
	/// collisions can push it along z only.
	/// </summary>
	public virtual void StartEngine(){
		enginerRunning_ = true;
		gameObject.rigidbody.constraints = (RigidbodyConstraints.FreezePositionX | 
		                                    RigidbodyConstraints.FreezePositionY | 
		                                    RigidbodyConstraints.FreezeRotationX | 
		                                    RigidbodyConstraints.FreezeRotationY | 
		                                    RigidbodyConstraints.FreezeRotationZ);
		stopTime = 0;
	}
	/// <summary>
	/// Constraints are cleared so the rigidbody can tumble freely; stopTime and lastStopPos feed
	/// the damping and fire-speed logic in FixedUpdate.
	/// </summary>
	public virtual void StopEngine(){
		enginerRunning_ = false;
		gameObject.rigidbody.constraints = RigidbodyConstraints.None;
		stopTime = Time.time;
        lastStopPos = transform.position;
		explosCrash_ = false;
	}
	
	public virtual bool EngineStoped(){
		return (!enginerRunning_);
	}

	public virtual void OnCollisionEnter(Collision collision){
		CarControl_ car_ = collision.gameObject.GetComponent("CarControl_") as CarControl_;

		// racing car
		if ( car_ != null){
			if (enginerRunning_)
				StopEngine();
		}
	}

	/// <summary>
	/// A car touching one that exploded, or touching anything while the racing car is crashed,
	/// stops. Otherwise only a car that has already stopped reports the contact to the manager.
	/// </summary>
	public virtual void OnCollisionStay(Collision collision){
		RoadCar roadCar_ = collision.gameObject.GetComponent("RoadCar") as RoadCar;
		
		if (roadCar_ != null){
			CarManager cmng = GameManager.GetSingleton().GetCarMng();

			if (roadCar_.IsExplosCrash() || cmng.IsRacingCarCrash()) {
				if (enginerRunning_)
					StopEngine();
			} else {
				if (enginerRunning_)
					return;

				cmng.callbackOBB(this, roadCar_);
			}
		}
	}
	
	/// <summary>
	/// The brake light is toggled with its children. Switching one indicator on switches the other
	/// one off.
	/// </summary>
	public virtual void EnableCarLight(int lightType, bool visible){
		if (lightType == LIGHT_BRAKE){
			if (lightObjects[ lightType].active != visible)
				lightObjects[ lightType].SetActiveRecursively ( visible);
		}
		else{
			if (lightObjects[ lightType].active != visible)
				lightObjects[ lightType].active = visible;
			
			if (visible){
				if (lightType == LIGHT_L){
					if (lightObjects[ LIGHT_R].active)
						lightObjects[ LIGHT_R].active = false;
				}
				else if (lightObjects[ LIGHT_L].active)
					lightObjects[ LIGHT_L].active = false;
			}
		}
	}

	public virtual void ResetCarLight(){
		for( int i=0; i<lightObjects.Length;i++)
			EnableCarLight( i, false);
	}
	
	private void UpdateFireBallSpeed(float speed)
	{
		for (int i=0; i<trailFireSides.Length; i++)
			trailFireSides[i].updateSmokeSpeed( speed);
	}

	/// <summary>
	/// The first fire controller's state stands for all of them, so the array must hold at least
	/// one element.
	/// </summary>
	private void UpdateEffectActive(bool active)
	{
		if (active != trailFireSides[0].IsEffectActive()){
			for (int i=0; i<trailFireSides.Length; i++)
				trailFireSides[i].ActiveEffect ( active);
		}
	}

	/// <summary>
	/// A random side of ±1 yaws the push 45° left or right and mirrors the hit point in x. The push
	/// scales with the mass times 680 to 819, and a second force along explosionPos scales with the
	/// current speed times 55 to 74.
	/// </summary>
	private void DoExplosion()
	{
		StopEngine();
		
		int side = -1;
		if (UnityEngine.Random.value > 0.5f)
			side = 1;
			
		Quaternion quat_ = Quaternion.AngleAxis(side*45, Vector3.up);
		Vector3 dir = quat_ * Vector3.forward;
		Vector3 dirWorld = this.transform.TransformDirection(dir);
		Vector3 posLocal = explosionPos.localPosition;
		posLocal.x *= side;
		this.rigidbody.AddForceAtPosition (dirWorld * this.rigidbody.mass * UnityEngine.Random.Range( 680, 820), explosionPos.parent.TransformPoint(posLocal));
		this.rigidbody.AddForce ( explosionPos.forward * this.rigidbody.mass * mVelocity.z * UnityEngine.Random.Range( 55, 75));
		
		// Clearing explosionTest makes the blast run only once. explosCrash_ turns off the
		// FixedUpdate damping and stops any car that touches this one.
		explosionTest = false;
		explosCrash_ = true;

		// The effect is spawned at the mirrored world point, then parented and moved to the
		// mirrored local point at unit scale.
		if (explosionObj){
			posLocal = bombPos.position;
			posLocal.x *= side;
			GameObject newObject = (GameObject)Instantiate(explosionObj, posLocal, Quaternion.identity);
			newObject.transform.parent = bombPos.parent;
			
			posLocal = bombPos.localPosition;
			posLocal.x *= side;
			
			newObject.transform.localPosition = posLocal;
			newObject.transform.localScale = new Vector3(1, 1, 1);
		}

		if (explosionSound)
			explosionSound.Play();
	}
	
	/// <summary>
	/// Smoke only starts while the car is not braking and touches nothing. Each call has a 30%
	/// chance to start it, or it starts once 8 to 14 s have passed since the last start. The time
	/// and car name are static, so every road car shares them.
	/// </summary>
	public virtual void DoWheelSmoke()
	{
		if (gearDownCount <= 0 && AABBTouched_Left <= 0 && AABBTouched_Right <= 0) {
			if ( (UnityEngine.Random.value > 0.7 || ( (Time.time - explosLastTm_) >= UnityEngine.Random.Range(8, 15))) ){
				for (int i=0; i<trailFireSides.Length; i++)
					trailFireSides[i].EnableSmoke( true);
				
				GameManager.GetSingleton().GetInGameWnd().StartExplosionCT (new Action(DoWheelExplosion)); 
                explosLastTm_ = (int)Time.time;
                explosCarName_ = gameObject.name;
			}
		}
	}

	public virtual void DoWheelExplosion()
	{
		explosionTest = true;
	}
	
	private void ResetWheelSmoke()
	{

		for (int i=0; i<trailFireSides.Length; i++)
			trailFireSides[i].EnableSmoke( false);

		UpdateFireBallSpeed( mVelocity.z);

		WheelFireChecked = false;
		explosionTest = false;
		explosCrash_ = false;

	}

	public virtual bool IsExplosCrash()
	{
		return (explosCrash_);
	}
	
	[System.NonSerialized]
	static string explosCarName_ = string.Empty;
	[System.NonSerialized]
	static int explosLastTm_;
	
	public int car_type = 0;
	public int orderId = 0;
	
	private bool enginerRunning_ = false;

	private int mState ;
	/// <summary>
	/// -1 marks a car that is not yet in any lane.
	/// </summary>
	private int trafficLane = -1;

	public bool TurnTested = false;
	public bool ToBeRemove = false;

	/// <summary>
	/// turnDirty true means a new turn may start; processOne true means the lane index of the
	/// current turn has not moved yet.
	/// </summary>
	public bool turnDirty = true;
	public bool processOne = true;

	public bool turnEnabled = true;

	public bool scoreAdded;
	
	private float mFrontDistance = 240.0f;
	private float mInitDistance = 120.0f;
	public Vector3 mVelocity = Vector3.zero;
	private float mInitSpeed = 50.0f;
	private float mSpeedDistribute = 15.0f;
	private float mMinSpeed = 30.0f;
	
	private float maxYPosition = 30;

	/// <summary>
	/// The touch counters fall by one each running frame; while they are positive they block turns
	/// toward AABBTouchLane and raise low speeds.
	/// </summary>
	public int AABBTouchLane = -1;
	public int AABBTouched_Left = 0;
	public int AABBTouched_Right = 0;

	public int gearDownCount = 0;

	public bool DebugOutput = false;
	private float stopTime;
	private Vector3 baseEuler_ = Vector3.zero;

	Vector3 dumyPosition;
	Vector3 dumyVelocity = Vector3.zero;

	public GameObject[] lightObjects;
	public WheelFireController[] trailFireSides;
	
	private Vector3 lastStopPos = Vector3.zero;

	public bool explosionTest = false;
	public Transform explosionPos;
	public GameObject explosionObj;
	public Transform bombPos;
	public AudioSource explosionSound;
	private bool explosCrash_ = false;
	public bool WheelFireChecked = false;

}
