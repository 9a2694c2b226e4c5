/// <summary>
/// Holds constant strings for the application id and page identifiers.
/// </summary>
public class GameConfig {
	public const string APP_ID = "com.mellalin.hippo";
    public const string FACEBOOK_PAGE_NAME = "mellalin";
    public const string FACEBOOK_PAGE_ID = "YOUR_FACEBOOK_PAGE_ID";
}
