/*
 * Holds one trail section: centre, normal, tangent, edge points, intensity, and the mark number of
 * its predecessor (-1 if none).
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityScript;

[Serializable]
public class markSection
{
    public Vector3 pos;
    public Vector3 normal;
    public Vector4 tangent;
    public Vector3 posl;
    public Vector3 posr;
    public float intensity;
    public int lastIndex; // Link to previous section
}
