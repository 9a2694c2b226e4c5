/*
 * Makes an object hop up and down in place over and over. StartJump builds a Jump3D arc and
 * records the starting height. Update applies each frame's step and restarts the arc whenever the
 * object drops below that height.
 */
using UnityEngine;

public class AutoJumpVCtrl : MonoBehaviour {
    private Jump3D jumper;
    private float originPosY;

    public void StartJump(float height, float duration)
    {
        jumper = new Jump3D();
        jumper.SetJumpSize(1, height);
        jumper.SetSpeed(1.0f / duration);

        jumper.Start(new Vector3(1, 0, 0));

        originPosY = this.transform.position.y;
	}

    void Update()
    {
        if (jumper == null)
        {
            return;
        }

        //断续跳动(回到原点后,重新计算起点和终点)
        Vector3 delta = jumper.Update(Time.deltaTime);
        // The x and z parts of the delta are dropped, so the object never moves sideways.
        this.transform.position += new Vector3(0, delta.y, 0);
        if (this.transform.position.y < originPosY)
        {
            this.transform.position = new Vector3(this.transform.position.x, originPosY, this.transform.position.z);
            jumper.Start(new Vector3(1, 0, 0));
        }
    }
}
