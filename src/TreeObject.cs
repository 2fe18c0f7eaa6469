	/*
	 * Roadside tree data: the Branch that gets rotated, and the MatType compared when recycling.
	 */
	using UnityEngine;
	using System;
	
	[Serializable] public class TreeObject : MonoBehaviour {
		public GameObject Branch;
		public int        MatType;
		
		public virtual void Start (){}
		
		
		public virtual void Update (){}
	}
