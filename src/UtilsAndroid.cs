/*
 * Passes app checks and launches, a Facebook page request, a toast and finishing the activity to
 * static methods of one Java class through Unity's Android bridge; each method uses a fresh class
 * handle that its using block disposes, so the calls share no state.
 */
using UnityEngine;

class UtilsAndroid
{
	private const string JavaClassName = "com.mellalin.screw.utils.Utils";

	public static bool IsAppInstalled(string identifier)
	{
		using (var javaClass = new AndroidJavaClass(JavaClassName))
		{
			// The boolean is read back from Java before the using block disposes the handle.
			return javaClass.CallStatic<bool>("isAppInstalled", identifier);
		}
	}

	public static void OpenApp(string identifier)
	{
		using (var javaClass = new AndroidJavaClass(JavaClassName))
		{
			javaClass.CallStatic("openApp", identifier);
		}
	}

	public static void OpenFacebook(string pageId, string pageName)
	{
		using (var javaClass = new AndroidJavaClass(JavaClassName))
		{
			javaClass.CallStatic("openFacebook", pageId, pageName);
		}
	}

	public static void FinishActivity()
	{
		using (var javaClass = new AndroidJavaClass(JavaClassName))
		{
			javaClass.CallStatic("finishActivity");
		}
	}

	public static void ShowToast(string message)
	{
		using (var javaClass = new AndroidJavaClass(JavaClassName))
		{
			javaClass.CallStatic("showToast", message);
		}
	}
}
