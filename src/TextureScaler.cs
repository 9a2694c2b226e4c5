using UnityEngine;

public class TextureScaler : MonoBehaviour {

	public Texture2D texture;

	void Awake ()
	{
	}

	public static Texture2D Scaled (Texture2D src, int width, int height, FilterMode mode = FilterMode.Trilinear)
	{
		Rect texR = new Rect (0, 0, width, height);
		// Leaves the new render texture active. The ReadPixels below depends on that order; it is
		// released after.
		RenderTexture rtt = DoScale (src, width, height, mode);

		//Get rendered data back to a new texture
		Texture2D result = new Texture2D (width, height, TextureFormat.ARGB32, true);
		// Reads into the CPU copy, then Apply uploads it to the GPU copy.
		result.Resize (width, height);
		result.ReadPixels (texR, 0, 0, true);
		result.Apply (true);
		RenderTexture.active = null;
		Destroy (rtt);
		return result;
	}

	public static void Scale (Texture2D tex, int width, int height, FilterMode mode = FilterMode.Trilinear)
	{
		Rect texR = new Rect (0, 0, width, height);
		RenderTexture rtt = DoScale (tex, width, height, mode);

		//Get rendered data back to a new texture
		tex.Resize (width, height);
		tex.ReadPixels (texR, 0, 0, true);
		tex.Apply (true);
		RenderTexture.active = null;
		Destroy (rtt);
	}

	static RenderTexture DoScale (Texture2D src, int width, int height, FilterMode fmode)
	{
		//We need the source texture in VRAM because we render with it
		src.filterMode = fmode;
		// Rendering reads the GPU copy, so pending CPU edits must be uploaded first.
		src.Apply (true);
		
		//Using RTT for best quality and performance. Thanks, Unity 5
		RenderTexture rtt = new RenderTexture (width, height, 32);

		//Set the RTT in order to render to it
		Graphics.SetRenderTarget (rtt);
		
		//Setup 2D matrix in range 0..1, so nobody needs to care about sized
		GL.LoadPixelMatrix (0, 1, 1, 0);
		
		//Then clear & draw the texture to fill the entire RTT.
		GL.Clear (true, true, new Color (0, 0, 0, 0));
		// The pixel matrix maps 0..1 to the whole target with y downwards, so this rect fills it
		// at any size.
		Graphics.DrawTexture (new Rect (0, 0, 1, 1), src);
		return rtt;
	}
}
