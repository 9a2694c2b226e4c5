/*
 * Helpers for camera-view geometry: LeftPlane builds the plane holding the left edge of the view,
 * and Intersect finds where a ray meets a plane.
 */
using UnityEngine;

public class CameraUtils
{
	public static Plane LeftPlane(Camera cam)
	{
		Ray r0 = cam.ScreenPointToRay(new Vector3(0,0));
		Ray r1 = cam.ScreenPointToRay(new Vector3(0,Screen.height));
		return new Plane(r0.origin, r0.origin + r0.direction, r1.origin + r1.direction);
	}
	
	public static bool Intersect(Plane plane, Ray ray, out Vector3 hitpoint)
	{
		float distance = 0;
		hitpoint = Vector3.zero;
		if(plane.Raycast(ray, out distance))
		{
			hitpoint = ray.origin + ray.direction.normalized * distance;
			return true;
		}
		return false;
	}
	
}
