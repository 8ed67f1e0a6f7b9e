/*
 * Awake fills a list with poolSize inactive copies of objectPrefab, so both fields must be set
 * before it runs. RetrieveObjectFromPool returns the first copy that is not active in the
 * hierarchy; the caller activates it, and deactivating it later returns it to the pool. The pool
 * never grows.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public GameObject objectPrefab;

    public int poolSize;

    private List<GameObject> pool;

    private void Awake()
    {
        pool = new List<GameObject>(poolSize);

        for (int i = 0; i < poolSize; i++)
        {
            GameObject obj = Instantiate(objectPrefab);
            obj.SetActive(false);
            pool.Add(obj);
        }
    }

    //returns an inactive object, or null when all of them are in use
    public GameObject RetrieveObjectFromPool()
    {
        for (int i = 0; i < pool.Count; i++)
        {
            if (!pool[i].activeInHierarchy)
            {
                return pool[i];
            }
        }

        return null;
    }
}
