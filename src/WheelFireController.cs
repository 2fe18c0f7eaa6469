	/*
	 * Controls the wheel fire emitters and a smoke emitter. EnableSmoke switches objects and
	 * emission together, ActiveEffect toggles only the components' enabled flag, and
	 * updateSmokeSpeed sets the smoke's z drift.
	 */
	using UnityEngine;
	using System;
	
	[Serializable] public class WheelFireController : MonoBehaviour {
		
		public ParticleEmitter[] wheelFire;
		public ParticleEmitter wheelSmoke;
		
		private Vector3 dumySpeed = Vector3.zero;
		
		public virtual void Start (){}
		
		public virtual void Update (){}
		
		public virtual void updateSmokeSpeed ( float speed ){
			dumySpeed = wheelSmoke.worldVelocity;
			// Speeds up to 30 give no z drift, and speed 50 gives 20. x and y keep the emitter's
			// current values.
			dumySpeed.z = Mathf.Max( speed-30, 0);
			
			wheelSmoke.worldVelocity = dumySpeed;
		}
		
		public virtual void EnableSmoke ( bool enable ){
			for( int i = 0; i < wheelFire.Length; ++i)
			{
				wheelFire[i].gameObject.active = enable;
				wheelFire[i].emit = enable;
			}
			
			wheelSmoke.gameObject.active = enable;
			wheelSmoke.emit = enable;
		}
		
		public virtual bool IsEffectActive (){
			// Reports only wheelSmoke's enabled flag, which ActiveEffect sets.
			return wheelSmoke.enabled;
		}
		
		public virtual void ActiveEffect ( bool active ){
			for( int i = 0; i < wheelFire.Length; ++i) wheelFire[i].enabled = active;
			wheelSmoke.enabled = active;
		}
	}
