/*
 * Schedules and cancels local Android notifications through the Area730 library. When the app goes
 * to sleep, two are scheduled: one for when sleep points reach their cap and one for the daily
 * draw.
 */
using System;
using UnityEngine;
using Area730.Notifications;

public class NotificationManager {
    public static void init() {
        NotificationManager.cancelAllNotification();
    }
    public static void RegistNotificationsForiOS() {
    }

    public static void SetNotificationAtSleep() {
        if (!SettingSceneManager.LoadNotificationEnabled()) {
            //通知OFFとき予約しない
            return;
        }

        // The charge limit is in hours; the default 12 hours gives 43200 seconds, and each owned
        // card 305 adds 3600 more.
        int pointDelaySeconds = PointManager.GetAvailablePointChargeTime() * 60 * 60;
        NotificationManager.addNotification(1, "ポイントが貯まりました！", "限界までポイントが貯まりました！", pointDelaySeconds);
        // The daily-draw reminder is 24 hours, or 86400 seconds, after sleep.
        int cardDelaySeconds = 60 * 60 * 24;
        NotificationManager.addNotification(2, "カードが引けます！", "デイリープレゼントでカードが引けます！", cardDelaySeconds);
    }

    public static void addNotification(int id, string titleAndroid, string message, int delaySeconds) {
        // TimeSpan(hours, minutes, seconds) with only seconds filled in; a value over 59 rolls
        // over into minutes and hours.
        TimeSpan deliveryTime = new TimeSpan(0, 0, delaySeconds);

        Area730.Notifications.NotificationBuilder builder = new Area730.Notifications.NotificationBuilder(id, titleAndroid, message);
        builder.setDelay(deliveryTime);

        Area730.Notifications.AndroidNotifications.scheduleNotification(builder.build());
    }

    public static void cancelAllNotification() {
        Area730.Notifications.AndroidNotifications.cancelAll();
    }
}
