/*
 * Shows a daily medicine reminder notification and re-arms itself for the same time on the next
 * day. The alarm set by DroidAlarmScheduleService delivers the rule id as a string extra.
 * OnReceive checks it first, then InitializeNextInvocationIntent schedules the next firing 24
 * hours ahead, and only after that is the notification built and posted. A broadcast without a
 * numeric rule id, such as the boot broadcast this receiver also listens for, ends at the first
 * check with no notification and no new alarm.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Support.V4.App;
using Mobile.Droid.Norravo.Helpers;
using Mobile.Droid.Norravo.Views;
using MvvmCross;
using System;
using System.Collections.Generic;

namespace Mobile.Droid.Norravo.Receivers
{
    [BroadcastReceiver]
    [IntentFilter(new string[] { "android.intent.action.BOOT_COMPLETED" })]
    public class MedicineRemindBroadcastReceiver : BroadcastReceiver
    {
        // Returns null when the "MedicineRemindRule" extra is missing or not an int; otherwise
        // returns an intent for the medicine reminder page carrying the same string. ClearTop
        // reuses a page already on the stack.
        private Intent GetPendingIntent(Context context, Intent i)
        {
            string stringMedicineRemindRule = i.GetStringExtra("MedicineRemindRule");

            if (!int.TryParse(stringMedicineRemindRule, out int medicineRemindRuleId)) return null;

            Intent intent = new Intent(context, typeof(MedicinesReminderPageView));
            intent.PutExtra("MedicineRemindRule", stringMedicineRemindRule);
            intent.AddFlags(ActivityFlags.ClearTop);
            return intent;
        }

        // Rebuilds the broadcast exactly as the scheduling service does: same receiver, same
        // extra, and the rule id as request code. The pending intent therefore matches the one
        // already registered, and the new alarm replaces it rather than adding a second. The delay
        // is 86,400,000 ms (24 hours) on the elapsed-realtime clock, which keeps counting during
        // sleep and ignores wall-clock changes. The wakeup type lets the alarm fire while the
        // device sleeps.
        private void InitializeNextInvocationIntent(Context context, Intent i)
        {
            string stringMedicineRemindRule = i.GetStringExtra("MedicineRemindRule");

            if (!int.TryParse(stringMedicineRemindRule, out int medicineRemindRuleId)) return;

            // The rule extra goes along, so the next firing finds its rule again.
            Intent intent = new Intent(context, typeof(MedicineRemindBroadcastReceiver));
            intent.PutExtra("MedicineRemindRule", stringMedicineRemindRule);
            PendingIntent pendingIntent = PendingIntent.GetBroadcast(context, medicineRemindRuleId, intent, 0);
            AlarmManager alarmManager = (AlarmManager)Android.App.Application.Context.GetSystemService(Context.AlarmService);
            long nextInvocation = (long)TimeSpan.FromHours(24).TotalMilliseconds;

            alarmManager.SetExactAndAllowWhileIdle(AlarmType.ElapsedRealtimeWakeup, SystemClock.ElapsedRealtime() + nextInvocation, pendingIntent);
        }

        // Uses the same lookup-then-create channel setup as the visit receiver, but under its own
        // channel id, so medicine reminders keep channel settings separate from visit reminders.
        private NotificationChannel GetNotificationChannel(NotificationManager notificationManager)
        {
            NotificationChannel notificationChannel = null;

            notificationChannel = notificationManager.GetNotificationChannel("MedicineRemindBroadcastReceiver");
            if (notificationChannel != null)
            {
                return notificationChannel;
            }

            notificationChannel = new NotificationChannel("MedicineRemindBroadcastReceiver", "MedicineRemindRule", NotificationImportance.High)
            {
                LockscreenVisibility = NotificationVisibility.Public
            };
            notificationChannel.EnableVibration(true);
            notificationChannel.EnableLights(true);

            var audioAttributes = new AudioAttributes.Builder().SetUsage(AudioUsageKind.Alarm).Build();

            if (audioAttributes != null)
            {
                notificationChannel.SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Alarm), audioAttributes);
            }

            long[] vibrationPattern = GetVibrationPattern();
            notificationChannel.SetVibrationPattern(vibrationPattern);

            notificationManager.CreateNotificationChannel(notificationChannel);

            return notificationChannel;
        }

        // Produces 200 values of 500 ms, read as alternating wait and vibrate durations: 100
        // cycles, about 100 seconds.
        private long[] GetVibrationPattern()
        {
            List<long> list = new List<long>();
            for (int i = 0; i < 100; i++)
            {
                list.Add(500);
                list.Add(500);
            }

            return list.ToArray();
        }

        public override void OnReceive(Context context, Intent i)
        {
            Intent intent = GetPendingIntent(context, i);

            if (intent == null) return;

            // Re-arming runs before the notification is built, so the next day's alarm is already
            // set even if a later step throws.
            InitializeNextInvocationIntent(context, i);

            // Request code 0 is shared by every medicine rule, so the existing pending intent is
            // reused and its extras are replaced with this rule's.
            PendingIntent pendingIntent = PendingIntent.GetActivity(context, 0, intent, PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent);
            NotificationManager notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);

            NotificationCompat.Builder notificationBuilder = null;

            using (NotificationChannel notificationChannel = GetNotificationChannel(notificationManager))
            {
                notificationBuilder = new NotificationCompat.Builder(context, notificationChannel.Id);
            }

            long[] vibrationPattern = GetVibrationPattern();

            notificationBuilder = notificationBuilder.SetSmallIcon(Resource.Drawable.ic_stat_ic_notification)
                .SetDefaults((int)NotificationDefaults.Sound | (int)NotificationDefaults.Vibrate)
                .SetAutoCancel(true)
                .SetContentTitle("Norravo - TWOJE LEKI")
                .SetContentText("Przypomnienie o zażyciu leku...")
                .SetContentIntent(pendingIntent)
                .SetLights(65536, 1000, 500)
                .SetVibrate(vibrationPattern)
                .SetPriority((int)NotificationPriority.High);

            PowerManager powerManager = (PowerManager)context.GetSystemService(Context.PowerService);
            PowerManager.WakeLock wakeLock = powerManager.NewWakeLock(WakeLockFlags.Partial, "TAG");
            // The wake lock times out after 15000 ms if the release below is not reached.
            wakeLock.Acquire(15000);

            // Id 0 is also the visit receiver's notification id, so a medicine reminder replaces
            // any reminder of either kind still shown.
            notificationManager.Notify(0, notificationBuilder.Build());
            wakeLock.Release();
        }
    }
}
