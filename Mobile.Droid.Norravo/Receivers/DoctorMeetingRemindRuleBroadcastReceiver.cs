/*
 * Turns a doctor-visit alarm broadcast into a high-priority notification that opens the visit
 * reminder page. OnReceive reads the rule id extra through GetPendingIntent, which yields null for
 * a missing or non-numeric id. It then wraps the resulting activity intent in a pending intent,
 * makes sure the notification channel exists, builds the notification and posts it under a short
 * partial wake lock. The receiver schedules no further alarm, so each visit reminder fires once.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Support.V4.App;
using MvvmCross;
using Mobile.Droid.Norravo.Views;
using System.Collections.Generic;

namespace Mobile.Droid.Norravo.Receivers
{
    [BroadcastReceiver]
    public class DoctorMeetingRemindRuleBroadcastReceiver : BroadcastReceiver
    {
        /// <summary>
        /// Returns the activity intent to open, or null when the "DoctorMeetingRemindRule" extra is
        /// absent or does not parse as an int. The parsed number serves only as a check; the
        /// original string is what is passed on. ClearTop brings an existing reminder page to the
        /// top instead of stacking another copy.
        /// </summary>
        private Intent GetPendingIntent(Context context, Intent i)
        {
            string stringDoctorMeetingRemindRule = i.GetStringExtra("DoctorMeetingRemindRule");

            if (!int.TryParse(stringDoctorMeetingRemindRule, out int doctorMeetingRemindRuleId)) return null;

            Intent intent = new Intent(context, typeof(DoctorVisitReminderPageView));
            intent.PutExtra("DoctorMeetingRemindRule", stringDoctorMeetingRemindRule);
            intent.AddFlags(ActivityFlags.ClearTop);
            return intent;
        }

        /// <summary>
        /// Looks the channel up by its fixed id first, because sound and vibration settings are
        /// fixed once a channel is created. Only when no channel exists yet is a new one configured
        /// and registered. Alarm usage on the audio attributes, together with the default alarm
        /// ringtone, marks the channel's sound as an alarm sound.
        /// </summary>
        private NotificationChannel GetNotificationChannel(NotificationManager notificationManager)
        {
            NotificationChannel notificationChannel = null;

            notificationChannel = notificationManager.GetNotificationChannel("DoctorMeetingRemindRuleBroadcastReceiver");
            if (notificationChannel != null)
            {
                return notificationChannel;
            }

            notificationChannel = new NotificationChannel("DoctorMeetingRemindRuleBroadcastReceiver", "DoctorMeetingRemindRule", NotificationImportance.High)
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

        /// <summary>
        /// Builds 200 entries of 500 ms each. Android reads a pattern as alternating wait and
        /// vibrate durations, starting with a wait, so this gives 100 cycles of 500 ms off and 500
        /// ms on, about 100 seconds in all.
        /// </summary>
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

            // A broadcast with no valid visit id shows nothing.
            if (intent == null) return;

                // Request code 0 is shared by all reminders, so the existing pending intent is
                // reused and its extras are replaced with the new visit's.
                PendingIntent pendingIntent = PendingIntent.GetActivity(context, 0, intent, PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent);
                NotificationManager notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);

                NotificationCompat.Builder notificationBuilder = null;

                // The channel is needed only for its id, so it is disposed right after the builder
                // takes that id.
                using (NotificationChannel notificationChannel = GetNotificationChannel(notificationManager))
                {
                    notificationBuilder = new NotificationCompat.Builder(context, notificationChannel.Id);
                }

                long[] vibrationPattern = GetVibrationPattern();

                notificationBuilder = notificationBuilder.SetSmallIcon(Resource.Drawable.ic_stat_ic_notification)
                    .SetDefaults((int)NotificationDefaults.Sound | (int)NotificationDefaults.Vibrate)
                    .SetAutoCancel(true)
                    .SetContentTitle("Norravo - TWOJE WIZYTY")
                    .SetContentText("Przypomnienie o wizycie...")
                    .SetContentIntent(pendingIntent)
                    .SetLights(65536, 1000, 500)
                    .SetVibrate(vibrationPattern)
                    .SetPriority((int)NotificationPriority.High);

                PowerManager powerManager = (PowerManager)context.GetSystemService(Context.PowerService);
                // The partial wake lock keeps the CPU running while the notification is posted.
                // The 15000 ms timeout frees it on its own if the release below is never reached.
                PowerManager.WakeLock wakeLock = powerManager.NewWakeLock(WakeLockFlags.Partial, "TAG");
                wakeLock.Acquire(15000);

                // Notification id 0 is shared by every visit reminder, so a new reminder replaces
                // one still on screen.
                notificationManager.Notify(0, notificationBuilder.Build());
                wakeLock.Release();
        }
    }
}
