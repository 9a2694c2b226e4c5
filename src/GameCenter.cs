/*
 * Routes leaderboard sign-in, score posting and leaderboard display to static methods of a Java
 * class through the Android bridge, always using DEFAULT_LEADERBOARD.
 */
using UnityEngine;

public class GameCenter : MonoBehaviour {
	public const string DEFAULT_LEADERBOARD = "YOUR_LEADERBOARD_ID";
	/// <summary>
	/// Static, so only the first GameCenter to run Start signs in; later instances in this process
	/// skip it.
	/// </summary>
	private static bool _initialized = false;

	void Start () {
		if (_initialized == false) {
			Authentication();
			_initialized = true;
		}
	}
	
	public static void Authentication() {
		GameCenterAndroid.Authentication();
	}
	
	public static void PostScore(long score) {
		GameCenterAndroid.PostScore(DEFAULT_LEADERBOARD, score);
	}
	
	public static void ShowLeaderBoard() {
		GameCenterAndroid.ShowLeaderBoard(DEFAULT_LEADERBOARD);
	}
}

class GameCenterAndroid {
	private const string JavaClassName = "com.mellalin.screw.gameservice.GameService";
	
	public static void Authentication() {
		// Each call opens a handle to the Java class, invokes one static method, and disposes the
		// handle when the using block ends.
		using (var javaClass = new AndroidJavaClass(JavaClassName)) {
			javaClass.CallStatic("login");
		}
	}
	
	public static void PostScore(string leaderboard, long score) {
		using (var javaClass = new AndroidJavaClass(JavaClassName)) {
			javaClass.CallStatic("submitScore", leaderboard, score);
		}
	}
	
	public static void ShowLeaderBoard(string leaderboard) {
		using (var javaClass = new AndroidJavaClass(JavaClassName)) {
			javaClass.CallStatic("showLeaderboard", leaderboard);
		}
	}
}
