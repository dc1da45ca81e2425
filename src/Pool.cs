/*
 * Keeps a fixed-size array of inactive copies of one prefab and hands out the first inactive copy
 * after activating it. Callers give an object back by deactivating it.
 */
using UnityEngine;

public class Pool : MonoBehaviour
{
    GameObject[] ObjectPool;
    GameObject ObjectToPool;

    public void CreatePool(GameObject ObjectToPool, int numberOfObjects)
    {
        ObjectPool = new GameObject[numberOfObjects];
        this.ObjectToPool = ObjectToPool;

        for (int index = 0; index < ObjectPool.Length; index++)
        {
            ObjectPool[index] = Instantiate(ObjectToPool);
            ObjectPool[index].SetActive(false);
        }
    }

    public GameObject GetObject()
    {
        for (int index = 0; index < ObjectPool.Length; index++)
        {
            // A destroyed entry tests false and is re-created inactive, but the loop moves on, so
            // the rebuilt slot is only handed out on a later call.
            if (ObjectPool[index])
            {
                if (ObjectPool[index].activeSelf == false)
                {
                    ObjectPool[index].SetActive(true);
                    return ObjectPool[index];
                }
            }
            else
            {
                ObjectPool[index] = Instantiate(ObjectToPool);
                ObjectPool[index].SetActive(false);
            }
        }
        return null;
    }
}
