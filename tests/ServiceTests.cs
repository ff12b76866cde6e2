/*
 * Checks services around the game: seasonal events chosen by date and flag, cheat detection,
 * scheduled notifications and analytics tracking. WriteEvent writes a seasonal event resource as
 * JSON next to the test binaries, and the next session started loads it. Tests that write
 * resources delete them in finally. Each check runs in a fresh session and reads registers, live
 * objects, the save or the record each service keeps.
 */
using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Analytics;
using Xunit;

public class ServiceTests
{
    internal static void WriteEvent(string name, GroupCategory category, bool active, DateTime from, DateTime to, string groups)
    {
        // Braces are doubled because string.Format treats single braces as placeholders. Active is
        // written as a literal true or false because bool formats as True or False, and the theme
        // name is the event name plus Theme.
        File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "Resources", name + ".json"), string.Format(
            "{{\"m_Script\":\"SeasonalEvent\",\"InitialDay\":{0},\"InitialMonth\":{1},\"InitialYear\":{2},\"FinalDay\":{3},\"FinalMonth\":{4},\"FinalYear\":{5},"
            + "\"GroupCategory\":\"{6}\",\"Active\":{7},\"HomeSceneTheme\":\"{8}Theme\",\"LevelGroups\":[{9}]}}",
            from.Day, from.Month, from.Year, to.Day, to.Month, to.Year, category, active ? "true" : "false", name, groups));
    }

    [Fact]
    public void AnEventActiveByItsDatesReplacesTheDefaultAndAnInactiveOrPastOneDoesNot()
    {
        DateTime today = DateTime.UtcNow.Date;
        string[] names = { "TestEventGroup", "TestEventNow", "TestEventPast", "TestEventOff" };
        try
        {
            // An event group with Id 91 and no levels, for the current event to list.
            File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "Resources", names[0] + ".json"),
                "{\"m_Script\":\"LevelGroup\",\"Id\":91,\"Name\":\"Event\",\"GroupCategory\":\"Classic\",\"Active\":true,\"EventSpecific\":true,\"Levels\":[]}");
            WriteEvent(names[1], GroupCategory.Classic, true, today.AddDays(-1), today.AddYears(1), "\"TestEventGroup\"");
            // Trivia's event ended long ago and Riddles' event is switched off, so both must fall
            // back to the default.
            WriteEvent(names[2], GroupCategory.Trivia, true, new DateTime(2001, 1, 1), new DateTime(2001, 2, 1), string.Empty);
            WriteEvent(names[3], GroupCategory.Riddles, false, today.AddDays(-1), today.AddYears(1), string.Empty);
            using (GameSession game = new GameSession().Start())
            {
                SeasonalEventsRegister events = SeasonalEventsRegister.Instance;

                Assert.Equal("TestEventNow", events.ActiveEvents[GroupCategory.Classic].Single().name);
                // The current event's theme is instantiated on the home screen.
                Assert.Equal("TestEventNowTheme(Clone)", game.Live<HomeMenuPanel>().gameObject.name);
                // The event's group is placed first among the Classic groups.
                Assert.Equal("TestEventGroup", LevelsRegister.Instance.LevelGroups[GroupCategory.Classic][0].name);
                Assert.Same(GameConfiguration.Instance.DefaultEvent, events.ActiveEvents[GroupCategory.Trivia].Single());
                Assert.Same(GameConfiguration.Instance.DefaultEvent, events.ActiveEvents[GroupCategory.Riddles].Single());
            }
        }
        finally
        {
            // The files are deleted in finally so that a failed assertion does not leave these
            // events for later sessions.
            foreach (string name in names)
            {
                File.Delete(Path.Combine(AppContext.BaseDirectory, "Resources", name + ".json"));
            }
        }
    }

    [Fact]
    public void ADetectedCheatIsSavedAndACheaterIsSentHomeFromALevel()
    {
        using (GameSession game = new GameSession().Start())
        {
            // Each detection callback is invoked directly; the second overwrites the reason saved
            // by the first.
            ObscuredPrefs.onAlterationDetected();
            Assert.Equal("OnObscuredPrefsCheat", GameManager.Instance.SlettersSaveGame.CheaterReason);
            ObscuredCheatingDetector.DetectionCallback();

            // Both the reason and the cheater flag are in the saved file.
            Assert.Contains("\"CheaterReason\":\"OnObscuredTypeCheat\"", File.ReadAllText(Path.Combine(game.DataDir, "data.sav")));
            Assert.Contains("\"Cheater\":true", File.ReadAllText(Path.Combine(game.DataDir, "data.sav")));
            GameManager.Instance.SlettersSaveGame.HasFinishedTutorial = true;
            string screen = game.Run("tap HomeMenuPanel.PlayButton\ntap GUIMainMenuManager.OnButtonClassicClickHandler\ntap LevelGroupSelectionButton.OnClick\n"
                + "tap LevelSelectionButton.OnButtonClick\ntap GUIGroupMenuManager.OnPlayLevelButtonClick\nwait 3\nscreen");
            // A cheater who asks to play a level is sent back to Home instead of Gameplay.
            Assert.Contains("scenes: Home\n", screen);
        }
    }

    [Fact]
    public void EnablingNotificationsSchedulesTheGiftAndThoughtAndDisablingCancelsThem()
    {
        using (GameSession game = new GameSession().Start())
        {
            // Notifications are switched on before Init, so that Init schedules both daily ones.
            PushNotificationManager.Instance.ToggleNotification();
            PushNotificationManager.Instance.Init();

            Assert.Contains(UTNotifications.Manager.Scheduled, n => n.Id == (int)PushNotificationManager.PushNotificationID.THOUGHT_OF_DAY);
            Assert.Contains(UTNotifications.Manager.Scheduled, n => n.Id == (int)PushNotificationManager.PushNotificationID.GIFT_OF_DAY_WARNING);

            PushNotificationManager.Instance.Disable();
            // Disable cancels every scheduled notification and saves notifications as off.
            Assert.Empty(UTNotifications.Manager.Scheduled);
            Assert.False(GameManager.Instance.SlettersSaveGame.NotificationEnabled);
        }
    }

    [Fact]
    public void EventsReachBothProvidersAndAUniqueOneIsSentOnceAndRemembered()
    {
        using (GameSession game = new GameSession().Start())
        {
            // Counts are taken first because the providers' event records may already hold earlier
            // entries.
            int unity = Analytics.Events.Count(e => e.Key == "TEST_UNIQUE");
            int appsFlyer = AppsFlyer.Events.Count(e => e.Key == "TEST_UNIQUE");
            // The tag includes the data directory, so each run's tag is new and not already
            // remembered as sent.
            EventToTrack unique = new EventToTrack { Event = "TEST_UNIQUE", Tag = "TEST_UNIQUE_" + game.DataDir, Unique = true };

            AnalyticManager.Instance.Track(unique);
            AnalyticManager.Instance.Track(unique);

            // Tracking twice reaches each provider only once.
            Assert.Equal(unity + 1, Analytics.Events.Count(e => e.Key == "TEST_UNIQUE"));
            Assert.Equal(appsFlyer + 1, AppsFlyer.Events.Count(e => e.Key == "TEST_UNIQUE"));
            // Each provider's send is remembered under the tag with its own suffix.
            Assert.Contains(unique.Tag + "_UNITY", GameManager.Instance.SlettersSaveGame.AnalyticPersistedKey);
            Assert.Contains(unique.Tag + "_APPSFLYER", GameManager.Instance.SlettersSaveGame.AnalyticPersistedKey);
        }
    }
}
