/*
 * Builds a background strip of three quads in front of the main camera: the visible screen area
 * plus an extension on each side of transitionWidth pixels, converted to world units. Vertex
 * colors carry the background color. SetGradientOffset maps a pixel offset to a blend between
 * color1 and color2 and gives every vertex that one color. ChangeColor shifts the old target into
 * color1 and sets the offset to its maximum. Move then lowers the offset by each dx, so the new
 * color blends in as content scrolls.
 */
using UnityEngine;

public class MultiColorsBackground : MonoBehaviour
{
	public Material mat;
	private Vector3 p0;
	private Vector3 p6;
	
	private Vector3 p1;
	private Vector3 p7;
	
	private GameObject bg;
	
	private float w;
	public float transitionWidth = 200;
	
	private Color color1 = Color.red;
	public Color color2 = Color.yellow;
	
	private float cameraPixelWidth;
	private float vertexTransitionWidth;
	private float distance2vertexScale;
	/// <summary>
	/// Current offset in pixels, held between 0 and transitionWidth plus the camera width; 0 shows
	/// color2 alone.
	/// </summary>
	private float gradientOffset;
	
	// Use this for initialization
	void Start ()
	{
		UpdateMesh();
		SetGradientOffset(0);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void UpdateMesh()
	{
		cameraPixelWidth = Camera.main.pixelWidth;
		
		float dist = Camera.main.nearClipPlane + 10;
		
		Vector3 p0, p1, p2, p3;
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(0,0));
		p0 = ray.origin + dist * ray.direction;
		
		ray = Camera.main.ScreenPointToRay(new Vector3(0, Camera.main.pixelHeight));
		p2 = ray.origin + dist * ray.direction;

		ray = Camera.main.ScreenPointToRay(new Vector3(Camera.main.pixelWidth, 0));
		p1 = ray.origin + dist * ray.direction;

		ray = Camera.main.ScreenPointToRay(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight));
		p3 = ray.origin + dist * ray.direction;

		Vector3 dir = (p1 - p0);
		float distance = dir.magnitude;
		
		// World units per screen pixel. Example: a 20-unit-wide view over 1000 pixels gives 0.02,
		// so a transitionWidth of 200 extends each side by 4 units.
		distance2vertexScale = distance / cameraPixelWidth;
		vertexTransitionWidth = transitionWidth * distance2vertexScale;
		
		dir.Normalize();
		
		// Fields p0 and p1 are the bottom and top of the left extension, pushed left from the
		// screen's left corners; p6 and p7 are pushed right past the right corners in the same
		// way.
		this.p0 = p0 - dir * vertexTransitionWidth;
		this.p1 = p2 - dir * vertexTransitionWidth;
		
		this.p6 = p1 + dir * vertexTransitionWidth;
		this.p7 = p3 + dir * vertexTransitionWidth;
		
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[]
		{
			this.p0,
			this.p1,
			
			p0,
			p2,
			
			p1,
			p3,
			
			this.p6,
			this.p7
		};
		
		// Three quads in a strip, two triangles each: left extension (vertices 0–3), screen area
		// (2–5) and right extension (4–7).
		mesh.triangles = new int[]
		{
			0, 1, 2,
			1, 3, 2,
			
			2, 3, 4,
			3, 5, 4,
			
			4, 5, 6,
			5, 7, 6
		};
		mesh.colors = new Color[]
		{
			color1, color1, color1, color1,
			color2, color2, color2, color2,
		};
		
		if(bg == null)
		{
			bg = new GameObject("Background", new System.Type[]
			{
				typeof(MeshFilter),
			    typeof(MeshRenderer)
			});
		}
		
		bg.GetComponent<MeshFilter>().mesh = mesh;
		bg.GetComponent<MeshRenderer>().material = mat;
		bg.GetComponent<MeshRenderer>().useLightProbes = false;
		bg.GetComponent<MeshRenderer>().receiveShadows = false;
		bg.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
	}
	
	void SetGradientOffset(float offset)
	{
		offset = Mathf.Clamp(offset, 0, transitionWidth + cameraPixelWidth);
		this.gradientOffset = offset;
		
		Vector3 dir = (p6 - p0).normalized;
		
		// Example: with transitionWidth 200 and a 1000-pixel camera, offset 1200 gives factor 0
		// (color1), 900 gives 0.25, and 0 gives 1 (color2).
		SetColorBlend(1- offset / (transitionWidth + cameraPixelWidth));
	}
	
	void SetColorBlend(float factor)
	{
		Color color = Color.Lerp(color1, color2, factor);
		
		// Edits the mesh held by the filter and assigns it back, so the colors change without
		// rebuilding the geometry.
		Mesh mesh = bg.GetComponent<MeshFilter>().sharedMesh;
		mesh.colors = new Color[]
		{
			color,
			color,
			
			color,
			color,
			
			color,
			color,
			
			color,
			color
		};
		bg.GetComponent<MeshFilter>().mesh = mesh;
	}
	
	public void SetStartColor(Color color)
	{
		color2 = color;
	}
	
	public void Move(float dx)
	{
		SetGradientOffset(gradientOffset - dx);
	}
	
	public void ChangeColor(Color color)
	{
		color1 = color2;
		color2 = color;
		SetGradientOffset(transitionWidth + Camera.main.pixelWidth);
	}
	
	void OnDrawGizmos()
	{
		float dist = Camera.main.nearClipPlane + 10;

		Ray ray = Camera.main.ScreenPointToRay(new Vector3(0,0));
		Vector3 p0 = ray.origin + dist * ray.direction;
		Gizmos.color = Color.red;
		Gizmos.DrawLine(ray.origin, p0);
		ray = Camera.main.ScreenPointToRay(new Vector3(0, Camera.main.pixelHeight));
		Vector3 p1 = ray.origin + dist * ray.direction;
		Gizmos.color = Color.red;
		Gizmos.DrawLine(ray.origin, p1);
		ray = Camera.main.ScreenPointToRay(new Vector3(Camera.main.pixelWidth, 0));
		Vector3 p2 = ray.origin + dist * ray.direction;
		Gizmos.color = Color.red;
		Gizmos.DrawLine(ray.origin, p2);
		ray = Camera.main.ScreenPointToRay(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight));
		Vector3 p3 = ray.origin + dist * ray.direction;
		Gizmos.color = Color.red;
		Gizmos.DrawLine(ray.origin, p3);
	}
}
