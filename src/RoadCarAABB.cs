/*
 * Trigger volume on a child of a road car. Whenever another road car, or another car's trigger
 * child, enters or stays in it, the owning RoadCar and the other RoadCar are reported to
 * CarManager.callbackAABB.
 */
using System;
using UnityEngine;

[Serializable]
public class RoadCarAABB : MonoBehaviour
{
	private RoadCar roadCar_;
	
	public virtual void Start()
	{
		// The parent is looked up once, so this object must sit directly under a RoadCar.
		roadCar_ = transform.parent.GetComponent("RoadCar") as RoadCar;
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void OnTriggerEnter( Collider collision)
	{
		HandlerTrigger( collision);
	}
	
	public virtual void OnTriggerStay(Collider collision)
	{
		HandlerTrigger( collision);
	}
	
	private void HandlerTrigger( Collider collision){
		RoadCar otherCar = collision.gameObject.GetComponent("RoadCar") as RoadCar;
		CarManager cmng = null;
		if (otherCar != null){
			cmng = GameManager.GetSingleton().GetCarMng();
			cmng.callbackAABB(roadCar_, otherCar);
		}
		else{
			// For a trigger child, the reported car is that child's parent.
			RoadCarAABB otherAABB = collision.gameObject.GetComponent("RoadCarAABB") as RoadCarAABB;
			
			if (otherAABB != null){
				cmng = GameManager.GetSingleton().GetCarMng();
				
				cmng.callbackAABB(roadCar_, otherAABB.transform.parent.GetComponent("RoadCar") as RoadCar);
			}
		}
	}
}
