// Stand-in for the asset-store pooling system: plain. Prefabs are builders registered by name;
// an inactive pooled object is reused before a new one is built.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PoolingSystem : MonoBehaviour
{
	public static PoolingSystem Instance { get; private set; }
	readonly Dictionary<GameObject, string> _pooled = new Dictionary<GameObject, string>();
	readonly Dictionary<string, Func<GameObject>> _prefabs = new Dictionary<string, Func<GameObject>>();

	void Awake() { Instance = this; }

	public void Register(string itemName, Func<GameObject> prefab) { _prefabs[itemName] = prefab; }

	/// <summary>Null for a name with no prefab.</summary>
	public GameObject InstantiateAPS(string itemName, Vector3 position, Quaternion rotation, GameObject parent)
	{
		GameObject item = null;
		foreach (KeyValuePair<GameObject, string> pooled in _pooled)
			if (pooled.Value == itemName && pooled.Key != null && !pooled.Key.activeSelf) { item = pooled.Key; break; }
		if (item == null)
		{
			Func<GameObject> prefab;
			if (!_prefabs.TryGetValue(itemName, out prefab)) return null;
			Player.Build(() =>
			{
				item = prefab();
				item.transform.parent = parent.transform;
				item.transform.position = position;
			});
			_pooled[item] = itemName;
			return item;
		}
		item.transform.parent = parent.transform;
		item.transform.position = position;
		item.SetActive(true);
		return item;
	}

	public static void DestroyAPS(GameObject item) { item.SetActive(false); }
}

public static class PoolingSystemExtensions
{
	public static void DestroyAPS(this GameObject item) { PoolingSystem.DestroyAPS(item); }
}
