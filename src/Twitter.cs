/*
 * Posts a message with an image path to a Java method through the Android bridge, passing the
 * service as its enum value (Twitter 0, Weibo 1).
 */
using UnityEngine;

public class Twitter
{

	public enum ServiceType
	{
		Twitter,
		Weibo
	}

	public static void Tweet(ServiceType serviceType, string message, string imagePath, float x = 0.5f, float y = 0)
	{
		TwitterAndroid.tweet((int)serviceType, message, imagePath);
	}
}
class TwitterAndroid {
	
	public static void tweet( int serviceType, string message, string imagePath )
	{
		using (var javaClass = new AndroidJavaClass("com.mellalin.screw.twitter.Twitter"))
		{
			javaClass.CallStatic("tweet", serviceType, message, imagePath );
		}
	}
}
