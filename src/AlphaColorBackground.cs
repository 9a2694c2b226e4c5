/*
 * Builds a flat quad that covers the whole view of the camera on this object, placed a set
 * distance beyond its near clip plane, and renders it with the given material as a background.
 * UpdateMesh runs only from Start, so later changes to the camera, screen size or distance are not
 * picked up. OnDrawGizmos repeats the corner math in the editor to draw the four corner rays.
 */
using UnityEngine;

public class AlphaColorBackground : MonoBehaviour {

	void Start () {

		UpdateMesh ();

	}
	
	void Update () {

	}

  	public float distance = 10.0f;
	public Material mat;
	Vector3 p0,p1,p2,p3;
	GameObject bg = null;
	void UpdateMesh(){
		Camera camera = GetComponent<Camera> ();

		// The distance is measured along each corner ray; e.g. a near plane of 0.3 and a distance
		// of 10 put every corner 10.3 units from its ray origin.
		float clipPlane = camera.nearClipPlane + distance;

		// p0, p1, p2 and p3 are the bottom-left, top-left, bottom-right and top-right screen
		// corners, in pixels.
		Ray ray = camera.ScreenPointToRay(new Vector3(0.0f, 0.0f, 0.0f));
		p0 = ray.origin + clipPlane * ray.direction;

		ray = camera.ScreenPointToRay(new Vector3(0.0f, camera.pixelHeight, 0.0f));
		p1 = ray.origin + clipPlane * ray.direction;

		ray = camera.ScreenPointToRay(new Vector3(camera.pixelWidth, 0.0f, 0.0f));
		p2 = ray.origin + clipPlane * ray.direction;

		ray = camera.ScreenPointToRay(new Vector3(camera.pixelWidth, camera.pixelHeight, 0.0f));
		p3 = ray.origin + clipPlane * ray.direction;

		Mesh mesh = new Mesh();

		//a - b
		//c - d
		mesh.vertices = new Vector3[]{p0, p1, p2, p3};
		// Two triangles share the p1–p2 diagonal: (p0, p1, p2) and (p1, p3, p2).
		mesh.triangles = new int[]{0,1,2,1,3,2};


		// The background object is created once; any later call would only replace its mesh and
		// material.
		if(bg == null){
			bg = new GameObject(gameObject.name + " - Color Background", typeof(MeshFilter), typeof(MeshRenderer));
            // It is parented to the battle controller with its world position kept, so moving this
            // camera does not move the quad; it copies the camera object's layer.
            bg.transform.SetParent(BattleController.Instance.transform, true);
            bg.layer = gameObject.layer;
		}

		bg.GetComponent<MeshFilter>().mesh = mesh;
		bg.GetComponent<MeshRenderer>().material = mat;
		bg.GetComponent<MeshRenderer>().useLightProbes = false;
		bg.GetComponent<MeshRenderer>().receiveShadows = false;
		bg.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;


	}

	void OnDrawGizmos(){
		Camera camera = GetComponent<Camera> ();
		float clipPlane = camera.nearClipPlane + distance;

		Ray ray = camera.ScreenPointToRay(new Vector3(0.0f, 0.0f, 0.0f));
		Vector3 p0 = ray.origin + clipPlane * ray.direction;
		Gizmos.color = Color.red;
		Gizmos.DrawLine(ray.origin, p0);

		ray = camera.ScreenPointToRay(new Vector3(0.0f, camera.pixelHeight, 0.0f));
		Vector3 p1 = ray.origin + clipPlane * ray.direction;
		Gizmos.color = Color.red;
		Gizmos.DrawLine(ray.origin, p1);

		ray = camera.ScreenPointToRay(new Vector3(camera.pixelWidth, 0.0f, 0.0f));
		Vector3 p2 = ray.origin + clipPlane * ray.direction;
		Gizmos.color = Color.red;
		Gizmos.DrawLine(ray.origin, p2);

		ray = camera.ScreenPointToRay(new Vector3(camera.pixelWidth, camera.pixelHeight, 0.0f));
		Vector3 p3 = ray.origin + clipPlane * ray.direction;
		Gizmos.color = Color.red;
		Gizmos.DrawLine(ray.origin, p3);

	}
}
