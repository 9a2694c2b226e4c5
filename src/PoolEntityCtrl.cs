using UnityEngine;

public class PoolEntityCtrl : MonoBehaviour
{
    private EntityType entityType;
    /// <summary>
    /// PoolDict.ReleaseObject reads this to pick the pool an object goes back to.
    /// </summary>
    public EntityType EntityType
    {
        get { return entityType; }
        set { entityType = value; }
    }

    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }
}
