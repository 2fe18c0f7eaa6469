/*
 * Cycles a hole light through four fixed colours, one step for each UpdateLightColor call, and
 * ResetLightColor returns it to the first colour.
 */
using System;
using UnityEngine;

[Serializable]
public class RoadHoleObj : MonoBehaviour
{
	public RoadHoleObj()
    {
		lightColors = new Color[] {
			new Color( 0.1333333f, 0.784313f, 0.239215f, 1f),
			new Color( 0.145098f, 0.431372f, 0.917647f, 1f),
			new Color( 0.8392156f, 0.784313f, 0.239215f, 1f),
			new Color( 0.9333333f, 0.462745f, 0.02745f, 1f)
		};
    }

    public virtual void Start()
    {
		
    }

    public virtual void Update()
    {
    }

    public virtual void UpdateLightColor()
    {
		// The index is read before it is incremented, so the first call after a reset shows colour
		// 0 again, and the next call moves on to colour 1.
		hole_light_renderer.material.SetColor ( "_Color", lightColors[ appear_Times++ % lightColors.Length]);
    }
    public virtual void ResetLightColor()
    {
		appear_Times = 0;
		hole_light_renderer.material.SetColor ( "_Color", lightColors[ appear_Times]);
		
    }

	public MeshRenderer hole_light_renderer;
	private int appear_Times = 0;
	private Color[] lightColors;
}
