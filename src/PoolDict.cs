/*
 * Keeps one GameObjectPool per EntityType and routes get and release calls to the matching pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolDict
{
    private Dictionary<EntityType, GameObjectPool> dict;
    public PoolDict()
    {
        dict = new Dictionary<EntityType, GameObjectPool>();
    }

    public void CreatePool(EntityType entityType, GameObject prefObj, int entityCount, GameObject defParrent)
    {
        GameObjectPool pool = new GameObjectPool(entityType, prefObj, entityCount, defParrent);
        // Dictionary.Add throws if a pool for this type already exists.
        dict.Add(entityType, pool);
    }

    public GameObject GetObject(EntityType type)
    {
        if (dict.ContainsKey(type))
        {
            return dict[type].GetObject();
        }
        // Null when no pool was created for the type.
        return null;
    }

    public void ReleaseObject(GameObject obj)
    {
        // The pool is chosen from the object's PoolEntityCtrl. Objects without one, or whose type
        // has no pool, are ignored.
        var ctrl = obj.GetComponent<PoolEntityCtrl>();
        if (ctrl != null)
        {
            if (dict.ContainsKey(ctrl.EntityType))
            {
                dict[ctrl.EntityType].ReleaseObject(obj);
            }
        }
    }

    public void LogTest(EntityType entityType)
    {
        if (dict.ContainsKey(entityType))
        {
            dict[entityType].LogTest();
        }
    }
}
