/*
 * Forwards app checks and launches, Facebook page opening, ending the activity and toast messages
 * to matching static methods of the Android helper.
 */
using UnityEngine;

public class Utils
{
	public static bool IsAppInstalled(string identifier)
	{
		return UtilsAndroid.IsAppInstalled(identifier);
	}
	
	public static void OpenApp (string identifier)
	{
		UtilsAndroid.OpenApp(identifier);
	}
	
	public static void OpenFacebook(string pageId, string pageName)
	{
		UtilsAndroid.OpenFacebook(pageId, pageName);
	}

	public static void FinishActivity ()
	{
		UtilsAndroid.FinishActivity();
	}

	public static void ShowToast (string message)
	{
		UtilsAndroid.ShowToast(message);
	}
}
