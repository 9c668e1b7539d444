using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools inactive instances by prefab name. Instance is the object of the most recent Awake and is
/// null before any Awake.
/// </summary>
public class ObjectPool : MonoBehaviour
{
	private static ObjectPool _instance;
	private Dictionary<string, Queue<GameObject>> pooledObjects = new Dictionary<string, Queue<GameObject>>();

	public static ObjectPool Instance
	{
		get
		{
			return _instance;
		}
	}

	protected virtual void Awake()
	{
		_instance = this;
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
	}

	public T Spawn<T>(GameObject prefab) where T : Component
	{
		return Spawn(prefab).GetComponent<T>();
	}

	/// <summary>
	/// Gets the pooled object.
	/// </summary>
	/// <param name="prefab">Prefab.</param>
	public GameObject Spawn(GameObject prefab)
	{
		// Prefabs that share a name share one queue.
		if (!pooledObjects.ContainsKey(prefab.name))
		{
			pooledObjects[prefab.name] = new Queue<GameObject>();
		}

		GameObject pooledObject = GetQueuedObject(pooledObjects[prefab.name], prefab);

		// Notify the pooled object we've spawned so it can run its OnSpawn logic
		var components = pooledObject.GetComponents(typeof(IPooledObject));
		for (int i = 0; i < components.Length; i++)
		{
			(components[i] as IPooledObject).OnSpawn();
		}

		return pooledObject;
	}

	public GameObject GetQueuedObject(Queue<GameObject> queue, GameObject prefab)
	{
		if (queue.Count == 0)
		{
			GameObject pooledObject = Instantiate(prefab) as GameObject;
			// The clone takes the prefab's name so Recycle can find its queue.
			pooledObject.name = prefab.name;

			return pooledObject;
		}

		GameObject obj = queue.Dequeue();
		// Detaches from the pool, which is the parent of recycled objects.
		obj.transform.parent = null;
		obj.SetActive(true);

		return obj;
	}

	public void Recycle(Component component)
	{
		Recycle(component.gameObject);
	}

	/// <summary>
	/// Recycle the specified pooledObject.
	/// </summary>
	/// <param name="pooledObject">Pooled object.</param>
	public void Recycle(GameObject pooledObject)
	{
		pooledObject.SetActive(false);
		pooledObject.transform.parent = transform;

		// The object's name must match a queue created by Spawn, or the lookup throws
		// KeyNotFoundException.
		pooledObjects[pooledObject.name].Enqueue(pooledObject);

		// Notify the pooled object we're recycling so it can run its OnDespawn logic
		var components = pooledObject.GetComponents(typeof(IPooledObject));
		// OnDespawn runs after the object is deactivated and queued.
		for (int i = 0; i < components.Length; i++)
		{
			(components[i] as IPooledObject).OnDespawn();
		}
	}
}
