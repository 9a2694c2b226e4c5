using UnityEngine;

public class FPSDisplay : MonoBehaviour {
	
	float deltaTime = 0.0f;
	private GUIStyle style;
	private Rect fpsRect;
	private Rect qualityRect;
	
	void Awake () {
		// The text is sized at 2% of the screen height, read once here; later resolution changes
		// are ignored. For h = 1080, fontsize is 21, fpsRect sits at y 1052 and qualityRect at
		// y 1024.
		int w = Screen.width, h = Screen.height;
		
		style = new GUIStyle();
		
		int fontsize = h * 2 / 100;
		
		fpsRect = new Rect(5, h - fontsize - 7, w, fontsize );
		
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = fontsize;
		style.normal.textColor = new Color (0.0f, 0.0f, 1.0f, 1.0f);
		
		qualityRect = new Rect(5, h - 2 * fontsize - 14, w, fontsize);
	}
	
	void Update()
	{
		// Exponential moving average taking 10% of each new frame, which smooths the reading but
		// lags about ten frames.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}
	
	void OnGUI()
	{
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		GUI.Label(fpsRect, text, style);
		GUI.Label(qualityRect, string.Format("Quality level {0}", QualitySettings.GetQualityLevel()), style);
	}
}
