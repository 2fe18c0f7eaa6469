/*
 * Spins the object about the world Y axis by fixedDeltaTime times smooth degrees each physics
 * step, so 50 gives 50 degrees a second.
 */
using UnityEngine;
using System;

[Serializable]
public class ExhibirControl : MonoBehaviour
{
	public int smooth = 50;
	public Vector3 targetEuler = Vector3.zero;

	void Start ()
	{
	}
	
	void FixedUpdate ()
	{
		targetEuler.y = Time.fixedDeltaTime * smooth;
		transform.Rotate (targetEuler, Space.World);
	}
}
