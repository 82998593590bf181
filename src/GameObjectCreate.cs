using System;
using UnityEngine;

public static class GameObjectCreate
{
	/// <summary>
	/// Create a new node.
	/// </summary>
	public static T create<T>() where T : UnityEngine.Component
	{
		var go = new GameObject ();
		return go.AddComponent<T> ();
	}
	
	/// <summary>
	/// Create a new node.
	/// </summary>
	public static T create<T>(string name) where T : UnityEngine.Component
	{
		var go = new GameObject (name);
		return go.AddComponent<T> ();
	}
	
	/// <summary>
	/// Create a new node.
	/// </summary>
	public static GameObject create(string type)
	{
		var go = new GameObject ();
		go.AddComponent (Type.GetType (type));
		return go;
	}
	
	/// <summary>
	/// Spawns a node from a prefab.
	/// </summary>
	public static T createByPrefab<T>(string name, string rename = null) where T : UnityEngine.MonoBehaviour{
		var go = TrashMan.spawn (name, Vector3.zero, Quaternion.identity);
		if (rename != null) {
			go.name = rename;
		}
		return go.GetComponent<T> ();
	}
	
	/// <summary>
	/// Reuses an existing component and adds one only when none is found. Unity's overloaded !=
	/// also treats destroyed components as missing.
	/// </summary>
	public static T getComponent<T>(this GameObject go) where T : UnityEngine.Component{
		T component = go.GetComponent<T>();
		if (component != null) {
			return component;
		}else{
			return go.AddComponent<T>();
		}
	}
}
