// Stands in for TrashMan, the GameObject pool of the battle: recycle bins registered by prefab,
// spawn by prefab name and despawn back into the bin. Own code written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pool: copies of prefab, instancesToPreallocate of them made up front. With
/// cullExcessPrefabs a copy given back while the pool already holds that many is destroyed.
/// </summary>
public class TrashManRecycleBin
{
	public GameObject prefab;

	public int instancesToPreallocate = 5;

	public bool cullExcessPrefabs;

	internal readonly Stack<GameObject> available = new Stack<GameObject>();
}

/// <summary>
/// The pools by prefab name. A registered prefab becomes an inactive template under the TrashMan
/// object; spawned copies carry the prefab's name. despawn of an object no pool made destroys it.
/// </summary>
public class TrashMan : MonoBehaviour
{
	public static TrashMan instance;

	private readonly Dictionary<string, TrashManRecycleBin> _binsByName = new Dictionary<string, TrashManRecycleBin>();

	private readonly Dictionary<GameObject, TrashManRecycleBin> _binsByObject = new Dictionary<GameObject, TrashManRecycleBin>();

	private static TrashMan getInstance()
	{
		if (instance == null)
		{
			instance = new GameObject("TrashMan").AddComponent<TrashMan>();
		}
		return instance;
	}

	public static void manageRecycleBin(TrashManRecycleBin recycleBin)
	{
		TrashMan trashMan = getInstance();
		GameObject prefab = recycleBin.prefab;
		prefab.SetActive(false);
		prefab.transform.SetParent(trashMan.transform, false);
		trashMan._binsByName[prefab.name] = recycleBin;
		for (int i = 0; i < recycleBin.instancesToPreallocate; i++)
		{
			recycleBin.available.Push(trashMan.create(recycleBin));
		}
	}

	/// <summary>
	/// A copy from the pool of that name, active at position and rotation, or null when no pool
	/// has that name.
	/// </summary>
	public static GameObject spawn(string gameObjectName, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion))
	{
		TrashManRecycleBin recycleBin;
		if (instance == null || !instance._binsByName.TryGetValue(gameObjectName, out recycleBin))
		{
			return null;
		}
		GameObject go = recycleBin.available.Count > 0 ? recycleBin.available.Pop() : instance.create(recycleBin);
		go.transform.SetParent(null, false);
		go.transform.position = position;
		go.transform.rotation = rotation;
		go.SetActive(true);
		return go;
	}

	public static void despawn(GameObject go)
	{
		if (go == null)
		{
			return;
		}
		TrashManRecycleBin recycleBin;
		if (instance == null || !instance._binsByObject.TryGetValue(go, out recycleBin))
		{
			Destroy(go);
			return;
		}
		if (recycleBin.cullExcessPrefabs && recycleBin.available.Count >= recycleBin.instancesToPreallocate)
		{
			instance._binsByObject.Remove(go);
			Destroy(go);
			return;
		}
		go.SetActive(false);
		go.transform.SetParent(instance.transform, false);
		recycleBin.available.Push(go);
	}

	private GameObject create(TrashManRecycleBin recycleBin)
	{
		GameObject go = Instantiate(recycleBin.prefab);
		go.transform.SetParent(transform, false);
		go.name = recycleBin.prefab.name;
		_binsByObject[go] = recycleBin;
		return go;
	}
}
