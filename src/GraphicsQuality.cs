/*
 * Serializable holders for three variants of a GameObject or an int, one per device generation.
 * Value reads GraphicsQualityManager.DeviceGeneration on each access and returns old, current or
 * next; any generation other than Old or Current falls through to next.
 */
using System;
using UnityEngine;

[Serializable]
public class GQGameObject {
    public GameObject old;
    public GameObject current;
    public GameObject next;
    public GameObject Value
    {
        get
        {
            switch(GraphicsQualityManager.DeviceGeneration)
            {
            case GraphicsQualityDeviceGeneration.Old: return old;
            case GraphicsQualityDeviceGeneration.Current: return current;
            default: return next;
            }
        }
    }
}


[Serializable]
public class GQInt {
    public int old;
    public int current;
    public int next;
    /// <summary>
    /// Copies i into all three variants.
    /// </summary>
    public GQInt(int i) { old = current = next = i; }
    public int Value
    {
        get
        {
            switch(GraphicsQualityManager.DeviceGeneration)
            {
            case GraphicsQualityDeviceGeneration.Old: return old;
            case GraphicsQualityDeviceGeneration.Current: return current;
            default: return next;
            }
        }
    }
}
