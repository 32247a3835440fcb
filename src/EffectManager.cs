/*
 * Keeps the instances of each effect prefab, by its index in prefabs. GetObject hands out an
 * inactive instance, unparented, and makes a new one when all are in use; the caller places and
 * activates it. An instance is free again once it is inactive, whether PoolObject took it back or
 * its ParticleEffect switched it off.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectManager : MonoBehaviour {
	public static EffectManager current;
	public GameObject[] prefabs;

	/// <summary>
	/// Every instance ever made of prefabs[i], free or in use.
	/// </summary>
	List<GameObject>[] pooledObjects;

	void Awake() {
		current = this;
		pooledObjects = new List<GameObject>[prefabs.Length];
		for (int i = 0; i < prefabs.Length; i++) {
			pooledObjects[i] = new List<GameObject>();
		}
	}

	public GameObject GetObject(int index) {
		foreach (GameObject obj in pooledObjects[index]) {
			if (!obj.activeSelf) {
				// A switched-off effect may still hang under the object it followed.
				obj.transform.parent = null;
				return obj;
			}
		}
		GameObject newObj = Instantiate(prefabs[index]) as GameObject;
		newObj.SetActive(false);
		pooledObjects[index].Add(newObj);
		return newObj;
	}

	public void PoolObject(GameObject obj) {
		obj.SetActive(false);
		obj.transform.parent = transform;
	}
}
