/*
 * Returns Unity's folder for files that persist between runs and its temporary cache folder.
 */
using UnityEngine;

class FileUtilsAndroid
{
	public static string GetDocumentDirectory ()
	{
		return Application.persistentDataPath;
	}

	public static string GetTemporaryDirectory ()
	{
		return Application.temporaryCachePath;
	}
}
