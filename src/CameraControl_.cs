/*
 * Switches a list of image-effect behaviours on or off from one flag. The flag is applied at Start
 * and again in any frame where it differs from the last value applied, so toggling it in the
 * inspector or from code takes effect on the next Update.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityScript;

[Serializable]
public class CameraControl_ : MonoBehaviour
{
    
    public bool enableImageEffects = true;
    public MonoBehaviour[] ImageEffects;
    private bool m_lastImageEffects;

    public  CameraControl_()
    {
        m_lastImageEffects = enableImageEffects;
    }
    public virtual void Start()
    {
        for (int i = 0; i < ImageEffects.Length; i++)
            ImageEffects[i].enabled = enableImageEffects;
    }
    public virtual void Update()
    {
        if (m_lastImageEffects != enableImageEffects)
        {
            for (int i = 0; i < ImageEffects.Length; i++)
                ImageEffects[i].enabled = enableImageEffects;
            m_lastImageEffects = enableImageEffects;
        }
    }
    public virtual void Main()
    {
    }
}
