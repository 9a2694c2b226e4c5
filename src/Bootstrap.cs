/*
 * Turns off the Z_BENDING shader keyword at startup, saves state and schedules a notification on
 * pause, and clears the gift-code notification on resume.
 */
using UnityEngine;
using UnityEngine.UI ;

public class Bootstrap : MonoBehaviour
{
    void Awake()
    {
        Shader.DisableKeyword("Z_BENDING");
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            TimeCtrl.ScheduleNotification();
            Settings.Save();
            PlayerPrefs.Save();
        }
        else
        {
            Notifications.Clear(Notifications.GIFT_CODE);
        }
    }
}
