/*
 * Shows the activity reminder screen with its bound title and, while the screen is started,
 * vibrates the phone from a background task. Each OnStart begins a numbered loop, which ends on
 * OnStop, when a newer loop starts, or when another activity reaches the top.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Mobile.Droid.Norravo.Views.BaseViews;
using Mobile.Droid.Plugin.PhoneSMSSupport;
using Mobile.Shared.Norravo.Model;
using Mobile.Shared.Norravo.ViewModel.Activity;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android;
using MvvmCross.ViewModels;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Mobile.Droid.Norravo.Views
{
    [Activity(Theme = "@style/NorravoLauncherTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ActivityReminderPageView : MvxBaseView<ActivityReminderPageViewModel>
    {
        protected override int ContentViewId => Resource.Layout.ActivityReminderPageView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.CreateBinding()
                .For(_ => _.Title)
                .To<ActivityReminderPageViewModel>(vm => vm.MvxActivityReminderPage.PageLabel)
                .Apply();

            EnableWindowFlagsForLockedScreen();

        }

        private bool isStopped;
        /// <summary>
        /// Only the loop started last keeps running, so a quick stop and start leaves one loop.
        /// </summary>
        private int runningLoop;

        protected override void OnStart()
        {
            base.OnStart();
            this.isStopped = false;
            // Captures this start's number; a stop at loop 1 followed by a start makes loop 2, and
            // loop 1 then sees 1 != 2 and exits.
            var loop = ++this.runningLoop;
            Task.Run(() =>
            {
                while (!this.isStopped && loop == this.runningLoop)
                {
                    // Each pass vibrates for 500 ms and then sleeps 1000 ms, so the phone buzzes
                    // for about half of each second.
                    Vibration.Vibrate(500);
                    Thread.Sleep(1000);
                    // If the top activity is not this view type, or none is known, the loop marks
                    // itself stopped and cancels any running vibration. It ends within about a
                    // second of leaving the screen.
                    if(Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>()?.Activity?.GetType() != typeof(ActivityReminderPageView))
                    {
                        this.isStopped = true;
                        Vibration.Cancel();
                    }
                }
            });
        }

        protected override void OnStop()
        {
            base.OnStop();
            // The loop stops at its next check; a vibration already begun is not cancelled here.
            this.isStopped = true;
        }
    }
}
