/*
 * Forwards store requests to the Android helper; openStore and openInGameStore make the same call.
 */
using UnityEngine;

public class StoreUtils
{
	public static void openStore(string appId)
	{
		StoreUtilsAndroid.openStore(appId);
	}
	
	public static void openInGameStore(string appId)
	{
		StoreUtilsAndroid.openStore(appId);
	}

	public static void openAppOrInGameStore(string identifier, string appId)
	{
		StoreUtilsAndroid.openAppOrInGameStore(appId);
	}
}
