/*
 * Keeps four pools of reusable instances, one per prefab, so callers reuse inactive objects
 * instead of instantiating every time. Awake publishes the instance in the static current. Start
 * fills the first three pools with pooledAmount deactivated copies. Each getter returns the first
 * inactive instance or, when willGrow is set, a new one added to its pool. An object counts as
 * free while inactive, so callers activate what they take and deactivate it to give it back.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooler: MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, which runs before any Start, so other scripts can use it from their own
    /// Start onward.
    /// </summary>
    public static ObjectPooler current;

    public GameObject pooledObject1, pooledObject2, pooledObject3, pooledObjectCollectable;
    public List<GameObject> pooledObjects1, pooledObjects2, pooledObjects3, pooledObjectsCollectable;
    public int pooledAmount = 5;
    public bool willGrow = true;

    void Awake()
    {
        current = this;
    }
    void Start()
    {
        createPooledGameObjects(pooledObject1);
        createPooledGameObjects(pooledObject2);
        createPooledGameObjects(pooledObject3);
    }

    /// <summary>
    /// Chooses the pool by comparing the argument with the prefab fields in order; if two fields
    /// hold the same prefab, the first match wins. Any other argument builds the collectable pool,
    /// which Start does not request.
    /// </summary>
    private void createPooledGameObjects(GameObject weapon)
    {

        if(weapon == pooledObject1)
        {
            pooledObjects1 = new List<GameObject>();
            for(int i = 0; i < pooledAmount; i++)
            {
                GameObject obj = Instantiate(pooledObject1);
                obj.SetActive(false);
                pooledObjects1.Add(obj);
            }
        }
        else if(weapon==pooledObject2)
        {
            pooledObjects2 = new List<GameObject>();
            for(int i = 0; i < pooledAmount; i++)
            {
                GameObject obj = Instantiate(pooledObject2);
                obj.SetActive(false);
                pooledObjects2.Add(obj);
            }
        }
        else if (weapon == pooledObject3)
        {
            pooledObjects3 = new List<GameObject>();
            for(int i = 0; i < pooledAmount; i++)
            {
                GameObject obj = Instantiate(pooledObject3);
                obj.SetActive(false);
                pooledObjects3.Add(obj);
            }
        }
        else
        {
            pooledObjectsCollectable = new List<GameObject>();
            for(int i = 0; i < pooledAmount; i++)
            {
                GameObject obj = Instantiate(pooledObjectCollectable);
                obj.SetActive(false);
                pooledObjectsCollectable.Add(obj);

            }
        }
    }
    /// <summary>
    /// Linear scan for the first inactive instance. With pooledAmount 5 and all five active,
    /// willGrow true adds a sixth and returns it. With willGrow false the result is null, which
    /// callers must check. A grown instance is not deactivated, unlike those made in Start.
    /// </summary>
    public GameObject getPooledObject1()
    {
        for(int i = 0; i < pooledObjects1.Count; i++)
        {
            if(!pooledObjects1[i].activeInHierarchy)
            {
                return pooledObjects1[i];
            }
        }

        if(willGrow)
        {
            GameObject obj = Instantiate(pooledObject1);
            pooledObjects1.Add(obj);
            return obj;
        }

        return null;
    }
    public GameObject getPooledObject2()
    {
        for(int i = 0; i < pooledObjects2.Count; i++)
        {
            if(!pooledObjects2[i].activeInHierarchy)
            {
                return pooledObjects2[i];
            }
        }

        if(willGrow)
        {
            GameObject obj = Instantiate(pooledObject2);
            pooledObjects2.Add(obj);
            return obj;
        }

        return null;
    }
    public GameObject getPooledObject3()
    {
        for(int i = 0; i < pooledObjects3.Count; i++)
        {
            if(!pooledObjects3[i].activeInHierarchy)
            {
                return pooledObjects3[i];
            }
        }

        if(willGrow)
        {
            GameObject obj = Instantiate(pooledObject3);
            pooledObjects3.Add(obj);
            return obj;
        }

        return null;
    }

    /// <summary>
    /// Same scheme on the collectable list, which must exist before the first call.
    /// </summary>
    public GameObject getPooledObjectCollectable()
    {
        for(int i = 0; i < pooledObjectsCollectable.Count; i++)
        {
            if(!pooledObjectsCollectable[i].activeInHierarchy)
            {
                return pooledObjectsCollectable[i];
            }
        }

        if(willGrow)
        {
            GameObject obj = Instantiate(pooledObjectCollectable);
            pooledObjectsCollectable.Add(obj);
            return obj;
        }
        return null;

    }
}
