/*
 * Holds serializable post-build options as a ScriptableObject: folders to copy, per-file compiler
 * flags, files to add to groups, and an optional Android APK build with its name and debug or
 * release mode.
 */
using UnityEngine;
using System.IO;

public class PostBuildSettings : ScriptableObject
{
	public const string postBuildResourcesDirectory_ = "tools/post-build-resources/";
	
	private const string AssetName = "PostBuildSettings";
	private const string ResourcesPath = "Script/Screw/Resources";
	
	[System.Serializable]
	public class CompilerFlag
	{
		public string fileName;
		/// <summary>
		/// Defaults to the clang flag that turns off automatic reference counting for the named
		/// Objective-C file.
		/// </summary>
		public string flag = "-fno-objc-arc";
	}
	
	[System.Serializable]
	public class CopyFolder
	{
		public string src;

		public string dst;
		
		/// <summary>
		/// Puts the shared post-build resources directory in front of the configured src.
		/// </summary>
		public string Src { get{ return PostBuildSettings.PostBuildResourcesDirectory + src; } }
		public string Dst { get{ return string.Empty; } }
	}
	
	[System.Serializable]
	public class DeleteFile
	{
		public string path;

		public string Path { get{ return string.Empty; } }
	}

	public enum AndroidBuildMode
	{
		DEBUG,
		RELEASE,
	}
	
	[System.Serializable]
	public class AndroidBuild
	{
		public string apkName;
		public AndroidBuildMode mode;
	}
	
	[System.Serializable]
	public class AddFiles
	{
		public string group;
		public string[] files;
	}
	
	/// <summary>
	/// Each entry's source is read through Src, which adds the resources directory prefix.
	/// </summary>
	[Tooltip("Relative to Build Directory")]
	public CopyFolder[] copies;
	public CompilerFlag[] setCompilerFlagFiles;
	public AddFiles[] addFiles;
	
	public bool buildAndroid;
	public AndroidBuild androidBuild;

	public static PostBuildSettings Instance
	{
		get
		{
			return null;
		}
	}

	public static void ResetInstances()
	{
	}

	public static string PostBuildResourcesDirectory
	{
		get
		{
			return string.Empty;
		}
	}
}
