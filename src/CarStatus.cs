/*
 * Holds one car's tuning values, all set by the single constructor; TrailColorIdx selects a row of
 * the static TrailColorGroup table shared by every instance.
 */
using UnityEngine;
using System;

[Serializable]
public class CarStatus
{
	public int CarLife;
	public int MaxVelocity;
	public float RotateFactX;
	public float SpeedFactX;
	/// <summary>
	/// These defaults never survive, because the only constructor always assigns both acceleration
	/// factors.
	/// </summary>
	public float AccUpFactZ = 0.25f;
	public float AccDownFactZ = 0.5f;
	public int Price;
	public int TrailColorIdx;
	public int Attr_TopSpeed;
	public int Attr_Acce;
	public int Attr_Handling;
	public bool Wheel_Fire_Enable;
	
	/// <summary>
	/// Two rows of three colours, so the valid TrailColorIdx values are 0 and 1.
	/// </summary>
	public static Color32[][] TrailColorGroup = new Color32[][]{
		new Color32[]{new Color32(234,213,16,255), new Color32(255,25,4,128), new Color32(219,104,41,255)},
		new Color32[]{new Color32(105,185,234,255), new Color32(120,92,255,128), new Color32(41,69,219,255)}
	};
	
	/// <summary>
	/// The parameter order differs from the field order: the price comes before the two
	/// acceleration factors.
	/// </summary>
	public CarStatus(int cl, 
	int mv, 
	float rfx, 
	float spx, 
	int pe, 
	float aufz, 
	float adfz, 
	int tcIdx,
	int attr_ts,
	int attr_acce,
	int attr_handle,
	bool wfenable) {
		CarLife=cl;
		MaxVelocity=mv;
		RotateFactX=rfx;
		SpeedFactX=spx;
		Price=pe;
		AccUpFactZ=aufz;
		AccDownFactZ=adfz;
		TrailColorIdx=tcIdx;
		Attr_TopSpeed=attr_ts;
		Attr_Acce=attr_acce;
		Attr_Handling=attr_handle;
		Wheel_Fire_Enable=wfenable;
	}
}
