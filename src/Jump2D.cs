/*
 * Moves a point along a parabolic arc that starts at height zero, peaks at height halfway across
 * and lands back at zero after width horizontal units. update returns the displacement since the
 * previous call, not the position.
 */
using UnityEngine;

public class Jump2D {

	private float width;
	private float height;
	private float a;
	private float b;
	private float c;
	private float speed;

	private Vector2 jumpPoint;

	public Jump2D(){
		jumpPoint = Vector2.zero;
	}

	public Vector2 update(float dt){
		Vector2 previousPoint = jumpPoint;
		jumpPoint.x += speed * dt;
		jumpPoint.y = a * jumpPoint.x * jumpPoint.x + b * jumpPoint.x + c;
		return jumpPoint - previousPoint;
	}

	public void Start(){
		jumpPoint = Vector2.zero;
	}

	public void SetJumpSize(float width, float height){
		this.width = width;
		this.height = height;
		// Roots at 0 and width: width 4 and height 2 give a = -0.5 and b = 2, so y at x = 2 is 2.
		this.a = - 4 * height / (width * width);
		this.b = 4 * height / width;
		this.c = 0;
	}

	public void SetSpeed(float speed){
		this.speed = speed;
	}

	public bool IsJumpDown(){
		return jumpPoint.x > width;
	}

	public float GetWidth(){
		return width;
	}

	public float GetHeight(){
		return height;
	}

	public float GetSpeed(){
		return speed;
	}

	public Vector2 getJumpPoint(){
		return jumpPoint;
	}
}
