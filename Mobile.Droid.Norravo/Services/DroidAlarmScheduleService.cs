/*
 * Schedules or cancels the alarms that fire the two reminder receivers, using the rule's Id as the
 * pending-intent request code so each rule owns one alarm. Scheduling and cancelling build the
 * same intent with the same request code, which is what lets Cancel find the alarm set earlier.
 * Both methods take their context from the current top activity resolved through MvvmCross, so an
 * activity must be present when they are called.
 */
using Android.App;
using Android.Content;
using Android.OS;
using MvvmCross;
using MvvmCross.Platforms.Android;
using Mobile.Droid.Norravo.Receivers;
using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Norravo.Model.Interfaces;
using System;

namespace Mobile.Droid.Norravo.Services
{
    public class DroidAlarmScheduleService : IAlarmScheduleService
    {
        public void ScheduleMedicineRemindRule(MedicineRemindRule medicineRemindRule, bool cancel)
        {
            IMvxAndroidCurrentTopActivity mvxAndroidCurrentTopActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>();
            Activity activity = mvxAndroidCurrentTopActivity.Activity;

            Intent intent = new Intent(activity.ApplicationContext, typeof(MedicineRemindBroadcastReceiver));
            intent.PutExtra("MedicineRemindRule", medicineRemindRule.Id.ToString());
            PendingIntent pendingIntent = PendingIntent.GetBroadcast(activity.ApplicationContext, medicineRemindRule.Id, intent, 0);
            AlarmManager alarmManager = (AlarmManager)activity.ApplicationContext.GetSystemService(Context.AlarmService);

            if (!cancel)
            {
                DateTime now = DateTime.Now;
                // Gives the delay until the next occurrence of the time of day, ignoring the date.
                // At 20:00, a rule for 21:00 gives 1 h, and one for 08:00 gives 24 h - 12 h = 12
                // h. When the times are equal the comparison is false and the delay is a full 24
                // h. Later repeats are set by MedicineRemindBroadcastReceiver.
                TimeSpan timeToTrigger = medicineRemindRule.InvocationTime.TimeOfDay > now.TimeOfDay ?
                    medicineRemindRule.InvocationTime.TimeOfDay - now.TimeOfDay : (new TimeSpan(24, 0, 0) - (now.TimeOfDay - medicineRemindRule.InvocationTime.TimeOfDay));

                long nextInvocation = (long)timeToTrigger.TotalMilliseconds;
                // Elapsed realtime is used so the delay stays correct if the wall clock changes
                // before the alarm fires.
                alarmManager.SetExactAndAllowWhileIdle(AlarmType.ElapsedRealtimeWakeup, SystemClock.ElapsedRealtime() + nextInvocation, pendingIntent);
            }
            else
            {
                alarmManager.Cancel(pendingIntent);
            }
        }

        public void ScheduleDoctorMeetingRemindRule(DoctorMeetingRemindRule doctorMeetingRemindRule, bool cancel)
        {
            IMvxAndroidCurrentTopActivity mvxAndroidCurrentTopActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>();
            Activity activity = mvxAndroidCurrentTopActivity.Activity;

            Intent intent = new Intent(activity.ApplicationContext, typeof(DoctorMeetingRemindRuleBroadcastReceiver));
            intent.PutExtra("DoctorMeetingRemindRule", doctorMeetingRemindRule.Id.ToString());

            PendingIntent pendingIntent = PendingIntent.GetBroadcast(activity.ApplicationContext, doctorMeetingRemindRule.Id, intent, 0);
            AlarmManager alarmManager = (AlarmManager)activity.ApplicationContext.GetSystemService(Context.AlarmService);

            if (!cancel)
            {
                // Uses the full date and time. A moment already past, or less than a millisecond
                // away, truncates to a non-positive delay, and then no alarm is set and no error
                // is raised.
                TimeSpan timeToTrigger = doctorMeetingRemindRule.InvocationDateTime - DateTime.Now;
                long nextInvocation = (long)timeToTrigger.TotalMilliseconds;

                if (nextInvocation > 0)
                {
                    alarmManager.SetExactAndAllowWhileIdle(AlarmType.ElapsedRealtimeWakeup, SystemClock.ElapsedRealtime() + nextInvocation, pendingIntent);
                }
            }
            else
            {
                alarmManager.Cancel(pendingIntent);
            }
        }
    }
}
