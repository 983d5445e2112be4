/*
 * Shows the dialer page and binds its title to the view model's page label. The intent filters
 * offer the activity for viewing or dialing tel: numbers, including from browsable links, and for
 * a dial request with no data, so the system can route those requests here.
 */
using Android;
using Android.App;
using Android.OS;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using Mobile.Droid.Norravo.Views.BaseViews;
using Mobile.Shared.Norravo.ViewModel.PhoneCall;

namespace Mobile.Droid.Norravo.Views
{
    [Activity(Theme = "@style/NorravoLauncherTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    [IntentFilter(new[] { Android.Content.Intent.ActionView, Android.Content.Intent.ActionDial },
       Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
       DataSchemes = new[] { "tel" })]
    [IntentFilter(new[] { Android.Content.Intent.ActionDial },
         Categories = new[] { Android.Content.Intent.CategoryDefault })]

    public class PhoneCallDialerPageView : MvxBaseView<PhoneCallDialerPageViewModel>
    {
        // Static, so one value is shared by every instance; nothing here assigns it, so it stays
        // 0.
        public static int REQUEST_PERMISSION;
        protected override int ContentViewId => Resource.Layout.phoneCallDialerPageLayout;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.CreateBinding().For(_ => Title).To(vm => vm.MvxPhoneCallDialerPage.PageLabel).Apply();
        }

    }

}
