/*
 * Lifts Jump2D's arc into 3D: the horizontal step runs along a normalized direction and the
 * vertical step becomes the y movement.
 */
using UnityEngine;

public class Jump3D{
	private Jump2D jump2D;
	private Vector3 direction;

	public Jump3D(){
		jump2D = new Jump2D();
	}

	public Vector3 Update(float dt){
		Vector2 step2D = jump2D.update(dt);
		Vector3 step = step2D.x * direction;
		// Overwrites y, so any vertical part of direction only shortens the horizontal step.
		step.y = step2D.y;
		return step;
	}

	public void Start(Vector3 direction){
		this.direction = direction.normalized;
		jump2D.Start();
	}

	public void SetJumpSize(float width, float height){
		jump2D.SetJumpSize(width, height);
	}
	
	public void SetSpeed(float speed){
		jump2D.SetSpeed(speed);
	}

	public bool IsJumpDown(){
		return jump2D.IsJumpDown();
	}

	public float GetWidth(){
		return jump2D.GetWidth();
	}

	public float GetHeight(){
		return jump2D.GetHeight();
	}

	public float GetDWidth(){
		// Distance left to landing, negative once the jump has passed width.
		return jump2D.GetWidth() - jump2D.getJumpPoint().x;
	}

	public float GetSpeed(){
		return jump2D.GetSpeed();
	}
}
