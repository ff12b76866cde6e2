/*
 * Schedules local notifications through the UTNotifications manager, gated by the
 * NotificationEnabled flag in the save game. Init initialises the plugin and clears the badge.
 * When enabled, it schedules the pending gift notification and a random thought-of-the-day phrase.
 * Each kind uses its enum value as the notification id, and scheduling cancels that id first, so
 * at most one of each stays pending. Disable cancels everything, saves the flag and destroys both
 * the plugin's game object and this one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PushNotificationManager : AdvancedMonoBehaviour<PushNotificationManager>
{
    public enum PushNotificationID {
        THOUGHT_OF_DAY = 0,
        GIFT_OF_DAY_WARNING = 1,
        GIFT_OF_DAY_WARNING_02_DAY = 2,
        GIFT_OF_DAY_WARNING_07_DAY = 7
    }

    /// <summary>
    /// The interval is read from the configuration singleton when the component is created and is
    /// added, in seconds, to the current UTC time.
    /// </summary>
    private int _interval = GameConfiguration.Instance.PushNotificationToughtOfDayInterval;

    // Main
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Init()
    {
        UTNotifications.Manager.Instance.Initialize(true);
        UTNotifications.Manager.Instance.SetBadge(0);

        if (IsEnable())
        {
            ScheduleNotificationGift();
            ScheduleLocalNotification();
        }
    }

    public void ScheduleLocalNotification()
    {
        // Cancelling first means repeated calls replace the pending phrase instead of adding
        // another.
        UTNotifications.Manager.Instance.CancelNotification((int)PushNotificationID.THOUGHT_OF_DAY);

        System.Random random = new System.Random();
        // The phrase list must not be empty.
        int index = random.Next(Phrases.Instance.List.Count);
        Phrase phrase = Phrases.Instance.List[index];

        UTNotifications.Manager.Instance.ScheduleNotification(            
            TimeStampManager.Instance.UTCTime.AddSeconds(_interval),
            "Sletters - Thought of the Day",
            phrase.Text,
            (int)PushNotificationID.THOUGHT_OF_DAY,
            null,
            "default",
            0
        );
    }

    public void CancelAllNotifications()
    {
        UTNotifications.Manager.Instance.CancelAllNotifications();
    }

    public bool IsEnable()
    {
        return GameManager.Instance.SlettersSaveGame.NotificationEnabled;
    }

    public void Enable()
    {
        GameManager.Instance.SlettersSaveGame.NotificationEnabled = true;
        GameManager.Instance.LocalSaveGame();
    }

    public void Disable()
    {
        CancelAllNotifications();
        GameManager.Instance.SlettersSaveGame.NotificationEnabled = false;
        GameManager.Instance.LocalSaveGame();

        DestroyAll();
    }

    public void ToggleNotification()
    {
        // Toggling only flips and saves the flag; nothing is cancelled or scheduled here.
        GameManager.Instance.SlettersSaveGame.NotificationEnabled = !GameManager.Instance.SlettersSaveGame.NotificationEnabled;
        GameManager.Instance.LocalSaveGame();
    }

    public void SendNotification(PushNotificationID pushType, string title, string message, DateTime sendAt) {
        if (!IsEnable())
        {
            return;
        }

        int notificationId = (int) pushType;

        UTNotifications.Manager.Instance.CancelNotification(notificationId);
        UTNotifications.Manager.Instance.ScheduleNotification (
            sendAt,       
            title,
            message,
            notificationId,
            null,
            "default",
            0
        );
    }

    private void DestroyAll()
    {
        Destroy(UTNotifications.Manager.Instance.gameObject);
        Destroy(gameObject);
    }

    private void ScheduleNotificationGift()
    {
        if (!GameManager.Instance.HasGift())
        {
            return;
        }

        // Only the first gift in the queue is handled. A null time means its notification has not
        // been sent yet; otherwise nothing happens.
        KeyValuePair<int, DateTime?> gift = GameManager.Instance.SlettersSaveGame.Gifts.Peek();
        IGiftBehavior giftBehavior = GiftFactory.GetGift(gift.Key);

        if (gift.Value == null)
        {
            giftBehavior.SendNotification();
        }
        else
        {
            return;
        }

        // After sending, the first entry's time becomes now minus TimeLimitForDailyGifts and is
        // saved, so a later Init sees a non-null time and does not send again. With a limit of
        // 86400, the stored time is 24 hours before now.
        GameManager.Instance.SlettersSaveGame.Gifts = GameManager.Instance.SlettersSaveGame.Gifts.SetFirstTo(new KeyValuePair<int, DateTime?>(GameManager.Instance.SlettersSaveGame.Gifts.Peek().Key, TimeStampManager.Instance.UTCTime.AddSeconds(-GameConfiguration.Instance.TimeLimitForDailyGifts)));
        GameManager.Instance.LocalSaveGame();
    }
}
