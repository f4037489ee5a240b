// Stand-in for the PoolManager library: a SpawnPool registers itself under its poolName; Spawn
// reuses a despawned copy of the prefab or instantiates one, Despawn hides it. Only the members
// the game's scripts call.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager {
	public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
}

public class SpawnPool : MonoBehaviour {
	public string poolName;

	readonly List<KeyValuePair<Transform, Transform>> _made = new List<KeyValuePair<Transform, Transform>>();

	void Awake() {
		PoolManager.Pools[poolName] = this;
	}

	void OnDestroy() {
		PoolManager.Pools.Remove(poolName);
	}

	/// <summary>The copy keeps the prefab's name, as the game's scripts look it up by name.</summary>
	public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation) {
		Transform instance = null;
		foreach (KeyValuePair<Transform, Transform> made in _made) {
			if (made.Key == prefab && made.Value != null && !made.Value.gameObject.activeSelf) {
				instance = made.Value;
				break;
			}
		}
		if (instance == null) {
			instance = (Transform)Instantiate(prefab, position, rotation);
			instance.name = prefab.name;
			instance.parent = transform;
			_made.Add(new KeyValuePair<Transform, Transform>(prefab, instance));
		}
		instance.position = position;
		instance.rotation = rotation;
		instance.gameObject.SetActive(true);
		return instance;
	}

	public void Despawn(Transform instance) {
		instance.SendMessage("OnDespawned");
		instance.gameObject.SetActive(false);
	}
}
