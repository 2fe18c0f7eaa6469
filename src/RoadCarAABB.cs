using System;
using UnityEngine;

[Serializable]
public class RoadCarAABB : MonoBehaviour
{
	private RoadCar roadCar_;
	
	public virtual void Start()
	{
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
		RoadCar roadCar_ = collision.gameObject.GetComponent("RoadCar") as RoadCar;
		CarManager cmng = null;
		if (roadCar_ != null){
			cmng = GameManager.GetSingleton().GetCarMng();
			cmng.callbackAABB(this.roadCar_, roadCar_);
		}
		else{
			RoadCarAABB roadCar_AABB = collision.gameObject.GetComponent("RoadCarAABB") as RoadCarAABB;
			
			if (roadCar_AABB != null){
				cmng = GameManager.GetSingleton().GetCarMng();
				
				cmng.callbackAABB(this.roadCar_, roadCar_AABB.transform.parent.GetComponent("RoadCar") as RoadCar);
			}
		}
	}
}
