/*
 * Single-pool version: Start creates bulletCount inactive copies of PooledObject as children, and
 * GetPooledObject returns the first inactive one, or null when all are in use. Instance is
 * assigned in Start, so it is null until this object's Start has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPooledCtrl : MonoBehaviour
{
    //一マガジンの中に込める弾丸の数＝オブジェクトプールの大きさの調整する

    public List<GameObject> listOfPooledObjects = new List<GameObject>();
    public static ObjectPooledCtrl Instance;

    public GameObject PooledObject;
    public int bulletCount;

    void Start()
    {
        //オブジェクトプール
        Instance = this;

        for (int i = 0; i < bulletCount; i++)
        {
            var bullet = Instantiate(PooledObject, transform);
            bullet.SetActive(false);
            listOfPooledObjects.Add(bullet);
        }
    }

    //オブジェクトを非表示にして、再度使われる場所で同じものを出す
    public GameObject GetPooledObject()
    {
        for (int i = 0; i < listOfPooledObjects.Count; i++)
        {
            if (!listOfPooledObjects[i].activeInHierarchy)
            {
                return listOfPooledObjects[i];
            }
        }

        return null;
    }
}
