/*
 * Forwards the promotion load and ready-to-show calls to static methods of an Android Java class;
 * Promotion always takes the Android path.
 */
using UnityEngine;

public class Promotion
{
    public static void Load()
    {
        PromotionAndroid.Load();
    }

    public static void SetReadyToShow()
    {
        PromotionAndroid.SetReadyToShow();
    }
}

class PromotionAndroid
{
    private const string JavaClassName = "com.mellalin.screw.Screw";

    public static void Load()
    {
        // The using block releases the class handle at the end of each call.
        using (AndroidJavaClass cls = new AndroidJavaClass(JavaClassName))
        {
            cls.CallStatic("loadPromotion");
        }
    }

    public static void SetReadyToShow()
    {
        using (AndroidJavaClass cls = new AndroidJavaClass(JavaClassName))
        {
            cls.CallStatic("readyToShowPromotion");
        }
    }
}
