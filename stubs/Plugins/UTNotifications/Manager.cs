// Stand-in for UTNotifications' Manager (UTNotifications): records the local notifications scheduled instead of posting them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
    public class Manager : MonoBehaviour
    {
        /// <summary>One notification waiting to be shown.</summary>
        public sealed class ScheduledNotification
        {
            public string Title;
            public int Id;
        }

        /// <summary>What is scheduled now, across managers (the device keeps them when the manager object goes).</summary>
        public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

        private static Manager _instance;

        /// <summary>The manager object, made on first use and again after it is destroyed.</summary>
        public static Manager Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject("UTNotificationsManager");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<Manager>();
                }
                return _instance;
            }
        }

        public bool Initialize(bool willHandleReceivedNotifications)
        {
            return true;
        }

        public void SetBadge(int badgeNumber)
        {
        }

        public void ScheduleNotification(DateTime triggerDateTime, string title, string text, int id, IDictionary<string, string> userData, string notificationProfile, int badgeNumber)
        {
            CancelNotification(id);
            Scheduled.Add(new ScheduledNotification { Title = title, Id = id });
            Debug.Log(string.Format("Notification {0} scheduled for {1:u}: {2} - {3}", id, triggerDateTime, title, text));
        }

        public void CancelNotification(int id)
        {
            Scheduled.RemoveAll(n => n.Id == id);
        }

        public void CancelAllNotifications()
        {
            Scheduled.Clear();
        }
    }
}
