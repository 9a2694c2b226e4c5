/*
 * Gets the document and temporary directories from the Android helper and caches each on first
 * request. Builds file paths by joining a directory and a filename with a slash. A null result
 * from the helper is not cached, so the next call asks again.
 */
using UnityEngine;

public class FileUtils
{
	private static string documentDirectory = null;
	private static string temporaryDirectory;

	public static string GetDocumentDirectory ()
	{
		if (documentDirectory == null) {
			documentDirectory = FileUtilsAndroid.GetDocumentDirectory ();
		}

		return documentDirectory;
	}

	public static string GetDocumentPath (string filename)
	{
		return GetDocumentDirectory () + "/" + filename;
	}

	public static string GetTemporaryDirectory ()
	{
		if (temporaryDirectory == null) {
			temporaryDirectory = FileUtilsAndroid.GetTemporaryDirectory ();
		}

		return temporaryDirectory;
	}

	public static string GetTemporaryPath (string filename)
	{
		return GetTemporaryDirectory () + "/" + filename;
	}
}
