/*
 * Per-wheel trail state: the last skid and fire mark indices (-1 means none), and timing and smoke
 * values.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityScript;

[Serializable]
public class WheelVisualData_
{
    public int lastSkidmark = -1;
    public float skidmarkTime;
    public float skidSmokeTime = Time.time;
    public Vector3 skidSmokePos = Vector3.zero;
    public float skidSmokeIntensity = 1.0f;
    
    public int lastFiremark = -1;
    public float firemarkTime;
}
