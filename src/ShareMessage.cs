/*
 * Builds the share text for a score. Awake stores the scene instance in a static field.
 * GetShareMessage picks the message for the current language and platform, then fills in the
 * {HASH}, {SCORE} and {LINK} placeholders.
 */
using UnityEngine;
using System;

public class ShareMessage : MonoBehaviour {

	[Serializable]
	public class Message
	{
		public SystemLanguage language;

		public string iOSMessage;
		public string androidMessage;
	}
	
	public string appHashTag;
	public Message[] messages;

	private const string Link_IOS     = "https://itunes.apple.com/app/id";
	private const string Link_ANDROID = "https://play.google.com/store/apps/details?id=";

	private static ShareMessage instance = null;

	void Awake ()
	{
		// Init
		instance = this;
	}
	
	public static string GetShareMessage (int hightscore)
	{
		SystemLanguage lang = Localizer.Language;
		
		string str = instance.GetMessage(lang, Application.platform);
		
		str = str.Replace("{HASH}", instance.appHashTag);
		str = str.Replace("{SCORE}", hightscore.ToString());
		
		string link = GetStoreLink(Application.platform);
		return str.Replace("{LINK}", link);
	}

	private static string GetStoreLink (RuntimePlatform platform)
	{
		string link = null;

		// Any platform other than Android gets the iOS store link.
		if (platform == RuntimePlatform.Android) {
			link = Link_ANDROID + "com.mellalin.hippo";
		} else {
			link = Link_IOS + "com.mellalin.hippo";
		}
		return link;
	}

	private string GetMessage(SystemLanguage lang, RuntimePlatform platform)
	{
		Message english = null;
		Message selectedMessage = null;
		
		// Takes the first message whose language matches. English is used only when nothing
		// matches; by then the whole array has been scanned, so the last English entry wins.
		foreach(Message message in messages)
		{
			if(message.language == SystemLanguage.English)
				english = message;
			
			if(message.language == lang)
			{
				selectedMessage = message;
				break;
			}
		}
		
		selectedMessage = selectedMessage == null ? english : selectedMessage;
		
		if (platform == RuntimePlatform.Android) {
			return selectedMessage.androidMessage;
		}
		
		return selectedMessage.iOSMessage;
	}
}
