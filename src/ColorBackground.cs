/*
 * Builds a world-space quad that covers the camera view at a fixed depth, and fades its material
 * color from one color to another over time. Start builds the mesh and sets blend to 1, so the
 * quad shows color2. ChangeColor moves the current target into color1 and restarts blend at 0.
 * Update then raises blend each frame and writes the mixed color to the material's _Color. The
 * quad is computed once, from the camera's pose at Start.
 */
using UnityEngine;

public class ColorBackground : MonoBehaviour {
	
	public Material mat;
	public Color color1 = Color.red;
	public Color color2 = Color.yellow;
	
	private Vector3 p0;
	private Vector3 p1;
	private Vector3 p2;
	private Vector3 p3;
	
	private GameObject bg;
	
	private float blend;
	public float blendDuration = 2f;
	
	/// <summary>
	/// Added to the near clip distance and taken along each unit-length corner ray, so every quad
	/// corner sits that far from the camera along its own ray.
	/// </summary>
	public float distance = 10f;
	
	// Use this for initialization
	void Start () {
		UpdateMesh();
		blend = 1;
	}
	
	// Update is called once per frame
	void Update () {
		// Example: with blendDuration 2 and a 0.5 s frame, blend grows by 0.25 per frame and
		// reaches 1 after four such frames.
		blend = Mathf.Clamp01(blend + Time.deltaTime / blendDuration);
		
		mat.SetColor("_Color", Color.Lerp(color1, color2, blend));
	}
	
	void UpdateMesh()
	{
		Camera cam = GetComponent<Camera>();
		float dist = cam.nearClipPlane + distance;

		Ray ray = cam.ScreenPointToRay(new Vector3(0,0));
		p0 = ray.origin + dist * ray.direction;
		ray = cam.ScreenPointToRay(new Vector3(0, cam.pixelHeight));
		p1 = ray.origin + dist * ray.direction;
		ray = cam.ScreenPointToRay(new Vector3(cam.pixelWidth, 0));
		p2 = ray.origin + dist * ray.direction;
		ray = cam.ScreenPointToRay(new Vector3(cam.pixelWidth, cam.pixelHeight));
		p3 = ray.origin + dist * ray.direction;
		
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[]
		{
			p0, p1, p2, p3
		};
		mesh.triangles = new int[]
		{
			0, 1, 2,
			1, 3, 2
		};
		
		if(bg == null)
		{
			bg = new GameObject(gameObject.name + " - Color Background", typeof(MeshFilter), typeof(MeshRenderer));
			// Parented under the battle controller with its world position kept, so the quad stays
			// where it was built instead of following this camera.
			bg.transform.SetParent(BattleController.Instance.transform, true);
		}
		
		bg.GetComponent<MeshFilter>().mesh = mesh;
		bg.GetComponent<MeshRenderer>().material = mat;
		bg.GetComponent<MeshRenderer>().useLightProbes = false;
		bg.GetComponent<MeshRenderer>().receiveShadows = false;
		bg.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
	}
	
	public void SetStartColor(Color color)
	{
		color2 = color;
	}
	
	public void ChangeColor(Color color)
	{
		color1 = color2;
		color2 = color;
		blend = 0;
	}
	
	void OnDrawGizmos()
	{
		Camera cam = GetComponent<Camera>();
		float dist = cam.nearClipPlane + distance;

		Ray ray = cam.ScreenPointToRay(new Vector3(0,0));
		Vector3 p0 = ray.origin + dist * ray.direction;
		Gizmos.color = Color.red;
		Gizmos.DrawLine(ray.origin, p0);
		ray = cam.ScreenPointToRay(new Vector3(0, cam.pixelHeight));
		Vector3 p1 = ray.origin + dist * ray.direction;
		Gizmos.color = Color.red;
		Gizmos.DrawLine(ray.origin, p1);
		ray = cam.ScreenPointToRay(new Vector3(cam.pixelWidth, 0));
		Vector3 p2 = ray.origin + dist * ray.direction;
		Gizmos.color = Color.red;
		Gizmos.DrawLine(ray.origin, p2);
		ray = cam.ScreenPointToRay(new Vector3(cam.pixelWidth, cam.pixelHeight));
		Vector3 p3 = ray.origin + dist * ray.direction;
		Gizmos.color = Color.red;
		Gizmos.DrawLine(ray.origin, p3);
	}
}
