/*
 * While jumping, moves the coin each frame by the offset its Jump3D returns; StartJump configures
 * and starts the jump, and StopJump leaves the coin where it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftCoinCtrl : MonoBehaviour {

	private bool isJumping;
	private Jump3D jumper;

	void Awake() {
		jumper = new Jump3D();
	}

	void Update () {
		if (isJumping) {
			Vector3 delta = jumper.Update(Time.deltaTime);
			transform.position += delta;
		}
	}

	public void StartJump(Vector3 direction, float speed, float width, float height) {
		isJumping = true;
		jumper.SetSpeed(speed);
		jumper.SetJumpSize(width, height);
		jumper.Start(direction);
	}

	public void StopJump() {
		isJumping = false;
	}
}
