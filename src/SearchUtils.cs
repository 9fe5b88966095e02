/*
 * Finds scene objects by type, name or tag. The global searches scan what FindObjectsOfType
 * returns, which leaves out objects on inactive GameObjects, and return either the first match or
 * all matches. The child searches walk a Transform hierarchy instead. Type checks use
 * Type.IsInstanceOfType, so passing a base class or an interface also matches derived scripts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SearchUtils
{
	/// <summary>
	/// MonoBehaviours are checked before ScriptableObjects, so a matching component wins over a
	/// matching asset; which match comes first depends on FindObjectsOfType's order.
	/// </summary>
	public static UnityEngine.Object FindScriptOfType(Type type)
	{
		UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour));
		foreach(MonoBehaviour o in objects)
		{
			if(type.IsInstanceOfType(o))
				return o;
		}
		
		objects = UnityEngine.Object.FindObjectsOfType(typeof(ScriptableObject));
		foreach(ScriptableObject o in objects)
		{
			if(type.IsInstanceOfType(o))
				return o;
		}

		return null;
	}

	/// <summary>
	/// Collects matches in the same two passes, MonoBehaviours first, and returns an empty array
	/// when nothing matches.
	/// </summary>
	public static UnityEngine.Object[] FindScriptsOfType(Type type)
	{
		ArrayList al = new ArrayList();
		
		UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour));
		foreach(MonoBehaviour o in objects)
		{
			if(type.IsInstanceOfType(o))
				al.Add(o);
		}
		
		objects = UnityEngine.Object.FindObjectsOfType(typeof(ScriptableObject));
		foreach(ScriptableObject o in objects)
		{
			if(type.IsInstanceOfType(o))
				al.Add(o);
		}
		
		return al.ToArray(typeof(UnityEngine.Object)) as UnityEngine.Object[];
	}

    /// <summary>
    /// The name must match exactly; when several objects share the name, the one returned depends
    /// on search order.
    /// </summary>
    public static GameObject FindObjectWithName(string name)
    {
        UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
        foreach(GameObject o in objects)
        {
            if(o.name == name)
                return o;
        }

        return null;
    }

    public static GameObject[] FindObjectsWithName(string name)
    {
        UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
        ArrayList result = new ArrayList();

        foreach(GameObject o in objects)
        {
            if(o.name == name)
                result.Add(o);
        }
        
        return result.ToArray(typeof(GameObject)) as GameObject[];
    }

    /// <summary>
    /// Returns the first object whose tag CompareTag accepts, or null when none does.
    /// </summary>
    public static GameObject FindObjectWithTag(string tag)
    {
        UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
        foreach(GameObject o in objects)
        {
            if(o.CompareTag(tag))
                return o;
        }

        return null;
    }

    public static GameObject[] FindObjectsWithTag(string tag)
    {
        UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
        ArrayList result = new ArrayList();
        
        foreach(GameObject o in objects)
        {
            if(o.CompareTag(tag))
                result.Add(o);
        }
        
        return result.ToArray(typeof(GameObject)) as GameObject[];
    }

    /// <summary>
    /// The parent's own scripts are skipped. All direct children are checked before any recursion,
    /// and then each child's subtree is searched in turn: for children A and B, B's scripts are
    /// checked before A's children, but A's whole subtree is searched before B's children.
    /// </summary>
    public static MonoBehaviour FindChildScriptOfType(Transform parent, Type type)
    {
        foreach(Transform child in parent)
        {
            Component[] components = child.gameObject.GetComponents(typeof(MonoBehaviour));
            foreach(MonoBehaviour o in components)
            {
                if(type.IsInstanceOfType(o))
                    return o;
            }
        }

        foreach(Transform child in parent)
        {
            MonoBehaviour mb = FindChildScriptOfType(child, type);
            if(mb != null)
                return mb;
        }
        
        return null;
    }

	/// <summary>
	/// Depth-first and pre-order: a node's matching scripts are added before those of its children,
	/// in child order.
	/// </summary>
	private static void FindChildrenScriptsOfType(Transform parent, Type type, List<MonoBehaviour> scripts)
	{
		Component[] components = parent.gameObject.GetComponents(typeof(MonoBehaviour));
		foreach(MonoBehaviour o in components)
		{
			if(type.IsInstanceOfType(o))
				scripts.Add(o);
		}
		
		foreach(Transform child in parent)
		{
			FindChildrenScriptsOfType(child, type, scripts);
		}
	}

	/// <summary>
	/// Same walk as the private overload, but it starts with the parent's own scripts, so the
	/// parent is included in the result.
	/// </summary>
	public static MonoBehaviour[] FindChildrenScriptsOfType(Transform parent, Type type)
	{
		List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		Component[] components = parent.gameObject.GetComponents(typeof(MonoBehaviour));
		foreach(MonoBehaviour o in components)
		{
			if(type.IsInstanceOfType(o))
				scripts.Add(o);
		}
		
		foreach(Transform child in parent)
		{
			FindChildrenScriptsOfType(child, type, scripts);
		}

		return scripts.ToArray();
	}

    /// <summary>
    /// Depth-first and pre-order, with the parent itself checked first; returns the first tagged
    /// object reached, or null.
    /// </summary>
    public static GameObject FindChildWithTag(Transform parent, string tag)
    {
        if(parent.gameObject.CompareTag(tag))
            return parent.gameObject;
        
        foreach(Transform child in parent)
        {
            GameObject go = FindChildWithTag(child, tag);
            if(go != null)
                return go;
        }
        
        return null;
    }
}
