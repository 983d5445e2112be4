/*
 * Shows a doctor visit reminder: it loads the rule whose id arrives as an intent extra, lets the
 * window show over the lock screen, and vibrates about once a second while the page is on top.
 * OnStart launches a background loop. OnStop or the loop itself ends it, through the isStopped
 * flag and the runningLoop counter that both sides share.
 */
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android;
using Mobile.Droid.Norravo.Views.BaseViews;
using Mobile.Shared.Norravo.ViewModel.Doctor;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Mobile.Shared.Norravo.Model.Interfaces;

namespace Mobile.Droid.Norravo.Views
{
    [Android.App.Activity(Theme = "@style/NorravoLauncherTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class DoctorVisitReminderPageView : MvxBaseView<DoctorVisitReminderPageViewModel>
    {
        /// <summary>
        /// Set by OnStop, or by the loop once another activity is on top; cleared by each OnStart.
        /// </summary>
        private bool isStopped;
        /// <summary>
        /// Only the loop started last keeps running, so a quick stop and start leaves one loop.
        /// </summary>
        private int runningLoop;

        protected override int ContentViewId => Resource.Layout.page_doctor_visit_reminder_page;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.CreateBinding().For(x => x.Title).To<DoctorVisitReminderPageViewModel>(vm => vm.MvxDoctorVisitReminderPage.PageLabel).Apply();

            string doctorMeetingRemindRuleId = Intent.GetStringExtra("DoctorMeetingRemindRule");
            // A missing or non-numeric extra returns early, so neither Provide nor the lock-screen
            // window flags are applied.
            if (!int.TryParse(doctorMeetingRemindRuleId, out var id))
            {
                return;
            }
            ViewModel?.Provide(id);

            EnableWindowFlagsForLockedScreen();
        }

        protected override void OnStart()
        {
            base.OnStart();

            isStopped = false;
            var loop = ++runningLoop;
            _ = Task.Run(() =>
            {
                // Example: after a second OnStart, runningLoop is 2, so a loop still holding 1
                // sees the mismatch and exits.
                while (!isStopped && loop == runningLoop)
                {
                    Vibration.Vibrate(500);
                    Thread.Sleep(1000);

                    // The check comes after the sleep, so at least one vibration always happens. A
                    // null top activity also counts as a different page and ends the loop.
                    var viewTop = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>();
                    var activity = viewTop?.Activity;
                    if (activity?.GetType() != typeof(DoctorVisitReminderPageView))
                    {
                        isStopped = true;
                        Vibration.Cancel();
                    }
                }
            });
        }

        protected override void OnStop()
        {
            base.OnStop();
            isStopped = true;
        }
    }
}
