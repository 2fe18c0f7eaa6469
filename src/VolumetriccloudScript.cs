	/*
	 * On each LateUpdate, recolors every particle of the attached emitter by height. The color
	 * blends from CloudColor to CloudHighlight over CloudHeight units, starting 30 units below the
	 * object.
	 */
	using UnityEngine;
	using System;
	
	[Serializable] public class VolumetriccloudScript : MonoBehaviour {
		
		/*
	The alt of the bottom of the cloud
	*/
		
		public Color CloudColor;
		public Color CloudHighlight;
		
		public float offset = 0.2f;
		
		public float particleHeight;
		public float CloudAlt;
		public int CloudHeight = 60;
		
		public virtual void LateUpdate (){
			CloudAlt = transform.position.y - 30;
			
			Particle[] particles = particleEmitter.particles;
			
			for(int i=0;i<particles.Length;i++){
				// Example: the object at y 100 gives CloudAlt 70, and a particle at y 100 gets
				// 30/60 - 0.2 = 0.3. Color.Lerp clamps values outside 0 to 1.
				particleHeight = (particles[i].position.y - CloudAlt)/CloudHeight-offset;
				
				particles[i].color = Color.Lerp(CloudColor,CloudHighlight,particleHeight);
			}
			
			particleEmitter.particles = particles;
		}
	}
