/*
 * Runs the player's racing car, the pooled AI road traffic and the showroom cars for one game
 * scene. Restart creates the player car once and clears the per-lane and per-type counters.
 * UpdateLevel then fills the road with traffic up to the level's counts, and UpdateRoadCars
 * recycles cars that fall behind and rolls lane changes for cars ahead. The RoadCar trigger
 * callbacks, callbackAABB and callbackOBB, reconcile speeds between cars that are close or
 * overlapping, capped near the player car's minimum speed. A separate set of showroom methods
 * builds one inert, display-only car per car type under its own camera.
 */
using UnityEngine;



using Boo.Lang;

using UnityScript.Lang;



[System.Serializable]
public class CarManager

{

	GameObject carObject_;
	GameObject carSkidmarksObj_;
	GameObject carWheelFiremarks_;
	GameObject carSkidSmokeObj_;
	CarControl_ carCtrl_;
	[System.NonSerialized]
	public static int RoadCarMinSpeed = 30;
	/// <summary>
	/// Per-lane values for the three traffic lanes; these velocities are only ever zeroed here.
	/// </summary>
	float[]  LaneVelocitys =  new float[3];
	int[]  LaneRoadCarCount =  new int[3];
	float TurnProbability;
	/// <summary>
	/// Number of active road cars of each of the four car types, raised when a car is created or
	/// reused and lowered, never below zero, when one is pooled.
	/// </summary>
	int[]  RoadCarCounts =  new int[4];
	/// <summary>
	/// Indexed by car type; each slot holds an Array of orderIds of pooled, inactive cars of that
	/// type.
	/// </summary>
	UnityScript.Lang.Array  FreeRoadCarPool =  new UnityScript.Lang.Array();
	GameObject roadCarRootObj;
	/// <summary>
	/// Every road car ever created, in creation order, so a car's orderId is its index here;
	/// entries stay in the list while pooled and are only cleared by DestroyAllRoadCars.
	/// </summary>
	UnityScript.Lang.Array mRoadCarsInGame =  new UnityScript.Lang.Array();
	/// <summary>
	/// Material cache with one flat slot per texture entry in roadCarTexIndexs, filled lazily by
	/// CreateNewRoadCarMat.
	/// </summary>
	UnityScript.Lang.Array roadCarMats =  new UnityScript.Lang.Array();
	/// <summary>
	/// Maps car type and texture variant to a flat index, used both for the material slot and for
	/// the ResourceManager texture; for example type 2, variant 1 gives 5.
	/// </summary>
	int[][]  roadCarTexIndexs =  new int[][]{new int[]{0, 1}, new int[]{2, 3}, new int[]{4, 5}, new int[]{6}};
	float BackViewDistance = -80;
	float FrontViewDistance = 300;
	[System.NonSerialized]
	public static float RoadCarStepSpeedX = 0.53180176f;
	[System.NonSerialized]
	public static float RoadCarRotateSpeedY = 6.599999f;
	[System.NonSerialized]
	public static float CarDistribution = 300;
	[System.NonSerialized]
	public static int TrafficLaneHalfWidth = 11;
	[System.NonSerialized]
	public static int LaneOffsetMinIntl = 110;
	/// <summary>
	/// Distance behind the camera offset past which a road car is recycled or moved back in front.
	/// </summary>
	float LocateDistance = 100;
	float TurnInitDistance = 40;
	float TurnStopDistance = 10;
	float TurnDistance = 50;
	Vector3 dumyPosition = Vector3.zero;
	int newRoadCarInitZ = -300;
	/// <summary>
	/// X positions of lanes 0, 1 and 2, matching ±TrafficLaneHalfWidth.
	/// </summary>
	int[]  trafficLaneXs =  new int[]{-11, 0, 11};
	/// <summary>
	/// Per-lane marker objects whose z position GetLaneOffset reports.
	/// </summary>
	UnityScript.Lang.Array  laneOffSetObjs_ =  new UnityScript.Lang.Array();
	int laneSpeedIntl = 5;
	int selectCarIdx_;
	int exhibirCarIdx_ = - 1;
	UnityScript.Lang.Array  exhibirCars_ =  new UnityScript.Lang.Array();
	int exhibirCarLayer_ = LayerMask.NameToLayer("ExhibirCar");
	GameObject exhibirCameraNode;
	GameObject exhibirCarRootObj;
	GameObject exhibirPlaneObj;
	GameObject exhibirLightNode;
	/// <summary>
	/// Each entry is {car type, racing texture index} and is indexed by the same car index as
	/// AllCarStatus.ALL_STATUS; entry 0 is {0, 0}.
	/// </summary>
	int[][]  racingCarIdxs =  new int[][]{new int[2], new int[]{0, 1}, new int[]{1, 2}, new int[]{1, 3}};

	/// <summary>
	/// The road car that most recently changed lane, used by TestTurn to keep lane changes spaced
	/// out.
	/// </summary>
	GameObject lastTurnCarObj_;

	/// <summary>
	/// Added to the player car's minimum speed to give the highest speed that the speed-fixing code
	/// will set directly.
	/// </summary>
	int maxSpeedRange_ = 6;

	bool carEffectActive_ = true;

	
/// <summary>
/// Creates the road-car parent object once and resets the material cache with one null slot per
/// texture entry, 2+2+2+1 = 7 in all.
/// </summary>
public virtual void  Initial ()

	{
		if (roadCarRootObj == null)
		{
			ResourceManager rm = GameManager.GetSingleton().GetResourceMng();
			roadCarRootObj = new GameObject("roadCars");
			roadCarRootObj.transform.parent = rm.GetWorldObject().transform;
		}
		int flatten = 0;
		for (int i = 0, tmp0 = roadCarTexIndexs.Length; i < tmp0; i++)
		{
			for (int j = 0, tmp1 = roadCarTexIndexs[i].Length; j < tmp1; j++)
			{
				roadCarMats[flatten] = null;
				flatten++;
			}
		}
	}

/// <summary>
/// The player car, skidmarks and fire marks are only created when missing, so selectCarIdx_ takes
/// effect only after Release has destroyed the previous car. The counters and lane markers are
/// reset on every call.
/// </summary>
public virtual void  Restart ()

	{
		ResourceManager rcMng = GameManager.GetSingleton().GetResourceMng();
		
		if (!carSkidmarksObj_)
		{
			carSkidmarksObj_ = (GameObject) Object.Instantiate(rcMng.GetCarSkidmarks());
			carSkidmarksObj_.transform.parent = rcMng.GetWorldObject().transform;
		}
		
		if (!carWheelFiremarks_)
		{
			carWheelFiremarks_ = (GameObject) Object.Instantiate(rcMng.GetCarWheelFiremarks());
			carWheelFiremarks_.transform.parent = rcMng.GetWorldObject().transform;
		}
		
		if (!carObject_)
		{
			int[] idx =  racingCarIdxs[selectCarIdx_];
			int carType = idx[0];
			carObject_ = (GameObject) Object.Instantiate(rcMng.GetRacingCar(carType));
			carObject_.transform.parent = rcMng.GetWorldObject().transform;
			carCtrl_ = carObject_.GetComponent("CarControl_") as CarControl_;
			// The skidmark objects must exist before this point, which is why they are created
			// first.
			carCtrl_.SetSkidmarks(carSkidmarksObj_.GetComponent("Skidmarks") as Skidmarks, carWheelFiremarks_.GetComponent("Skidmarks") as Skidmarks);
			carCtrl_.SetCarStatus(AllCarStatus.ALL_STATUS[selectCarIdx_]);
			Material carMat = rcMng.GetCarRacingMat();
			carMat.SetTexture("_MainTex",  rcMng.GetRacingCarTex(idx[1]));
			carCtrl_.ChangeMaterial(carMat);
			carCtrl_.SetShadowTex(rcMng.GetShadowTex(carType));
		}
		
		int i = 0;
		for (i = 0; i < RoadCarCounts.Length; i++)
			RoadCarCounts[i] = 0;
		
		for (i = 0; i < LaneVelocitys.Length; i++)
			LaneVelocitys[i] = 0;
			
		for (i = 0; i < LaneRoadCarCount.Length; i++)
			LaneRoadCarCount[i] = 0;
		laneOffSetObjs_.Clear();
				
		exhibirCarIdx_ = -1;
		
		lastTurnCarObj_ = null;
		
		carEffectActive_ = true;
	}

	
public virtual GameObject  GetRunningCar ()
	{
		return carObject_;
	}

/// <summary>
/// Assumes Restart has created the car; there is no null guard.
/// </summary>
public virtual Vector3  GetRunningCarPos ()
	{
		return carObject_.transform.position;
	}
	
public virtual Transform  GetRacingCarMassCenter ()
	{
		return carCtrl_.CenterOfMass;
	}

/// <summary>
/// Only the forward z component of the velocity counts as speed.
/// </summary>
public virtual float  GetRacingCarSpeed ()
	{
		return carCtrl_.GetVelocity().z;
	}
	
public virtual int  GetCarScoreFactor ()
	{
		return carCtrl_.GetScoreFactor();
	}
	
public virtual CarControl_  GetCarControl ()
	{
		return carCtrl_;
	}

	/// <summary>
	/// Destroys the player car, both mark objects and every road car, pooled or active, leaving
	/// Restart to rebuild them.
	/// </summary>
	public virtual void Release ()
	{
		Object.DestroyObject(carObject_);
		carObject_ = null;
		
		Object.DestroyObject(carWheelFiremarks_);
		carWheelFiremarks_ = null;
		
		Object.DestroyObject(carSkidmarksObj_);
		carSkidmarksObj_ = null;
		
		DestroyAllRoadCars();
	}
	
	/// <summary>
	/// Moves the player car along z only, keeping its x and y.
	/// </summary>
	public virtual void UpdateCarPosZ(float newPosZ)
	{
		if (carObject_)
		{
			dumyPosition = carObject_.transform.position;
			dumyPosition.z = newPosZ;
			carObject_.transform.position = dumyPosition;
		}
	}
	
public virtual bool  IsRacingCarCrash ()
	{
		return carCtrl_.isEngineStoped();
	}
	
	public virtual void UpdateRoadCars()
	{
		Check();//i saw a bug,when the car far away to control car,if not check,will error.
	}
	
	/// <summary>
	/// Runs once per update over every active road car. v is the camera offset minus the car's z,
	/// so a positive v means the car is behind and -v is its distance ahead. f2 scales the trigger
	/// windows with speed: at speed 100, f2 is about 277.8, so lane changes are tested between
	/// about 37.8 and 81.7 units ahead.
	/// </summary>
	void Check()
	{
		float localOffset = GameManager.GetSingleton().GetCameraMoveOffset();
		float speed = GetRacingCarSpeed();
		float f2 = 10 * (speed*0.2778f);//1m/s=3.6km/h
				
		for (int i = 0; i < mRoadCarsInGame.length; i++)
		{
			GameObject roadCar = mRoadCarsInGame[i] as GameObject;
			if (!roadCar.active)
				continue;
			
			float pos = roadCar.transform.position.z;
			float v = localOffset - pos;
			
			RoadCar rc = roadCar.GetComponent("RoadCar") as RoadCar;//getcomponent cost
			// A stalled car more than 170 ahead while the camera traction is Auto is moved back in
			// front rather than left blocking the road.
			if(rc.EngineStoped()&&GameManager.GetSingleton().GetCameraTraction()==(int)Camera_Traction.Auto&&pos>(localOffset+170))
			{
				LocateRoadCar(rc);
				Debug.LogWarning("if (f2 > localOffset + 220) LocateRoadCar(roadCar)");
				continue;
			}
			
			// Cars more than LocateDistance behind are either returned to the pool, if UpdateLevel
			// flagged them, or reused in front with a new texture.
			if (v > LocateDistance)
			{
				if (rc.ToBeRemove == true)
				{//To Remove
					removeRoadCar(roadCar);
				}
				else
				{
					LocateRoadCar(rc);
				}
			}
			
			// TurnTested makes the lane-change roll happen at most once per pass through the
			// window; it is not cleared in this class.
			if (!rc.TurnTested && (-v  < (TurnInitDistance + 0.15f*f2)) && (-v > (TurnStopDistance + 0.1f*f2)))
			{
				TestTurn(rc);
				rc.TurnTested = true;
			}
			
			if (rc.car_type == ((int)CarType.Mujik_MiniGruz)
			    && !rc.WheelFireChecked //入弯处才有的车的滑行效果
				&& (-v) < (TurnInitDistance + 0.25f*f2) && (-v) > (TurnStopDistance+0.1f*f2))
			{
				rc.DoWheelSmoke();
				rc.WheelFireChecked = true;
			}
		}
	}

	
	/// <summary>
	/// Reuses a road car in front with a random texture and a start speed 8 below the player car's
	/// minimum speed.
	/// </summary>
	void LocateRoadCar(RoadCar roadCar)
	{
		RandomMaterial(roadCar.gameObject, roadCar.car_type);
		roadCar.setInitSpeed(carCtrl_.GetMinSpeed() - 8);
		roadCar.Locate((int)CarLocateMode.FRONT);
	}
	
	/// <summary>
	/// Cars that were recently bumped on a side or are slowing down do not change lane. A new
	/// change is also blocked within 50 z of the last car that turned, unless that car is already
	/// 120 or more ahead of the player car. With probability TurnProbability, lanes 1 and 2 turn
	/// left half the time and lane 1 turns right on a further half of the rest (25%), while lane 0
	/// keeps its lane. Otherwise lane 2 turns left and lanes 0 and 1 turn right, each with a 50%
	/// chance.
	/// </summary>
	void TestTurn(RoadCar roadCar)
	{
		if (roadCar.AABBTouched_Left > 0 || roadCar.AABBTouched_Right > 0)
			return;
		
		if (roadCar.gearDownCount > 0)
			return;
		if(lastTurnCarObj_!=null)
			if(!(lastTurnCarObj_.transform.position.z>=carCtrl_.gameObject.transform.position.z+120))
				if(Mathf.Abs(lastTurnCarObj_.transform.position.z-roadCar.gameObject.transform.position.z)<50)
					return;
		
		if (Random.value < TurnProbability)
		{
			if (roadCar.getTrafficLane() != 0)
			{
				if (Random.value < 0.5f)
				{
					roadCar.turnLeft();
					lastTurnCarObj_ = roadCar.gameObject;
				}
				else 
				if (roadCar.getTrafficLane() != 2 && Random.value > 0.5f)
				{
					roadCar.turnRight();
					lastTurnCarObj_ = roadCar.gameObject;
				}
			}
		}
		else
		{
			if (roadCar.getTrafficLane() == 2)
			{
				if (Random.value > 0.5f)
				{
					roadCar.turnLeft();
					lastTurnCarObj_ = roadCar.gameObject;
				}
			}
			else 
			if (Random.value > 0.5f)
			{
				roadCar.turnRight();
				lastTurnCarObj_ = roadCar.gameObject;
			}
		}
	}

	/// <summary>
	/// Clears the pool too, because its orderIds point into mRoadCarsInGame.
	/// </summary>
	void DestroyAllRoadCars ()
	{
		for (int i = 0; i < mRoadCarsInGame.length; i++)
		{
			GameObject gobj = mRoadCarsInGame[i] as GameObject;
			Object.DestroyObject(gobj);
		}
		mRoadCarsInGame.Clear();
		FreeRoadCarPool.Clear();
	}

	/// <summary>
	/// Counts are only raised for the types the level lists. Any type past the end of
	/// newLevel.carCount has all its cars flagged ToBeRemove, and Check pools them once they fall
	/// behind.
	/// </summary>
	public virtual void UpdateLevel(Level newLevel)
	{
		int i = 0;
		for (i = 0; i < LaneVelocitys.Length; i++)
			LaneVelocitys[i] = 0;
		
		RoadCarMinSpeed = newLevel.minVelocity;
		TurnProbability = newLevel.turnProbability;
		
		for (i = 0; i < RoadCarCounts.Length; i++)
		{
			if (i < newLevel.carCount.Length)
			{
				if (newLevel.carCount[i] > RoadCarCounts[i])
					addRoadCar(i, newLevel.carCount[i] - RoadCarCounts[i]);
			}
			else if (newLevel.carCount.Length < RoadCarCounts.Length)
			{
				removeRoadCar(i, RoadCarCounts[i]);
			}
		}
	}

	/// <summary>
	/// Reuses the first inactive pooled car of this type, removing its orderId from the free list;
	/// if the pool is empty or holds no inactive car, a new car is created. Both paths count the
	/// car in RoadCarCounts and place it at the spawn z.
	/// </summary>
	GameObject addRoadCar(int carType)
	{
		GameObject carObj;
		if (FreeRoadCarPool.length == 0)
		{
			carObj = CreateRoadCar(carType);
		}
		else
		{
			UnityScript.Lang.Array freeIdxs = FreeRoadCarPool[carType] as UnityScript.Lang.Array;
			if (freeIdxs == null || freeIdxs.length == 0)
			{
				carObj = CreateRoadCar(carType);
			}
			else
			{
				int count = freeIdxs.length;
				int i = 0;
				GameObject freeCar = null;
				for (; i < count; i++)
				{
					int orderId = System.Convert.ToInt32(freeIdxs[i]);
					freeCar = mRoadCarsInGame[orderId] as GameObject;
					if (!freeCar.active)
						break;
				}
				
				if (i < count)
				{
					RandomMaterial(freeCar, carType);
					freeCar.SetActiveRecursively(true);
					freeIdxs.RemoveAt(i);
					RoadCarCounts[carType] = RoadCarCounts[carType] + 1;
					InitNewRoadCarPos(freeCar);
					carObj = freeCar;
				}
				else
				{
					carObj = CreateRoadCar(carType);
				}
			}
		}
		return carObj;
	}

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so the variant is between 0 and the type's
	/// texture count minus one.
	/// </summary>
	void RandomMaterial(GameObject carObj, int carType)
	{
		MeshRenderer meshRender = carObj.GetComponent("MeshRenderer") as MeshRenderer;
		if (meshRender)
		{
			int texIdx = Random.Range(0, GetRoadCarTexSize(carType));
			Material mat = GetRoadCarMat(carType, texIdx);
			if (mat == null)
				mat = CreateNewRoadCarMat(meshRender.material, carType, texIdx);
			// The shared cached material is assigned, so all cars of one type and variant draw
			// with the same material.
			meshRender.sharedMaterial = mat;
		}
	}

	void addRoadCar(int carType, int count)
	{
		for (int i = 0; i < count; i++)
			addRoadCar(carType);
	}

	/// <summary>
	/// New cars start with texture variant 0. They get a trigger child carrying RoadCarAABB whose
	/// box is 1.9 times as wide and twice as long as the car's own collider, so neighbouring cars
	/// are detected before they overlap.
	/// </summary>
	GameObject CreateRoadCar(int carType)
	{
		int texIdx = 0;
		GameObject carObj = CreateRoadCarObj(carType, texIdx);
		
		GameObject trigger = new GameObject("trigger");
		trigger.AddComponent("RoadCarAABB");
		trigger.transform.parent = carObj.transform;
		trigger.transform.localPosition = Vector3.zero;
		trigger.transform.localRotation = Quaternion.identity;
		trigger.transform.localScale = Vector3.one;
		
		BoxCollider carBox = carObj.GetComponent("BoxCollider") as BoxCollider;
		BoxCollider triggerBox = trigger.AddComponent("BoxCollider") as BoxCollider;
		if (carBox != null && triggerBox != null)
		{
			triggerBox.center = carBox.center;
			Vector3 size = carBox.size;
			size.x = size.x * 1.9f;
			size.z = size.z * 2;
			triggerBox.size = size;
			triggerBox.isTrigger = true;
		}
		
		carObj.transform.parent = roadCarRootObj.transform;
		// The orderId is the car's index in mRoadCarsInGame, which later lets the pool find it
		// again.
		int orderId = mRoadCarsInGame.length;
		carObj.name = "RoadCar_" + carType + "_" + orderId;
		mRoadCarsInGame.Add(carObj);
		
		RoadCar rc = carObj.GetComponent("RoadCar") as RoadCar;
		rc.car_type = carType;
		rc.orderId = orderId;
		RoadCarCounts[carType] = RoadCarCounts[carType] + 1;
		
		InitNewRoadCarPos(carObj);
		return carObj;
	}

	/// <summary>
	/// Spawns at x 0 and 300 behind the road's minimum scene offset.
	/// </summary>
	void InitNewRoadCarPos(GameObject carObj)
	{
		RoadPieceManager rpMng = GameManager.GetSingleton().GetRoadPieceMng();
		dumyPosition = Vector3.zero;
		dumyPosition.z = newRoadCarInitZ + rpMng.GetMinSceneOffset();
		carObj.transform.position = dumyPosition;
	}

	/// <summary>
	/// Pools the car rather than destroying it: it records the orderId in the free list for the
	/// car's type and deactivates the object.
	/// </summary>
	void removeRoadCar(GameObject carObj)
	{
		RoadCar rc = carObj.GetComponent("RoadCar") as RoadCar;
		int carType = rc.car_type;
		if (FreeRoadCarPool[carType] == null)
			FreeRoadCarPool[carType] = new UnityScript.Lang.Array();
		UnityScript.Lang.Array freeIdxs = FreeRoadCarPool[carType] as UnityScript.Lang.Array;
		freeIdxs.Add(rc.orderId);
		carObj.SetActiveRecursively(false);
		RoadCarCounts[carType] = Mathf.Max(RoadCarCounts[carType] - 1, 0);
	}

	/// <summary>
	/// Every car of the type is flagged, not just one, so the count-based overload has the same end
	/// result as a single call.
	/// </summary>
	public virtual void removeRoadCar(int carType)
	{
		int i = 0;
		while (i < mRoadCarsInGame.length)
		{
			GameObject carObj = mRoadCarsInGame[i] as GameObject;
			RoadCar rc = carObj.GetComponent("RoadCar") as RoadCar;
			if (rc.car_type == carType && !rc.ToBeRemove)
				rc.ToBeRemove = true;
			i++;
		}
	}

	public virtual void removeRoadCar(int carType, int count)
	{
		for (int i = 0; i < count; i++)
			removeRoadCar(carType);
	}

	GameObject CreateRoadCarObj(int carType, int carTypeTexIdx)
	{
		ResourceManager rcMng = GameManager.GetSingleton().GetResourceMng();
		GameObject carObj = (GameObject) Object.Instantiate(rcMng.GetRoadCar(carType));
		MeshRenderer meshRender = carObj.GetComponent("MeshRenderer") as MeshRenderer;
		if (meshRender)
		{
			Material mat = GetRoadCarMat(carType, carTypeTexIdx);
			if (mat == null)
				mat = CreateNewRoadCarMat(meshRender.material, carType, carTypeTexIdx);
			meshRender.sharedMaterial = mat;
		}
		return carObj;
	}

	/// <summary>
	/// Returns null until CreateNewRoadCarMat has filled the slot.
	/// </summary>
	Material GetRoadCarMat(int carType, int idx)
	{
		int matIdx = roadCarTexIndexs[carType][idx];
		return roadCarMats[matIdx] as Material;
	}

	/// <summary>
	/// Clones the renderer's material once per type and variant, sets its texture and caches it for
	/// all later cars.
	/// </summary>
	Material CreateNewRoadCarMat(Material clone, int carType, int carTypeTexIdx)
	{
		Material mat = new Material(clone);
		mat.SetTexture("_MainTex", GetRoadCarTex(carType, carTypeTexIdx));
		SetRoadCarMat(carType, carTypeTexIdx, mat);
		return mat;
	}

	void SetRoadCarMat(int carType, int texIdx, Material mat)
	{
		int matIdx = roadCarTexIndexs[carType][texIdx];
		roadCarMats[matIdx] = mat;
	}

	Texture GetRoadCarTex(int carType, int idx)
	{
		int texIdx = roadCarTexIndexs[carType][idx];
		ResourceManager rcMng = GameManager.GetSingleton().GetResourceMng();
		return rcMng.GetRoadCarTex(texIdx);
	}

	int GetRoadCarTexSize(int carType)
	{
		return roadCarTexIndexs[carType].Length;
	}

	/// <summary>
	/// Called when two road cars' triggers touch. It marks the touched sides with a counter of 4,
	/// which also blocks TestTurn. Cars in different lanes go to the turning and both-sides checks.
	/// In the same lane, dumyPosition.z is used as scratch space for car2's speed minus car1's
	/// speed and is reset afterwards. For example, if car1 is ahead and car2 is 10 faster, car1
	/// gets gearUp(2) unless car1 is already slowing, in which case car2 gets gearDown(2).
	/// Differences within ±5 push the pair apart by 2 each, or slow the rear car by 4 if the front
	/// car is already slowing.
	/// </summary>
	public virtual void callbackAABB(RoadCar roadCar1, RoadCar roadCar2)
	{
		roadCar1.AABBTouchLane = roadCar2.getTrafficLane();
		if (roadCar1.getTrafficLane() < roadCar1.AABBTouchLane)
		{
			roadCar1.AABBTouched_Right = 4;
			roadCar2.AABBTouched_Left = 4;
		}
		else if (roadCar1.getTrafficLane() > roadCar1.AABBTouchLane)
		{
			roadCar1.AABBTouched_Left = 4;
			roadCar2.AABBTouched_Right = 4;
		}
		
		if (roadCar1.getTrafficLane() != roadCar2.getTrafficLane())
		{
			CheckUnSameLaneCar(roadCar1, roadCar2);
			CheckUnSameLaneCar(roadCar2, roadCar1);
			CheckBothSideTouchCar(roadCar1, roadCar2);
			CheckBothSideTouchCar(roadCar2, roadCar1);
		}
		else
		{
			dumyPosition.z = roadCar2.getSpeed() - roadCar1.getSpeed();
			if (roadCar1.gameObject.transform.position.z > roadCar2.gameObject.transform.position.z)
			{
				if (dumyPosition.z < 5f && dumyPosition.z > -5f)
				{
					if (roadCar1.gearDownCount <= 0)
					{
						roadCar2.gearDown(2f);
						roadCar1.gearUp(2f);
					}
					else
					{
						roadCar2.gearDown(4f);
					}
				}
				else if (roadCar1.gearDownCount <= 0)
				{
					roadCar1.gearUp(dumyPosition.z * 0.2f);
				}
				else
				{
					roadCar2.gearDown(dumyPosition.z * 0.2f);
				}
			}
			else
			{
				if (dumyPosition.z >= 5f || dumyPosition.z <= -5f)
				{
					if (roadCar2.gearDownCount > 0)
						roadCar1.gearDown(-dumyPosition.z * 0.2f);
					else
						roadCar1.gearUp(dumyPosition.z * 0.2f);
				}
				else if (roadCar2.gearDownCount <= 0)
				{
					roadCar1.gearDown(2f);
					roadCar2.gearUp(2f);
				}
				else
				{
					roadCar1.gearDown(4f);
				}
			}
		}
		dumyPosition.z = 0;
	}

	/// <summary>
	/// Applies only while car1 is changing lane and keeps the car ahead at least 3 faster than the
	/// one behind. The faster speed is set directly only up to the player car's minimum speed plus
	/// 6. For example, with a minimum of 40 the limit is 46: a turning car at 41 behind car2 lifts
	/// car2 to 44, while at 44 it would need 47, so the turning car slows by 3 instead. If the car
	/// ahead is already slowing, the rear car is capped 3 below it.
	/// </summary>
	void CheckUnSameLaneCar(RoadCar roadCar1, RoadCar roadCar2)
	{
		if (roadCar1.getState() == (int)CarState.TurnLeft || roadCar1.getState() == (int)CarState.TurnRight)
		{
			if (roadCar1.gameObject.transform.position.z < roadCar2.gameObject.transform.position.z)
			{
				if (roadCar2.gearDownCount <= 0)
				{
					if (roadCar2.getSpeed() < roadCar1.getSpeed() + 3)
					{
						if (roadCar1.getSpeed() + 3f <= carCtrl_.GetMinSpeed() + maxSpeedRange_)
							roadCar2.setSpeed(roadCar1.getSpeed() + 3f);
						else
							roadCar1.gearDown(3f);
					}
				}
				else if (roadCar1.getSpeed() > roadCar2.getSpeed() - 3)
				{
					roadCar1.setSpeed(roadCar2.getSpeed() - 3f);
				}
			}
			else if (roadCar1.gearDownCount <= 0)
			{
				if (roadCar1.getSpeed() < roadCar2.getSpeed() + 3)
				{
					if (roadCar2.getSpeed() + 3f <= carCtrl_.GetMinSpeed() + maxSpeedRange_)
						roadCar1.setSpeed(roadCar2.getSpeed() + 3f);
					else
						roadCar1.gearDown(3f);
				}
			}
			else if (roadCar2.getSpeed() > roadCar1.getSpeed() - 3)
			{
				roadCar2.setSpeed(roadCar1.getSpeed() - 3f);
			}
		}
	}

	/// <summary>
	/// For a car that is not turning but is touched on both sides, enforce a laneSpeedIntl (5) gap.
	/// The car already slowing down, or when neither is slowing, the one behind, is treated as the
	/// slower car. The other is set 5 above it if that stays within the player's minimum speed plus
	/// 6; otherwise the two are nudged 2.5 apart each.
	/// </summary>
	void CheckBothSideTouchCar(RoadCar roadCar1, RoadCar roadCar2)
	{
		if (roadCar1.getState() != (int)CarState.TurnLeft && roadCar1.getState() != (int)CarState.TurnRight)
		{
			if (roadCar1.DebugOutput)
				Debug.Log(string.Format("roadCar1 = {0}, speed = {1}, roadCar.AABBTouched_Left = {2}, roadCar.AABBTouched_Right = {3}",
					roadCar1.gameObject.name, roadCar1.getSpeed(), roadCar1.AABBTouched_Left, roadCar1.AABBTouched_Right));
			
			if (roadCar1.AABBTouched_Left > 0 && roadCar1.AABBTouched_Right > 0)
			{
				if (roadCar1.gearDownCount > 0 && roadCar2.gearDownCount <= 0)
				{
					if (roadCar2.getSpeed() - roadCar1.getSpeed() < laneSpeedIntl)
					{
						if (roadCar1.getSpeed() + laneSpeedIntl <= carCtrl_.GetMinSpeed() + maxSpeedRange_)
						{
							roadCar2.setSpeed(roadCar1.getSpeed() + laneSpeedIntl);
						}
						else
						{
							roadCar2.gearUp(laneSpeedIntl * 0.5f);
							roadCar1.gearDown(laneSpeedIntl * 0.5f);
						}
					}
				}
				else if (roadCar1.gearDownCount <= 0)
				{
					if (roadCar2.gearDownCount > 0)
					{
						if (roadCar1.getSpeed() - roadCar2.getSpeed() < laneSpeedIntl)
						{
							if (roadCar2.getSpeed() + laneSpeedIntl <= carCtrl_.GetMinSpeed() + maxSpeedRange_)
							{
								roadCar1.setSpeed(roadCar2.getSpeed() + laneSpeedIntl);
							}
							else
							{
								roadCar1.gearUp(laneSpeedIntl * 0.5f);
								roadCar2.gearDown(laneSpeedIntl * 0.5f);
							}
						}
					}
					else if (roadCar1.gameObject.transform.position.z > roadCar2.gameObject.transform.position.z)
					{
						if (roadCar1.getSpeed() - roadCar2.getSpeed() < laneSpeedIntl)
						{
							if (roadCar2.getSpeed() + laneSpeedIntl <= carCtrl_.GetMinSpeed() + maxSpeedRange_)
							{
								roadCar1.setSpeed(roadCar2.getSpeed() + laneSpeedIntl);
							}
							else
							{
								roadCar1.gearUp(laneSpeedIntl * 0.5f);
								roadCar2.gearDown(laneSpeedIntl * 0.5f);
							}
						}
					}
					else if (roadCar2.getSpeed() - roadCar1.getSpeed() < laneSpeedIntl)
					{
						if (roadCar1.getSpeed() + laneSpeedIntl <= carCtrl_.GetMinSpeed() + maxSpeedRange_)
						{
							roadCar2.setSpeed(roadCar1.getSpeed() + laneSpeedIntl);
						}
						else
						{
							roadCar2.gearUp(laneSpeedIntl * 0.5f);
							roadCar1.gearDown(laneSpeedIntl * 0.5f);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// For overlapping cars, the rear car, if it is not already slower, drops to the front car's
	/// speed minus 20, but not below its own minimum. If that clamp leaves a gap under 10, the
	/// front car also speeds up by 3.
	/// </summary>
	public virtual void callbackOBB(RoadCar roadCar1, RoadCar roadCar2)
	{
		if (roadCar1.gameObject.transform.position.z > roadCar2.gameObject.transform.position.z)
		{
			if (roadCar1.getSpeed() <= roadCar2.getSpeed())
			{
				roadCar2.setSpeed(roadCar1.getSpeed() - 20f);
				if (roadCar2.getSpeed() < roadCar2.getMinSpeed())
				{
					roadCar2.setSpeed(roadCar2.getMinSpeed());
					if (roadCar1.getSpeed() - roadCar2.getSpeed() < 10f)
						roadCar1.gearUp(3f);
				}
			}
		}
		else if (roadCar2.getSpeed() <= roadCar1.getSpeed())
		{
			roadCar1.setSpeed(roadCar2.getSpeed() - 20f);
			if (roadCar1.getSpeed() < roadCar1.getMinSpeed())
			{
				roadCar1.setSpeed(roadCar1.getMinSpeed());
				if (roadCar2.getSpeed() - roadCar1.getSpeed() < 10f)
					roadCar2.gearUp(3f);
			}
		}
	}

	public virtual int GetTrafficLaneX(int laneIdx)
	{
		return trafficLaneXs[laneIdx];
	}

	public virtual void SelectCar(int idx)
	{
		selectCarIdx_ = idx;
	}

	/// <summary>
	/// An exhibit index of -1 means nothing has been shown yet, so the first car is chosen; the
	/// choice is also stored through RecordData.
	/// </summary>
	public virtual void SelectExhibirCar()
	{
		if (exhibirCarIdx_ < 0)
			selectCarIdx_ = 0;
		else
			selectCarIdx_ = exhibirCarIdx_;
		RecordData.SelectCarIdx(selectCarIdx_);
	}

	/// <summary>
	/// Index 0, and -1 when nothing is exhibited, always count as unlocked.
	/// </summary>
	public virtual bool IsSelectUnlockCar()
	{
		return exhibirCarIdx_ > 0 ? RecordData.IsCarUnlock(exhibirCarIdx_) : true;
	}

	/// <summary>
	/// Does nothing for unlocked cars or when the gold is short. Otherwise it reads the balance
	/// with GoldCount(null), stores the reduced balance, marks the car unlocked and refreshes the
	/// exhibit view.
	/// </summary>
	public virtual void BuySelectCar()
	{
		if (IsSelectUnlockCar())
			return;
		
		int price = AllCarStatus.ALL_STATUS[exhibirCarIdx_].Price;
		if (price > RecordData.GoldCount(null))
			return;
		
		RecordData.GoldCount(RecordData.GoldCount(null) - price);
		RecordData.GetUnlockList()[exhibirCarIdx_] = 1;
		GameManager.GetSingleton().GetExhibirView().UpdateLockView(exhibirCarIdx_);
	}

	public virtual void HideRacingScene()
	{
	}

	/// <summary>
	/// Returns 0 when no marker was set for the lane or the marker has been destroyed.
	/// </summary>
	public virtual float GetLaneOffset(int laneIdx)
	{
		if (laneIdx >= laneOffSetObjs_.length)
			return 0;
		
		GameObject laneObj = laneOffSetObjs_[laneIdx] as GameObject;
		if (laneObj)
			return laneObj.transform.position.z;
		return 0;
	}

	public virtual void SetLaneOffsetObj(int laneIdx, GameObject obj)
	{
		laneOffSetObjs_[laneIdx] = obj;
	}

	public virtual void UpdateRoadCarCount(int laneIdx, int count)
	{
		LaneRoadCarCount[laneIdx] = Mathf.Max(LaneRoadCarCount[laneIdx] + count, 0);
	}

	public virtual int GetRoadCarCount(int laneIdx)
	{
		return LaneRoadCarCount[laneIdx];
	}

	public virtual int GetAllRoadCarCount()
	{
		return LaneRoadCarCount[0] + LaneRoadCarCount[1] + LaneRoadCarCount[2];
	}

	/// <summary>
	/// Returns the lane with the fewest cars, the first one on ties, but falls back to defLane when
	/// that lowest count is 0. For example, counts {2, 0, 1} give defLane, while {2, 3, 1} give
	/// lane 2.
	/// </summary>
	public virtual int GetMinRoadCarLane(int defLane)
	{
		int minCount = 1000;
		int minLane = -1;
		for (int i = 0; i < LaneRoadCarCount.Length; i++)
		{
			if (minCount > LaneRoadCarCount[i])
			{
				minCount = LaneRoadCarCount[i];
				minLane = i;
			}
		}
		return (minLane == -1 || minCount == 0) ? defLane : minLane;
	}

	/// <summary>
	/// Previous and next stop at the ends of racingCarIdxs instead of wrapping.
	/// </summary>
	public virtual void ExhibirPreCar()
	{
		if (exhibirCarIdx_ <= 0)
			return;
		ExhibirCar(exhibirCarIdx_ - 1);
	}

	public virtual void ExhibirNextCar()
	{
		if (exhibirCarIdx_ >= racingCarIdxs.Length - 1)
			return;
		ExhibirCar(exhibirCarIdx_ + 1);
	}

	public virtual void ExhibirThisCar(int idx)
	{
		if (idx >= racingCarIdxs.Length || idx < 0)
			return;
		ExhibirCar(idx);
	}

	void ExhibirCar(int idx)
	{
		DoExhibirCar(idx);
		GameManager.GetSingleton().UpdateExhibirUISelection(idx);
	}

	/// <summary>
	/// Keeps one showroom object per car type in exhibirCars_, indexed by type, so moving between
	/// entries of the same type only swaps the texture. Entries 0 and 1 share type 0, and entries 2
	/// and 3 share type 1. A different type hides the previous object. When missing, the car is
	/// built under a root placed at x 300 with its own camera.
	/// </summary>
	void DoExhibirCar(int idx)
	{
		GameObject carObj = null;
		int[] carIdx = racingCarIdxs[idx];
		int carType = carIdx[0];
		Material carMat = null;
		
		// Re-showing the current entry only reactivates its object.
		if (exhibirCarIdx_ == idx)
		{
			carObj = exhibirCars_[carType] as GameObject;
			if (carObj != null && !carObj.active)
				carObj.SetActiveRecursively(true);
			return;
		}
		
		ResourceManager rcMng = GameManager.GetSingleton().GetResourceMng();
		if (exhibirCarIdx_ != -1)
		{
			int[] lastIdx = racingCarIdxs[exhibirCarIdx_];
			int lastCarType = lastIdx[0];
			if (exhibirCars_.length > lastCarType)
			{
				carObj = exhibirCars_[lastCarType] as GameObject;
				if (carObj)
				{
					if (carType != lastCarType)
					{
						carObj.SetActiveRecursively(false);
					}
					else
					{
						CarControl_ lastCtrl = carObj.GetComponent("CarControl_") as CarControl_;
						lastCtrl.UpdateMaterialTex(rcMng.GetRacingCarTex(carIdx[1]));
						if (!carObj.active)
							carObj.SetActiveRecursively(true);
						exhibirCarIdx_ = idx;
						return;
					}
				}
			}
		}
		
		if (exhibirCars_.length <= carType || exhibirCars_[carType] == null)
		{
			if (exhibirCarRootObj == null)
			{
				exhibirCarRootObj = new GameObject("ExhibirCars");
				exhibirCarRootObj.transform.parent = rcMng.GetWorldObject().transform;
				exhibirCarRootObj.transform.position = new Vector3(300f, 0, 0);
			}
			
			if (exhibirCameraNode == null)
			{
				exhibirCameraNode = new GameObject("ExhibirCamera");
				exhibirCameraNode.transform.parent = exhibirCarRootObj.transform;
				Camera cam = exhibirCameraNode.AddComponent("Camera") as Camera;
				cam.fieldOfView = 50;
				cam.depth = 1;
				// Depth 1 with a depth-only clear draws the showroom over the main camera's image.
				cam.clearFlags = CameraClearFlags.Depth;
				exhibirCameraNode.transform.localPosition = new Vector3(7f, 10f, -19f);
				Quaternion camRot = exhibirCameraNode.transform.rotation;
				camRot.eulerAngles = new Vector3(24f, 338.8f, 0);
				exhibirCameraNode.transform.rotation = camRot;
			}
			
			carObj = (GameObject) Object.Instantiate(rcMng.GetRacingCar(carType));
			exhibirCars_[carType] = carObj;
			carObj.transform.parent = exhibirCarRootObj.transform;
			carObj.transform.localPosition = new Vector3(-3.2f, 0, 7f);
			
			// The showroom copy is made inert: its control script and box collider are disabled,
			// its rigidbody is destroyed and its wheel colliders are deactivated, so it cannot
			// drive or collide.
			CarControl_ carCtrl = carObj.GetComponent("CarControl_") as CarControl_;
			carCtrl.enabled = false;
			carMat = rcMng.GetCarExhibirMat();
			carMat.SetTexture("_MainTex", rcMng.GetRacingCarTex(carIdx[1]));
			carCtrl.ChangeMaterial(carMat);
			
			if (carCtrl.exhibirParts != null && carCtrl.exhibirParts.Length > 0)
			{
				for (int i = 0; i < carCtrl.exhibirParts.Length; i++)
					carCtrl.exhibirParts[i].layer = exhibirCarLayer_;
			}
			else
			{
				carObj.layer = exhibirCarLayer_;
			}
			
			BoxCollider box = carObj.GetComponent("BoxCollider") as BoxCollider;
			if (box)
				box.enabled = false;
			Object.Destroy(carObj.rigidbody);
			
			// This path lookup only finds the wheels because the car's parent is ExhibirCars under
			// World.
			GameObject wheelColliders = GameObject.Find("/World/ExhibirCars/" + carObj.name + "/CollidersWheels");
			if (wheelColliders)
				wheelColliders.SetActiveRecursively(false);
			
			carObj.AddComponent("ExhibirControl");
		}
		else
		{
			// A cached object of this type already exists, so only its texture changes.
			carObj = exhibirCars_[carType] as GameObject;
			CarControl_ carCtrl = carObj.GetComponent("CarControl_") as CarControl_;
			carCtrl.UpdateMaterialTex(rcMng.GetRacingCarTex(carIdx[1]));
			carObj.SetActiveRecursively(true);
		}
		
		exhibirCarIdx_ = idx;
	}

	public virtual void HideAllExhibirCar()
	{
		GameObject carObj = null;
		for (int i = 0; i < exhibirCars_.length; i++)
		{
			carObj = exhibirCars_[i] as GameObject;
			if (carObj && carObj.active)
				carObj.SetActiveRecursively(false);
		}
		ShowExhibirBackGround(false);
	}

	/// <summary>
	/// Switches the showroom camera and extras, and sets ambient light to white while visible and
	/// to mid grey otherwise.
	/// </summary>
	public virtual void ShowExhibirBackGround(bool visible)
	{
		if (exhibirPlaneObj)
			exhibirPlaneObj.SetActiveRecursively(visible);
		if (exhibirCameraNode)
			exhibirCameraNode.camera.enabled = visible;
		if (exhibirLightNode)
			exhibirLightNode.light.enabled = visible;
		
		if (visible)
		{
			RenderSettings.ambientLight = new Color(1, 1, 1, 1);
		}
		else
		{
			float gray = 0.5019608f;
			RenderSettings.ambientLight = new Color(gray, gray, gray, 1);
		}
	}

	/// <summary>
	/// Objects are destroyed, and the list is cleared so DoExhibirCar creates them again on the
	/// next exhibit.
	/// </summary>
	public virtual void DestroyAllExhibirCar()
	{
		for (int i = 0; i < exhibirCars_.length; i++)
			Object.DestroyObject(exhibirCars_[i] as Object);
		exhibirCars_.Clear();
		
		ShowExhibirBackGround(false);
		
		if (exhibirPlaneObj != null)
		{
			Object.DestroyObject(exhibirPlaneObj);
			exhibirPlaneObj = null;
		}
		
		if (exhibirCameraNode != null)
		{
			Object.DestroyObject(exhibirCameraNode);
			exhibirCameraNode = null;
		}
	}

	/// <summary>
	/// Pause and resume forward to the player car and assume Restart has created it.
	/// </summary>
	public virtual void PauseCarEffect()
	{
		carEffectActive_ = false;
		carCtrl_.PauseEffect();
	}

	public virtual void ResumeCarEffect()
	{
		carEffectActive_ = true;
		carCtrl_.ResumeEffect();
	}

	public virtual bool IsCarEffectActive()
	{
		return carEffectActive_;
	}
}
