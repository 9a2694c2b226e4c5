/*
 * Runs a pooled cube through a jump and then keeps it scrolling with the battle. StartJump puts it
 * in the Jump state. Update moves it each frame by the jumper's step plus -HeroDz on z, switches
 * it to Idle when it lands near the given center, and returns it to the pool once it is off
 * screen.
 */
using UnityEngine;

public class BrokenCube : Entity 
{
	public enum State
	{
		Invalid,
		Idle,
		Jump,
	}

	const float ZOutScreen = -10;
	const float YOutScreen = -15;


	Jump3D jumper;

	State state;
	float idleTimeCounter;
	float jumpTimeCounter;

	float idleLifeTime;
	float jumpLifeTime;

	BattleController battle;
	Vector3 centerPos;

	float jumpDx;
	float jumpDz;

	#region implement MonoBehaviour-Message...
	void Awake()
	{
		state = State.Invalid;
		jumper = new Jump3D();

		battle = GameObject.Find("BattleController").GetComponent<BattleController>();
	}

	void Update()
	{
		if(state == State.Jump)
		{
			Vector3 dPos = jumper.Update(Time.deltaTime) + new Vector3(0, 0, -battle.HeroDz);

			Vector3 curPos = transform.position + dPos;
			transform.position = curPos;


			// The landing height rests the cube's bottom at y 0.5. With a y scale of 1, h is 0.5 +
			// 0.5 = 1.
			float h = 0.5f + transform.localScale.y/2;
			// The center scrolls with the cube, so the 0.45 x/z tolerance is measured in the same
			// moving frame. A cube outside it keeps falling until y drops below -15.
			centerPos += new Vector3(0, 0, -battle.HeroDz);
			if(transform.position.y < h)
			{
				float checkR = 0.45f;
				if(Mathf.Abs(transform.position.x - centerPos.x) < checkR)
				{
					if(Mathf.Abs(transform.position.z - centerPos.z) < checkR)
					{
						Idle();
						transform.position = new Vector3(curPos.x, h, curPos.z);
					}
				}
			}
		}
		else if(state == State.Idle)
		{
			transform.position += new Vector3(0, 0, -battle.HeroDz);
		}

		if(transform.position.z < ZOutScreen || transform.position.y < YOutScreen)
		{
			Pool.Instance.ReleaseObject(gameObject);
		}
	}

	#endregion
	void Idle()
	{
		state = State.Idle;
		idleTimeCounter = 0;
		idleLifeTime = 4;
	}

	#region public method...
	public void StartJump(Vector3 startPos, Vector3 direction, Vector3 centerPos, float speed, float width, float height)
	{
		state = State.Jump;

		jumpDx = 0f;
		jumpDz = 0f;
		jumpTimeCounter = 0;
		jumpLifeTime = 4;

		this.centerPos = centerPos;

		// Position is set before the jumper starts and before activation, so the first Update
		// moves from startPos.
		transform.position = startPos;
		jumper.SetSpeed(speed);
		jumper.SetJumpSize(width, height);
		jumper.Start(direction);

		gameObject.SetActive(true);
	}

    #endregion
}
