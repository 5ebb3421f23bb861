// Stand-in for the community "ObjectPool" script (not shipped here): spawned copies of a prefab are deactivated on Recycle and reused by the next Spawn.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
	static readonly Dictionary<Component, List<Component>> pooled = new Dictionary<Component, List<Component>>();
	static readonly Dictionary<Component, Component> spawned = new Dictionary<Component, Component>();

	public static void CreatePool<T>(T prefab) where T : Component
	{
		if (prefab && !pooled.ContainsKey(prefab))
			pooled[prefab] = new List<Component>();
	}

	public static T Spawn<T>(T prefab, Vector3 position, Quaternion rotation) where T : Component
	{
		List<Component> list;
		T obj = null;
		if (pooled.TryGetValue(prefab, out list))
		{
			list.RemoveAll(o => !o);
			if (list.Count > 0)
			{
				obj = (T)list[list.Count - 1];
				list.RemoveAt(list.Count - 1);
				obj.transform.position = position;
				obj.transform.rotation = rotation;
				obj.gameObject.SetActive(true);
			}
		}
		if (!obj)
		{
			var copy = (GameObject)Object.Instantiate(prefab.gameObject, position, rotation);
			obj = typeof(T) == typeof(Transform) ? (T)(Component)copy.transform : copy.GetComponent<T>();
		}
		if (list != null)
			spawned[obj] = prefab;
		return obj;
	}

	public static void Recycle<T>(T obj) where T : Component
	{
		Component prefab;
		if (spawned.TryGetValue(obj, out prefab) && pooled.ContainsKey(prefab))
		{
			spawned.Remove(obj);
			obj.gameObject.SetActive(false);
			pooled[prefab].Add(obj);
		}
		else
			Object.Destroy(obj.gameObject);
	}
}
