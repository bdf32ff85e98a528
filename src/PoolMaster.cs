/*
 * Pools objects by pool name and prefab name. SpawnReference reuses an inactive instance of that
 * name or makes one, then places and activates it; Despawn only deactivates it so it can be
 * reused. The static methods need Awake to have set instance first.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolMaster : MonoBehaviour
{
	[System.Serializable]
	public class Pool
	{
		public string name;
		public GameObject[] prefabs;
		public bool hasLoaded;
		/// <summary>
		/// Every object made for this pool, active or not; Free searches this list and Make appends
		/// to it.
		/// </summary>
		public List<GameObject> instances = new List<GameObject>();
	}

	public static PoolMaster instance;

	public Pool[] pools;

	void Awake()
	{
		instance = this;
	}

	public static Pool GetPool(string _pool)
	{
		foreach (Pool p in instance.pools)
		{
			if (p.name == _pool)
			{
				return p;
			}
		}
		return null;
	}

	public static void Preload(string _pool)
	{
		Pool p = GetPool(_pool);
		foreach (GameObject prefab in p.prefabs)
		{
			// Adds one inactive instance per prefab only when none is idle, so repeated calls
			// don't grow the pool.
			if (Free(p, prefab.name) == null)
			{
				Make(p, prefab.name);
			}
		}
		p.hasLoaded = true;
	}

	public static void Spawn(string _pool, string _name, Vector3 _position)
	{
		SpawnReference(_pool, _name, _position, Quaternion.identity);
	}

	public static void Spawn(string _pool, string _name, Vector3 _position, Quaternion _rotation)
	{
		SpawnReference(_pool, _name, _position, _rotation);
	}

	public static GameObject SpawnReference(string _pool, string _name, Vector3 _position)
	{
		return SpawnReference(_pool, _name, _position, Quaternion.identity);
	}

	public static GameObject SpawnReference(string _pool, string _name, Vector3 _position, Quaternion _rotation)
	{
		Pool p = GetPool(_pool);
		GameObject go = Free(p, _name);
		if (go == null)
		{
			// A name that matches no prefab makes Make return null, and the position assignment
			// below then throws.
			go = Make(p, _name);
		}
		go.transform.position = _position;
		go.transform.rotation = _rotation;
		go.SetActive(true);
		return go;
	}

	public static void Despawn(GameObject _object)
	{
		if (_object != null)
		{
			_object.SetActive(false);
		}
	}

	static GameObject Free(Pool _pool, string _name)
	{
		foreach (GameObject go in _pool.instances)
		{
			if (go != null && !go.activeSelf && go.name == _name)
			{
				return go;
			}
		}
		return null;
	}

	static GameObject Make(Pool _pool, string _name)
	{
		foreach (GameObject prefab in _pool.prefabs)
		{
			if (prefab.name == _name)
			{
				GameObject go = Instantiate(prefab);
				// Replaces the name Instantiate gives the clone, so that Free's exact name match
				// finds it later.
				go.name = _name;
				go.SetActive(false);
				go.transform.parent = instance.transform;
				_pool.instances.Add(go);
				return go;
			}
		}
		return null;
	}
}
