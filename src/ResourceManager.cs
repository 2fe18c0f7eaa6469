/*
 * Serves the prefabs, textures, materials and trees assigned to its public arrays, each through a
 * getter that indexes by position. Road cars, racing cars and their textures fall back to entry 0
 * when the index is past the end. Racing materials return null instead, and the remaining indexed
 * getters index directly.
 */
using UnityEngine;
using System;

[Serializable]
public class ResourceManager : MonoBehaviour {

	public GameObject worldObject_;
	
	public GameObject[] roadGrounds_;
	
	public Texture[] roadTextures_;

	public GameObject roadHole_;

	public GameObject roadObstruct_;

	public GameObject carSkidmarks_;

	public GameObject carWheelFiremarks_;

	public GameObject[] roadCars_;

	public Texture[] roadCarTexs;

	public GameObject[] racingCars_;	

	public Texture[] racingCarTexs;

	public Material[] racingCarMats;	

	public Texture[] racingCarShadowTex;

	public TreeObject[] roadTrees;

	public virtual GameObject GetWorldObject() {
		return worldObject_;
	}	

	public virtual GameObject GetRoadGround(int idx) {
		return roadGrounds_[idx];		
	}

	public virtual Texture GetRoadTexture(int idx) {
		return roadTextures_[idx];		
	}

	public virtual GameObject GetRoadHole() {
		return roadHole_;		
	}

	public virtual GameObject GetRoadObstruct() {
		return roadObstruct_;		
	}

	public virtual GameObject GetCarSkidmarks() {
		return carSkidmarks_;
	}
	public virtual GameObject GetCarWheelFiremarks() {
		return carWheelFiremarks_;
	}

	public virtual GameObject GetRoadCar(int idx) {
		// With three road cars, index 5 returns roadCars_[0].
		return (idx < roadCars_.Length)?roadCars_[idx]:roadCars_[0];
	}

	public virtual Texture GetRoadCarTex(int idx) {
		return (idx < roadCarTexs.Length)?roadCarTexs[idx]:roadCarTexs[0];
	}	

	public virtual GameObject GetRacingCar(int modelIdx) {
		return (modelIdx < racingCars_.Length)?racingCars_[modelIdx]:racingCars_[0];
	}

	public virtual Texture GetRacingCarTex(int texIdx) {
		return (texIdx < racingCarTexs.Length)?racingCarTexs[texIdx]:racingCarTexs[0];
	}

	/// <summary>
	/// Fixed to racingCarMats slot 0, while GetCarRacingMat uses slot 1; either gives null if the
	/// array is shorter.
	/// </summary>
	public virtual Material GetCarExhibirMat() {
		return GetRacingCarMat(0);
	}

	public virtual Material GetCarRacingMat() {
		return GetRacingCarMat(1);
	}

	public virtual Material GetRacingCarMat(int index) {
		return (index < racingCarMats.Length)?racingCarMats[index]:null;
	}

	/// <summary>
	/// No range check here, unlike the car getters, so the index must lie within
	/// racingCarShadowTex.
	/// </summary>
	public virtual Texture GetShadowTex(int index) {
		return racingCarShadowTex[index];
	}

	public virtual TreeObject GetRoadTree(int index) {
		return roadTrees[index];
	}

	public virtual void Main() {
	}
}
