/*
 * Schedules and cancels local notifications through a Java class via the Android bridge, with a
 * fixed title and icon name; the integer code identifies a notification so Clear can cancel it.
 */
using UnityEngine;

public class Notifications {
	public const int GIFT_CODE = 1;

	public static void Schedule(int code, long seconds, string message) {
		// The delay is cast from long to int, so it must fit in the int range.
		NotificationAndroid.Schedule(code, (int)seconds, "Flip Hippo", message, "notification");
	}

	public static void Clear(int code) {
		NotificationAndroid.Cancel(code);
	}
}

class NotificationAndroid {
	private const string JavaClassName = "com.mellalin.screw.notification.Notification";

	public static void Schedule(int code, int seconds, string title, string message, string iconName) {
		using (var javaClass = new AndroidJavaClass(JavaClassName)) {
			javaClass.CallStatic("schedule", code, seconds, title, message, iconName);
		}
	}

	public static void Cancel(int code) {
		using (var javaClass = new AndroidJavaClass(JavaClassName)) {
			javaClass.CallStatic("cancel", code);
		}
	}
}
