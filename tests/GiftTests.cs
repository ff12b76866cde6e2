/*
 * Follows one daily-gift cycle on a fresh session. Home shows the gift, and only the first gift
 * can be claimed. Claiming it adds one swap, moves the queue on to day 2 and schedules a DAY 2
 * notification. Later or repeated taps are refused, and dating day 2 a day back makes a gift due
 * again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GiftTests
{
    [Fact]
    public void TheDueGiftIsGivenOnceAndTheNextWaitsItsTime()
    {
        using (GameSession game = new GameSession().Start())
        {
            SaveGame save = GameManager.Instance.SlettersSaveGame;
            PushNotificationManager.Instance.Enable();
            int swaps = save.Swap;
            Assert.True(game.Live<GUIHomeManager>().Gift.gameObject.activeSelf);
            string open = "tap GUIHomeManager.OnGiftButtonClickHandler\nwait 2";
            game.Run(open);
            Assert.True(game.Live<GiftButton>(0).GiftButtonToGive.activeSelf);
            Assert.False(game.Live<GiftButton>(1).GiftButtonToGive.activeSelf);

            string screen = game.Run("tap GiftButton#0.OnGetGiftButtonClickHandler\nscreen");
            Assert.Equal(swaps + 1, (int)save.Swap);
            Assert.Contains("IAPPurchasedPopupPrefab(Clone)/Title: DAY 1", screen);
            Assert.Equal(2, save.Gifts.Peek().Key);
            Assert.Contains(UTNotifications.Manager.Scheduled, n => n.Title == "DAY 2");

            Assert.True(game.Live<GiftButton>(0).GiftButtonChecked.activeSelf);
            // Both taps come after the claim: the first is on a gift already checked, the second
            // on one not yet due. The unchanged swap count below shows that neither gave anything.
            Assert.Contains("tap refused", game.Run("wait 4\ntap GiftButton#0.OnGetGiftButtonClickHandler\ntap GiftButton#1.OnGetGiftButtonClickHandler"));
            Assert.Equal(swaps + 1, (int)save.Swap);
            game.Run("tap GUIGiftManager.OnGoBackButtonClickHandler\nwait 3");
            Assert.False(game.Live<GUIHomeManager>().Gift.gameObject.activeSelf);
            Assert.Contains("tap refused: Gift is not shown", game.Run(open));

            // With day 2's due time set one day before the current UTC time, HasGift reports a
            // gift due.
            save.Gifts = QueueHelper.SetFirstTo(save.Gifts, new KeyValuePair<int, DateTime?>(2, TimeStampManager.Instance.UTCTime.AddDays(-1)));
            Assert.True(GameManager.Instance.HasGift());
        }
    }
}
