	/*
	 * Drives a trail effect built from the trailFire objects. The element whose index equals
	 * Trail_Fire_Type.TRAIL is treated as a mesh, and every other element as a legacy particle
	 * system. EnableTrail switches mesh visibility and particle emission, PauseTrail and
	 * ResumeTrail toggle only the particle emitters' enabled flag, and UpdateColor tints each
	 * element from a parallel color array.
	 */
	using UnityEngine;
	using System;
	
	[Serializable] public class TrailFireController : MonoBehaviour {
		
		public GameObject[] trailFire;
		
		public virtual void Start (){
		}
		
		public virtual void Update (){
		}
		
		/// <summary>
		/// The trail mesh is shown or hidden through renderer.enabled. The particle emitters stay
		/// enabled and only start or stop emitting new particles.
		/// </summary>
		public virtual void EnableTrail ( bool enable ){ // 同时可以看到进入系统和离系统的轨迹必然有一个是完全不胡乱的
			int i;
			
			ParticleEmitter trailFireParticle = null;
			
			MeshRenderer trailFireMesh = null;
			
			for ( i = 0; i < trailFire.Length; ++i)
				if( (int)Trail_Fire_Type.TRAIL == i){
				trailFireMesh = (trailFire[i].GetComponent("MeshRenderer") as MeshRenderer);
				trailFireMesh.enabled = enable;
			}else{
				trailFireParticle = (trailFire[i].GetComponent("ParticleEmitter") as ParticleEmitter);
				trailFireParticle.emit = enable;
			}
		}
		
		public virtual void PauseTrail (){
			_activeTrail( false );
		}
		
		public virtual void ResumeTrail (){
			_activeTrail( true );
		}
		
		/// <summary>
		/// Reads the enabled flag of trailFire[0]'s ParticleEmitter, which PauseTrail and
		/// ResumeTrail set and EnableTrail leaves unchanged. Element 0 must carry a
		/// ParticleEmitter.
		/// </summary>
		public virtual bool IsEffectActive (){
			ParticleEmitter trailFireParticle = (trailFire[0].GetComponent("ParticleEmitter") as ParticleEmitter);
			return trailFireParticle.enabled;
		}
		
		private void _activeTrail(bool enable){
			ParticleEmitter trailFireParticle = null;
			
			MeshRenderer trailFireMesh = null;
			
			for ( int i = 0; i < trailFire.Length; ++i){
				if( (int)Trail_Fire_Type.TRAIL == i){
					continue;
				}else{
					trailFireParticle = (trailFire[i].GetComponent("ParticleEmitter") as ParticleEmitter);
					trailFireParticle.enabled = enable;
				}
			}
		}
		
		/// <summary>
		/// colors is indexed in step with trailFire, so it needs at least as many entries. The mesh
		/// takes "_Color" and particles take "_TintColor"; using .material gives each renderer its
		/// own material instance.
		/// </summary>
		public virtual void UpdateColor ( Color32[] colors ){
			ParticleRenderer particleRenderer = null;
			
			MeshRenderer meshRenderer = null;
			
			for ( int i = 0; i < trailFire.Length; ++i)
				if( (int)Trail_Fire_Type.TRAIL == i){
				meshRenderer = (trailFire[i].GetComponent("MeshRenderer") as MeshRenderer);
				meshRenderer.material.SetColor("_Color", colors[i]);
			}else{
				particleRenderer = (trailFire[i].GetComponent("ParticleRenderer") as ParticleRenderer);
				particleRenderer.material.SetColor("_TintColor", colors[i]);
			}
		}
	}
