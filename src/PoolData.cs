using System;
using UnityEngine;

/// <summary>
/// One row of Pool's poolDataArray: which prefab a pool clones, and how many it makes at start.
/// </summary>
[Serializable]
public class PoolData
{
    public EntityType entityType;
    public GameObject prefObject;
    public int initCount;
}
