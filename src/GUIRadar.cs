using UnityEngine;
using System.Collections.Generic;

/// <summary>Which transforms the radar shows, with their icons.</summary>
[System.Serializable]
public class GUIRadar
{
	public Dictionary<Transform, RadarItemType> items = new Dictionary<Transform, RadarItemType>();

	public void Add(RadarItemType type, Transform t)
	{
		items[t] = type;
	}

	public void Remove(Transform t)
	{
		items.Remove(t);
	}
}
