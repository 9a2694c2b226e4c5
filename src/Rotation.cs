/*
 * Turns a Transform by a fixed total angle at constant angular speed about a local pivot,
 * advancing only when the owner calls Update with each frame's delta.
 */
using UnityEngine;

public class Rotation {

	private float deltaAngle;
	private float duration;
	private Vector3 pivot;
	private Vector3 axis;
	private float angleCounter;
	private Transform targetTransform;
	private bool isDoing;

	public Rotation(){
		isDoing = false;
	}

	public void StartWithTarget(Transform targetTransform, float deltaAngle, float duration, Vector3 pivot, Vector3 axis){
		this.targetTransform = targetTransform;
		this.deltaAngle = deltaAngle;
		this.duration = duration;
		this.pivot = pivot;
		this.axis = axis;
		this.angleCounter = 0;
		this.isDoing = true;
	}

	public void Update(float dt){
		if(!isDoing){
			return;
		}

		float da = deltaAngle / duration * dt;

		// Clips the last step so the total equals deltaAngle exactly: 90 over 1 s with dt 0.4
		// gives 36, 36, then 18 and stops.
		if(Mathf.Abs(angleCounter + da) > Mathf.Abs(deltaAngle)){
			da = deltaAngle - angleCounter;
			isDoing = false;
		}

		angleCounter += da;
		// The pivot is converted from local to world space on every step, while the axis is in
		// world space.
		targetTransform.RotateAround (targetTransform.TransformPoint(pivot), axis, da);
	}

	public bool IsDoing(){
		return isDoing;
	}
}
