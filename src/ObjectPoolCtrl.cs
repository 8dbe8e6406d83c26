/*
 * Keeps one pool of ready-made inactive copies for each configured entry and hands out an inactive
 * copy by entry index. Awake creates the list of pools and Start fills one pool per ObjectPoolItem
 * in list order, so a pool's index equals its item's position in objectPoolItems. Returned objects
 * are left inactive: activating one takes it out of the free set, and deactivating it puts it
 * back.
 */
using System.Collections.Generic;
using UnityEngine;

//プレイヤーの弾、敵の弾、背景、Itemをオブジェクトプール方式で管理
public class ObjectPoolCtrl : MonoBehaviour
{
    public List<ObjectPoolItem> objectPoolItems;
    private List<List<GameObject>> objectPools;

    private static ObjectPoolCtrl instance;
    public static ObjectPoolCtrl Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        // A second ObjectPoolCtrl destroys its own GameObject, and the static instance keeps
        // pointing at the first.
        if (instance == null)
        {
            instance = this;

        }
        else
        {
            Destroy(gameObject);
        }

        objectPools = new List<List<GameObject>>();
    }

    private void Start()
    {
        //それぞれのオブジェクトプールのアイテムを生成し、指定されたプールサイズまで増やす
        foreach (var objectPoolItem in objectPoolItems)
        {
            List<GameObject> pool = new List<GameObject>();
            for (int i = 0; i < objectPoolItem.poolSize; i++)
            {
                GameObject obj = Instantiate(objectPoolItem.objectToPool, objectPoolItem.parentTransform);
                //最初はデクティブにしておく
                obj.SetActive(false);
                pool.Add(obj);
            }
            objectPools.Add(pool);
        }
    }

    //このオブジェクトプールの管理するオブジェクトたちをリストに入れて、選択した番号のオブジェクトを設置する
    public GameObject GetObjectFromPool(int objectIndex)
    {
        // Returns null for an unknown index, and also when every object in that pool is active,
        // because the pool never grows beyond poolSize.
        if (objectIndex < 0 || objectIndex >= objectPools.Count)
        {
            Debug.LogError("Invalid object index");
            return null;
        }

        //プール内の探索
        for (int i = 0; i < objectPools[objectIndex].Count; i++)
        {
            if (!objectPools[objectIndex][i].activeInHierarchy)
            {
                return objectPools[objectIndex][i];
            }
        }

        return null;
    }

    [System.Serializable]
    public class ObjectPoolItem
    {
        //プールするオブジェクト(親子関係とサイズ再指定できる）
        public GameObject objectToPool;
        public Transform parentTransform; //親オブジェクトのTransformを指定
        public int poolSize = 10;
    }
}
