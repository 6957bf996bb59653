using UnityEngine;
using System.Collections.Generic;

public class ResourceFactory
{
	/// <summary>
	/// instantiate a prefab, and add it to the GameObjectPool for it's class if it's pooled.
	/// </summary>
	public static GameObject InstantiateResource(GameObject prefab, bool isPooled = false, int poolSize = DefaultPoolSize)
	{
		if (isPooled)	//instance from pool
		{
			GameObjectPool prefabPool = GetPrefabPool(null, prefab, poolSize, false);
			return prefabPool.Spawn();
		}

		// create a new instance
		return ((GameObject) Object.Instantiate(prefab));
	}

	/// <summary>
	/// instantiate a resource based on path, and add it to the GameObjectPool for it's class if it's pooled.
	/// </summary>
	public static GameObject InstantiateResource(string path, bool isPooled = false, int poolSize = DefaultPoolSize)
	{
		GameObject prefab = LoadResource<GameObject>(path);
		return InstantiateResource(prefab, isPooled, poolSize);
	}


	/// <summary>
	/// Gets the pool for the prefab, creating it if it does not exist yet.
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="prefab">Prefab.</param>
	/// <param name="poolSize">Pool size.</param>
	public static GameObjectPool GetPrefabPool (string path, GameObject prefab, int poolSize, bool shouldSetLayerRecursively = false)
	{
		if (prefab == null)
		{
			if (path == null)
				return null;

			prefab = LoadResource<GameObject> (path);	//for path there should be only one instance
		}
			
		// Pools are keyed by the instance name, so RecycleGameObject can look up a pool from an
		// instance's name.
		string strKey = prefab.name + "(Clone)";
		GameObjectPool currentPool = null;
		
		s_gameObjectPools.TryGetValue(strKey, out currentPool);
		if (currentPool == null)
		{
			Debug.Log("Creating Prefab Pool: " + prefab.name + " / Size: " + poolSize);
			currentPool = GameObjectPool.MakeGameObjectPool(prefab, poolSize, shouldSetLayerRecursively);
			s_gameObjectPools.Add(strKey ,currentPool);
		}
		
		return currentPool; 
	}

	/// <summary>
	/// Loads the resource. Tries to retrieve resource from the cache first.
	/// Otherwise, the resource is retrieved from the Resources directory and cached.
	/// </summary>
	/// <param name="path">Path.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T LoadResource<T>(string path) where T : Object
	{
		Object currentObject = null;
		
		// A cached null, from a failed load, is treated as a miss and tried again.
		s_objectCache.TryGetValue(path, out currentObject);
		if (currentObject == null)
		{
			currentObject = Resources.Load(path);
			s_objectCache[path] = currentObject;
		}
		
		// A direct cast, so asking for the wrong type throws instead of returning null.
		return (T) currentObject;
	}

	/// <summary>
	/// unloads a resource if it exists,
	/// when instantiating a new GameObject, if it is not already instantiating, the resource will be loaded again
	/// </summary>
	public static void UnloadResource(string path)
	{
		Object toUnLoad = null;
		s_objectCache.TryGetValue(path, out toUnLoad);
		
		if (toUnLoad != null)
		{
			Resources.UnloadAsset(toUnLoad);
			s_objectCache.Remove(path);
		}
	}

	public static void RecycleGameObject(GameObject gameObject)
	{
		GameObjectPool aPool = null;
		// Objects with no pool under their name are destroyed instead.
		s_gameObjectPools.TryGetValue(gameObject.name, out aPool);

		if (aPool != null)
			aPool.Recycle(gameObject);
		else
			Object.Destroy(gameObject);

	}

	public static void ClearPools()
	{
		// Drops the references to all pools without destroying the objects already in them.
		s_gameObjectPools.Clear();
	}

	public const int DefaultPoolSize = 4;

	private static Dictionary<string, Object> s_objectCache = new Dictionary<string, Object>();
	
	/// <summary>
	/// cache of pools for gameObjects
	/// </summary>
	private static Dictionary<string, GameObjectPool> s_gameObjectPools = new Dictionary<string, GameObjectPool>();
}
