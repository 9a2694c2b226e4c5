/*
 * Scene-wide access point for object pools. Awake builds one pool per PoolData entry set in the
 * inspector, and the rest of the code gets and releases objects through Pool.Instance.
 */
using UnityEngine;

public class Pool : MonoBehaviour
{
    public PoolData[] poolDataArray;
    private static Pool instance = null;
    PoolDict poolDict;

    void Awake()
    {
        // Whichever Pool wakes last becomes Instance.
        instance = this;
        poolDict = new PoolDict();
        for (int i = 0; i < poolDataArray.Length; ++i)
        {
            EntityType entityType = poolDataArray[i].entityType;
            GameObject prefObject = poolDataArray[i].prefObject;
            int initCount = poolDataArray[i].initCount;
            // Reads BattleController.Instance during Awake, so that instance must already exist.
            poolDict.CreatePool(entityType, prefObject, initCount, BattleController.Instance.gameObject);
        }
    }

    public static Pool Instance
    {
        get
        {
            return instance;
        }
    }

    public GameObject GetObject(EntityType entityType)
    {
        return poolDict.GetObject(entityType);
    }

    public void ReleaseObject(GameObject obj)
    {
        poolDict.ReleaseObject(obj);
    }
    public void LogTest(EntityType entityType)
    {
        poolDict.LogTest(entityType);
    }
}
