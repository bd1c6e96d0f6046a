using UnityEngine;
using System;
using UTNotifications;

public class GeneralServices : MonoBehaviour
{
    public GeneralServices() { }
    static public void Setup()
    {
        
    }
    /// <summary>
    /// Set before Initialize, so a failed start is not retried by later schedule calls.
    /// </summary>
    public static bool notificationsStarted = false;
    static public void StartNotifications()
    {
        notificationsStarted = true;
        bool success = UTNotifications.Manager.Instance.Initialize();
        if (success)
        {
            // Cancel all the notifications
            CancelAllNotifications();
            // Setup new daily reminders
            ScheduleRepeatingLocalNotification();
        }
    }
    public static void ScheduleRepeatingLocalNotification()
    {
        // Both notification calls do nothing until the player has made the first away collect.
        if (pd.saveData.firstAwayCollect == false) { return; }
        if(notificationsStarted == false)
        {
            // The first call only starts the manager; StartNotifications schedules again on
            // success.
            StartNotifications();
            return;
        }
        string title = Localizer.GetString("smashingTime");
        string text = Localizer.GetString("smashBreak");
        // 86400 seconds: first reminder one day from now, repeating daily.
        int seconds = 24 * 60 * 60; // 24h
        UTNotifications.Manager.Instance.ScheduleNotificationRepeating(DateTime.Now.AddSeconds(seconds), seconds, title, text, 0, null);
    }
    public static void CancelAllNotifications()
    {
        if (pd.saveData.firstAwayCollect == false) { return; }
        // Cancel all scheduled notifications (e.g. on gameload)
        UTNotifications.Manager.Instance.CancelAllNotifications();

        // Clear badge (notifications badge) value (usually this is done automatically, it depends on your project, on iOS you should do it manually)
        UTNotifications.Manager.Instance.SetBadge(0);
    }
    /// <summary>
    /// Shows the localized rating prompt with a null link.
    /// </summary>
    public static void AskRate()
    {
        var title = Localizer.GetString("rateTitle");
        var msg = Localizer.GetString("rateMessage");
        var okBtn = Localizer.GetString("rate");
        var cancelBtn = Localizer.GetString("later");
        string link = null;
        PaperPlaneTools.RateBox.Instance.Show(title, msg, okBtn, cancelBtn, link);
    }
}
