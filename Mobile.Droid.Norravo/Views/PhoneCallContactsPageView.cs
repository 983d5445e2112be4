/*
 * Shows the phone-call contacts page and binds the activity title to that view model's page label;
 * everything else comes from the base page.
 */
using Android.App;
using MvvmCross.Binding.BindingContext;
using Mobile.Droid.Norravo.Views.BaseViews;
using Mobile.Shared.Norravo.ViewModel.PhoneCall;

namespace Mobile.Droid.Norravo.Views
{
    [Activity(Theme = "@style/NorravoLauncherTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class PhoneCallContactsPageView : MvxBaseView<PhoneCallContactsPageViewModel>
    {
        protected override int ContentViewId => Resource.Layout.phoneCallContactsPageLayout;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.CreateBinding().For(_ => Title).To(vm => vm.MvxPhoneCallContactsPage.PageLabel).Apply();

        }

    }

}
