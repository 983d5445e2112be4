/*
 * Activity for the in-call page: it turns the screen on, shows over and dismisses the lock screen,
 * keeps the display awake, and binds its title to the view model's page label.
 */
using Mobile.Droid.Norravo.Views.BaseViews;
using MvvmCross.Binding.BindingContext;
using Mobile.Shared.Norravo.ViewModel.PhoneCall;
using Android.Views;

namespace Mobile.Droid.Norravo.Views
{
    [Android.App.Activity(Theme = "@style/NorravoLauncherTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class PhoneCallDuringCallPageView : MvxBaseView<PhoneCallDuringCallPageViewModel>
    {
        protected override int ContentViewId => Resource.Layout.page_phone_call_during_call_page;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // All four window flags are added together right after base.OnCreate, so the call page
            // can appear on a locked, dark device and stay lit.
            Window.AddFlags(WindowManagerFlags.TurnScreenOn | WindowManagerFlags.ShowWhenLocked | WindowManagerFlags.DismissKeyguard | WindowManagerFlags.KeepScreenOn);

            this.CreateBinding().For(x => x.Title).To<PhoneCallDuringCallPageViewModel>(vm => vm.MvxPhoneCallDuringCallPage.PageLabel).Apply();
        }

        /// <summary>
        /// Returns true without adding any items, so this page contributes nothing to the options
        /// menu.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }
    }
}
