/*
 * Drives the player car in a Unity scene by moving its transform directly rather than through
 * physics forces. Each LateUpdate, while the engine runs and the game is RUNNING, it reads tilt or
 * the horizontal axis into a smoothed steer angle, integrates forward speed between a base speed
 * and the current CarStatus maximum, then yaws and translates the car; skid marks, fire marks,
 * smoke, trail fire and sounds follow that state. A collision calls StopEngine, which frees the
 * rigidbody, takes a life and hands camera traction to GameManager; FixedUpdate then damps the
 * crash and, under Auto traction, respawns the car behind the camera for UpdateCarTraction to
 * drive back into play. Velocity and steer angle are static, so all instances share them, and the
 * update methods need SetCarStatus and SetSkidmarks to have supplied their objects first.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Array = UnityScript.Lang.Array;
[Serializable]
public class CarControl_ : MonoBehaviour
{
	/// <summary>
	/// Its local position, multiplied per axis by this transform's scale, becomes the rigidbody
	/// center of mass in Start.
	/// </summary>
	public Transform CenterOfMass;
	public bool enginerRunning_;
	private float baseSpeed_;
	private float XAcc_;
	private float mSteerCoef_;
	[NonSerialized]
	public static float mSteerAngle_;
	private float newSteerAngle_;
	private Vector3 mAcceleration;
	private Vector3 baseEuler_;
	[NonSerialized]
	public static Vector3 velocity_;
	private float rotateSensitive_;
	[NonSerialized]
	public static float skidmarkPeriod_;
	[NonSerialized]
	public static float skidmarkXAccRange;
	public float skidmarksWidth_;
	[NonSerialized]
	public static float firemarkPeriod_;
	public float _wheelFiremarkWidth;
	public GameObject[] exhibirParts;
	/// <summary>
	/// Start time of the current score-factor step; it is pushed forward by each step's duration as
	/// the factor rises.
	/// </summary>
	public float lastPressTime_;
	private int scoreFactor_;
	private int maxScoreFactor_;
	/// <summary>
	/// Seconds of held touch needed to go from factor n to n+1, read at index n-1; four entries
	/// cover factors 1 to 4, and maxScoreFactor_ of 5 keeps the index in range.
	/// </summary>
	private int[] pressTimeRange_;
	private Skidmarks m_skidmarks_;
	private Skidmarks m_firemarks_;
	private ParticleEmitter m_skidSmoke;
	private WheelVisualData_[] m_wheelData;
	public Transform PivotFL;
	public Transform PivotFR;
	public Transform PivotRL;
	public Transform PivotRR;
	public float pre_mSteerAngle_;
	public float skidmarkTime_;
	private float firemarkTime_;
	private bool enableFireMark_;
	public float smokeInterval;
	public int smokeRollNum;
	/// <summary>
	/// Time of the last StopEngine; zero means no post-impact damping is running.
	/// </summary>
	private float stopTime_;
	private int impactType_;
	private Vector3 dumyVelocity;
	private int carLife;
	private CarStatus curCarStatus;
	private float tractionRange;
	private Vector3 tractionVelocity;
	private Vector3 dumyPos_;
	public CarState carState_;
	public bool mIsWindows;
	public MeshRenderer[] meshGroup;
	public AudioSource[] sounds;
	/// <summary>
	/// Turn-sound plays still owed; it is only decremented when RepeatPlaySound starts a source.
	/// </summary>
	private int turnRepeatTimes_;
	/// <summary>
	/// Holds the turn AudioSource plus two clones made in Start, so up to three turn sounds can
	/// overlap.
	/// </summary>
	private Array repeatTurnSound_;
	private float[] soundVolume;
	private bool soundEnabled_;
	/// <summary>
	/// Set to 1 on pause so the next smoke pass emits one particle per wheel before the counter
	/// runs out.
	/// </summary>
	private int skidPauseCount_;
	public GameObject shadowObj;
	public TrailFireController[] trailFireSides;
	private bool trailEnabled_;
	public bool IsReady;
	/// <summary>
	/// Number of LateUpdate frames in the EMERGE state before IsReady is set.
	/// </summary>
	private int ReadyCountDown;
	public CarControl_()
	{
		baseSpeed_ = 90f;
		mSteerCoef_ = 0.05f;
		mAcceleration = Vector3.zero;
		rotateSensitive_ = 0.001f;
		skidmarksWidth_ = 1f;
		_wheelFiremarkWidth = 1f;
		scoreFactor_ = 1;
		maxScoreFactor_ = 5;
		pressTimeRange_ = new int[] { 2, 3, 5, 6 };
		smokeInterval = 4f;
		dumyVelocity = Vector3.zero;
		carLife = 1;
		tractionRange = 10f;
		tractionVelocity = new Vector3(0, 0, 110);
		dumyPos_ = Vector3.zero;
		carState_ = CarState.GearNormal;
		repeatTurnSound_ = new Array();
		// Read in Start by the same index as sounds, so sounds can hold at most five entries.
		soundVolume = new float[] { 0.5f, 0.5f, 0.4f, 1f, 0.6f };
		soundEnabled_ = true;
		ReadyCountDown = 10;
	}
	static CarControl_()
	{
		velocity_ = Vector3.zero;
		skidmarkPeriod_ = 0.2f;
		skidmarkXAccRange = 0.004f;
		firemarkPeriod_ = 0.2f;
	}
	public virtual void Start()
	{
		// The static velocity outlives any instance, so it is reset here before the base speed is
		// set.
		velocity_ = Vector3.zero;
		velocity_.z = baseSpeed_;
		XAcc_ = 0f;
		newSteerAngle_ = 0f;
		mSteerAngle_ = 0f;
		if (CenterOfMass != null)
		{
			gameObject.rigidbody.centerOfMass = new Vector3(CenterOfMass.localPosition.x * transform.localScale.x, CenterOfMass.localPosition.y * transform.localScale.y, CenterOfMass.localPosition.z * transform.localScale.z);
		}
		rigidbody.maxAngularVelocity = 10;
		rigidbody.useConeFriction = false;
		baseEuler_ = transform.rotation.eulerAngles;
		m_wheelData = new WheelVisualData_[4];
		for (int i = 0; i < 4; i++)
		{
			m_wheelData[i] = new WheelVisualData_();
		}
		// Reads curCarStatus, so SetCarStatus has to run before Start.
		carLife = curCarStatus.CarLife;
		enableFireMark_ = curCarStatus.Wheel_Fire_Enable;
		carState_ = CarState.GearNormal;
		mIsWindows = Application.platform == RuntimePlatform.WindowsEditor;
		for (int j = 0; j < sounds.Length; j++)
		{
			sounds[j].volume = soundVolume[j];
		}
		AudioSource turnSound = sounds[0];
		repeatTurnSound_.Add(turnSound);
		// Clones the turn sound twice under the same parent, so repeatTurnSound_ ends with three
		// sources.
		for (int k = 1; k < 3; k++)
		{
			GameObject soundCopy = (GameObject)Object.Instantiate(turnSound.gameObject);
			soundCopy.name = soundCopy.name + "_" + repeatTurnSound_.length;
			soundCopy.transform.parent = turnSound.gameObject.transform.parent;
			repeatTurnSound_.Add(soundCopy.audio);
		}
		PlaySound((int)SoundType.BG, true);
		StartEngine();
	}
	public virtual void SetCarStatus(CarStatus cs)
	{
		curCarStatus = cs;
		GameManager.GetSingleton().UpdateCarLife(cs.CarLife);
		UpdateTrailFireColor();
	}
	public virtual void FixedUpdate()
	{
		// With the engine off, the crash is damped first; otherwise a pending respawn is handled.
		if (!enginerRunning_)
		{
			if (stopTime_ > 0f)
			{
				// For 0.5 s after a stop the rigidbody velocity is forced to a target. A road-side
				// hit scales the last driving velocity down linearly, e.g. 0.25 s after the stop
				// the target is velocity_ * 0.75; a car hit keeps the physics x and y but holds z
				// at driving speed.
				if (Time.time - stopTime_ < 0.5f)
				{
					if ((int)Impact_State.With_Road_Side == impactType_)
					{
						dumyVelocity = velocity_ * (1f - (Time.time - stopTime_));
					}
					else
					{
						dumyVelocity = gameObject.rigidbody.velocity;
						dumyVelocity.z = velocity_.z;
					}
					// VelocityChange adds exactly the difference, so the rigidbody ends at
					// dumyVelocity whatever its mass.
					rigidbody.AddForce(dumyVelocity - gameObject.rigidbody.velocity, ForceMode.VelocityChange);
					if (Time.time - stopTime_ > 0.2f && trailEnabled_)
					{
						EnableTrailFire(false);
					}
				}
				else
				{
					stopTime_ = 0f;
				}
			}
			else if (carLife > 0 && carLife < curCarStatus.CarLife && GameManager.GetSingleton().GetCameraTraction() == (int)Camera_Traction.Auto)
			{
				// Runs only after a non-final crash under Auto traction, when the car trails the
				// camera by more than tractionRange (10). It is placed at x 0, y 0, 50 units
				// behind the camera, reset to its start orientation and given a disabled collider;
				// UpdateCarTraction turns the collider back on.
				if (Camera.main.transform.position.z - transform.position.z > tractionRange)
				{
					dumyPos_ = Vector3.zero;
					dumyPos_.z = Camera.main.transform.position.z - 50f;
					transform.position = dumyPos_;
					Quaternion rotation = transform.rotation;
					rotation.eulerAngles = baseEuler_;
					transform.rotation = rotation;
					ResetShadowAlpha();
					BoxCollider boxCollider = gameObject.GetComponent("BoxCollider") as BoxCollider;
					if (boxCollider)
					{
						boxCollider.enabled = false;
					}
					StartEngine();
				}
			}
		}
		else
		{
			(m_firemarks_ as Firemarks).UpdateXRange(PivotRL.position.x, PivotRR.position.x, mSteerAngle_);
		}
	}
	public virtual void LateUpdate()
	{
		// RunCar gives the player control; EngineCar drives the car forward until it catches the
		// camera.
		if (enginerRunning_ && GameManager.GetSingleton().getGameState() == (int)GAMESTATE.RUNNING)
		{
			if (GameManager.GetSingleton().GetCameraTraction() == (int)Camera_Traction.RunCar)
			{
				UpdateWheelSpinner();
				UpdateSpeed();
				DoAllWheelVisuals();
				if (turnRepeatTimes_ > 0 && RepeatPlaySound((int)SoundType.CAR_TURN))
				{
					turnRepeatTimes_--;
				}
				CheckWarningPos();
			}
			else if (GameManager.GetSingleton().GetCameraTraction() == (int)Camera_Traction.EngineCar)
			{
				UpdateCarTraction();
			}
		}
		// Counts down once per frame, so IsReady turns true on the tenth EMERGE frame.
		if (GameManager.GetSingleton().getGameState() == (int)GAMESTATE.EMERGE)
		{
			if (ReadyCountDown > 0)
			{
				ReadyCountDown--;
			}
			if (ReadyCountDown <= 0)
			{
				IsReady = true;
			}
		}
		// Moves the fire-mark object along z with the car and keeps its x and y.
		dumyPos_ = m_firemarks_.gameObject.transform.position;
		dumyPos_.z = gameObject.transform.position.z;
		m_firemarks_.gameObject.transform.position = dumyPos_;
	}
	public virtual void UpdateSpeed()
	{
		// A held touch means GearUp. Because lastPressTime_ follows Time.time on every frame
		// without a touch, the hold timer starts at the last untouched frame.
		if (GameManager.InGameTouch)
		{
			if (!(lastPressTime_ > 0f))
			{
				lastPressTime_ = Time.time;
			}
			carState_ = CarState.GearUp;
			if (!trailEnabled_)
			{
				EnableTrailFire(true);
			}
		}
		else
		{
			if (!(lastPressTime_ > 0f))
			{
				lastPressTime_ = 0f;
			}
			if (trailEnabled_)
			{
				EnableTrailFire(false);
			}
			lastPressTime_ = Time.time;
			carState_ = CarState.GearNormal;
		}
		if (carState_ == CarState.GearUp)
		{
			// Example: after 2 s of holding, factor 1 becomes 2 and lastPressTime_ moves forward 2
			// s; factor 5 is reached after 2+3+5+6 = 16 s of continuous hold.
			if (scoreFactor_ < maxScoreFactor_ && !(Time.time - lastPressTime_ < pressTimeRange_[scoreFactor_ - 1]))
			{
				lastPressTime_ += pressTimeRange_[scoreFactor_ - 1];
				scoreFactor_++;
				GameManager.GetSingleton().UpdateCarScoreFactor(scoreFactor_);
			}
			PlaySound((int)SoundType.RUN, true);
		}
		else
		{
			scoreFactor_ = 1;
			PlaySound((int)SoundType.RUN, false);
		}
		// Acceleration is added before the clamps below, so any overshoot is corrected in the same
		// frame.
		velocity_ += mAcceleration * (3.6f * Time.smoothDeltaTime);
		// Steer values within rotateSensitive_ of zero give no lateral motion.
		if (!(Mathf.Abs(mSteerAngle_) > rotateSensitive_))
		{
			velocity_.x = 0f;
		}
		else
		{
			// Example: a steady full tilt gives a steer of 0.05, so x = 90 * 0.05 * 0.0277 *
			// SpeedFactX, about 0.125 * SpeedFactX.
			velocity_.x = 90f * mSteerAngle_ * 0.0277f * curCarStatus.SpeedFactX;
		}
		// GearUp keeps z between baseSpeed_ and MaxVelocity and accelerates at (MaxVelocity -
		// baseSpeed_) * AccUpFactZ until it reaches the top.
		if (carState_ == CarState.GearUp)
		{
			if (!(velocity_.z > curCarStatus.MaxVelocity))
			{
				if (!(velocity_.z < baseSpeed_))
				{
					mAcceleration.z = (curCarStatus.MaxVelocity - baseSpeed_) * curCarStatus.AccUpFactZ;
				}
				else
				{
					velocity_.z = baseSpeed_;
					mAcceleration.z = (curCarStatus.MaxVelocity - baseSpeed_) * curCarStatus.AccUpFactZ;
				}
			}
			else
			{
				velocity_.z = curCarStatus.MaxVelocity;
				mAcceleration.z = 0f;
			}
		}
		// GearNormal slows at (MaxVelocity - baseSpeed_) * AccDownFactZ and stops at baseSpeed_,
		// so the car never falls below base speed.
		if (carState_ == CarState.GearNormal)
		{
			if (!(velocity_.z < baseSpeed_))
			{
				if (!(velocity_.z > curCarStatus.MaxVelocity))
				{
					mAcceleration.z = 0f - (curCarStatus.MaxVelocity - baseSpeed_) * curCarStatus.AccDownFactZ;
				}
				else
				{
					velocity_.z = curCarStatus.MaxVelocity;
					mAcceleration.z = 0f - (curCarStatus.MaxVelocity - baseSpeed_) * curCarStatus.AccDownFactZ;
				}
			}
			else
			{
				velocity_.z = baseSpeed_;
				mAcceleration.z = 0f;
			}
		}
		GameManager.GetSingleton().UpdateCarSpeedView(Mathf.FloorToInt(velocity_.z));
		// 57.295776 turns the radian steer into degrees of yaw added to the start orientation.
		gameObject.transform.rotation = Quaternion.Euler(baseEuler_.x, baseEuler_.y + 57.295776f * mSteerAngle_ * curCarStatus.RotateFactX, baseEuler_.z);
		dumyVelocity = velocity_ * Time.smoothDeltaTime;
		transform.Translate(dumyVelocity, Space.World);
	}
	public virtual void UpdateCarTraction()
	{
		// Moves at the fixed tractionVelocity until the car is at least the follow distance ahead
		// of the camera, then gives control back with steer, gear and score factor reset.
		dumyVelocity = tractionVelocity * Time.smoothDeltaTime;
		transform.Translate(dumyVelocity, Space.World);
		if (!(transform.position.z - Camera.main.transform.position.z < GameManager.GetSingleton().GetConstFollowDist()))
		{
			GameManager.GetSingleton().SetCameraTraction((int)Camera_Traction.RunCar);
			XAcc_ = 0f;
			newSteerAngle_ = 0f;
			mSteerAngle_ = 0f;
			BoxCollider boxCollider = gameObject.GetComponent("BoxCollider") as BoxCollider;
			if (boxCollider)
			{
				boxCollider.enabled = true;
			}
			if (GameManager.InGameTouch)
			{
				velocity_.z = baseSpeed_;
			}
			scoreFactor_ = 1;
			lastPressTime_ = Time.time;
			carState_ = CarState.GearNormal;
		}
	}
	public virtual void StartEngine()
	{
		enginerRunning_ = true;
		// While driving, Y movement and rotation are frozen so collisions cannot lift or spin the
		// car; StopEngine lifts this.
		gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
		stopTime_ = 0f;
	}
	public virtual void StopEngine(int impactCase)
	{
		enginerRunning_ = false;
		gameObject.rigidbody.constraints = RigidbodyConstraints.None;
		stopTime_ = Time.time;
		impactType_ = impactCase;
		// Each stop costs one life; at zero the crash ends the run, otherwise Auto traction starts
		// the respawn path in FixedUpdate.
		carLife--;
		GameManager.GetSingleton().UpdateCarLife(carLife);
		if (carLife <= 0)
		{
			GameManager.GetSingleton().SetCameraTraction((int)Camera_Traction.None);
			GameManager.GetSingleton().CarCrashEnd();
			PlaySound((int)SoundType.BG, false);
		}
		else
		{
			GameManager.GetSingleton().SetCameraTraction((int)Camera_Traction.Auto);
		}
		PlaySound((int)SoundType.RUN, false);
		PlaySound((int)SoundType.HURT, true);
	}
	public virtual bool isEngineStoped()
	{
		return !enginerRunning_;
	}
	public virtual void UpdateWheelSpinner()
	{
		if (!mIsWindows)
		{
			if (Input.accelerationEventCount > 0)
			{
				// On devices the negated y tilt steers, and it is read only when new acceleration
				// events arrived, so the last value stays otherwise.
				XAcc_ = 0f - Input.acceleration.y;
			}
		}
		else
		{
			XAcc_ = Mathf.Clamp(Input.GetAxis("Horizontal"), -1f, 1f);
		}
		pre_mSteerAngle_ = mSteerAngle_;
		newSteerAngle_ = XAcc_ * mSteerCoef_;
		// Averages the target with the previous angle, closing half the gap each frame; at XAcc 1
		// from rest the angle goes 0.025, 0.0375, 0.04375, nearing 0.05.
		mSteerAngle_ = (XAcc_ * mSteerCoef_ + mSteerAngle_) * 0.5f;
	}
	public virtual void SetSkidmarks(Skidmarks marks, Skidmarks fires)
	{
		m_skidmarks_ = marks;
		m_firemarks_ = fires;
		// The smoke emitter is found among the skid-mark object's children, so smoke needs this
		// call first.
		m_skidSmoke = (ParticleEmitter)m_skidmarks_.GetComponentInChildren(typeof(ParticleEmitter));
	}
	public virtual void PauseEffect()
	{
		PauseSkidSmoke();
		for (int i = 0; i < trailFireSides.Length; i++)
		{
			trailFireSides[i].PauseTrail();
		}
	}
	public virtual void ResumeEffect()
	{
		ResumeSkidSmoke();
		for (int i = 0; i < trailFireSides.Length; i++)
		{
			trailFireSides[i].ResumeTrail();
		}
	}
	private void PauseSkidSmoke()
	{
		m_skidSmoke.enabled = false;
		skidPauseCount_ = 1;
	}
	private void ResumeSkidSmoke()
	{
		m_skidSmoke.enabled = true;
	}
	public virtual void DoAllWheelVisuals()
	{
		bool skidding = false;
		if (enableFireMark_)
		{
			DoAllWheelFireVisuals();
		}
		// Skidding needs the same steer sign on two frames in a row and a change larger than
		// skidmarkXAccRange; a sign flip or zero ends the turn sounds.
		if ((mSteerAngle_ < 0f && pre_mSteerAngle_ < 0f) || (mSteerAngle_ > 0f && pre_mSteerAngle_ > 0f))
		{
			if (!(Mathf.Abs(mSteerAngle_ - pre_mSteerAngle_) > skidmarkXAccRange))
			{
				turnRepeatTimes_ = 0;
			}
			else
			{
				skidding = true;
				// Once the previous fade has passed, each wheel's mark chain is broken so the new
				// skid starts a fresh segment.
				if (!(skidmarkTime_ < skidmarkPeriod_))
				{
					m_wheelData[0].lastSkidmark = -1;
					m_wheelData[1].lastSkidmark = -1;
					m_wheelData[2].lastSkidmark = -1;
					m_wheelData[3].lastSkidmark = -1;
				}
				turnRepeatTimes_++;
			}
		}
		else
		{
			turnRepeatTimes_ = 0;
		}
		// Returns once not skidding and the fade has finished, so no marks or smoke are added.
		if (!skidding && !(skidmarkTime_ < skidmarkPeriod_))
		{
			return;
		}
		if (skidding)
		{
			skidmarkTime_ = 0f;
		}
		// Example: 0.1 s into a 0.2 s fade gives 0.5, and the front wheels draw at half of that.
		float intensity = Mathf.Lerp(1f, 0f, Mathf.Clamp01(skidmarkTime_ / skidmarkPeriod_));
		DoWheelVisuals(m_wheelData[0], PivotFL, 0.5f * intensity, false);
		DoWheelVisuals(m_wheelData[1], PivotFR, 0.5f * intensity, false);
		DoWheelVisuals(m_wheelData[2], PivotRL, 1f * intensity, true);
		DoWheelVisuals(m_wheelData[3], PivotRR, 1f * intensity, true);
		skidmarkTime_ += Time.deltaTime;
		if (skidPauseCount_ > 0)
		{
			skidPauseCount_--;
		}
	}
	public virtual void DoWheelVisuals(WheelVisualData_ wheelData, Transform wheelTransform, float intensity, bool showSkidSmoke)
	{
		if (m_skidmarks_ == null)
		{
			return;
		}
		float offsetTime = 0;
		// Adds a mark segment at most once per fixed timestep for each wheel and otherwise builds
		// up time; a wheel with no chain (-1) always adds one.
		if (wheelData.lastSkidmark != -1 && !(wheelData.skidmarkTime >= Time.fixedDeltaTime))
		{
			wheelData.skidmarkTime = wheelData.skidmarkTime + Time.deltaTime;
		}
		else
		{
			offsetTime = wheelData.skidmarkTime;
			if (offsetTime == 0)
			{
				offsetTime = Time.deltaTime;
			}
			wheelData.skidmarkTime = 0f;
			// The mark is moved ahead by the velocity over the built-up time, and the returned
			// index chains the next segment to this one.
			wheelData.lastSkidmark = m_skidmarks_.AddSkidMark(wheelTransform.position + velocity_ * offsetTime, Vector2.up, intensity, skidmarksWidth_, wheelData.lastSkidmark);
		}
		float skidSmokeIntensity = wheelData.skidSmokeIntensity;
		skidSmokeIntensity = 1f;
		int smokeFactor = 1;
		Vector3 position = wheelTransform.position;
		// Smoke is emitted only on calls where this wheel moved no more than smokeInterval in z
		// since its last call; a larger jump raises the counter and skips this call.
		if (!(position.z - wheelData.skidSmokePos.z > smokeInterval))
		{
			smokeRollNum = 0;
		}
		else
		{
			smokeRollNum++;
		}
		if (!(smokeFactor <= 0) && smokeRollNum < 1)
		{
			float emission = Random.Range(m_skidSmoke.minEmission, m_skidSmoke.maxEmission);
			float lastEmitted = wheelData.skidSmokeTime * emission;
			float nowEmitted = Time.time * emission;
			// Number of particles due between the previous call and now at a random rate; e.g.
			// rate 10 from 1.28 s to 1.31 s gives ceil(13.1) - ceil(12.8) = 1.
			int emitCount = Mathf.CeilToInt(nowEmitted) - Mathf.CeilToInt(lastEmitted);
			Vector3 baseVelocity = transform.TransformDirection(m_skidSmoke.localVelocity) + m_skidSmoke.worldVelocity;
			if (skidPauseCount_ > 0)
			{
				emitCount = 1;
			}
			for (int i = 0; i < emitCount; i++)
			{
				Vector3 positionOffset = new Vector3(Random.Range(-0.2f, 0.2f), 2, Random.Range(0, 2));
				float randomX = Random.Range(0f - m_skidSmoke.rndVelocity.x, m_skidSmoke.rndVelocity.x);
				float randomY = Random.Range(0f - m_skidSmoke.rndVelocity.y, m_skidSmoke.rndVelocity.y);
				float randomZ = Random.Range(0f - m_skidSmoke.rndVelocity.z, m_skidSmoke.rndVelocity.z);
				Vector3 randomVelocity = new Vector3(randomX, randomY, randomZ);
				float size = Random.Range(m_skidSmoke.minSize, m_skidSmoke.maxSize);
				float energy = Random.Range(m_skidSmoke.minEnergy, m_skidSmoke.maxEnergy);
				float rotation = m_skidSmoke.rndRotation ? (Random.value * 360f) : 0f;
				float angularVelocity = m_skidSmoke.angularVelocity + Random.Range(0f - m_skidSmoke.rndAngularVelocity, m_skidSmoke.rndAngularVelocity);
				m_skidSmoke.Emit(position + positionOffset, baseVelocity + randomVelocity, size, energy * smokeFactor, Color.white, rotation, angularVelocity);
			}
		}
		wheelData.skidSmokeTime = Time.time;
		wheelData.skidSmokePos = position;
		wheelData.skidSmokeIntensity = skidSmokeIntensity;
	}
	private void ResetWheelFireMarks()
	{
		m_wheelData[0].lastFiremark = -1;
		m_wheelData[1].lastFiremark = -1;
		m_wheelData[2].lastFiremark = -1;
		m_wheelData[3].lastFiremark = -1;
	}
	private void DoAllWheelFireVisuals()
	{
		// The fire chain breaks out of GearUp or after a full period, so a new boost starts a new
		// segment.
		if (firemarkTime_ >= firemarkPeriod_ || carState_ == CarState.GearNormal)
		{
			ResetWheelFireMarks();
		}
		if (carState_ == CarState.GearUp)
		{
			// firemarkTime_ is one frame's deltaTime here, so with 0.02 s frames the intensity is
			// 1 - 0.02/0.2 = 0.9.
			float intensity = Mathf.Lerp(1f, 0f, Mathf.Clamp01(firemarkTime_ / firemarkPeriod_));
			DoWheelFireVisuals(m_wheelData[2], PivotRL, intensity);
			DoWheelFireVisuals(m_wheelData[3], PivotRR, intensity);
			firemarkTime_ = 0f;
		}
		firemarkTime_ += Time.deltaTime;
	}
	private void DoWheelFireVisuals(WheelVisualData_ wheelData, Transform wheelTransform, float intensity)
	{
		if (m_firemarks_ == null)
		{
			return;
		}
		float offsetTime = 0;
		// Same once-per-fixed-timestep limit as the skid marks, for the rear wheels' fire chain.
		if (wheelData.lastFiremark != -1 && !(wheelData.firemarkTime >= Time.fixedDeltaTime))
		{
			wheelData.firemarkTime = wheelData.firemarkTime + Time.deltaTime;
		}
		else
		{
			offsetTime = wheelData.firemarkTime;
			if (offsetTime == 0)
			{
				offsetTime = Time.deltaTime;
			}
			wheelData.firemarkTime = 0f;
			wheelData.lastFiremark = m_firemarks_.AddSkidMark(wheelTransform.position + velocity_ * offsetTime, Vector2.up, intensity, _wheelFiremarkWidth, wheelData.lastFiremark);
		}
	}
	public virtual void SetWheelFireMarkVisible(bool visible)
	{
		enableFireMark_ = visible;
	}
	public virtual Vector3 GetVelocity()
	{
		return velocity_;
	}
	public virtual float GetMinSpeed()
	{
		return baseSpeed_;
	}
	public virtual int GetScoreFactor()
	{
		return scoreFactor_;
	}
	public virtual void OnCollisionEnter(Collision collision)
	{
		// A RoadCar hit and objects named left or right stop the car only while it runs, so one
		// crash takes only one life.
		RoadCar roadCar = collision.gameObject.GetComponent("RoadCar") as RoadCar;
		if (roadCar != null)
		{
			if (enginerRunning_)
			{
				StopEngine((int)Impact_State.With_Car);
			}
		}
		else if ((collision.gameObject.name == "left" || collision.gameObject.name == "right") && enginerRunning_)
		{
			StopEngine((int)Impact_State.With_Road_Side);
		}
	}
	public virtual void ChangeMaterial(Material mat)
	{
		MeshRenderer meshRenderer = gameObject.GetComponent("MeshRenderer") as MeshRenderer;
		if (meshRenderer)
		{
			meshRenderer.material = mat;
		}
		for (int i = 0; i < meshGroup.Length; i++)
		{
			meshGroup[i].material = mat;
		}
	}
	public virtual void UpdateMaterialTex(Texture tex)
	{
		MeshRenderer meshRenderer = gameObject.GetComponent("MeshRenderer") as MeshRenderer;
		if (meshRenderer)
		{
			meshRenderer.material.SetTexture("_MainTex", tex);
		}
		for (int i = 0; i < meshGroup.Length; i++)
		{
			meshGroup[i].material.SetTexture("_MainTex", tex);
		}
	}
	/// <summary>
	/// soundType indexes sounds; starting a source that plays, or stopping one that is silent, does
	/// nothing.
	/// </summary>
	public virtual void PlaySound(int soundType, bool enable)
	{
		if (enable)
		{
			if (!sounds[soundType].isPlaying)
			{
				sounds[soundType].Play();
			}
		}
		else if (sounds[soundType].isPlaying)
		{
			sounds[soundType].Stop();
		}
	}
	public virtual bool RepeatPlaySound(int soundType)
	{
		for (int i = 0; i < repeatTurnSound_.length; i++)
		{
			AudioSource turnSound = (AudioSource)repeatTurnSound_[i];
			// Restarts the first source that is idle or more than 30% through its clip, so turns
			// can overlap; returns false when all three are busy.
			if (!turnSound.isPlaying || turnSound.time > turnSound.clip.length * 0.3f)
			{
				turnSound.Stop();
				turnSound.Play();
				return true;
			}
		}
		return false;
	}
	public virtual void CheckWarningPos()
	{
		InGameStatus inGameWnd = GameManager.GetSingleton().GetInGameWnd();
		// The warning shows when x is at least 12.5 or at most -12.5.
		bool nearSide = !(gameObject.transform.position.x < 12.5f);
		if (!nearSide)
		{
			nearSide = !(gameObject.transform.position.x > -12.5f);
		}
		inGameWnd.ShowWarningPanel(nearSide);
	}
	public virtual void EnableCarSounds(bool enable)
	{
		// Acts only on a change; enabling resumes only sources whose play time is above zero,
		// meaning they were paused mid-clip.
		if (soundEnabled_ != enable)
		{
			soundEnabled_ = enable;
			for (int i = 0; i < sounds.Length; i++)
			{
				if (!enable && sounds[i].isPlaying)
				{
					sounds[i].Pause();
				}
				if (enable && sounds[i].time > 0f)
				{
					sounds[i].Play();
				}
			}
			AudioSource turnSound = null;
			for (int i = 0; i < repeatTurnSound_.length; i++)
			{
				turnSound = (AudioSource)repeatTurnSound_[i];
				if (!enable && turnSound.isPlaying)
				{
					turnSound.Pause();
				}
				if (enable && turnSound.time > 0f)
				{
					turnSound.Play();
				}
			}
		}
	}
	public virtual void SetShadowTex(Texture tex)
	{
		if (shadowObj != null)
		{
			MeshRenderer meshRenderer = (MeshRenderer)shadowObj.GetComponent("MeshRenderer");
			meshRenderer.material.mainTexture = tex;
			meshRenderer.enabled = true;
		}
	}
	/// <summary>
	/// Used on respawn to set the shadow material's color and make the shadow visible again.
	/// </summary>
	public virtual void ResetShadowAlpha()
	{
		if (shadowObj != null)
		{
			MeshRenderer meshRenderer = (MeshRenderer)shadowObj.GetComponent("MeshRenderer");
			meshRenderer.material.SetColor("_Color", new Color32(9, 10, 8, 114));
			meshRenderer.enabled = true;
		}
	}
	private void EnableTrailFire(bool enable)
	{
		trailEnabled_ = enable;
		for (int i = 0; i < trailFireSides.Length; i++)
		{
			trailFireSides[i].EnableTrail(enable);
		}
	}
	private void UpdateTrailFireColor()
	{
		for (int i = 0; i < trailFireSides.Length; i++)
		{
			// Each trail takes the colour in the static colour group at the current status's
			// index.
			trailFireSides[i].UpdateColor(CarStatus.TrailColorGroup[curCarStatus.TrailColorIdx]);
		}
	}
}
