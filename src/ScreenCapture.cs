/*
 * Capture renders every camera into a shared offscreen render texture. Save copies that texture
 * into a screen-sized Texture2D, encodes it as PNG and writes it to the document directory. The
 * fileNotSaved flag writes each capture at most once: Save returns false before any capture, or
 * when the latest capture was already saved.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Renders all cameras into an offscreen texture
/// that can then be saved as a PNG file.
/// </summary>
public class ScreenCapture{

	private static Texture2D texture = null;
	private static RenderTexture renderTexture;
	private static bool fileNotSaved;

	/// <summary>
	/// The size is taken from the screen on the first call only; later screen size changes keep
	/// that first size.
	/// </summary>
	public static void LazyInitRenderTexture() {
		if (texture == null) {
			texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			renderTexture = new RenderTexture(texture.width, texture.height, 16);
		}
	}

	/// <summary>
	/// Renders every camera into the capture texture.
	/// </summary>
	public static void Capture() {

		LazyInitRenderTexture();
		
		foreach (Camera camera in Camera.allCameras) {
			RenderTexture cameraTargetTexture = camera.targetTexture;
			camera.targetTexture = renderTexture;
			
			camera.Render();
			
			camera.targetTexture = cameraTargetTexture;
		}

		fileNotSaved = true;
	}

	public static bool Save (string filename, out string imagePath) {

		imagePath = FileUtils.GetDocumentPath(filename);

		if (texture == null || !fileNotSaved) {
			return false;
		}

		fileNotSaved = false;
		
		// ReadPixels reads from the active render texture, so it must be set first and cleared
		// afterwards.
		RenderTexture.active = renderTexture;
		texture.ReadPixels(new Rect(0, 0, texture.width, texture.height), 0, 0);
		texture.Apply();
		RenderTexture.active = null;

		Debug.Log("imagePath = " + imagePath);
		
		FileStream file = null;
		try {
			byte[] bytes = texture.EncodeToPNG();
			file = File.Open(imagePath, FileMode.Create, FileAccess.Write, FileShare.Read);
			file.Write(bytes, 0, bytes.Length);
			file.Close();
		} catch (IOException exc) {
			Debug.Log("Exception " + exc);

			if (file != null) {
				file.Close();
			}

			return false;
		}

		Debug.Log("Image written to " + imagePath);

		return true;
    }
}
