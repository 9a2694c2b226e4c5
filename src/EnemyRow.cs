/*
 * Holds up to three enemies in fixed slots along x, all at a shared z position, and moves them as
 * one unit. The E1 to E3 setters snap a new enemy onto its slot through GetPos. AddPosZ moves the
 * row and every enemy in it by the same amount. UpdateOffsets shifts one enemy into a neighbouring
 * slot according to the offsets array, and GetStaticEnemy skips slots whose offset is nonzero.
 */
using UnityEngine;

public class EnemyRow
{
    public const int Idx1 = 1;
    public const int Idx2 = 2;
    public const int Idx3 = 3;

    Vector3 position;
    Enemy e1, e2, e3;
    /// <summary>
    /// Stays 0 until LeftMostEnemyZ is set; IsOutOfCamera compares against it.
    /// </summary>
    float leftMostEnemyZ;

    /// <summary>
    /// Indexed 0..2, while the slot indices Idx1..Idx3 run 1..3.
    /// </summary>
    public int[] offsets = new int[3];

    public EnemyRow(Vector3 pos)
    {
        e1 = null;
        e2 = null;
        e3 = null;
        this.position = pos;
    }
    public void UpdateOffsets()
    {
        // Only the first nonzero entry is handled, because of the break, so each call moves at
        // most one enemy by one slot. A positive entry at index 0 moves e1 to e2, and one at index
        // 1 moves e2 to e3. A negative entry at index 1 moves e2 to e1, and one at index 2 moves
        // e3 to e2.
        for (int i = 0; i < offsets.Length; i++)
        {
            if (offsets[i] != 0)
            {
                if (offsets[i] > 0)
                {
                    if (i == 0)
                    {
                        e2 = e1;
                        e1 = null;
                        MoveE(e2, offsets[i]);
                    }
                    else
                    {
                        e3 = e2;
                        e2 = null;
                        MoveE(e3, offsets[i]);
                    }
                }
                else
                {
                    if (i == 1)
                    {
                        e1 = e2;
                        e2 = null;
                        MoveE(e1, offsets[i]);
                    }
                    else
                    {
                        e2 = e3;
                        e3 = null;
                        MoveE(e2, offsets[i]);
                    }
                }
                break;
            }
        }
    }
    public Enemy GetStaticEnemy()
    {
        // Checks slots in order 1, 2, 3 and returns the first one that holds an enemy and has a
        // zero offset; returns null when no slot qualifies.
        if (offsets[0] == 0 && e1 != null)
        {
            return e1;
        }
        else if (offsets[1] == 0 && e2 != null)
        {
            return e2;
        }
        else if (offsets[2] == 0 && e3 != null)
        {
            return e3;
        }
        return null;
    }
    void MoveE(Enemy e, int offsetValue)
    {
        // The value is the offset plus one BrickOffset in the same direction; for example, -1
        // gives -1 - BrickOffset. It is passed to GameUtil.MoveXGO, which runs with
        // BattleController.Instance.
        float targetX = offsetValue + ((offsetValue > 0) ? 1 : -1) * BattleController.BrickOffset;
        GameUtil.MoveXGO(BattleController.Instance, e.gameObject, 0.3f, targetX, 0.2f);
    }
    public Enemy E1
    {
        set
        {
            e1 = value;
            if (e1 != null)
            {
                e1.transform.position = GetPos(Idx1);
            }
        }
        get
        {
            return e1;
        }
    }
    public Enemy E2
    {
        set
        {
            e2 = value;
            if (e2 != null)
            {
                e2.transform.position = GetPos(Idx2);
            }
        }
        get
        {
            return e2;
        }
    }
    public Enemy E3
    {
        set
        {
            e3 = value;
            if (e3 != null)
            {
                e3.transform.position = GetPos(Idx3);
            }
        }
        get
        {
            return e3;
        }
    }

    public Vector3 Position
    {
        get
        {
            return position;
        }
    }

    public void AddPosZ(float dz)
    {
        Vector3 dPos = new Vector3(0, 0, dz);
        position += dPos;
        if (e1 != null)
        {
            e1.transform.position += dPos;
        }
        if (e2 != null)
        {
            e2.transform.position += dPos;
        }
        if (e3 != null)
        {
            e3.transform.position += dPos;
        }
    }

    public Vector3 GetPos(int enemyIdx)
    {
        // Slot 1 sits at the row position, and each later slot is BrickSize + BrickOffset further
        // along x.
        return position + new Vector3((enemyIdx - 1) * (BattleController.BrickSize + BattleController.BrickOffset), 0, 0);
    }
    public bool IsSolid(int enemyIdx)
    {
        if (enemyIdx == Idx1 && e1 != null)
        {
            return true;
        }
        else if (enemyIdx == Idx2 && e2 != null)
        {
            return true;
        }
        else if (enemyIdx == Idx3 && e3 != null)
        {
            return true;
        }
        return false;
    }
    public float LeftMostEnemyZ
    {
        set
        {
            leftMostEnemyZ = value;
        }
    }

    public bool IsOutOfCamera(Plane[] cameraPlanes)
    {
        // True once the row is more than 5 units below leftMostEnemyZ in z.
        return position.z < leftMostEnemyZ - 5;
    }
}
