/*
 * Passes an app id to a static method of one Java class through Unity's Android bridge, using a
 * fresh class handle that is disposed after each call.
 */
using UnityEngine;

class StoreUtilsAndroid
{
	private const string JavaClassName = "com.mellalin.screw.store.StoreUtils";

	public static void openStore(string appId)
	{
		using (var javaClass = new AndroidJavaClass(JavaClassName))
		{
			javaClass.CallStatic("openStore", appId);
		}
	}

	public static void openAppOrInGameStore(string appId)
	{
		using (var javaClass = new AndroidJavaClass(JavaClassName))
		{
			javaClass.CallStatic("openAppOrInGameStore", appId);
		}
	}
}
