/*
 * Shows the page for reading SMS messages and binds the activity title to that view model's page
 * label; the layout and the rest of the behaviour come from the base page.
 */
using Android.App;
using MvvmCross.Binding.BindingContext;
using Mobile.Droid.Norravo.Views.BaseViews;
using Mobile.Shared.Norravo.ViewModel.SMS;

namespace Mobile.Droid.Norravo.Views
{
    [Activity(Theme = "@style/NorravoLauncherTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class SMSReadPageView : MvxBaseView<SMSReadPageViewModel>
    {
        protected override int ContentViewId => Resource.Layout.smsReadPageLayout;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.CreateBinding().For(_ => Title).To(vm => vm.MvxSMSReadPage.PageLabel).Apply();

        }
    }
}
