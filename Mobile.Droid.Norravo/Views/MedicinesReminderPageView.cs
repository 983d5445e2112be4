/*
 * Shows the reminder to take a medicine. It loads the rule whose id comes in the
 * "MedicineRemindRule" extra, lets the window show over the lock screen, and vibrates about once a
 * second while it stays the top activity. OnStart runs a background loop that OnStop, or the loop
 * itself, ends through the shared isStopped flag and runningLoop counter. Declared with NoHistory,
 * the activity is not kept in the back stack once left. SingleTask keeps a single instance in its
 * task.
 */
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android;
using Mobile.Droid.Norravo.Views.BaseViews;
using Mobile.Shared.Norravo.ViewModel.Medicines;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Mobile.Shared.Norravo.Model.Interfaces;

namespace Mobile.Droid.Norravo.Views
{
    //отображение страницы с напоминанием принять лекарство
    [Android.App.Activity(Name = "com.dorrorio.MedicinesReminderPageView", Theme = "@style/NorravoLauncherTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, NoHistory = true, LaunchMode = Android.Content.PM.LaunchMode.SingleTask, ShowForAllUsers = true)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class MedicinesReminderPageView : MvxBaseView<MedicinesReminderPageViewModel>
    {
        /// <summary>
        /// Set by OnStop, or by the loop once another activity is on top; cleared by each OnStart.
        /// </summary>
        private bool isStopped;
        /// <summary>
        /// Only the loop started last keeps running, so a quick stop and start leaves one loop.
        /// </summary>
        private int runningLoop;

        protected override int ContentViewId => Resource.Layout.page_medicines_reminder_page;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.CreateBinding().For(x => x.Title).To<MedicinesReminderPageViewModel>(vm => vm.MvxMedicinesReminderPage.PageLabel).Apply();

            string medicineReminderId = Intent.GetStringExtra("MedicineRemindRule");
            // If the extra is absent or not an integer, the method returns before Provide and
            // before the lock-screen flags are applied.
            if (!int.TryParse(medicineReminderId, out var id))
            {
                return;
            }
            ViewModel?.Provide(id);

            EnableWindowFlagsForLockedScreen();
        }

        /// <summary>
        /// Only calls the base implementation and adds no behaviour of its own.
        /// </summary>
        public override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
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

                    // The check runs only after the sleep, so at least one vibration always
                    // happens. A null top activity also counts as a different page, which stops
                    // the loop and cancels the vibration.
                    var viewTop = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>();
                    var activity = viewTop?.Activity;
                    if (activity?.GetType() != typeof(MedicinesReminderPageView))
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
