/*
 * Keeps one pool of premade, inactive instances per prefab, so spawning reuses objects instead of
 * creating new ones. Awake builds a child container for each prefab in array order and fills it
 * with instances. It registers every instance with the human, spirit or boss manager that the
 * prefab's layer picks. GetObject hands out an instance for a layer by detaching it from its
 * container, and grows the pool when allowed. PoolObject puts an instance back by deactivating it
 * and reparenting it under the matching container. Index i always pairs prefabs[i],
 * pooledObjects[i] and container child i.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPoolManager : MonoBehaviour {
    public static ObjectPoolManager current;
    public GameObject[] prefabs;
    /// <summary>
    /// Holds every instance ever created for prefabs[i], whether pooled or handed out; its count
    /// also gives the name of the next instance.
    /// </summary>
    public List<GameObject>[] pooledObjects;
    /// <summary>
    /// Gives each prefab's starting count by index; prefabs past the end of this array use
    /// defaultBufferAmount.
    /// </summary>
    public int[] amountToBuffer;
    public int defaultBufferAmount = 10;
    /// <summary>
    /// When false, GetObject returns null once a container runs empty.
    /// </summary>
    public bool canGrow = true;

    void Awake(){
        if (current == null){
            current = this;
        } else {
            Destroy(gameObject);
            return;
        }

        // The containers must exist before the buffering loop below, because PoolObject finds them
        // with transform.GetChild(i). Creating them first also keeps child order equal to prefab
        // order, as long as the pool object has no other children.
        for (int i = 0; i < prefabs.Length; i++) {
            GameObject container = new GameObject(prefabs[i].name);
            container.transform.parent = transform;
        }
        pooledObjects = new List<GameObject>[prefabs.Length];
        int index = 0;
        foreach(GameObject prefab in prefabs)
        {
            pooledObjects[index] = new List<GameObject>();

            int bufferAmount;

            // Example: with three prefabs and an amountToBuffer of length 2, the third prefab gets
            // defaultBufferAmount, which is 10 unless set otherwise in the Inspector.
            if (index < amountToBuffer.Length)
            {
                bufferAmount = amountToBuffer[index];
            }
            else
            {
                bufferAmount = defaultBufferAmount;
            }

            for (int i = 0; i < bufferAmount; i++)
            {
                GameObject newObj = Instantiate(prefab) as GameObject;
                // Each name is the instance's index in its pool list, so object_nameToInt can turn
                // the name back into that index.
                newObj.name = "" + i;
                pooledObjects[index].Add(newObj);
                // Deactivates the new instance and parents it under container index.
                PoolObject(newObj);

                // The layer decides which manager learns about the instance. The boss cases assign
                // a single field, so if a boss prefab has several instances, the last one created
                // is the one kept.
                switch (newObj.layer)
                {
                    case (int)LAYERS.HUMAN:
                        HGManager.current.Add_HG(newObj.GetComponent<HG>());
                        break;
                    case (int)LAYERS.COUPLE:
                        HGManager.current.Add_couple(newObj.GetComponent<Couple>());
                        break;
                    case (int)LAYERS.SPIRIT_EVIL:
                        SpiritManager.current.add_Spirit_Evil(newObj.GetComponent<Spirit_Evil>());
                        break;
                    case (int)LAYERS.SPIRIT_FIRE:
                        SpiritManager.current.add_Spirit_Fire(newObj.GetComponent<Spirit_Fire>());
                        break;
                    case (int)LAYERS.SPIRIT_PLAGUE:
                        SpiritManager.current.add_Spirit_Plague(newObj.GetComponent<Spirit_Plague>());
                        break;
                    case (int)LAYERS.SPIRIT_WATER:
                        SpiritManager.current.add_Spirit_Water(newObj.GetComponent<Spirit_Water>());
                        break;
                    case (int)LAYERS.BOSS_EVIL:
                        BossManager.current.boss_evil = newObj.GetComponent<Boss_Evil>();
                        break;
                    case (int)LAYERS.BOSS_FIRE:
                        BossManager.current.boss_fire = newObj.GetComponent<Boss_Fire>();
                        break;
                    case (int)LAYERS.BOSS_PLAGUE:
                        BossManager.current.boss_plague = newObj.GetComponent<Boss_Plague>();
                        break;
                    case (int)LAYERS.BOSS_WATER:
                        BossManager.current.boss_water = newObj.GetComponent<Boss_Water>();
                        break;
                    case (int)LAYERS.SPIRITMAPOBJECT:
                        SpiritManager.current.Spiritmapobject.Add(newObj.GetComponent<SpiritMapObject>());
                        break;


                }
            }
            index++;
        }
    }

    public GameObject GetObject (int objectType) {
		for (int i = 0; i < prefabs.Length; i++) {
			GameObject prefab = prefabs[i];
			// The first prefab whose layer equals objectType is used, so a second prefab sharing
			// that layer is never reached here.
			if (prefab.layer == objectType) {
				Transform container = transform.GetChild(i);
				if (container.childCount > 0) {
					// The returned object is still inactive from PoolObject, so the caller must
					// position and activate it. Unparenting removes it from the container, so the
					// next call takes a different child.
					Transform pooledObj = container.GetChild(0);
					pooledObj.parent = null;
					return pooledObj.gameObject;
				} else {
					if (canGrow) {
						// A grown instance never passes through PoolObject, so it comes back
						// unparented and in the prefab's own active state. Its name is the list
						// count before adding, for example "10" after ten buffered instances.
						GameObject newObj = Instantiate(prefabs[i]) as GameObject;
						newObj.name = "" + pooledObjects[i].Count;
						pooledObjects[i].Add(newObj);
                        switch (objectType)
                        {
                            case (int)LAYERS.HUMAN:
                                HGManager.current.Add_HG(newObj.GetComponent<HG>());
                                break;
                            case (int)LAYERS.COUPLE:
                                HGManager.current.Add_couple(newObj.GetComponent<Couple>());
                                break;
                            case (int)LAYERS.SPIRIT_EVIL:
                                SpiritManager.current.add_Spirit_Evil(newObj.GetComponent<Spirit_Evil>());
                                break;
                            case (int)LAYERS.SPIRIT_FIRE:
                                SpiritManager.current.add_Spirit_Fire(newObj.GetComponent<Spirit_Fire>());
                                break;
                            case (int)LAYERS.SPIRIT_PLAGUE:
                                SpiritManager.current.add_Spirit_Plague(newObj.GetComponent<Spirit_Plague>());
                                break;
                            case (int)LAYERS.SPIRIT_WATER:
                                SpiritManager.current.add_Spirit_Water(newObj.GetComponent<Spirit_Water>());
                                break;
                            case (int)LAYERS.BOSS_EVIL:
                                BossManager.current.boss_evil = newObj.GetComponent<Boss_Evil>();
                                break;
                            case (int)LAYERS.BOSS_FIRE:
                                BossManager.current.boss_fire = newObj.GetComponent<Boss_Fire>();
                                break;
                            case (int)LAYERS.BOSS_PLAGUE:
                                BossManager.current.boss_plague = newObj.GetComponent<Boss_Plague>();
                                break;
                            case (int)LAYERS.BOSS_WATER:
                                BossManager.current.boss_water = newObj.GetComponent<Boss_Water>();
                                break;
                            case (int)LAYERS.SPIRITMAPOBJECT:
                                SpiritManager.current.Spiritmapobject.Add(newObj.GetComponent<SpiritMapObject>());
                                break;
                        }
                        return newObj;
                    }
				}
				// Reached only when the container is empty and growing is off; the method then
				// returns null.
				break;
			}
		}

		// Also returned when no prefab has the requested layer.
		return null;
	}

	public void PoolObject (GameObject obj) {
		for (int i = 0; i < prefabs.Length; i++) {
			// An object whose layer matches no prefab is left untouched and stays active.
			if (prefabs[i].layer == obj.layer) {
				obj.SetActive(false);
				obj.transform.parent = transform.GetChild(i).transform;
				break;
			}
		}
	}


    public int object_nameToInt(string object_name)
    {
        int num = 0;
        // TryParse leaves num at 0 when parsing fails, so a non-numeric name gives the same result
        // as the name "0".
        int.TryParse(object_name, out num);

        return num;
    }
}
